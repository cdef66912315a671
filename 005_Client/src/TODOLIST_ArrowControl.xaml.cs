/*
 * A user control whose constructor only loads its markup; it adds no behaviour of its own in code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Client
{
    public partial class TODOLIST_ArrowControl : UserControl
    {
        public TODOLIST_ArrowControl()
        {
            // Required to initialize variables
            InitializeComponent();
        }
    }
}
