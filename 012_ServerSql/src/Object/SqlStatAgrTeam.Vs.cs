using System.Collections.Generic;
using Server.Sql.Tool.Stat;

namespace Server.Sql.Object
{
    public partial class SqlStatAgrTeam
    {
        /// <summary>The team's figures per match, in StatCalculator.StatTeamList's order, read from RawTeamVsOpponent.</summary>
        public List<string> TeamVsOpponent
        {
            get { return StatHelper.ConvertFromRaw(RawTeamVsOpponent); }
        }

        /// <summary>Its opponents' figures against it, read from RawOpponentVsTeam.</summary>
        public List<string> OpponentVsTeam
        {
            get { return StatHelper.ConvertFromRaw(RawOpponentVsTeam); }
        }
    }
}
