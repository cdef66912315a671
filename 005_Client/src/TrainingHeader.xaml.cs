/*
 * Header control for training. It loads its XAML and registers its content with the localization
 * library.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Client.Utils;

namespace Client
{
    public partial class TrainingHeader : UserControl
    {
        #region Constructor
        public TrainingHeader()
        {
            InitializeComponent();
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }
        #endregion
    }
}
