using System.Windows.Controls;

namespace Client
{
    /// <summary>
    /// The box asking a new game plan name (GamePlanGeneric).
    /// </summary>
    public class PopupNewName : DialUserControl
    {
        public delegate void ValidateHandler(string name);
        public delegate void CancelHandler();

        private readonly TextBox _name = new TextBox();
        private ValidateHandler _validate;
        private CancelHandler _cancel;
        private DialBox.DialBoxChoice _close;

        public PopupNewName()
        {
            Button ok = new Button { Content = "OK" };
            Button cancel = new Button { Content = "CANCEL" };
            ok.Click += (sender, e) => { if (_name.Text.Trim().Length > 0) { Close(); _validate(_name.Text.Trim()); } };
            cancel.Click += (sender, e) => { Close(); _cancel(); };
            StackPanel panel = new StackPanel();
            panel.Children.Add(_name);
            panel.Children.Add(ok);
            panel.Children.Add(cancel);
            Content = panel;
        }

        public override DialBox.DialBoxChoice Cancel
        {
            set { _close = value; }
        }

        public void Init(ValidateHandler validate, CancelHandler cancel)
        {
            _validate = validate;
            _cancel = cancel;
            _name.Text = "";
        }

        private void Close()
        {
            if (_close != null)
                _close();
        }
    }
}
