/*
 * Pairs one player with that player's stat rows and a StatCalculator built over them, answering
 * stat queries for the player's type. The constructor copies the rows into StatList with ToList
 * and hands that same list to the calculator. MainStat and PlayerType read IdPlayerType.Value,
 * which throws when the player has no type.
 */
using System.Collections.Generic;
using Server.Sql.FullObject;
using Server.Sql.Object;
using System.Linq;
using Server.Sql.Table;

namespace Server.Sql.Tool.Stat
{
    public class StatAndPlayer
    {
        public List<SqlStatPlayerToTeamAndMatch> StatList { get; private set; }
        public StatCalculator<SqlStatPlayerToTeamAndMatch> Calculator { get; private set; }

        private SqlPlayer Player;

        public List<PropertieDescriptor> MainStat
        {
            get
            {
                return this.Calculator.MainStat(Player.IdPlayerType.Value);
            }
        }

        public string PlayerProfile
        {
            get
            {
                // The player's type appears by its enum name in brackets after the profile.
                return string.Format("{0} ({1})", Player.GetPlayerProfile(), Player.IdPlayerType.ToString());
            }
        }

        public Player_Type PlayerType
        {
            get{
               return Player.IdPlayerType.Value ;
            }
        }

        public string PlayerTypeFormated
        {
            get
            {
                return PlayerType.ToString();
            }
        }

        public bool IsQualified(StatGroup type)
        {
            return Calculator.IsQualified(type);
        }

        public List<PropertieDescriptor> GetStatByType(StatGroup type)
        {
            return Calculator.GetStatByType(type);
        }

        public float GetComparaisonValue(StatGroup type)
        {
            // A missing calculator gives 0 rather than an exception.
            if(Calculator == null)
            {
                return 0;
            }

            return Calculator.GetComparaisonValue(type);
        }

        public StatAndPlayer(SqlPlayer player, IEnumerable<SqlStatPlayerToTeamAndMatch> playerStat)
        {
            Player = player;
            StatList = playerStat.ToList();
            Calculator = new StatCalculator<SqlStatPlayerToTeamAndMatch>(StatList); 
        }
    }
}
