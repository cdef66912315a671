/*
 * Hosts a WPF control for editing one SqlTransfert record through a TransfertView held in the
 * control's resources. Setting the PlayerTransfert dependency property pushes the record into that
 * view. Each combo box's selection handler writes one draft field on the view's record and asks
 * the view to rebuild its summary. When the view reports a change to IsEditable, the control
 * switches visual state, and on entering edition it resets every combo box. The cancel and make
 * events hand subscribers straight to the two buttons' Click events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Server.Sql.Object;
using Client.Utils;
using LocalizationLib;
using Client.DataView;
using Server.Sql;
using System.Windows.Automation.Peers;

namespace Client
{
    public partial class Transfert : UserControl
    {
        /// <summary>
        /// The change callback runs on every new value, including null, so the view always holds
        /// the same record as this property.
        /// </summary>
        public static readonly DependencyProperty PlayerTransfertProperty = DependencyProperty.Register(
            "PlayerTransfert",
            typeof(SqlTransfert),
            typeof(Transfert),
            new PropertyMetadata(null, new PropertyChangedCallback(OnTransertChange)));

        /// <summary>
        /// Event CancelTransfert
        /// </summary>
        public event RoutedEventHandler CancelTransfert
        {
            add
            {
                // Handlers are attached to the button itself, so the sender they receive is the
                // button, not this control.
                this._cancelTransfert.Click += value;
            }
            remove
            {
                this._cancelTransfert.Click -= value;
            }
        }

        /// <summary>
        /// Event make transfert
        /// </summary>
        public event RoutedEventHandler MakeTransfert
        {
            add
            {
                this._makeTransfert.Click += value;
            }
            remove
            {
                this._makeTransfert.Click -= value;
            }
        }

        /// <summary>
        /// Get the transfert view
        /// </summary>
        public TransfertView View
        {
            get
            {
                // This yields null if the resource is missing or is not a TransfertView, so it can
                // only be used after InitializeComponent has loaded the XAML resources.
                return this.Resources["TransfertViewDS"] as TransfertView;
            }
        }

        public Transfert()
        {
            
            // This must come first because View and Content only exist once the XAML has been
            // loaded.
            this.InitializeComponent();

            this.View.PropertyChanged += this.View_PropertyChanged;
            // This stores the content built by InitializeComponent, so it has to follow that call.
            this.SetValue(LocalizedControl.ControlContentProperty, this.Content);

        }

        private void View_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only IsEditable changes drive the visual state; other property changes from the view
            // are ignored here.
            if (e.PropertyName == "IsEditable")
            {
                int stateCount = VisualStateManager.GetVisualStateGroups(this).Count;
                if (this.View.IsEditable)
                {
                    // The state is switched before the resets, so the edition controls are already
                    // shown when their selections change.
                    VisualStateManager.GoToState(this, "Edition", true);
                    //Reset all combobox
                    
                    this._TurnMain.SelectedIndex = 0;
                    // Setting SelectedIndex raises SelectionChanged whenever the index actually
                    // changes, so these resets also run the handlers below and write the first
                    // entry of each list into the draft fields.
                    this._TurnOption.SelectedIndex = 0;
                    this._TurnOptionValue.SelectedIndex = 0;
                    this._playerMain.SelectedIndex = 0;
                    this._playerOption.SelectedIndex = 0;
                    this._playerOptionValue.SelectedIndex = 0;
                    this._choiceTurnPlayer.SelectedIndex = 0;
                    
                }
                else
                {
                    VisualStateManager.GoToState(this, "NonEdition", true);
                }
                               
            }
        }

        

        public SqlTransfert PlayerTransfert
        {
            get { return (SqlTransfert)this.GetValue(PlayerTransfertProperty); }
            set { this.SetValue(PlayerTransfertProperty, value); }
        }

        private static void OnTransertChange(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            Transfert t = o as Transfert;
            if (t != null)
            {
                // A null value clears the view's record, after which every selection handler below
                // returns without writing anything.
                t.View.Transfert = (SqlTransfert)e.NewValue;
            }
        }

        private void OnTurnMainChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems is empty when a selection is only cleared; in that case the draft is left
            // unchanged.
            if (e.AddedItems.Count > 0)
            {
                PropertieDescriptorLocalized p = e.AddedItems[0] as PropertieDescriptorLocalized;

                // Items that are not PropertieDescriptorLocalized, or selections made while no
                // record is loaded, are ignored.
                if (this.View.Transfert != null && p != null)
                {
                    // Value must be a boxed TypeLap for the unboxing to succeed; it is then
                    // converted to its numeric value. A value of any other type throws
                    // InvalidCastException.
                    this.View.Transfert.DraftTurnMain = (uint)(TypeLap)p.Value;
                    // The summary is rebuilt after each draft change so that it reflects the
                    // current combination of choices.
                    this.View.UpdateSummary();
                }
            }
        }

        private void OnTurnOptionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                PropertieDescriptorLocalized p = e.AddedItems[0] as PropertieDescriptorLocalized;

                if (this.View.Transfert != null && p != null)
                {
                    this.View.Transfert.DraftTurnOption = (TransfertOption)p.Value;
                    this.View.UpdateSummary();
                }
            }
        }

        private void OnTurnOptionValueChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                PropertieDescriptorLocalized p = e.AddedItems[0] as PropertieDescriptorLocalized;

                if (this.View.Transfert != null && p != null)
                {
                    // This uses the same two-step cast as the main turn choice, so the option
                    // value list must also hold TypeLap values.
                    this.View.Transfert.DraftTurnOptionValue = (uint)(TypeLap)p.Value;
                    this.View.UpdateSummary();
                }
            }
        }

        private void OnPlayerMainChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                PropertieDescriptorLocalized p = e.AddedItems[0] as PropertieDescriptorLocalized;

                if (this.View.Transfert != null && p != null)
                {
                    // Here the unboxing needs a boxed Player_Type, which is stored directly
                    // without converting it to a number.
                    this.View.Transfert.DraftPlayerMain = (Player_Type)p.Value;
                    this.View.UpdateSummary();
                }
            }
        }

        private void OnPlayerOptionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                PropertieDescriptorLocalized p = e.AddedItems[0] as PropertieDescriptorLocalized;

                if (this.View.Transfert != null && p != null)
                {
                    this.View.Transfert.DraftPlayerOption = (TransfertOption)p.Value;
                    this.View.UpdateSummary();
                }
            }
        }

        private void OnPlayerOptionValueChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                PropertieDescriptorLocalized p = e.AddedItems[0] as PropertieDescriptorLocalized;

                if (this.View.Transfert != null && p != null)
                {
                    this.View.Transfert.DraftPlayerOptionValue = (Player_Type)p.Value;
                    this.View.UpdateSummary();
                }
            }
        }

        private void OnChoiceTurnPlayerChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                PropertieDescriptorLocalized p = e.AddedItems[0] as PropertieDescriptorLocalized;

                if (this.View.Transfert != null && p != null)
                {
                    // Unlike the other handlers, this writes ChoiceTurnPlayer rather than a Draft
                    // field, and it still refreshes the summary.
                    this.View.Transfert.ChoiceTurnPlayer  = (TransfertOption)p.Value;
                    this.View.UpdateSummary();
                }
            }
        }
    }
}
