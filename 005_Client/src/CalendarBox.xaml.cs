/*
 * A WPF user control that shows a season calendar of 27 day checkboxes. The constructor registers
 * the control in the shared Identifier singleton, orders the checkboxes into dayCollection and
 * starts in the "Collapsed" visual state. UpdateDay fills the view's localized texts, marks the
 * current day and starts an asynchronous query for the team's next planned match.
 * SelectStatMatchCompleted then sets the next-match text and opens the calendar. Reset clears
 * those texts and closes it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Client.DataView;
using System.Windows.Media;
using Client.Utils;
using DataBaseLite;
using LocalizationLib;
using Localization = LocalizationLib.Localization;
using Server.Sql;
using Server.Sql.Filter;

namespace Client
{
	/// <summary>
	/// Description de CalendarBox.
	/// </summary>
	public partial class CalendarBox : UserControl
	{
		/// <summary>
		/// The view is looked up in the resources on every access, so it is null if the
		/// "CalendarBoxViewDS" resource is missing or has another type.
		/// </summary>
		public CalendarBoxView View
        { get { return Resources["CalendarBoxViewDS"] as CalendarBoxView; } }
        
        public CalendarBox()
		{
		    this.CurrentDayBackground = new SolidColorBrush(
		        new Color() { R = 58, G = 93, B = 165, A = 255 });
		    
			// Requis pour prendre en charge InitializeComponent
			this.InitializeComponent();

			this.SetValue(
			    LocalizationLib.LocalizedControl.ControlContentProperty,
                this.Content);
			// Stores this instance in the shared Identifier singleton, so it can be reached from
			// elsewhere.
			Identifier.Instance.CalendarBox = this;
			
			// The order of insertion is the day mapping: index i holds the checkbox for day i+1.
			// UpdateDay relies on this when it reads dayCollection[Day - 1].
			this.dayCollection = new System.Collections.ObjectModel
                .ObservableCollection<CheckBox>();
			this.dayCollection.Add(_day1);
			this.dayCollection.Add(_day2);
			this.dayCollection.Add(_day3);
			this.dayCollection.Add(_day4);
			this.dayCollection.Add(_day5);
			this.dayCollection.Add(_day6);
			this.dayCollection.Add(_day7);
			this.dayCollection.Add(_day8);
			this.dayCollection.Add(_day9);
			this.dayCollection.Add(_day10);
			this.dayCollection.Add(_day11);
			this.dayCollection.Add(_day12);
			this.dayCollection.Add(_day13);
			this.dayCollection.Add(_day14);
			this.dayCollection.Add(_day15);
			this.dayCollection.Add(_day16);
			this.dayCollection.Add(_day17);
			this.dayCollection.Add(_day18);
			this.dayCollection.Add(_day19);
			this.dayCollection.Add(_day20);
			this.dayCollection.Add(_day21);
			this.dayCollection.Add(_day22);
			this.dayCollection.Add(_day23);
			this.dayCollection.Add(_day24);
			this.dayCollection.Add(_day25);
			this.dayCollection.Add(_day26);
			this.dayCollection.Add(_day27);
			
			VisualStateManager.GoToState(this, "Collapsed", true);
		}
		
		private ObservableCollection<CheckBox> dayCollection;
		
		private SolidColorBrush CurrentDayBackground;

        /// <summary>
        /// The title and season texts all read StringYear through the "$YEAR" variable. The day
        /// text's key is built from the day number, so Day 3 gives "ANNONCE_DAY_3", filled from
        /// StringDay and StringHour.
        /// </summary>
        public void UpdateDay(ushort Day, uint hour)
        {
        	CalendarBoxView day = this.View;
        	day.StringYear = Utils.Identifier.Instance.Season.ToString();
        	string[] variable = new string[] { "$YEAR" };
            string[] propertyName = new string[] { "StringYear" };
			day.StringCalendarTitle = new
            LocalizedFormatedString("CALENDAR_YEAR", variable,
                                            day, propertyName);
            day.StringPreSeasonText = new
            LocalizedFormatedString("PRE_SEASON", variable,
                                            day, propertyName);
            day.StringSeasonsGamesText = new
            LocalizedFormatedString("SEASONS_GAMES", variable,
                                            day, propertyName);
            day.StringBowlText = new
            LocalizedFormatedString("BOWL", variable,
                                            day, propertyName);
            
            day.StringHour = hour.ToString();
            day.StringDay = Day.ToString();
            string LocalizedStringID = "ANNONCE_DAY_" + Day;
            variable = new string[] { "$DAY", "$HOUR" };
			propertyName = new string[] { "StringDay", "StringHour" };
            day.StringToday = new
            LocalizedFormatedString(LocalizedStringID, variable,
                                            day, propertyName);
			
        	// Every checkbox is first put back to NonCurrentDay, so the day marked by the previous
        	// call is cleared.
        	foreach (CheckBox checkbox in this.dayCollection)
        	{
        		VisualStateManager.GoToState(
        		    checkbox, "NonCurrentDay", true);
        	}
        	
        	// A Day of 0 or above 27 leaves no day marked. Day 3 marks dayCollection[2], which is
        	// _day3.
        	if (Day > 0 && Day <= 27)
        	{
        		VisualStateManager.GoToState(
        		    this.dayCollection[Day - 1], "CurrentDay", true);
        	}
        	
        	#region Prochain match
        	{
        		var filter = new SqlFilterStatMatch() {
        		    IdTeam = Utils.Identifier.Instance.IdTeam,
        			TypeStatus = TypeStatus.PLANNED,
        			IdWorld = Identifier.Instance.IdWorld,
    			};
				// A fresh query object is created and subscribed on each call. When IdWorld is 0
				// no query is run, so the completion handler does not fire and this path never
				// opens the calendar.
				this.selectStatMatch = new SelectStatMatch();
				this.selectStatMatch.Completed += SelectStatMatchCompleted;
				if (Identifier.Instance.IdWorld != 0)
					this.selectStatMatch.DoWork(filter, this);
        	}
        	#endregion

        }
        
		/// <summary>
		/// Only the first returned match is used. Its week is shifted by type: DIV adds 5, CNF, WRD
		/// and BWL add 7, and any other type is left as is. For example, week 2 of a DIV match
		/// gives day 7. The calendar opens even on an error or an empty result, but the next-match
		/// text is then left unchanged.
		/// </summary>
		private void SelectStatMatchCompleted(object sender,
		                                      SelectStatMatchCompletedEventArgs e)
		{
			if (e.Error == null
			    && e.Result != null
			    && e.Result.Data.Count > 0)
			{
				var stat = e.Result.Data.Values.First();
				uint Week = stat.Week.Value;
				switch(stat.TypeMatch)
				{
					case TypeMatch.DIV:
						Week += 5;
						break;
					case TypeMatch.CNF:
					case TypeMatch.WRD:
					case TypeMatch.BWL:
						Week += 7;
						break;
				}
				// The day is set both as the global "$DAY" localization variable and on the view's
				// StringDay.
				Localization.SetStringVariable("$DAY", Week.ToString());
			 	this.View.StringDay = Week.ToString();	
	        	string[] variable = new string[] { "$DAY" };
	            string[] propertyName = new string[] { "StringDay" };
				this.View.StringNextMatch = new LocalizedFormatedString("NEXT_MATCH_DAY_", variable, this.View, propertyName);

        	}
        	
			// Open calendar

			VisualStateManager.GoToState(this, "Open", true);
		}
        
        /// <summary>
        /// Clears every text that UpdateDay and the completion handler set, sets Day to 0 and moves
        /// to the "Close" state.
        /// </summary>
        public void Reset()
        {  
			this.View.StringCalendarTitle = null;
			this.View.StringToday = null;
	        this.View.StringNextMatch = null;
	        this.View.StringPreSeasonText = null;
	        this.View.StringSeasonsGamesText = null;
	        this.View.StringBowlText = null;
	        this.View.Day = 0;

	        VisualStateManager.GoToState(this, "Close", true);
        }

		void CloseButton_Click(object sender,
                                      System.Windows.RoutedEventArgs e)
		{
			// Close calendar
			
			VisualStateManager.GoToState(this, "Close", true);
		}
		
		void OpenButton_Click (object sender,
                              System.Windows.RoutedEventArgs e)
		{
			// Open calendar
			
			VisualStateManager.GoToState(this, "Open", true);
		}
		
		/// <summary>
		/// UpdateDay replaces this initial instance on each call.
		/// </summary>
		private SelectStatMatch selectStatMatch = new SelectStatMatch();
	}
}
