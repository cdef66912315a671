/*
 * Asks for a name in a dialog and hands the trimmed text to a callback the caller supplies. The
 * owner calls Init with its validate and cancel handlers before the buttons are used, and the
 * hosting dial box supplies its close action through Cancel. OK and Cancel both run that close
 * action first and then the matching handler.
 */
using System.Windows;
using Client.DataView;
using LocalizationLib;

namespace Client
{
    /// <summary>
    /// The box asking a new game plan name (GamePlanGeneric).
    /// </summary>
    public partial class PopupNewName : DialUserControl
    {
        public delegate void ValidateHandler(string name);
        public delegate void CancelHandler();

        private ValidateHandler _validate;
        private CancelHandler _cancel;
        /// <summary>
        /// Close action given by the hosting dial box; while it is null, closing does nothing and
        /// only the handler runs.
        /// </summary>
        private DialBox.DialBoxChoice _close;

        public PopupNewNameView View
        {
            get { return Resources["PopupNewNameViewDS"] as PopupNewNameView; }
        }

        public PopupNewName()
        {
            InitializeComponent();
            SetValue(LocalizedControl.ControlContentProperty, Content);
        }

        public override DialBox.DialBoxChoice Cancel
        {
            set { _close = value; }
        }

        public void Init(ValidateHandler validate, CancelHandler cancel)
        {
            _validate = validate;
            _cancel = cancel;
            View.Name = "";
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            // A null or all-blank name such as "   " trims to nothing, so the box stays open and
            // no handler is called.
            string name = (View.Name ?? "").Trim();
            if (name.Length > 0)
            {
                Close();
                _validate(name);
            }
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            Close();
            _cancel();
        }

        private void Close()
        {
            if (_close != null)
                _close();
        }
    }
}
