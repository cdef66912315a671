/*
 * Wraps a draft-round row together with related rows joined to it, and derives display strings
 * from those rows. The related rows sit in a list that holds at most one object per exact runtime
 * type. Most player properties look up a SqlDraftRoundMore in that list and return an empty string
 * when it is missing or when IdPlayer has no value. Height and weight ratings are interpolated
 * through Physic, then converted to feet and inches or to pounds. Round needs NbTeamsInLeague to
 * be set before it is read, and assigning Team raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBaseLite.Handler;
using Server.Sql.Object;
using System.ComponentModel;
using Client.Utils;
using SimulationServer.Simulation.Formula;

namespace Server.Sql.Join
{
    public class SqlDraftRoundJoin : SqlDraftRound
    {
        #region Variable

        /// <summary>
        /// Holds at most one object per exact runtime type, because AddJoin skips duplicates.
        /// </summary>
        private List<SqlObject> _sqlObjectJoin;
        private FullTeam _Team;

        #endregion

        #region Constructeur

        public SqlDraftRoundJoin()
            : base()
        {
            _sqlObjectJoin = new List<SqlObject>();
        }

        #endregion

        #region Fonction

        /// <summary>
        /// Keeps the first object added for a type; a later object of the same type is ignored
        /// rather than replacing it. Matching uses the exact GetType, so a subclass counts as a
        /// different type.
        /// </summary>
        public void AddJoin(SqlObject obj)
        {
            if (_sqlObjectJoin.FirstOrDefault(sqlJoin => sqlJoin.GetType() == obj.GetType()) == null)
                _sqlObjectJoin.Add(obj);
        }

        /// <summary>
        /// Returns null when no object of exactly type T was added; an instance of a subclass of T
        /// is not found.
        /// </summary>
        public T GetJoin<T>() where T : SqlObject
        {
            T sqlObject = _sqlObjectJoin.FirstOrDefault(sqlJoin => sqlJoin.GetType() == typeof(T)) as T;
            return sqlObject;
        }

        #endregion

        #region Propriété

        public List<SqlObject> SqlObjectJoin
        {
            get
            {
                return _sqlObjectJoin;
            }
        }

        public string FullPlayerName
        {
            get
            {
                var playerJoin = SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlDraftRoundMore)) as SqlDraftRoundMore;
                // Produces surname first, as "Surname, Name".
                if (playerJoin == null || !IdPlayer.HasValue) return string.Empty;
				return string.Format("{0}, {1}", playerJoin.PlayerSurname, playerJoin.PlayerName);
            }
        }

        public string FullTeamName
        {
            get
            {
                var playerJoin = SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlDraftRoundMore)) as SqlDraftRoundMore;
                // Unlike the player properties, this does not require IdPlayer, so the team still
                // shows for a pick that has no player.
                if (playerJoin == null) return string.Empty;
                return string.Format("{0}, {1}", playerJoin.TeamCity, playerJoin.TeamName);
            }
        }

        public string HeightInFeetFormated
        {
            get
            {
                var playerJoin = SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlDraftRoundMore)) as SqlDraftRoundMore;
                if (playerJoin != null && IdPlayer.HasValue)
                {
                    // Maps the height rating linearly from rating 15 (Physic.Height_15) to rating
                    // 99 (Physic.Height_99), and the result is then converted with
                    // Physic.OneMeterInFeet.
                    var height = Physic.GetValueWithLinearInterpolation(Physic.Height_15, Physic.Height_99, 15, 99, playerJoin.Height.Value);
                    var heightInFeet = height * Physic.OneMeterInFeet;
                    // Splits the feet into whole feet and inches, both rounded down: 6.25 ft gives
                    // feetMaj 6, feetMin 0.25 and pouce floor(3.0) = 3, which is formatted as
                    // "6'3''".
                    int feetMaj = (int)Math.Floor(heightInFeet);
                    double feetMin = heightInFeet - feetMaj;
                    int pouce = (int)Math.Floor(feetMin * 12);
                    return string.Format("{0}'{1}''", feetMaj, pouce);
                }
                return string.Empty;
            }
        }

        public string WeightInPoundsFormated
        {
            get
            {
                var playerJoin = SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlDraftRoundMore)) as SqlDraftRoundMore;
                if (playerJoin != null && IdPlayer.HasValue)
                {
                    var weight = Physic.GetValueWithLinearInterpolation(Physic.Weight_10, Physic.Weight_99, 10, 99, playerJoin.Weight.Value);
                    var weightInPounds = weight * Physic.OneKiloInPounds;
                    // Rounds down to whole pounds, so 200.9 becomes "200".
                    return string.Format("{0}", (int)Math.Floor(weightInPounds));
                }
                return string.Empty;
            }
        }

        public string TypePlayer
        {
            get
            {
                var playerJoin = SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlDraftRoundMore)) as SqlDraftRoundMore;
                if (playerJoin != null && IdPlayer.HasValue)
                {
                    return playerJoin.TypePlayer.ToString();
                }
                return string.Empty;
            }
        }

        public string FullDraftTeamName
        {
            get
            {
                var playerJoin = SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlDraftRoundMore)) as SqlDraftRoundMore;
                if (playerJoin != null && IdPlayer.HasValue)
                {
                    // A pro pick shows the player's university team, and a university pick shows
                    // the high school team. Any other league value falls through to an empty
                    // string.
                    switch (this.TypeLeague.Value)
                    {
                        case Server.Sql.TypeLeague.PRO:
                            return string.Format("{0}, {1}", playerJoin.TeamUniversityCity, playerJoin.TeamUniversityName);
                        case Server.Sql.TypeLeague.UNIVERSITY:
                            return string.Format("{0}, {1}", playerJoin.TeamHighSchoolCity, playerJoin.TeamHighSchoolName);
                    }
                }
                return string.Empty;
            }
        }

        public int Round
        {
            get
            {
                // Lap is the 1-based overall pick number. With 30 teams, pick 30 gives (29/30)+1 =
                // 1 and pick 31 gives (30/30)+1 = 2. NbTeamsInLeague must be nonzero, or the
                // integer division throws.
                return ((Lap.Value - 1) / NbTeamsInLeague) + 1;
            }
        }

        public int NbTeamsInLeague { get; set; }

        public float Average 
        {
            get
            {
                // Average reads a joined SqlPlayer rather than SqlDraftRoundMore, and gives 0 when
                // none was joined.
                var player = SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlPlayer)) as SqlPlayer;

                if (player == null)
                    return 0F;

                return player.Average;
            }
        }

        #endregion

        #region Propriété lié au Team

        public FullTeam Team
        {
            get { return _Team; }
            // Raises the notification on every assignment, even when the value is unchanged.
            set
            {
                _Team = value;
                RaisePropertyChanged("Team");
            }
        }

        /// <summary>
        /// Assigns through the property so that listeners receive the "Team" notification.
        /// </summary>
        public void UpdateTeam(FullTeam team)
        {
            Team = team;
        }

        #endregion

        #region PropertyChanged implementation

        /// <summary>
        /// The PropertyChanged event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property which value changed. Example : "Message"</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // The event is null when there are no subscribers, so it is checked before it is
            // invoked.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
