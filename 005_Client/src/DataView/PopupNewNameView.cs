namespace Client.DataView
{
    /// <summary>
    /// The name typed in PopupNewName.
    /// </summary>
    public class PopupNewNameView : DataView
    {
        private string _name = "";

        public string Name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("Name"); }
        }
    }
}
