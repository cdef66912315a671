/*
 * Pop-up that lets the user pick a team game by narrowing it down: formation, then variation, then
 * game. All of the lists are held by TrainingGameSelectorView. Show fills the formations and, only
 * if that succeeds, stores the caller's callback and makes the control visible. Each combo or list
 * change refills the level below it. Validating calls the stored callback once with the selected
 * game and its path string, then hides the control.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using Client.Utils;
using Server.Sql;
using Server.Sql.Join;

namespace Client
{
    /// <summary>
    /// Permet de sélectionner un jeu du playbook de l'équipe par formation et variation
    /// Callback est appellé à la validation du choix par l'utilisateur
    /// </summary>
    public partial class TrainingGameSelector : UserControl
    {
        #region Properties

        /// <summary>
        /// One-shot callback. Show sets it only when the formations load, and it is cleared right
        /// after it is called.
        /// </summary>
        GameValidation _gameValidation;

        public TrainingGameSelectorView View
        {
            get
            {
                return this.Resources["TrainingGameSelectorViewDS"] as TrainingGameSelectorView;
            }
        }
        #endregion
        #region Constructor
        public TrainingGameSelector()
        {
            InitializeComponent();
            // In design mode the view also skips creating its lists, so setup stops here.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return;
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
            // The view initialises this display in InitFormations and updates or clears it in
            // InitChoice.
            View.Display = _display;
        }
        #endregion
        #region Events
        private void OnGameSelection(object sender, RoutedEventArgs e)
        {
            if (_gameValidation != null)
                _gameValidation(View.SelectedGame,View.CurrentGame);
            _gameValidation = null;
            this.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Public methods
        public void Show(TypeGameGroup gameGroup,GameValidation callBack,uint IdGame)
        {
            if(View.InitFormations(gameGroup,IdGame))
            {
                _gameValidation = callBack;
                this.Visibility = Visibility.Visible;
            }
        }

        public string GetFullGameName(uint idGame)
        {
            return View.GetFullGameName(idGame);
        }
        #endregion

        #region Events from controls
        private void OnFormationChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if(cb!=null)
            {
                // Any other item, such as null after the formations list is cleared, is ignored.
                if (cb.SelectedItem is ParameterLocalized)
                {
                    ParameterLocalized p = cb.SelectedItem as ParameterLocalized;
                    View.InitVariations((TypeGame)p.Value);
                    View.SelectedVariation = null;
                }
            }
        }

        private void OnVariationChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb != null)
            {
                string variation = cb.SelectedItem as string;
                // The list selection is cleared before the games are swapped. A null variation
                // leaves the previous games in place, because InitGames ignores it.
                _games.SelectedItem = null;
                View.InitGames(variation);
                View.SelectedGame = null;
            }
        }

        private void OnGamesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ListBox cb = sender as ListBox;
            if (cb != null)
            {
                SqlFullTeamGame game = cb.SelectedItem as SqlFullTeamGame;
                // A null game, from a cleared selection, makes the view empty the path and clean
                // the display.
                View.InitChoice(game);
            }
        }
        #endregion
    }
}
