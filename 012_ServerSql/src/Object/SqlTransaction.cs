/*
 * Holds one transaction record as public fields, most of them nullable so they can be left unset;
 * ContractLength is a plain ushort, so it defaults to 0 rather than being unset.
 */
using System;
using System.Data.Common;

namespace Server.Sql.Object
{
    #region CODE DE L'OBJET
    [Serializable]
    public class SqlTransaction : SqlObject
    {
        public uint? IdWorld;
        public uint? IdTeam;
        public ulong? IdPlayer;
        public ushort? TypeTransaction;
        public ushort? Season;
        public ushort? Day;
        public ushort ContractLength;
        public string Surname;
        public string Name;
        public string TeamName;
        public TypeLeague TypeLeague;

        public SqlTransaction() : base() { }
    }
    #endregion
}
