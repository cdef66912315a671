/*
 * SqlObject carrying optional team and game ids, a name, a formation name, and nullable game type
 * and game group values.
 */
using System;

namespace Server.Sql.Object
{
    public class SqlInfoTeamMatchModifier : SqlObject
    {
        public uint? IdTeam;
        public uint? IdGame;
        public string Name;
        public string FormationName;
        public TypeGame? TypeGame;
        public TypeGameGroup? TypeGameGroup;

        public SqlInfoTeamMatchModifier()
            : base()
        {
        }
    }
}
