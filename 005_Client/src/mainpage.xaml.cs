/*
 * Provides a menu page that spins a HorizontalRotation on RotorCanvas and lets sliders, two
 * buttons and the mouse wheel reshape or turn it. Each menu click asks the parent page to run a
 * numbered transition. Three of those entries run only while stat access is enabled; otherwise
 * they show a message by key. SetParent must be called before any menu click, because every click
 * handler dereferences _parent. The rotor exists only after Loaded, and all rotor-driving handlers
 * are attached there too.
 */
using System.Windows.Controls;
using System.Windows.Interop;
using Client.DataView;
using LocalizationLib;
using RotationManager;
using System.Windows;
using System.Windows.Input;

namespace Client
{
	public partial class MainPage : UserControl
	{
		
#region Members
		/// <summary>
		/// Receives every transition request; null until SetParent is called.
		/// </summary>
		FootUsPage _parent;
		/// <summary>
		/// Gates the league-roster, team-info and statistics entries; false from construction until
		/// SetEnableStatButton(true).
		/// </summary>
		private bool _bAccessStat;
		/// <summary>
		/// Built in MainPage_Loaded; the slider, button and wheel handlers all use it and are
		/// attached only after it exists.
		/// </summary>
		HorizontalRotation rotor;
#endregion

		public MainPage()
		{
			InitializeComponent();

			this.Loaded += new RoutedEventHandler(MainPage_Loaded);
            
            // Runs after InitializeComponent, so Content already holds the XAML-built tree when it
            // is stored in the LocalizedControl property.
            this.SetValue(LocalizedControl.ControlContentProperty, this.Content);
			_bAccessStat = false;
		}
		
		public void SetParent(FootUsPage parent)
		{
			_parent = parent;
		}

		public void SetEnableStatButton(bool bEnable)
		{
			_bAccessStat = bEnable;
		}

		void MainPage_Loaded(object sender, RoutedEventArgs e)
		{
			// Centres the rotation at half the page's Width and Height, e.g. 800×600 gives (400,
			// 300).
			rotor = new HorizontalRotation(RotorCanvas, this.Width / 2.0, this.Height / 2.0);
			rotor.WorkWithOpacity = true;
			
			// Subscribed only after the rotor is built, so no handler can run against a null
			// rotor.
			SlidePers.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SlidePers_ValueChanged);
			SlideX.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SlideX_ValueChanged);
			SlideY.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SlideY_ValueChanged);
			SlideSpeed.ValueChanged += new RoutedPropertyChangedEventHandler<double>(SlideSpeed_ValueChanged);
			RightButton.MouseLeftButtonDown += new MouseButtonEventHandler(RightButton_MouseLeftButtonDown);
			LeftButton.MouseLeftButtonDown += new MouseButtonEventHandler(LeftButton_MouseLeftButtonDown);

			this.MouseWheel += new MouseWheelEventHandler(MainPage_MouseWheel);

			// Starting shape set in code after the handlers are attached; a slider change later
			// overrides the matching value.
			rotor.Perspective = 5.0;
			rotor.RadiusY = 100.0;
			rotor.RadiusX = 300.0;
		}

		void SlideSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Scales the slider down by 10000, e.g. a slider value of 50 gives a speed of 0.005.
			rotor.Speed = SlideSpeed.Value / 10000.0;
		}

		void SlideY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			rotor.RadiusY = SlideY.Value;
		}

		void SlideX_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			rotor.RadiusX = SlideX.Value;
		}

		void SlidePers_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			rotor.Perspective = SlidePers.Value;
		}

		void MainPage_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			// A positive wheel delta turns right; zero or negative turns left.
			if (e.Delta > 0)
			{
				rotor.Right();
			}
			else
			{
				rotor.Left();
			}
		}

		void LeftButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			rotor.Left();
		}

		void RightButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			rotor.Right();
		}

		private void OnGameplanClicked(object sender, RoutedEventArgs e)
		{
			_parent.DoTransition(FootUsPage.TransitionType.Transition1);
		}
		private void OnRosterClicked(object sender, RoutedEventArgs e)
		{
			_parent.DoTransition(FootUsPage.TransitionType.Transition2);
		}

		private void OnTrainingClicked(object sender, RoutedEventArgs e)
		{
			_parent.DoTransition(FootUsPage.TransitionType.Transition3);
		}

		private void OnShopClicked(object sender, RoutedEventArgs e)
		{
			_parent.DoTransition(FootUsPage.TransitionType.Transition4);
		}

		private void OnTeamClicked(object sender, RoutedEventArgs e)
		{
			_parent.DoTransition(FootUsPage.TransitionType.Transition5);
		}

		private void OnScheduleClicked(object sender, RoutedEventArgs e)
		{
			_parent.DoTransition(FootUsPage.TransitionType.Transition6);
		}

		private void OnFinanceClicked(object sender, RoutedEventArgs e)
		{
			_parent.DoTransition(FootUsPage.TransitionType.Transition7);
		}
		private void OnSearchClicked(object sender, RoutedEventArgs e)
		{
			_parent.DoTransition(FootUsPage.TransitionType.Transition8);
		}
		private void OnDraftClicked(object sender, RoutedEventArgs e)
		{
			_parent.DoTransition(FootUsPage.TransitionType.Transition9);
		}
		private void OnLeagueRosterClicked(object sender, RoutedEventArgs e)
		{
			// While access is off, the transition is skipped and a message is shown instead.
			if (_bAccessStat)
			{
				_parent.DoTransition(FootUsPage.TransitionType.Transition10);
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("BUY_INFO_LEAGUE_FIRST", true);
			}
		}
		private void OnInfoTeamClicked(object sender, RoutedEventArgs e)
		{
			if (_bAccessStat)
			{
				_parent.DoTransition(FootUsPage.TransitionType.Transition11);
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("BUY_INFO_LEAGUE_FIRST", true);
			}
		}
		private void OnStatistiquesClicked(object sender, RoutedEventArgs e)
		{
			if (_bAccessStat)
			{
				_parent.DoTransition(FootUsPage.TransitionType.Transition12);
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("BUY_INFO_LEAGUE_FIRST", true);
			}
		}
		private void OnChampionsClicked(object sender, RoutedEventArgs e)
		{
			_parent.DoTransition(FootUsPage.TransitionType.Transition13);
		}
	}
}
