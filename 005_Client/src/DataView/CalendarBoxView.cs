/*
 * Holds the texts and state a calendar box binds to: localized title, season-phase, next-match and
 * today texts, a day number, plain year, hour and day strings, and a collection of checked flags.
 * The setters of the localized texts, Day and ButtonsChecked raise change notifications, but the
 * year, hour and day strings do not. The view also exposes the shared CommonView and ToolTipView
 * instances, so the box can bind to them through it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Collections.ObjectModel;
using Server.Sql;
using DataBaseLite;
using Client.Utils;
using System.Windows.Controls;

namespace Client.DataView
{
    public class CalendarBoxView : DataView
    {
        public CalendarBoxView ( )
        {
           if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
           {
               return;
           }
        }

        /// <summary>
        /// Starts as the shared CommonView instance; the setter swaps it for this view only and
        /// raises no notification.
        /// </summary>
        private CommonView _commonView = CommonView.Instance;
        public CommonView CommonView
        {
            get
            {
                return _commonView;
            }
            set
            {
                _commonView = value;
            }
        }

        /// <summary>
        /// Same pattern as CommonView: the shared instance by default, replaceable without
        /// notification.
        /// </summary>
        private ToolTipView _toolTipView = ToolTipView.Instance;
        public ToolTipView ToolTipView
        {
            get
            {
                return _toolTipView;
            }
            set
            {
                _toolTipView = value;
            }
        }

        // Fields of the class

        private LocalizedFormatedString _stringCalendarTitle;
        private LocalizedFormatedString _stringPreSeasonText;
        private LocalizedFormatedString _stringSeasonsGamesText;
        private LocalizedFormatedString _stringBowlText;
        private LocalizedFormatedString _stringNextMatch;
        private LocalizedFormatedString _stringToday;
        /// <summary>
        /// Stored as UInt16, so Day ranges from 0 to 65535.
        /// </summary>
        private UInt16 _day;

        /// <summary>
        /// Replacing the collection is announced by the ButtonsChecked setter; changes to single
        /// flags are announced by the ObservableCollection itself.
        /// </summary>
        private ObservableCollection<bool> _buttonsChecked;


        // Properties

        public LocalizedFormatedString StringCalendarTitle
        {
            get { return _stringCalendarTitle; }
            set
            {
                _stringCalendarTitle = value;
                RaisePropertyChanged("StringCalendarTitle");
            }
        }

        public LocalizedFormatedString StringPreSeasonText
        {
            get { return _stringPreSeasonText; }
            set
            {
                _stringPreSeasonText = value;
                RaisePropertyChanged("StringPreSeasonText");
            }
        }

        public LocalizedFormatedString StringSeasonsGamesText
        {
            get { return _stringSeasonsGamesText; }
            set
            {
                _stringSeasonsGamesText = value;
                RaisePropertyChanged("StringSeasonsGamesText");
            }
        }

        public LocalizedFormatedString StringBowlText
        {
            get { return _stringBowlText; }
            set
            {
                _stringBowlText = value;
                RaisePropertyChanged("StringBowlText");
            }
        }

        public LocalizedFormatedString StringNextMatch
        {
            get { return _stringNextMatch; }
            set
            {
                _stringNextMatch = value;
                RaisePropertyChanged("StringNextMatch");
            }
        }

        public LocalizedFormatedString StringToday
        {
            get { return _stringToday; }
            set
            {
                _stringToday = value;
                RaisePropertyChanged("StringToday");
            }
        }

        public UInt16 Day
        {
            get { return _day; }
            set
            {
                _day = value;
                RaisePropertyChanged("Day");
            }
        }

        /// <summary>
        /// StringYear, StringHour and StringDay are plain auto-properties, so bound controls pick
        /// them up only when they next read them, not when they change.
        /// </summary>
        public String StringYear{ get; set; }
        
        public String StringHour{ get; set; }

        public String StringDay{ get; set; }

        public ObservableCollection<bool> ButtonsChecked
        {
            get { return _buttonsChecked; }
            set
            {
                _buttonsChecked = value;
                RaisePropertyChanged("ButtonsChecked");
            }
        }
    }
}
