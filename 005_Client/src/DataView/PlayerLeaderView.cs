/*
 * Loads a ranking of leading players for one stat type and exposes it for binding. Setting
 * TypeLeader sends the query with the League, TypeMatch and SelectedSeason values current at that
 * moment, so those must be set first. The completion handler stores the result in Leaders and
 * takes its first entry as FirstPlayer, which loads that player's face image; it then stops the
 * wait indicator and raises the static OnSelectLeaderPlayersCompleted event. SelectedIndex works
 * as a one-shot action that opens a player summary and resets itself, and in design mode Header
 * and Leaders return fixed sample data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using DataBaseLite;
using Client.Utils;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Join;
using Server.Sql.Filter;

namespace Client.DataView
{
    public class PlayerLeaderView : DataView
    {
        /// <summary>
        /// hasValue is true only when the request succeeded and returned at least one leader.
        /// </summary>
        public delegate void CallbackComplete ( bool hasValue );

        private LocalizedString _Header;
        public LocalizedString Header
        {
            get
            {
                // The designer gets the sample header instead of the unset real one.
                if ( DesignerProperties.GetIsInDesignMode ( new DependencyObject ( ) ) )
                {
                    return FakeHeader;
                }
                return _Header;
            }
            set
            {
                _Header = value;
                RaisePropertyChanged ( "Header" );
            }
        }
            
        private TypeLeaderPlayer _TypeLeader;
        public TypeLeaderPlayer TypeLeader
        {
            get
            {
                return _TypeLeader;
            }
            set
            {
                _TypeLeader = value;
                RaisePropertyChanged ( "TypeLeader" );
                // Later changes to League, TypeMatch or SelectedSeason do not resend the query;
                // only setting TypeLeader again does.
                SqlFilterStatAgrLeaderPlayer filter = new SqlFilterStatAgrLeaderPlayer ( )
                    {
                        TypeLeaderPlayer    = value,
                        League              = League,
                        TypeMatch           = TypeMatch,
                        Season              = SelectedSeason
                    };
                // The wait indicator starts only when the query is sent, since it is stopped only
                // in the completion handler; with world id 0 no query is sent.
                if ( Identifier.Instance.IdWorld != 0 )
                {
                    LoadingManager.Instance.StartWaiting();
                    selectLeaderPlayers.DoWork ( filter , this , Identifier.Instance.IdWorld );
                }
            }
        }

        private LocalizedString _FakeHeader;
        public LocalizedString FakeHeader
        {
            get
            {
                if ( _FakeHeader == null )
                {
                    // Built once on first read and kept for later reads.
                    _FakeHeader = new LocalizedString ( "Text localized" );
                }
                return _FakeHeader;
            }
        }

        /// <summary>
        /// One request object per view; the constructor attaches its completion handler except in
        /// design mode.
        /// </summary>
        private SelectLeaderPlayers selectLeaderPlayers = new SelectLeaderPlayers ( );

        public TypeLeague League { get; set; }
        public TypeMatch TypeMatch { get; set; }
        public bool IsDefense { get; set; }
        public bool IsCount { get; set; }
        public float? StatValueCriteria { get; set; }
        public UInt16 SelectedSeason { get; set; }

        private int _selectedIndex;
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
                // Any index other than -1 opens the summary of the player at that position and
                // then resets the index, so the same row can be picked again and bound controls
                // are told the value is -1. The position is counted in the enumeration order of
                // Leaders.Data.Values, and an index past its end makes ElementAt throw.
                if (_selectedIndex != -1)
                {
                    FootUsPage.CurrentPage.ShowPlayerSummary(Leaders.Data.Values.ElementAt(_selectedIndex).IdPlayer.Value, true);
                    _selectedIndex = -1;
                }
                RaisePropertyChanged("SelectedIndex");
            }
        }

        private SqlDictionaryStatLeaderPlayer _Leaders;
        public SqlDictionaryStatLeaderPlayer Leaders
        {
            get
            {
                if ( System.ComponentModel.DesignerProperties.GetIsInDesignMode ( new System.Windows.DependencyObject ( ) ) )
                {
                    return DesignLeaders;
                }
                return _Leaders;
            }
            set
            {
                _Leaders = value;
                RaisePropertyChanged ( "Leaders" );
            }
        }

        private SqlStatLeaderPlayer _FirstPlayer;
        public SqlStatLeaderPlayer FirstPlayer
        {
            get
            {
                return _FirstPlayer;
            }
            set
            {
                _FirstPlayer = value;
                RaisePropertyChanged ( "FirstPlayer" );
                // When FirstPlayer is null or has no player type, PlayerFace keeps its previous
                // image.
                if ( _FirstPlayer != null )
                {
                    if ( _FirstPlayer.PlayerType != null )
                    {
                        PlayerFace = ImageProvider.Instance.GetImage ( (Server.Sql.Player_Type)_FirstPlayer.PlayerType ); 
                    }
                }
            }
        }

        /// <summary>
        /// Starts with whatever image GetBitmapImageOrDefault returns for null.
        /// </summary>
        private BitmapImage _PlayerFace = Client.Utils.ImageManager.GetBitmapImageOrDefault(null);

        public BitmapImage PlayerFace
        {
            get
            {
                return _PlayerFace;
            }
            set
            {
                _PlayerFace = value;
                RaisePropertyChanged("PlayerFace");
            }
        }
        private SqlDictionaryStatLeaderPlayer _DesignLeaders;
        public SqlDictionaryStatLeaderPlayer DesignLeaders
        {
            get
            {
                // Five sample leaders keyed 1 to 5, with totals falling from 500 to 100, built on
                // first read.
                if ( _DesignLeaders == null )
                {
                    _DesignLeaders = new SqlDictionaryStatLeaderPlayer ( );
                    _DesignLeaders.Data = new System.Collections.Generic.Dictionary< UInt64 , Server.Sql.Object.SqlStatLeaderPlayer > ( );
                    _DesignLeaders.Data.Add(1,new SqlStatLeaderPlayer ( )
                        {
                            Total = 500,
                            PlayerName = "AName",
                            PlayerSurname = "BSurname",
                            TeamCity = "A City",
                            TeamName = "A Name"
                        } );
                    _DesignLeaders.Data.Add(2,new SqlStatLeaderPlayer ( )
                        {
                            Total = 400,
                            PlayerName = "BName",
                            PlayerSurname = "BSurname",
                            TeamCity = "B City",
                            TeamName = "B Name"
                        } );
                    _DesignLeaders.Data.Add(3,new SqlStatLeaderPlayer ( )
                        {
                            Total = 300,
                            PlayerName = "CName",
                            PlayerSurname = "CSurname",
                            TeamCity = "C City",
                            TeamName = "C Name"
                        } );
                    _DesignLeaders.Data.Add(4,new SqlStatLeaderPlayer ( )
                        {
                            Total = 200,
                            PlayerName = "DName",
                            PlayerSurname = "DSurname",
                            TeamCity = "D City",
                            TeamName = "D Name"
                        } );
                    _DesignLeaders.Data.Add(5,new SqlStatLeaderPlayer ( )
                        {
                            Total = 100,
                            PlayerName = "EName",
                            PlayerSurname = "ESurname",
                            TeamCity = "E City",
                            TeamName = "E Name"
                        } );
	
                }
                return _DesignLeaders;
            }
        }

        public PlayerLeaderView ( )
        {
            IsDefense = false;
            League = TypeLeague.PRO;
            SelectedSeason = 2000;
            // Goes through the setter, which skips the summary for -1 and only raises the
            // notification.
            SelectedIndex = -1;
            if ( System.ComponentModel.DesignerProperties.GetIsInDesignMode ( new System.Windows.DependencyObject ( ) ) )
            {
                return;
            }
            selectLeaderPlayers.Completed += new EventHandler< SelectLeaderPlayersCompletedEventArgs > ( SelectLeaderPlayersCompleted );
        }

        /// <summary>
        /// Static, so it is shared by every instance and fires after any instance's request
        /// completes.
        /// </summary>
        static public event CallbackComplete OnSelectLeaderPlayersCompleted;

        void SelectLeaderPlayersCompleted ( object sender , SelectLeaderPlayersCompletedEventArgs e )
        {
            // The wait indicator is stopped only inside this check, after the result or error is
            // handled, so a completion carrying another user state leaves it running.
            if ( e.UserState == this )
            {
                if ( e.Error == null )
                {
                    Leaders = e.Result;
                    // FirstOrDefault gives null for an empty result, which leaves the face image
                    // unchanged.
                    FirstPlayer = e.Result.Data.Values.FirstOrDefault ( );
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox ( "ERROR_COM" );
                }
                LoadingManager.Instance.StopWaiting();
                if ( OnSelectLeaderPlayersCompleted != null )
                {
                    // The error check comes first, so e.Result is not read when the request
                    // failed.
                    OnSelectLeaderPlayersCompleted ( e.Error == null && e.Result.Data.Count > 0 );
                }
            }
        }
    }
}
