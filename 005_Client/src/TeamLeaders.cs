using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client
{
    /// <summary>A team leaders table (LeadersView); setting the leader type, last, loads its teams.</summary>
    public class TeamLeaders : UserControl
    {
        private TypeLeaderTeam _typeLeaderTeam;
        private SqlDictionaryStatLeaderTeam _leaders;

        public TypeMatch TypeMatch { get; set; }
        public TypeLeague League { get; set; }
        public ushort Season { get; set; }
        public LocalizedString Header { get; set; }

        public SqlDictionaryStatLeaderTeam Leaders
        {
            get { return _leaders; }
            private set { _leaders = value; DataContext = null; DataContext = this; }
        }

        public TypeLeaderTeam TypeLeaderTeam
        {
            get { return _typeLeaderTeam; }
            set
            {
                _typeLeaderTeam = value;
                if (Identifier.Instance.IdWorld == 0)
                    return;
                SelectLeaderTeams select = new SelectLeaderTeams();
                select.Completed += (sender, e) => { if (e.Error == null) Leaders = e.Result; };
                select.DoWork(new SqlFilterStatAgrLeaderTeam { IdWorld = Identifier.Instance.IdWorld, League = League, Season = Season, TypeLeaderTeam = value, TypeMatch = TypeMatch }, this);
            }
        }

        public TeamLeaders()
        {
            DataContext = this;
        }
    }
}
