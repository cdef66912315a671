/*
 * Holds the client's shared session state: account, manager, team, world, league, season and
 * calendar values, references to several views, and the shop. Everything lives in one lazily
 * created instance. Most values are properties that raise a change notification on each set, so
 * bound views refresh, while a few are plain fields that notify nothing. The reset methods are
 * layered: Reset clears the account id and calls ResetManager, and ResetData invalidates the
 * shared caches and views and can also call ResetTeam. UpdateStatMatches queries the team's
 * matches for the current season asynchronously and fills the last and next match, with their
 * opponent ids, when the query completes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Client.DataView;
using Client.Utils;
using Server.Sql;
using Server.Sql.Object;


namespace Client.Utils
{
    /// <summary>
    /// This is main identifying class.
    /// In order to work the id must not change
    /// </summary>
    public class Identifier : DataView.DataView
    {
        /// <summary>
        /// Id of account in database.
        /// </summary>
        private ulong _IdAccount;
        public ulong IdAccount
        {
            get { return _IdAccount; }
            set 
            {
                _IdAccount = value;
                this.RaisePropertyChanged("IdAccount");
            }
        }
        
        /// <summary>
        /// Id of current manager
        /// </summary>
        private ulong _IdManager;
        public ulong IdManager
        {
            get { return _IdManager; }
            set 
            {
                _IdManager = value;
                this.RaisePropertyChanged("IdManager");
            }
        }
        private TypeManager _typeManager;
        public TypeManager TypeManager
        {
            get { return _typeManager; }
            set 
            {
                _typeManager = value;
                this.RaisePropertyChanged("TypeManager");
            }
        }

        /// <summary>
        /// Name of character
        /// </summary>
        private string _CharacterName = "";
        public string CharacterName
        {
            get
            {
                return _CharacterName;
            }
            set
            {
                _CharacterName = value;
                this.RaisePropertyChanged("CharacterName");
            }
        }



        /// <summary>
        /// Id of player's team
        /// </summary>
        private uint _IdTeam;
        public uint IdTeam
        {
            get { return _IdTeam; }
            set 
            {
                _IdTeam = value;
                this.RaisePropertyChanged("IdTeam");
            }
        }
        private string _TeamName = "";

        public string TeamName
        {
            get { return _TeamName; }
            set
            {
                _TeamName = value;
                this.RaisePropertyChanged("TeamName");
            }

        }
        private string _City = "";
        public string City
        {
            get
            {
                return _City;
            }
            set
            {
                _City = value;
                this.RaisePropertyChanged("City");
            }
        }

        /// <summary>
        /// Id of world where the team belongs to
        /// </summary>
        private uint _IdWorld;
        public uint IdWorld
        {
            get { return _IdWorld; }
            set 
            {
                _IdWorld = value;
                this.RaisePropertyChanged("IdWorld");
            }
        }
        private TypeLeague _typeLeague;
        public TypeLeague TypeLeague
        {
            get { return _typeLeague; }
            set 
            {
                _typeLeague = value;
                // CountTeam is updated before the change notification, so a handler reacting to
                // TypeLeague already reads the matching team count.
                UpdateCountTeam(_typeLeague);
                this.RaisePropertyChanged("TypeLeague");
            }
        }
        /// <summary>
        /// Returns the league as its numeric value, for example 2 for (TypeLeague)(2), for callers
        /// that need a plain number instead of the enum.
        /// </summary>
        public uint ui32TypeLeague()
        {
            return Convert.ToUInt32(_typeLeague);
        }

        private ushort _startSeason;
        /// <summary>
        /// Startng season when world has been created
        /// </summary>
        public ushort StartSeason
        {
            get { return _startSeason; }
            set 
            {
                _startSeason = value;
                this.RaisePropertyChanged("StartSeason");
            }
        }

        /// <summary>
        /// Starts at 2000 until a value is set; ResetTeam and ResetManager set it to 0.
        /// </summary>
        private ushort _season = 2000;
        public ushort Season
        {
            get
            {
                return _season;
            }
            
            set
            {
                _season = value;
                this.RaisePropertyChanged("Season");           
            }
        }
        private TypeDay _day;

        public TypeDay Day
        {
            get { return _day; }
            set 
            {
                _day = value;
                this.RaisePropertyChanged("Day");
            }
        }
        private uint _hour;
        /// <summary>
        /// Define the current hour in timezone of team
        /// </summary>
        public uint Hour
        {
            get { return _hour; }
            set 
            {
                _hour = value;
                this.RaisePropertyChanged("Hour");
            }
        }
        private uint _division;
        /// <summary>
        /// Defines team is a division
        /// </summary>
        public uint Division
        {
            get { return _division; }
            set 
            {
                _division = value;
                this.RaisePropertyChanged("Division");
            }
        }
        /// <summary>
        /// Computed on each read from ClientTime and not stored. It takes the hours left in the day
        /// to reach the next day's hour 0, then removes the leftover minutes and seconds.
        /// </summary>
        public DateTime Midnight
        {
            get
            {
                // When the client hour is 0, 24 hours are added, so the result is the following
                // midnight rather than the one just passed.
                DateTime nextDay = Identifier.Instance.ClientTime.AddHours(24 - Identifier.Instance.ClientTime.Hour);

                // Example: ClientTime 14:37:20 plus 10 hours gives 00:37:20 the next day, and
                // removing 37 minutes and 20 seconds gives 00:00:00.
                return nextDay.AddMinutes(- nextDay.Minute).AddSeconds(- nextDay.Second );
            }
        }

        /// <summary>
        /// A plain field, so changes raise no notification; it is written by UpdateCountTeam and
        /// set back to 0 by the reset methods.
        /// </summary>
        public uint CountTeam;
        /// <summary>
        /// Maps league 1 to 32 teams, 2 to 64 and 3 to 128. Any other value, including 0, matches
        /// no case and leaves CountTeam unchanged.
        /// </summary>
        public void UpdateCountTeam(TypeLeague typeLeague)
        {
            switch (typeLeague)
            {
                case (TypeLeague)(1):
                    CountTeam = 32;
                    break;
                case (TypeLeague)(2):
                    CountTeam = 64;
                    break;
                case (TypeLeague)(3):
                    CountTeam = 128;
                    break;
            }
        }
        /// <summary>
        /// True if we want to display the caracteristic in number
        /// </summary>
        public bool DisplayCaracNumber;


        /// <summary>
        /// Variable to help the fast access the profile of lastMatch opponent
        /// </summary>
         private uint _idTeamLastMatch;
        public uint IdTeamLastMatch
         {
             get { return _idTeamLastMatch; }
             set { _idTeamLastMatch = value;
            this.RaisePropertyChanged("IdTeamLastMatch"); 
             }
         }

         private uint _idTeamNextMatch;
         public uint IdTeamNextMatch
         {
             get { return _idTeamNextMatch; }
             set { _idTeamNextMatch = value;
            this.RaisePropertyChanged("IdTeamNextMatch"); 
             }
         }

         private SqlStatMatch _lastStatMatch;
         public SqlStatMatch LastStatMatch
         {
             get { return _lastStatMatch; }
             set { _lastStatMatch = value;
             this.RaisePropertyChanged("LastStatMatch"); 
             }
         }

         private SqlStatMatch _nextStatMatch;
         public SqlStatMatch NextStatMatch
         {
             get { return _nextStatMatch; }
             set { _nextStatMatch = value;
              this.RaisePropertyChanged("NextStatMatch"); 
             }
         }

         /// <summary>
         /// Indicate where to go when profil is changed
         /// </summary>
         public bool HandleTitular;
         public bool HandleRoster;
         public bool HandleTraining;
         public bool HandleGameplan;
         public bool HandlePhilosophy;


        
        /// <summary>
        /// Created on the first read of Instance. Since the constructor is private, every caller
        /// shares this one object, which is also the object Midnight reads its time from.
        /// </summary>
        private static Identifier _instance = null;

        public static Identifier Instance
        {
            // create instance if it doesnt exist yet
            get
            {
                if (_instance == null)
                    _instance = new Identifier();
                return _instance;
            }
        }

        /// <summary>
        /// View references assigned from outside. ResetData calls into MenuTodoRetractileView and
        /// CalendarBox, and into CharacterProfileHeader when resetTeam is true, so these must be
        /// set before it runs or a NullReferenceException follows.
        /// </summary>
        public Page Page;
        public CalendarBox CalendarBox;
        public CharacterProfileHeader CharacterProfileHeader;
        public NavigationHelperView NavigationHelperView;
        public MenuTodoRetractileView MenuTodoRetractileView;
        public ScrollTextView ScrollTextView;

        /// <summary>
        /// Plain fields with no notification; Midnight derives its value from ClientTime.
        /// </summary>
        public DateTime ServerTime;
        public DateTime ClientTime;
        public bool LimitedMode;

        /// <summary>
        /// List of world targeted by the endurance tournament registration
        /// </summary>
        List<UInt64> _WorldRegistred;
        public List<UInt64> WorldRegistred
        {
            get
            {
                return _WorldRegistred;
            }
            set
            {
                _WorldRegistred = value;
                this.RaisePropertyChanged("WorldRegistred");
            }
        }

        ObservableCollection<uint> _AvailableSeasons;
        public ObservableCollection<uint> AvailableSeasons
        {
            get
            {
                return _AvailableSeasons;
            }
            set
            {
                _AvailableSeasons = value;
                this.RaisePropertyChanged("AvailableSeasons");
            }
        }
        /// <summary>
        /// Store the shop
        /// </summary>
        public Shop Shop;
        private Identifier() { }

        /// <summary>
        /// Clears the team, league, season, display flag and match data. It leaves the account id,
        /// manager, StartSeason, CharacterName and City as they are.
        /// </summary>
        public void ResetTeam()
        {
            IdTeam = 0;
            TeamName = "";
            IdWorld = 0;
            TypeLeague = (TypeLeague)(0);
            // Set explicitly because assigning league 0 above runs UpdateCountTeam, which has no
            // case for 0 and would keep the old count.
            CountTeam = 0;
            Season = 0;
            DisplayCaracNumber = false;
            Division = 0;
            LastStatMatch = null;
            NextStatMatch = null;
            IdTeamNextMatch = 0;
            IdTeamLastMatch = 0;
        }

        /// <summary>
        /// Reset all the value only managerish values, not account data.
        /// </summary>
        public void ResetManager()
        {
            // Clears the manager id and type along with the same team, league and season values as
            // ResetTeam; the match data and DisplayCaracNumber are left untouched.
            IdManager = 0;
            TypeManager = (TypeManager)(0);
            IdTeam = 0;
            TeamName = "";
            IdWorld = 0;
            TypeLeague = (TypeLeague)(0);
            // Cleared here for the same reason as in ResetTeam: league 0 does not change
            // CountTeam.
            CountTeam = 0;
            Season = 0;
            Division = 0;
        }

        public void ResetData(bool resetTeam)
        {
            TeamCommon.Instance.Invalidate();
            PlayerCommon.Instance.Invalidate();
            ServerData.Instance.Invalidate();
            ScoutListCommon.Instance.ForceInvalidate();
            ShortListCommon.Instance.Invalidate();

            MenuTodoRetractileView.Reset();
            CalendarBox.Reset();
            WorldRegistred = null;

            // With resetTeam, the profile header is hidden before the team values are zeroed.
            if (resetTeam)
            {
                CharacterProfileHeader.Visibility = Visibility.Collapsed;
                ResetTeam();
            }
        }

        /// <summary>
        /// Clears the account id and then all manager and team values through ResetManager. It does
        /// not touch caches or views, which ResetData handles.
        /// </summary>
        public void Reset()
        {
            IdAccount = 0;
            ResetManager();
        }
        
        /// <summary>
        /// Builds the list of season to be displayed to user in leaderboard.
        /// </summary>
        public void UpdateAvailableSeasons()
        {
            // The new collection is filled first and assigned in one step, so bindings get a
            // single AvailableSeasons notification instead of one per item. Example: StartSeason
            // 2003 and Season 2005 give 2003, 2004, 2005. If StartSeason is above Season the list
            // is empty. Since Season is a ushort and i a uint, i can step past Season's maximum
            // without wrapping.
            ObservableCollection<uint> seasons = new ObservableCollection<uint>();
            for (uint i = StartSeason; i <= Season; i++)
                seasons.Add(i);
            AvailableSeasons = seasons;
        }

        /// <summary>
        /// Reads the team's matches of the season (in play order: pre-season, season, play-offs,
        /// week by week) and keeps the last one played and the next one to play, with their
        /// opponents.
        /// </summary>
        public void UpdateStatMatches()
        {
            // No query is sent until both a world and a team are known.
            if (IdWorld == 0 || IdTeam == 0)
                return;
            DataBaseLite.SelectStatMatch select = new DataBaseLite.SelectStatMatch();
            // The handler is attached before DoWork starts the query, so the completion is not
            // missed.
            select.Completed += (sender, e) =>
            {
                // On an error or an empty result, the previous last and next match values stay as
                // they were.
                if (e.Error != null || e.Result == null)
                    return;
                SqlStatMatch last = null, next = null;
                foreach (SqlStatMatch match in e.Result.DataList)
                {
                    // The first planned or running match in the list becomes the next match and
                    // later ones are ignored. Every other match overwrites last, so the final such
                    // match in the list wins.
                    if (match.TypeStatus == TypeStatus.PLANNED || match.TypeStatus == TypeStatus.RUNNING)
                    {
                        if (next == null)
                            next = match;
                    }
                    else
                        last = match;
                }
                LastStatMatch = last;
                NextStatMatch = next;
                // The opponent is whichever side is not this team. Example: with IdTeam 7, a match
                // with local 7 and visitor 12 gives 12, and one with local 12 and visitor 7 also
                // gives 12.
                IdTeamLastMatch = last == null ? 0 : (uint)(last.IdTeamLocal == IdTeam ? last.IdTeamVisitor : last.IdTeamLocal);
                IdTeamNextMatch = next == null ? 0 : (uint)(next.IdTeamLocal == IdTeam ? next.IdTeamVisitor : next.IdTeamLocal);
            };
            // The filter takes IdWorld, IdTeam and Season as they are at call time.
            select.DoWork(new Server.Sql.Filter.SqlFilterStatMatch { IdWorld = IdWorld, IdTeam = IdTeam, Season = Season }, this);
        }

        /// <summary>
        /// Plain field that starts empty and raises no notification.
        /// </summary>
        public string ShopPageAddress = "";
    }
}
