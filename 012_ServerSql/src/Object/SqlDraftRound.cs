/*
 * Represents one draft round row: the world, season, league type, lap, team and the drafted
 * player, whose id may be null. Each property stores into a private nullable field. It calls
 * RaisePropertyChanged with its own name only when the new value differs from the stored one. The
 * row's Id is inherited from SqlObject.
 */
using System;
using System.Runtime.Serialization;
using Server.Sql.Table;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlDraftRound : SqlObject
    {
        [DataMember(IsRequired = true)]
        public ulong? IdPlayer
        {
            get { return IdPlayerField; }
            set
            {
                // Nullable Equals treats two nulls as equal. Assigning null to an unset player
                // raises no notification, while changing 4 to null, or null to 4, does.
                if (!IdPlayerField.Equals(value))
                {
                    IdPlayerField = value;
                    RaisePropertyChanged("IdPlayer");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public uint? IdTeam
        {
            get { return IdTeamField; }
            set
            {
                if (!IdTeamField.Equals(value))
                {
                    IdTeamField = value;
                    RaisePropertyChanged("IdTeam");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public uint? IdWorld
        {
            get { return IdWorldField; }
            set
            {
                if (!IdWorldField.Equals(value))
                {
                    IdWorldField = value;
                    RaisePropertyChanged("IdWorld");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public ushort? Lap
        {
            get { return LapField; }
            set
            {
                if (!LapField.Equals(value))
                {
                    LapField = value;
                    RaisePropertyChanged("Lap");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public uint? Season
        {
            get { return SeasonField; }
            set
            {
                if (!SeasonField.Equals(value))
                {
                    SeasonField = value;
                    RaisePropertyChanged("Season");
                }
            }
        }

        [DataMember(IsRequired = true)]
        public TypeLeague? TypeLeague
        {
            get { return TypeLeagueField; }
            set
            {
                if (!TypeLeagueField.Equals(value))
                {
                    TypeLeagueField = value;
                    RaisePropertyChanged("TypeLeague");
                }
            }
        }

        #region Private Field

        /// <summary>
        /// These fields start null, so a new object reports all six properties as unset until they
        /// are assigned or bound.
        /// </summary>
        private ulong? IdPlayerField;
        private uint? IdTeamField;
        private uint? IdWorldField;
        private ushort? LapField;
        private uint? SeasonField;
        private TypeLeague? TypeLeagueField;

        #endregion
    }
}
