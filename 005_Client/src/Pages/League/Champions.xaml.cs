/*
 * Code-behind of the league champions page, showing for a chosen league and season the champion of
 * the bowl, both conferences and eight divisions. Show resets the season selector. Except in the
 * starting season, it selects the previous season and opens the InitCompleted gate. After that,
 * SelectedLeague or SelectedSeason changes on the view start a GetChampions request, whose
 * Completed handler fills the eleven team tiles and lets CommonView choose between the list and
 * the no-champions label.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Client.DataView;
using Client.Utils;
using DataBaseLite;
using LocalizationLib;
using Tool;
using Tool.Championship;

namespace Client.Pages.League
{
    public partial class Champions : FootUsPage
    {
        /// <summary>
        /// Gate for requests: it is false while Show sets up the selections and stays false in the
        /// starting season, so those property changes fetch nothing.
        /// </summary>
        private bool InitCompleted = false;

        public ChampionsView View
        {
            get { return Resources["ChampionsViewDS"] as ChampionsView; }
        }
        /// <summary>
        /// GetChampions replaces this with a fresh instance for every request and subscribes the
        /// completion handler on each one.
        /// </summary>
        private GetChampions getChampions = new GetChampions(); 

        public Champions()
        {
            InitializeComponent();
            SetValue(LocalizedControl.ControlContentProperty, this.Content);
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                getChampions.Completed += GetChampionsCompleted;
                View.PropertyChanged += View_PropertyChanged;
            }
        }

        void View_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedLeague" || e.PropertyName == "SelectedSeason")
            {
                if (InitCompleted)
                {
                    GetChampions();
                }
            }
        }

        public override void Show()
        {
            InitCompleted = false;
            _seasonSelector.Init();
            if (Identifier.Instance.Season != Identifier.Instance.StartSeason)
            {
                // For example, with Season 12 this selects season 11. The assignment happens
                // before InitCompleted is set, so it does not start a request by itself.
                View.SelectedSeason = (uint)(Identifier.Instance.Season - 1);
                InitCompleted = true;
            }
            View.UpdatePage();            

            // In the starting season the list is hidden and the first-season text is shown, with
            // InitCompleted left false.
            if (Identifier.Instance.Season == Identifier.Instance.StartSeason)
            {
                _listChampions.Visibility = Visibility.Collapsed;
                _textFirstSeason.Visibility = Visibility.Visible;
            }
            else
            {
                _listChampions.Visibility = Visibility.Visible;
                _textFirstSeason.Visibility = Visibility.Collapsed;
            }

            base.Show();
        }

        private void GetChampions()
        {
            if (!InitCompleted)
            {
                return;
            }

            // Selecting the current season is treated like the first season: the text is shown and
            // no request is made.
            if (View.SelectedSeason == Identifier.Instance.Season && View.SelectedSeason != null)
            {
                _listChampions.Visibility = Visibility.Collapsed;
                _textFirstSeason.Visibility = Visibility.Visible;
            }
            else
            {
                _listChampions.Visibility = Visibility.Visible;
                _textFirstSeason.Visibility = Visibility.Collapsed;

                // Earlier request objects keep their subscription, so a late completion from one
                // of them still reaches GetChampionsCompleted and overwrites the tiles.
                getChampions = new GetChampions();
                getChampions.Completed += GetChampionsCompleted;
                getChampions.DoWork(Identifier.Instance.IdWorld, (ushort)View.SelectedSeason.Value, View.SelectedLeague, this);
            }
        }

        public void CheckChampionsCompleted(Dictionary<TypeChampion, Champion> result)
        {
            // CommonView.HideOrShowOn chooses between showing _listChampions and
            // m_NoChampionsLabel from the result dictionary.
            CommonView.HideOrShowOn(result, _listChampions, m_NoChampionsLabel);
        }

        void GetChampionsCompleted(object sender, GetChampionsCompletedEventArgs e)
        {
            // Each tile reads its champion by key, so the result must contain all eleven keys used
            // here. A missing key throws KeyNotFoundException before CheckChampionsCompleted runs.
            _smallTeamChampion.SetChampion(e.Result[TypeChampion.Bowl]);
            _smallTeamChampionConfUnion.SetChampion(e.Result[TypeChampion.ConferenceUnion]);
            _smallTeamChampionConfAssociation.SetChampion(e.Result[TypeChampion.ConferenceAssociation]);
            _smallTeamChampionDivUnionEst.SetChampion(e.Result[TypeChampion.DivisionUnionEst]);
            _smallTeamChampionDivUnionOuest.SetChampion(e.Result[TypeChampion.DivisionUnionOuest]);
            _smallTeamChampionDivUnionNord.SetChampion(e.Result[TypeChampion.DivisionUnionNord]);
            _smallTeamChampionDivUnionSud.SetChampion(e.Result[TypeChampion.DivisionUnionSud]);
            _smallTeamChampionDivAssociationEst.SetChampion(e.Result[TypeChampion.DivisionAssociationEst]);
            _smallTeamChampionDivAssociationOuest.SetChampion(e.Result[TypeChampion.DivisionAssociationOuest]);
            _smallTeamChampionDivAssociationNord.SetChampion(e.Result[TypeChampion.DivisionAssociationNord]);
            _smallTeamChampionDivAssociationSud.SetChampion(e.Result[TypeChampion.DivisionAssociationSud]);

            CheckChampionsCompleted(e.Result);
        }
    }
}
