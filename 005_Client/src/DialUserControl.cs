/*
 * Base user control whose virtual, write-only Cancel property ignores any assigned value unless a
 * subclass overrides it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Client
{
    public class DialUserControl : UserControl
    {
        #region constructor
        public DialUserControl()
        {
        }
        #endregion

        #region serach overloads
        public virtual DialBox.DialBoxChoice Cancel
        {
            set { }
        }
        #endregion
    }
}
