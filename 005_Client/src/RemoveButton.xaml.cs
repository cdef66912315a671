/*
 * A remove button control that re-raises its inner button's click as the public OnRemoveClick
 * event, with this control as the sender.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Client
{
    public partial class RemoveButton : UserControl
    {


        #region Constructor
        public RemoveButton()
            : base()
        {
            InitializeComponent();

            this._buttonRemove.Click += new RoutedEventHandler(OnButton_Click);
        }
        #endregion


        #region Event
        /// <summary>
        /// Private backing event: the OnRemoveClick accessors add and remove handlers on it.
        /// </summary>
        event RoutedEventHandler OnRemove;
        public event RoutedEventHandler OnRemoveClick
        {
            add { OnRemove += value; }
            remove { OnRemove -= value; }
        }
        private void OnButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is raised when no handler is attached, and the original event args are
            // passed on unchanged.
            if (OnRemove != null)
            {
                OnRemove(this, e);
            }
        }
        #endregion
    }
}
