/*
 * A WPF user control for editing a manager's game plans. It shows six two-sided sliders, a
 * special-teams slider, criteria combo boxes with up/down buttons, and buttons to save, create and
 * delete plans. The constructor builds lookup tables that map a plan type and a slider index to
 * the XAML labels, value texts and images. Init fills those labels for one TypeGamePlan and hands
 * the data work to the GamePlanGenericView resource. Purchase checks through ShopView unlock the
 * advanced options, and the remaining handlers toggle which criteria and plan panels can be edited
 * or seen.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Server.Sql;
using Client.PageControls;
using LocalizationLib;
using Localization = LocalizationLib.Localization;
using Server.Sql.Object;
using Client.Utils;
using Client.DataView;

namespace Client
{
	public partial class GamePlanGeneric : UserControl
	{
        #region NIGHTMARE
        /// <summary>
        /// Selects the left or right half of a slider when indexing the innermost level of
        /// _valueArray.
        /// </summary>
        enum SliderPart
        {
            LEFT = 0,
            RIGHT = 1
        }
        /// <summary>
        /// Table sizes. There are six sliders with two labelled halves each, and the plan-type
        /// dimension gets one extra slot so that it can be indexed directly by a TypeGamePlan cast.
        /// </summary>
        private const int _N_SLIDER      = 6;
        private const int _N_SLIDER_PART = 2;
        private const int _N_TYPE_PLAN   = 3;

        /// <summary>
        /// One name popup is created once and reused for every "new plan" request; ButtonNew_Click
        /// re-initialises it with callbacks on each use.
        /// </summary>
        private PopupNewName _popupNewName;

        /// <summary>
        /// Holds a slider half's label key together with its tooltip, which is wrapped in a
        /// LocalizedString when the pair is built.
        /// </summary>
        public class PairString
        {
            public string            Label   { get; set; }
            public LocalizedString   ToolTip { get; set; }

            public PairString(string _Label, string _Tooltip)
            {
                Label = _Label;
                ToolTip = new LocalizedString(_Tooltip, false);
            }
        }

        /// <summary>
        /// Indexed as [(int)plan type][slider][half]. Row 0 keeps the "Null" placeholders, and rows
        /// 1 to 3 hold the real entries.
        /// </summary>
        private PairString[][][] _labelArray;
        /// <summary>
        /// The XAML text blocks for the left and right captions of each of the six sliders, indexed
        /// [slider][half].
        /// </summary>
        private TextBlock[][] _textBlockArray;
        private Slider[]             _sliderArray;
        /// <summary>
        /// Value text blocks indexed like _labelArray. Only rows 1 and 2 are filled, and every
        /// other cell stays null.
        /// </summary>
        private TextBlock[][][]      _valueArray;
        /// <summary>
        /// One image per slider for each plan row, indexed [(int)plan type][slider]. As with the
        /// value texts, only rows 1 and 2 are filled.
        /// </summary>
        private Image[][]            _imageArray;
        /// <summary>
        /// The slider whose image and values are currently shown. Slider_GotFocus hides the entries
        /// at this index before it shows the new ones.
        /// </summary>
        private int _currentSlider;
        #endregion

        #region UTILITY FUNCTION
		/// <summary>
		/// InitializeComponent must run first, because the tables below copy references to the
		/// named XAML elements it creates.
		/// </summary>
		public GamePlanGeneric()
		{
			this.InitializeComponent();
			_popupNewName = new PopupNewName();

            #region Label  and Tooltip
            // Every cell first gets a placeholder pair, so a lookup into an unassigned slot
            // returns "Null" rather than a null reference.
            _labelArray = new PairString[_N_TYPE_PLAN + 1][][];
            for(int i = 0; i < _labelArray.Length; ++i)
            {
                _labelArray[i] = new PairString[_N_SLIDER][];
                for (int j = 0; j < _labelArray[i].Length; ++j)
                {
                    _labelArray[i][j] = new PairString[_N_SLIDER_PART];
                    for (int k = 0; k < _labelArray[i][j].Length; ++k)
                    {
                        _labelArray[i][j][k] = new PairString("Null", "TooltipNull");
                    }
                }
            }
            // Row 1 holds the six offensive pairs. Both halves of a slider share one tooltip key,
            // and only the [0] half's tooltip is ever read.
            _labelArray[1][0][0] = new PairString("GP_PASS", "TOOL_TIPS_INTERFACE_GAMEPLAN_PASSRUN");
            _labelArray[1][0][1] = new PairString("GP_RUN", "TOOL_TIPS_INTERFACE_GAMEPLAN_PASSRUN");
            _labelArray[1][1][0] = new PairString("GP_TACKLE", "TOOL_TIPS_INTERFACE_GAMEPLAN_TACKLELINE");
            _labelArray[1][1][1] = new PairString("GP_LINE", "TOOL_TIPS_INTERFACE_GAMEPLAN_TACKLELINE");
            _labelArray[1][2][0] = new PairString("GP_DIRECT", "TOOL_TIPS_INTERFACE_GAMEPLAN_DIRECTFEINTE");
            _labelArray[1][2][1] = new PairString("GP_FEINT", "TOOL_TIPS_INTERFACE_GAMEPLAN_DIRECTFEINTE");
            _labelArray[1][3][0] = new PairString("GP_RB", "TOOL_TIPS_INTERFACE_GAMEPLAN_RBFB");
            _labelArray[1][3][1] = new PairString("GP_FB", "TOOL_TIPS_INTERFACE_GAMEPLAN_RBFB");
            _labelArray[1][4][0] = new PairString("GP_BLOCK", "TOOL_TIPS_INTERFACE_GAMEPLAN_BLOCKTRACE");
            _labelArray[1][4][1] = new PairString("GP_TRACE", "TOOL_TIPS_INTERFACE_GAMEPLAN_BLOCKTRACE");
            _labelArray[1][5][0] = new PairString("GP_SHORT", "TOOL_TIPS_INTERFACE_GAMEPLAN_SHORTLONG");
            _labelArray[1][5][1] = new PairString("GP_MIDDLELONG", "TOOL_TIPS_INTERFACE_GAMEPLAN_SHORTLONG");

            // Row 2 holds the defensive pairs.
            _labelArray[2][0][0] = new PairString("GP_WITHOUTBLITZ", "TOOL_TIPS_INTERFACE_GAMEPLAN_WITHOUTBLITZ");
            _labelArray[2][0][1] = new PairString("GP_WITHBLITZ", "TOOL_TIPS_INTERFACE_GAMEPLAN_WITHOUTBLITZ");
            _labelArray[2][1][0] = new PairString("DbBlitz", "TOOL_TIPS_INTERFACE_GAMEPLAN_DBLBBLITZ");
            _labelArray[2][1][1] = new PairString("LbBlitz", "TOOL_TIPS_INTERFACE_GAMEPLAN_DBLBBLITZ");
            _labelArray[2][2][0] = new PairString("GP_DLGAPC", "TOOL_TIPS_INTERFACE_GAMEPLAN_DLGAPRUSH");
            _labelArray[2][2][1] = new PairString("GP_DLRUSH", "TOOL_TIPS_INTERFACE_GAMEPLAN_DLGAPRUSH");
            _labelArray[2][3][0] = new PairString("GP_ZONECOVER", "TOOL_TIPS_INTERFACE_GAMEPLAN_ZONEMANCOVER");
            _labelArray[2][3][1] = new PairString("GP_MANCOVER", "TOOL_TIPS_INTERFACE_GAMEPLAN_ZONEMANCOVER");
            _labelArray[2][4][0] = new PairString("ManBump", "TOOL_TIPS_INTERFACE_GAMEPLAN_MANBUMPSHADE");
            _labelArray[2][4][1] = new PairString("ManShader", "TOOL_TIPS_INTERFACE_GAMEPLAN_MANBUMPSHADE");
            _labelArray[2][5][0] = new PairString("ZoneBlitz", "TOOL_TIPS_INTERFACE_GAMEPLAN_ZONEBLITZLBCOVER");
            _labelArray[2][5][1] = new PairString("LbCover", "TOOL_TIPS_INTERFACE_GAMEPLAN_ZONEBLITZLBCOVER");

            // Row 3 fills only slider 0. Init uses it for the special-teams slider captions, while
            // the six main sliders reuse the offensive row.
            _labelArray[3][0][0] = new PairString("GP_PLAY", "TOOL_TIPS_INTERFACE_GAMEPLAN_KICKPLAY_");
            _labelArray[3][0][1] = new PairString("GP_KICK", "TOOL_TIPS_INTERFACE_GAMEPLAN_KICKPLAY_");

            // Column 0 holds the left caption and column 1 the right caption, matching SliderPart.
            _textBlockArray = new TextBlock[_N_SLIDER][];
            for (int i = 0; i < _textBlockArray.Length; ++i)
            {
                _textBlockArray[i] = new TextBlock[_N_SLIDER_PART];
            }
            _textBlockArray[0][0] = SlideLeft0;
            _textBlockArray[1][0] = SlideLeft1;
            _textBlockArray[2][0] = SlideLeft2;
            _textBlockArray[3][0] = SlideLeft3;
            _textBlockArray[4][0] = SlideLeft4;
            _textBlockArray[5][0] = SlideLeft5;
            _textBlockArray[0][1] = SlideRight0;
            _textBlockArray[1][1] = SlideRight1;
            _textBlockArray[2][1] = SlideRight2;
            _textBlockArray[3][1] = SlideRight3;
            _textBlockArray[4][1] = SlideRight4;
            _textBlockArray[5][1] = SlideRight5;

            _sliderArray = new Slider[_N_SLIDER];
            _sliderArray[0] = Slider0;
            _sliderArray[1] = Slider1;
            _sliderArray[2] = Slider2;
            _sliderArray[3] = Slider3;
            _sliderArray[4] = Slider4;
            _sliderArray[5] = Slider5;
            #endregion

            #region Value and Image
            // Cells are set to null explicitly, and only the offense and defense rows receive
            // value text blocks below.
            _valueArray = new TextBlock[_N_TYPE_PLAN+1][][];
            for (int i = 0; i < _valueArray.Length ; ++i)
            {
                _valueArray[i] = new TextBlock[_N_SLIDER][];
                for (int j = 0; j < _valueArray[i].Length; ++j)
                {
                    _valueArray[i][j] = new TextBlock[_N_SLIDER_PART];
                    for ( int k = 0; k < _valueArray[i][j].Length; ++k)
                    {
                        _valueArray[i][j][k] = null;
                    }
                }
            }
            _valueArray[1][0][0] = _valuePass;
            _valueArray[1][0][1] = _valueRun;
            _valueArray[1][1][0] = _valueTackle;
            _valueArray[1][1][1] = _valueLine;
            _valueArray[1][2][0] = _valueDirect;
            _valueArray[1][2][1] = _valueFeint;
            _valueArray[1][3][0] = _valueRb;
            _valueArray[1][3][1] = _valueFb;
            _valueArray[1][4][0] = _valueBlock;
            _valueArray[1][4][1] = _valueTrace;
            _valueArray[1][5][0] = _valueShort;
            _valueArray[1][5][1] = _valueLong;

            _valueArray[2][0][0] = _valueWithout;
            _valueArray[2][0][1] = _valueWithBlitz;
            _valueArray[2][1][0] = _valueDbBlitz;
            _valueArray[2][1][1] = _valueLbBlitz;
            _valueArray[2][2][0] = _valueGap;
            _valueArray[2][2][1] = _valueRush;
            _valueArray[2][3][0] = _valueZoneCover;
            _valueArray[2][3][1] = _valueManCover;
            _valueArray[2][4][0] = _valueBump;
            _valueArray[2][4][1] = _valueShader;
            _valueArray[2][5][0] = _valueZoneBlitz;
            _valueArray[2][5][1] = _valueLbCover;

            // Row 0 and row 3 are left as arrays of null images.
            _imageArray = new Image[_N_TYPE_PLAN + 1][];
            for (int i = 0; i < _imageArray.Length; ++i)
            {
                _imageArray[i] = new Image[_N_SLIDER];
            }
            _imageArray[1][0] = _imagePassRun;
            _imageArray[1][1] = _imageTackleLine;
            _imageArray[1][2] = _imageDirectFeint;
            _imageArray[1][3] = _imageRbFb;
            _imageArray[1][4] = _imageBlockTrace;
            _imageArray[1][5] = _imageShortLong;

            _imageArray[2][0] = _imageWitoutBlitzWith;
            _imageArray[2][1] = _imageDbBlitzLb;
            _imageArray[2][2] = _imageGapRush;
            _imageArray[2][3] = _imageZoneMan;
            _imageArray[2][4] = _imageBumpShader;
            _imageArray[2][5] = _imageZoneBlitzLbCover;
            #endregion
            
            // New and Delete start disabled. GotPurchase re-enables them after a matching
            // game-plan purchase is confirmed.
            ButtonNew.IsEnabled    = false;
			ButtonDelete.IsEnabled = false;
			
			SetValue(LocalizedControl.ControlContentProperty, Content);
			SetValue(LocalizedControl.ControlContentProperty, StackPanelButtons);
			SetValue(LocalizedControl.ControlContentProperty, LayoutRoot);

            // Slider 0 starts as the shown slider, so the first focus change hides slider 0's
            // image and values.
            _currentSlider = 0;
        }
        #endregion

        #region ViewModel
        /// <summary>
        /// Looked up from the control's resources on every access. The as cast yields null if the
        /// key is missing or holds another type.
        /// </summary>
        public GamePlanGenericView View { get { return Resources["GamePlanGenericViewDS"] as GamePlanGenericView; } }

        /// <summary>
        /// Must be called once the control exists. It sets labels and tooltips, prepares the view
        /// and UI state, and starts the purchase check that may unlock the advanced features.
        /// </summary>
        public void Init(TypeGamePlan typeGamePlan)
        {
            TypeGamePlan type = typeGamePlan;
            // Special teams reuses the offensive labels for the six sliders and takes only the
            // captions of slider 10 from the special row. For example, SPECIAL reads
            // _labelArray[3][0] for SlideLeft10 and _labelArray[1][i] for slider i.
            if (typeGamePlan == TypeGamePlan.SPECIAL)
            {
                type = TypeGamePlan.OFFENSE;

                SlideLeft10.Text  = _labelArray[(int)TypeGamePlan.SPECIAL][0][0].Label;
                SlideRight10.Text = _labelArray[(int)TypeGamePlan.SPECIAL][0][1].Label;

                FootUsToolTip TooltipSlider = new FootUsToolTip();
                TooltipSlider.View.Text = _labelArray[(int)type][3][0].ToolTip.ToString();
                ToolTipService.SetToolTip(_sliderArray[3], TooltipSlider);
            }
            // Each slider's tooltip comes from its left half's pair, because both halves carry the
            // same tooltip key.
            for ( int i = 0; i < _N_SLIDER; ++i)
            {
                for ( int j = 0; j < _N_SLIDER_PART; ++j)
                {
                    _textBlockArray[i][j].Text = _labelArray[(int)type][i][j].Label;
                }
                FootUsToolTip Tooltip = new FootUsToolTip();
                Tooltip.View.Text = _labelArray[(int)type][i][0].ToolTip.ToString();
                ToolTipService.SetToolTip(_sliderArray[i], Tooltip);
            }
            // View.Init receives the original type, SPECIAL included, even though the label lookup
            // used OFFENSE.
            View.Init(typeGamePlan);
            // Sliders, Save, New, Delete, the formation combo and slider 10 all follow the
            // HandleGameplan right, while criteria editing and the plan panels start off.
            SetEnableChange(Identifier.Instance.HandleGameplan);
            SetEnableCriteria(false);
            SetEnablePlan(false);
            SetVisibilitySpecial(typeGamePlan);
            SetDefaultCriteria();
            
            Localization.LocalizeTraversal(StackPanelButtons);
            Localization.LocalizeTraversal(StackPanelBottom);
            Localization.LocalizeTraversal(TextBuyPack);
            Localization.LocalizeTraversal(StackPanelCriteria);
            Localization.LocalizeTraversal(StackPanelPlan);

            // The buy widget's price comes from the shop. Its days-left text is a formatted string
            // tied to the View's GamePlanDayLeft property under the "$DAYS" token.
            _BuyItem.View.Price = ShopView.Instance.GetRequestedValue(TypePurchase.eGamePlan);
            _BuyItem.View.TextDaysLeft = new LocalizedFormatedString("BUY_DAYS_LEFT", "$DAYS", View, "GamePlanDayLeft");

            // The handler is attached before CheckPurchase, so a reply raised during or after the
            // check reaches GotPurchase.
            ShopView.Instance.GotPurchase += GotPurchase;
            ShopView.Instance.CheckPurchase(Identifier.Instance.IdManager, TypePurchase.eGamePlan);
        }

        /// <summary>
        /// Acts only on a game-plan purchase that belongs to the current account and manager. Other
        /// purchases, or a null one, are ignored and the handler stays attached.
        /// </summary>
        private void GotPurchase(SqlPurchase purchase)
        {
            if(purchase != null && purchase.IdAccount == Identifier.Instance.IdAccount && purchase.IdCharacter == Identifier.Instance.IdManager && purchase.TypePurchase == TypePurchase.eGamePlan)
            {
               
                Localization.LocalizeTraversal(StackPanelButtons);
                Localization.LocalizeTraversal(TextBuyPack);
                // Storing the remaining days on the View feeds the LocalizedFormatedString built
                // in Init.
                View.GamePlanDayLeft   = ShopView.Instance.GetDaysLeft(purchase);
                View.AdvancedGamePlan = true;
                // New and Delete become available only if the manager may also handle game plans.
                ButtonNew.IsEnabled    = Identifier.Instance.HandleGameplan;
                ButtonDelete.IsEnabled = Identifier.Instance.HandleGameplan;

                // Every criteria line in the view's list is enabled.
                foreach (CriteriaListLine cl in View.CriteriaList)
                {
                     cl.IsEnabled   = true;
                }
                // The handler detaches after the first match. OnPurchaseCompleted or a later Init
                // attaches it again for the next check.
                ShopView.Instance.GotPurchase -= GotPurchase;
            }
        }
        #endregion

        #region SetUI
        /// <summary>
        /// Locks or unlocks the five criteria combo boxes and their ten up/down buttons together.
        /// </summary>
        private void SetEnableCriteria(bool status)
		{
			ComboAttempt .IsEnabled = status;
			ComboClock   .IsEnabled = status;
			ComboPosition.IsEnabled = status;
			ComboScore   .IsEnabled = status;
			ComboYard    .IsEnabled = status;
			
			RepeatButton_Up01  .IsEnabled = status;
			RepeatButton_Up02  .IsEnabled = status;
			RepeatButton_Up03  .IsEnabled = status;
			RepeatButton_Up04  .IsEnabled = status;
			RepeatButton_Up05  .IsEnabled = status;
			RepeatButton_Down01.IsEnabled = status;
			RepeatButton_Down02.IsEnabled = status;
			RepeatButton_Down03.IsEnabled = status;
			RepeatButton_Down04.IsEnabled = status;
			RepeatButton_Down05.IsEnabled = status;
        }
		
		/// <summary>
		/// Applies the HandleGameplan right to every control that changes a plan.
		/// </summary>
		private void SetEnableChange(bool bEnable)
        {
            foreach(Slider _slider in _sliderArray)
            {
				_slider.IsEnabled = bEnable;
			}
			ButtonSave   .IsEnabled = bEnable;
			ButtonNew    .IsEnabled = bEnable;
			Modi         .IsEnabled = bEnable;
			ButtonDelete .IsEnabled = bEnable;
            ComboFormation.IsEnabled = bEnable;
			Slider10     .IsEnabled = bEnable;
        }

		/// <summary>
		/// An index of -1 clears each combo box, so no criterion is preselected. The first Up or
		/// Down click then moves to index 0.
		/// </summary>
		private void SetDefaultCriteria()
		{
			ComboAttempt .SelectedIndex = -1;
			ComboClock   .SelectedIndex = -1;
			ComboPosition.SelectedIndex = -1;
			ComboScore   .SelectedIndex = -1;
			ComboYard    .SelectedIndex = -1;									
		}

		/// <summary>
		/// Shows or collapses the plan editor, the formation choice and the save area. Collapsed
		/// controls take no layout space.
		/// </summary>
		private void SetEnablePlan(bool status)
		{
			Visibility visibility = Visibility.Visible;
			if(status == false) visibility = Visibility.Collapsed;
			
			StackPanelPlan .Visibility = visibility;
			// ButtonNext is hidden whatever the status is. OnNewNameValidate shows it again after
			// calling this method.
			ButtonNext     .Visibility = Visibility.Hidden;
			StackFormation .Visibility = visibility;
			borderSave     .Visibility = visibility;
			HeaderColor_Copy.Visibility = visibility;
		}

		/// <summary>
		/// Offense shows the second, before-last and last slider panels, and defense hides them.
		/// Special hides the attempt criterion and shows both the special and non-special panels.
		/// </summary>
		private void SetVisibilitySpecial(TypeGamePlan typeGamePlan)
		{
			switch(typeGamePlan)
			{
				case TypeGamePlan.OFFENSE:
				{
					LabelAttempt      .Visibility = Visibility.Visible;
					ComboAttempt      .Visibility = Visibility.Visible;
					StackPanelSpecial .Visibility = Visibility.Hidden;
					StackPanelNotSpecial.Visibility = Visibility.Visible;
					_2ndStackpanel    .Visibility = Visibility.Visible;
                    LastStackpanel    .Visibility = Visibility.Visible;
                    BeforeLastOne     .Visibility = Visibility.Visible;
				}
				break;
				
				case TypeGamePlan.DEFENSE:
				{
					LabelAttempt      .Visibility = Visibility.Visible;
					ComboAttempt      .Visibility = Visibility.Visible;
					StackPanelSpecial .Visibility = Visibility.Hidden;
					StackPanelNotSpecial.Visibility = Visibility.Visible;
					_2ndStackpanel    .Visibility = Visibility.Hidden;
                    LastStackpanel    .Visibility = Visibility.Hidden;
                    BeforeLastOne     .Visibility = Visibility.Hidden;
				}
				break;
					
				// This case leaves _2ndStackpanel, LastStackpanel and BeforeLastOne in whatever
				// state they already had.
				case TypeGamePlan.SPECIAL:
				{
					LabelAttempt      .Visibility = Visibility.Hidden;
					ComboAttempt      .Visibility = Visibility.Hidden;
					Attempt_StackPanel.Visibility = Visibility.Hidden;
					StackPanelSpecial .Visibility = Visibility.Visible;
					StackPanelNotSpecial.Visibility = Visibility.Visible;
					
				}
				break;
			}
		}
		#endregion
		
		#region UI ACTION
		/// <summary>
		/// Picking a saved criteria line loads it into the view, locks the criteria fields and
		/// opens its plan. A cleared selection gives null and is ignored.
		/// </summary>
		private void ListCriteria_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			CriteriaListLine criteriaListLine = ListCriteria.SelectedItem as CriteriaListLine;
			if(criteriaListLine != null)
			{
				View.SetCriteria(criteriaListLine.SqlCriteria);
				SetEnableCriteria(false);
				SetEnablePlan(true);
			}
		}
		
		/// <summary>
		/// When View.Save returns false, the plan stays closed and a localized message is shown
		/// instead.
		/// </summary>
		private void ButtonSave_Click(object sender, RoutedEventArgs e)
		{
			if (View.Save() == true)
			{
				SetEnableCriteria(false);
				SetEnablePlan(true);
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("ONLY_ONE_GENERAL_PLAN", true);
			}
		}

		/// <summary>
		/// A successful delete closes both the criteria editor and the plan panels, and a refused
		/// delete only shows a message.
		/// </summary>
		private void ButtonDelete_Click(object sender, RoutedEventArgs e)
		{
			if (View.Delete() == true)
			{
				SetEnableCriteria(false);
				SetEnablePlan(false);
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("CANNOT_DELETE_GENERAL_PLAN", true);
			}
		}

		/// <summary>
		/// The popup reports back through OnNewNameValidate. OnNewNameCancel does nothing, so
		/// cancelling leaves the UI unchanged.
		/// </summary>
		private void ButtonNew_Click(object sender, RoutedEventArgs e)
		{
			_popupNewName.Init(OnNewNameValidate, OnNewNameCancel);
			FootUsPage.CurrentPage.ShowDialBoxCustom(_popupNewName, true);
		}

		/// <summary>
		/// Starts a new plan under the given name, unlocks the criteria fields for it and keeps the
		/// plan hidden until Next saves it.
		/// </summary>
		public void OnNewNameValidate(string strNewName)
		{
			View.New(strNewName);
			SetEnableCriteria(true);
			SetEnablePlan(false);
			// Clearing the list selection raises SelectionChanged with a null item, which
			// ListCriteria_SelectionChanged skips.
			ListCriteria.SelectedIndex	= -1;
			// This must come after SetEnablePlan, because that method always hides ButtonNext.
			ButtonNext.Visibility = Visibility.Visible;
		}

		public void OnNewNameCancel()
		{
		}

        #region Slider
        /// <summary>
        /// The null check covers events raised while InitializeComponent is still building the
        /// named elements. A move to 0 hides the non-special panel and a move away from 0 shows it,
        /// so going from 0 to 2 makes it visible.
        /// </summary>
        private void SliderSpecial_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if ( StackPanelNotSpecial != null )
            {
                if ( e.NewValue == 0)
                {
                    StackPanelNotSpecial.Visibility = Visibility.Hidden;
                }
                if (e.OldValue == 0)
                {
                    StackPanelNotSpecial.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// _sliderArray is still null while InitializeComponent runs, because the table is built
        /// only afterwards, so early ValueChanged events are dropped.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_sliderArray == null)
            {
                return;
            }
            // The sender is matched by reference against the six sliders, and its index goes to
            // View.ClampSlider with the new value.
            for (int i = 0; i <= 5; ++i)
            {
                if (_sliderArray[i] == sender)
                {
                    View.ClampSlider(i, e.NewValue);
                    return;
                }
            }
        }
       
        /// <summary>
        /// Moving focus to another slider switches its image and value pair into view. The type is
        /// mapped the same way as in Init, so SPECIAL uses the OFFENSE row.
        /// </summary>
        private void Slider_GotFocus(object sender, RoutedEventArgs e)
        {
            if (_sliderArray == null)
            {
                return;
            }
            for (int i = 0; i <= 5; ++i)
            {
                if (_sliderArray[i] == sender)
                {
                    TypeGamePlan _type = View.GetTypeGamePlan();
                    if ( _type == TypeGamePlan.SPECIAL )
                    {
                        _type = TypeGamePlan.OFFENSE;
                    }
                    // The old slider's entries are hidden before _currentSlider changes, so only
                    // one slider's image and values are visible at a time.
                    _imageArray[(int)_type][_currentSlider].Visibility = Visibility.Hidden;
                    _valueArray[(int)_type][_currentSlider][(int)SliderPart.LEFT] .Visibility = Visibility.Hidden;
                    _valueArray[(int)_type][_currentSlider][(int)SliderPart.RIGHT].Visibility = Visibility.Hidden;

                    _currentSlider = i;
                    _imageArray[(int)_type][_currentSlider].Visibility = Visibility.Visible;
                    _valueArray[(int)_type][_currentSlider][(int)SliderPart.LEFT] .Visibility = Visibility.Visible;
                    _valueArray[(int)_type][_currentSlider][(int)SliderPart.RIGHT].Visibility = Visibility.Visible;

                    break;
                }
            }
        }
        #endregion

        #region  ComboBox
        /// <summary>
        /// Up moves the selection one item toward the top and stops at 0. For example, index 3
        /// becomes 2, and index -1 becomes -2, which is clamped to 0.
        /// </summary>
        private void Up_Click(object sender, RoutedEventArgs e)
		{
			if (ComboAttempt.Items.Count > 0)
			{
				int important = ComboAttempt.SelectedIndex - 1;
				if (important < 0)
				{
					important = 0;
				}
				ComboAttempt.SelectedIndex = important;
			}
		}

		/// <summary>
		/// Down moves the selection one item toward the bottom and stops at the last item. It needs
		/// at least two items, so with four items index 3 stays 3 and index -1 becomes 0.
		/// </summary>
		private void Down_Click(object sender, RoutedEventArgs e)
		{
			if (ComboAttempt.Items.Count > 1)
			{
				int important = ComboAttempt.SelectedIndex + 1;
				if (important >= ComboAttempt.Items.Count)
				{
					important = ComboAttempt.Items.Count - 1;
				}
				ComboAttempt.SelectedIndex = important;
			}
		}

		/// <summary>
		/// This pair does the same for the position combo box, and the next three pairs do it for
		/// clock, score and yard.
		/// </summary>
		private void Up_Click02(object sender, RoutedEventArgs e)
        {
            if (ComboPosition.Items.Count > 0)
            {
                int num = ComboPosition.SelectedIndex - 1;
                if (num < 0)
                {
                    num = 0;
                }
                ComboPosition.SelectedIndex = num;
            }
        }

        private void Down_Click02(object sender, RoutedEventArgs e)
        {
            if (ComboPosition.Items.Count > 1)
            {
                int num = ComboPosition.SelectedIndex + 1;
                if (num >= ComboPosition.Items.Count)
                {
                    num = ComboPosition.Items.Count - 1;
                }
                ComboPosition.SelectedIndex = num;
            }
        }

		private void Up_Click03(object sender, RoutedEventArgs e)
        {
            if (ComboClock.Items.Count > 0)
            {
                int num = ComboClock.SelectedIndex - 1;
                if (num < 0)
                {
                    num = 0;
                }
                ComboClock.SelectedIndex = num;
            }
        }

        private void Down_Click03(object sender, RoutedEventArgs e)
        {
            if (ComboClock.Items.Count > 1)
            {
                int num = ComboClock.SelectedIndex + 1;
                if (num >= ComboClock.Items.Count)
                {
                    num = ComboClock.Items.Count - 1;
                }
                ComboClock.SelectedIndex = num;
            }
        }

		 private void Up_Click04(object sender, RoutedEventArgs e)
        {
            if (ComboScore.Items.Count > 0)
            {
                int num = ComboScore.SelectedIndex - 1;
                if (num < 0)
                {
                    num = 0;
                }
                ComboScore.SelectedIndex = num;
            }
        }

        private void Down_Click04(object sender, RoutedEventArgs e)
        {
            if (ComboScore.Items.Count > 1)
            {
                int num = ComboScore.SelectedIndex + 1;
                if (num >= ComboScore.Items.Count)
                {
                    num = ComboScore.Items.Count - 1;
                }
                ComboScore.SelectedIndex = num;
            }
        }

		 private void Up_Click05(object sender, RoutedEventArgs e)
        {
            if (ComboYard.Items.Count > 0)
            {
                int num = ComboYard.SelectedIndex - 1;
                if (num < 0)
                {
                    num = 0;
                }
                ComboYard.SelectedIndex = num;
            }
        }

        private void Down_Click05(object sender, RoutedEventArgs e)
        {
            if (ComboYard.Items.Count > 1)
            {
                int num = ComboYard.SelectedIndex + 1;
                if (num >= ComboYard.Items.Count)
                {
                    num = ComboYard.Items.Count - 1;
                }
                ComboYard.SelectedIndex = num;
            }
		}
        #endregion

		/// <summary>
		/// Unlocks the criteria fields without changing whether the plan panels are shown.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			SetEnableCriteria(true);
		}

		/// <summary>
		/// A new plan's criteria are picked: Save adds them (as View.Save does for a new criteria)
		/// and opens its plan.
		/// </summary>
		private void Next(object sender, RoutedEventArgs e)
		{
			ButtonSave_Click(sender, e);
		}

        /// <summary>
        /// After the shop reports a finished buy, the game-plan purchase is checked again so
        /// GotPurchase can unlock the features. A tactic-pack buy also triggers only this game-plan
        /// check.
        /// </summary>
        private void OnPurchaseCompleted()
        {
            ShopView.Instance.GotPurchase += GotPurchase;
            ShopView.Instance.CheckPurchase(Identifier.Instance.IdManager, TypePurchase.eGamePlan);
        }

        #region BUY BUTTON
        /// <summary>
        /// The shop's purchase flow runs on the current page and calls OnPurchaseCompleted when it
        /// finishes.
        /// </summary>
        private void ButtonBuyGameplan_Click(object sender, RoutedEventArgs e)
        {
            ShopView.Instance.Buy(Identifier.Instance.IdManager, TypePurchase.eGamePlan, FootUsPage.CurrentPage, OnPurchaseCompleted);
        }

        private void ButtonBuyPack_Click(object sender, RoutedEventArgs e)
        {
            ShopView.Instance.Buy(Identifier.Instance.IdManager, TypePurchase.ePackTactic, FootUsPage.CurrentPage, OnPurchaseCompleted);
        }

        /// <summary>
        /// The four hover handlers switch the control between its open and closed visual states for
        /// the two buy panels, with transitions animated.
        /// </summary>
        private void ButtonBuyGameplan_MouseEnter(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "BuyOpen", true);
        }

        private void ButtonBuyGameplan_MouseLeave(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "BuyClose", true);
        }

        private void ButtonBuyPack_MouseEnter(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "BuyPackOpen", true);
        }

        private void ButtonBuyPack_MouseLeave(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "BuyPackClose", true);
        }
        #endregion

        #region SWITCH GUI
        /// <summary>
        /// Each plan type has its own page transition: offense uses Transition1, defense
        /// Transition2 and special Transition3.
        /// </summary>
        private void ButtonOffense_Click(object sender, RoutedEventArgs e)
        {
            FootUsPage.CurrentPage.DoTransition(FootUsPage.TransitionType.Transition1);
        }

        private void ButtonDefense_Click(object sender, RoutedEventArgs e)
        {
            FootUsPage.CurrentPage.DoTransition(FootUsPage.TransitionType.Transition2);
        }

        private void ButtonSpecial_Click(object sender, RoutedEventArgs e)
        {
            FootUsPage.CurrentPage.DoTransition(FootUsPage.TransitionType.Transition3);
        }
 
        #endregion
    }
    #endregion
}
