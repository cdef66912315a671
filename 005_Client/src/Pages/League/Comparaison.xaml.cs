/*
 * Code-behind of the league comparison page. Each Show turns on requests in the ComparaisonView
 * taken from the page resources, calls Init, and only then runs the base page Show.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Client.DataView;
using Client.Utils;
using LocalizationLib;

namespace Client.Pages.League
{
    public partial class Comparaison : FootUsPage
    {
        public ComparaisonView View
        {
            get { return Resources["ComparaisonViewDS"] as ComparaisonView; }
        }
        public Comparaison()
        {
            InitializeComponent();
            this.SetValue(LocalizedControl.ControlContentProperty, this.Content);
        }

        public override void Show()
        {
            View.AreRequestActivated = true;
            View.Init();
            base.Show();
        }
    }
}
