using Client.Utils;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// Leader board for one team statistic (TeamLeaders), loaded for the current world; the
    /// leader type is set last and starts the query with the match type, league and season.
    /// </summary>
    public class TeamLeadersView : DataView
    {
        private LocalizedString _header;
        private TypeLeaderTeam _typeLeaderTeam;
        private SqlDictionaryStatLeaderTeam _leaders;

        public TypeMatch TypeMatch { get; set; }
        public TypeLeague League { get; set; }
        public ushort Season { get; set; }

        public LocalizedString Header
        {
            get { return _header; }
            set { _header = value; RaisePropertyChanged("Header"); }
        }

        public SqlDictionaryStatLeaderTeam Leaders
        {
            get { return _leaders; }
            private set { _leaders = value; RaisePropertyChanged("Leaders"); }
        }

        public TypeLeaderTeam TypeLeaderTeam
        {
            get { return _typeLeaderTeam; }
            set
            {
                _typeLeaderTeam = value;
                if (Identifier.Instance.IdWorld == 0)
                    return;
                // A request object per query, so only this query's reply sets the leaders.
                SelectLeaderTeams select = new SelectLeaderTeams();
                select.Completed += (sender, e) => { if (e.Error == null) Leaders = e.Result; };
                select.DoWork(new SqlFilterStatAgrLeaderTeam { IdWorld = Identifier.Instance.IdWorld, League = League, Season = Season, TypeLeaderTeam = value, TypeMatch = TypeMatch }, this);
            }
        }
    }
}
