using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Client.DataView;
using Client.Utils;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client.Pages.GamePlan
{
    /// <summary>
    /// The light game plan editor of the GamePlan page, over GamePlanLightView: the team's plans
    /// (SelectGamePlanLight) and their recommended values (GetListClampGamePlanLight), a playbook
    /// choice for attack and for defence opening on the team's own (TeamCommon), the offensive
    /// sliders (0 to 4) and the defensive ones (5 and 6), reset to the recommended values, and a
    /// save (UpdateGamePlanLight, and UpdateTeamTypePlaybook for the chosen playbooks).
    /// </summary>
    public partial class GamePlanLight : UserControl
    {
        public GamePlanLightView View
        {
            get { return Resources["GamePlanLightViewDS"] as GamePlanLightView; }
        }

        /// <summary>
        /// The cached TeamCommon team, which carries the saved playbooks to Philosophie's UpdateTeam.
        /// </summary>
        private SqlTeam _team;

        public GamePlanLight()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        private void OnPlaybookChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            if (combo.SelectedItem is DisplayParameter<TypeGameClass>)
                SelectPlaybook(((DisplayParameter<TypeGameClass>)combo.SelectedItem).Value, (string)combo.Tag == "Att");
        }

        private void OnSliderChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            View.ClampSlider(int.Parse((string)((Slider)sender).Tag), e.NewValue);
        }

        private void OnResetAttack(object sender, RoutedEventArgs e)
        {
            View.ResetAttack();
        }

        private void OnResetDefense(object sender, RoutedEventArgs e)
        {
            View.ResetDefense();
        }

        private void OnSave(object sender, RoutedEventArgs e)
        {
            Save();
        }

        /// <summary>
        /// A playbook the team holds no plan for is not taken, so the sliders always edit a plan.
        /// The choice is the combo's own item of Parameters' localized lists.
        /// </summary>
        private void SelectPlaybook(TypeGameClass playbook, bool attack)
        {
            if (View.ListGamePlan == null || !View.ListGamePlan.Any(plan => plan.TypePlaybook == playbook))
                return;
            DisplayParameter<TypeGameClass> selected = (attack ? Parameters.Instance.ListTypePlaybookAtt : Parameters.Instance.ListTypePlaybookDef).First(item => item.Value == playbook);
            if (attack)
                View.SelectedPlaybookAtt = selected;
            else
                View.SelectedPlaybookDef = selected;
        }

        public void Init()
        {
            View.Init();
            if (Identifier.Instance.IdWorld == 0)
                return;
            LoadingManager.Instance.StartWaiting();
            SelectGamePlanLight select = new SelectGamePlanLight();
            select.Completed += (sender, e) =>
            {
                LoadingManager.Instance.StopWaiting();
                if (e.Error != null || e.Result == null)
                    return;
                View.ListGamePlan = e.Result.Data.Values.ToList();
                // The page opens on the playbooks the team's matches play.
                TeamCommon.Instance.GetTeam(team =>
                {
                    _team = team;
                    SqlGamePlanLight attack = team == null ? null : View.ListGamePlan.FirstOrDefault(plan => plan.TypePlaybook == team.TypePlaybookAtt);
                    SqlGamePlanLight defense = team == null ? null : View.ListGamePlan.FirstOrDefault(plan => plan.TypePlaybook == team.TypePlaybookDef);
                    if (attack != null)
                        SelectPlaybook(attack.TypePlaybook.Value, true);
                    if (defense != null)
                        SelectPlaybook(defense.TypePlaybook.Value, false);
                    _sliders.IsEnabled = attack != null && defense != null;
                }, Identifier.Instance.IdTeam);

                GetListClampGamePlanLight clamp = new GetListClampGamePlanLight();
                clamp.Completed += (s, c) =>
                {
                    if (c.Error == null && c.Result != null)
                        View.ListClampPlan = c.Result.Where(plan => plan != null).ToList();
                };
                clamp.DoWork(View.IdTeam, this, Identifier.Instance.IdWorld);
            };
            select.DoWork(new SqlFilterGamePlanLight { IdTeam = Identifier.Instance.IdTeam }, this, Identifier.Instance.IdWorld);
        }

        /// <summary>
        /// Writes the attack and defence plans the sliders edit, and the chosen playbooks into the
        /// cached team and its row, so the next match plays them.
        /// </summary>
        private void Save()
        {
            _team.TypePlaybookAtt = View.SelectedPlaybookAtt.Value;
            _team.TypePlaybookDef = View.SelectedPlaybookDef.Value;
            LoadingManager.Instance.StartWaiting();
            UpdateTeamTypePlaybook updatePlaybook = new UpdateTeamTypePlaybook();
            updatePlaybook.Completed += (sender, e) =>
            {
                LoadingManager.Instance.StopWaiting();
                if (e.Result == null || !e.Result.Status)
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
            };
            updatePlaybook.DoWork(_team, this);

            foreach (SqlGamePlanLight plan in new[] { View.SliderBindAtt.GamePlanBind, View.SliderBindDef.GamePlanBind })
            {
                LoadingManager.Instance.StartWaiting();
                UpdateGamePlanLight update = new UpdateGamePlanLight();
                update.Completed += (sender, e) =>
                {
                    LoadingManager.Instance.StopWaiting();
                    if (e.Result == null || !e.Result.Status)
                        FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                };
                update.DoWork(plan, this, Identifier.Instance.IdWorld);
            }
        }

        public void Show()
        {
            Visibility = Visibility.Visible;
        }
    }
}
