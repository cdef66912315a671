/*
 * Edits a team's game plans of one kind, each plan found by the criteria of game conditions it
 * belongs to. Init stores the kind and lists the team's criteria. SetCriteria shows one criteria
 * on the combos and loads its plans: the defensive plan for DEFENSE, otherwise the offensive plan,
 * plus the play or kick plan for SPECIAL. The slider setters clamp each value and write it into
 * the loaded plan, so Save only sends the plan back. New starts an unsaved criteria that Save adds
 * instead. Every request reads the team and world from Identifier.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Client.DataView;
using Client.Utils;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client
{
    /// <summary>
    /// View model of GamePlanGeneric: the team's game plan criteria of one kind (offence, defence
    /// or kick), the plan of the criteria chosen, shown on six sliders (and the kick's play or
    /// kick slider), and saving, erasing and adding plans through DataBaseLite.
    /// </summary>
    public class GamePlanGenericView : Client.DataView.DataView
    {
        /// <summary>
        /// Backing values of Slider0 to Slider5. The index order matches ClampSlider's switches and
        /// the arguments given to Show, so index 0 is PassVsRun for offence and WithoutBlitzVsWith
        /// for defence.
        /// </summary>
        private readonly double[] _sliders = new double[6];
        /// <summary>
        /// Set by Init. DEFENSE routes loading, sliders, saving and erasing to the defensive plan;
        /// any other kind routes them to the offensive plan.
        /// </summary>
        private TypeGamePlan _type;
        /// <summary>
        /// The criteria shown on the combos: null when none is chosen, and new (unsaved) while its
        /// Id is 0.
        /// </summary>
        private SqlGamePlanCriteria _criteria;
        /// <summary>
        /// Plans loaded for _criteria by SetCriteria. They are null until the reply arrives or when
        /// no plan matches; while null, moving a slider changes only the shown value.
        /// </summary>
        private SqlGamePlanOffensive _offensive;
        private SqlGamePlanDefensive _defensive;
        private SqlGamePlanSpecial _special;
        private double _sliderSpecial;
        private uint _gamePlanDayLeft;
        private bool _advancedGamePlan;

        public ObservableCollection<CriteriaListLine> CriteriaList { get; private set; }

        public GamePlanGenericView()
        {
            CriteriaList = new ObservableCollection<CriteriaListLine>();
        }

        public uint GamePlanDayLeft
        {
            get { return _gamePlanDayLeft; }
            set { _gamePlanDayLeft = value; RaisePropertyChanged("GamePlanDayLeft"); }
        }

        public bool AdvancedGamePlan
        {
            get { return _advancedGamePlan; }
            set { _advancedGamePlan = value; RaisePropertyChanged("AdvancedGamePlan"); }
        }

        /// <summary>
        /// Each setter goes through ClampSlider, so a binding may write any double and the plan
        /// still receives a byte from 0 to 100.
        /// </summary>
        public double Slider0 { get { return _sliders[0]; } set { ClampSlider(0, value); } }
        public double Slider1 { get { return _sliders[1]; } set { ClampSlider(1, value); } }
        public double Slider2 { get { return _sliders[2]; } set { ClampSlider(2, value); } }
        public double Slider3 { get { return _sliders[3]; } set { ClampSlider(3, value); } }
        public double Slider4 { get { return _sliders[4]; } set { ClampSlider(4, value); } }
        public double Slider5 { get { return _sliders[5]; } set { ClampSlider(5, value); } }

        public double SliderSpecial
        {
            get { return _sliderSpecial; }
            set
            {
                // Clamped before the byte cast so the value fits: 130.7 becomes 100, and 42.9 is
                // stored in the plan as 42.
                _sliderSpecial = Math.Max(0, Math.Min(100, value));
                // Without a loaded special plan, only the shown value changes.
                if (_special != null)
                    _special.PlayVsKick = (byte)_sliderSpecial;
                RaisePropertyChanged("SliderSpecial");
            }
        }

        /// <summary>
        /// The criteria combos' selected indexes: each item's index is its criterion's value (0, the
        /// first item, is any). They show the criteria picked or being made; only a new one, not yet
        /// added, takes the values picked.
        /// </summary>
        public int Attempt { get { return _criteria == null ? -1 : (int)_criteria.TypeAttempt; } set { if (IsNew) _criteria.TypeAttempt = (TypeAttempt)Math.Max(0, value); } }
        /// <summary>
        /// As with Attempt, a combo with nothing selected reports -1, which Math.Max turns into 0
        /// (any). Setters are ignored for a saved criteria, so a listed criteria cannot be changed
        /// through the combos.
        /// </summary>
        public int Yard { get { return _criteria == null ? -1 : (int)_criteria.TypeYardToCover; } set { if (IsNew) _criteria.TypeYardToCover = (TypeYardToCover)Math.Max(0, value); } }
        public int Position { get { return _criteria == null ? -1 : (int)_criteria.TypePosition; } set { if (IsNew) _criteria.TypePosition = (TypePosition)Math.Max(0, value); } }
        public int Score { get { return _criteria == null ? -1 : (int)_criteria.TypeScore; } set { if (IsNew) _criteria.TypeScore = (TypeScore)Math.Max(0, value); } }
        public int Clock { get { return _criteria == null ? -1 : (int)_criteria.TypeClock; } set { if (IsNew) _criteria.TypeClock = (TypeClock)Math.Max(0, value); } }

        /// <summary>
        /// Save reads this to add the criteria rather than update a plan.
        /// </summary>
        private bool IsNew { get { return _criteria != null && _criteria.Id == 0; } }

        private void ShowCriteria(SqlGamePlanCriteria criteria)
        {
            // All five combo properties are raised again so the combos reread their indexes; a
            // null criteria shows -1, meaning no selection.
            _criteria = criteria;
            foreach (string name in new[] { "Attempt", "Yard", "Position", "Score", "Clock" })
                RaisePropertyChanged(name);
        }

        public TypeGamePlan GetTypeGamePlan()
        {
            return _type;
        }

        /// <summary>Loads the team's criteria of a kind of plan.</summary>
        public void Init(TypeGamePlan type)
        {
            // Clearing the criteria first empties the combos while the list reloads.
            _type = type;
            ShowCriteria(null);
            GetGamePlanCriteria get = new GetGamePlanCriteria();
            get.Completed += (sender, e) =>
            {
                // The list is emptied before the status check, so a failed load leaves it empty.
                CriteriaList.Clear();
                if (e.Error != null || e.Result == null || !e.Result.StatusInfoValue.Status)
                {
                    // Shows the server's message when a reply came back, otherwise the ERROR_COM
                    // key.
                    FootUsPage.CurrentPage.ShowMessageBox(e.Result != null ? e.Result.StatusInfoValue.Message : "ERROR_COM", true);
                    return;
                }
                foreach (SqlGamePlanCriteria criteria in e.Result.Data.Values)
                    CriteriaList.Add(new CriteriaListLine { SqlCriteria = criteria, Label = criteria.Name, Content = criteria.Name, IsEnabled = AdvancedGamePlan });
            };
            get.DoWork(new SqlFilterGamePlanCriteria { IdTeam = Identifier.Instance.IdTeam, TypeGamePlan = type }, this, Identifier.Instance.IdWorld);
        }

        /// <summary>Loads the plan of a criteria and shows it on the sliders.</summary>
        public void SetCriteria(SqlGamePlanCriteria criteria)
        {
            ShowCriteria(criteria);
            // The filter holds only the team; the plan for this criteria is picked from the reply
            // by IdCriteria.
            SqlFilterGamePlan filter = new SqlFilterGamePlan { IdTeam = Identifier.Instance.IdTeam };
            if (_type == TypeGamePlan.DEFENSE)
            {
                SelectGamePlanDefensive select = new SelectGamePlanDefensive();
                select.Completed += (sender, e) =>
                {
                    // A failed request or a missing plan leaves _defensive null. The sliders then
                    // keep their previous values and stop writing into any plan.
                    _defensive = e.Error == null && e.Result != null ? e.Result.Data.Values.FirstOrDefault(p => p.IdCriteria == criteria.Id) : null;
                    if (_defensive != null)
                        Show(_defensive.WithoutBlitzVsWith, _defensive.DbBlitzVsLbBlitz, _defensive.DlGapCVsDlRush, _defensive.ZoneCoverVsManCover, _defensive.ManBumpVsManShader, _defensive.ZoneBlitzVsLbCover);
                };
                select.DoWork(filter, this, Identifier.Instance.IdWorld);
                // A defence plan has no offensive or special part, so nothing more is loaded.
                return;
            }
            // Every other kind, SPECIAL included, shows its offensive plan on the six sliders.
            SelectGamePlanOffensive selectOffensive = new SelectGamePlanOffensive();
            selectOffensive.Completed += (sender, e) =>
            {
                _offensive = e.Error == null && e.Result != null ? e.Result.Data.Values.FirstOrDefault(p => p.IdCriteria == criteria.Id) : null;
                if (_offensive != null)
                    Show(_offensive.PassVsRun, _offensive.TackleVsLine, _offensive.DirectVsFeint, _offensive.RbVSFb, _offensive.BlockVSTrace, _offensive.ShortVsMiddleLong);
            };
            selectOffensive.DoWork(filter, this, Identifier.Instance.IdWorld);
            // SPECIAL also loads the play or kick plan in a separate request. Each reply sets only
            // its own plan, so neither waits for the other.
            if (_type == TypeGamePlan.SPECIAL)
            {
                SelectGamePlanSpecial selectSpecial = new SelectGamePlanSpecial();
                selectSpecial.Completed += (sender, e) =>
                {
                    _special = e.Error == null && e.Result != null ? e.Result.Data.Values.FirstOrDefault(p => p.IdCriteria == criteria.Id) : null;
                    if (_special != null)
                    {
                        // Written to the field rather than through SliderSpecial, so loading does
                        // not write the shown default back; a null PlayVsKick shows as 50.
                        _sliderSpecial = _special.PlayVsKick ?? 50;
                        RaisePropertyChanged("SliderSpecial");
                    }
                };
                selectSpecial.DoWork(filter, this, Identifier.Instance.IdWorld);
            }
        }

        /// <summary>Keeps a slider within 0 to 100 and writes it into the plan shown.</summary>
        public void ClampSlider(int index, double value)
        {
            // Clamping first keeps the byte cast in range. The cast truncates, so 99.9 is stored
            // as 99.
            _sliders[index] = Math.Max(0, Math.Min(100, value));
            byte v = (byte)_sliders[index];
            // A slider moved before its plan has loaded updates only the shown value.
            if (_type == TypeGamePlan.DEFENSE && _defensive != null)
            {
                switch (index)
                {
                    case 0: _defensive.WithoutBlitzVsWith = v; break;
                    case 1: _defensive.DbBlitzVsLbBlitz = v; break;
                    case 2: _defensive.DlGapCVsDlRush = v; break;
                    case 3: _defensive.ZoneCoverVsManCover = v; break;
                    case 4: _defensive.ManBumpVsManShader = v; break;
                    case 5: _defensive.ZoneBlitzVsLbCover = v; break;
                }
            }
            else if (_type != TypeGamePlan.DEFENSE && _offensive != null)
            {
                switch (index)
                {
                    case 0: _offensive.PassVsRun = v; break;
                    case 1: _offensive.TackleVsLine = v; break;
                    case 2: _offensive.DirectVsFeint = v; break;
                    case 3: _offensive.RbVSFb = v; break;
                    case 4: _offensive.BlockVSTrace = v; break;
                    case 5: _offensive.ShortVsMiddleLong = v; break;
                }
            }
            // The name is built from the index; for example, index 3 raises Slider3.
            RaisePropertyChanged("Slider" + index);
        }

        /// <summary>
        /// Adds the new criteria, or saves the plan shown; false when the new criteria is a second
        /// general one (no condition) or no plan is chosen.
        /// </summary>
        public bool Save()
        {
            // A new criteria is added without plan values: after New the plans are null, so slider
            // moves made before adding are not sent.
            if (IsNew)
            {
                // A criteria whose conditions are all left empty counts as general and is refused.
                if (IsGeneral(_criteria))
                    return false;
                Add(_criteria);
                return true;
            }
            if (_type == TypeGamePlan.DEFENSE)
            {
                if (_defensive == null)
                    return false;
                // The update is sent without handling its reply, so true means the request was
                // made, not that it succeeded.
                new UpdateGamePlanDefensive().DoWork(_defensive, this, Identifier.Instance.IdWorld);
                return true;
            }
            if (_offensive == null)
                return false;
            new UpdateGamePlanOffensive().DoWork(_offensive, this, Identifier.Instance.IdWorld);
            // SPECIAL saves its offensive plan and, when it has loaded, its play or kick plan.
            if (_type == TypeGamePlan.SPECIAL && _special != null)
                new UpdateGamePlanSpecial().DoWork(_special, this, Identifier.Instance.IdWorld);
            return true;
        }

        /// <summary>Erases the plan shown and its criteria; the general plan (no condition) stays.</summary>
        public bool Delete()
        {
            // SPECIAL erases through its offensive plan; the special plan's Id is attached below
            // so the request carries it too.
            SqlGamePlan plan = _type == TypeGamePlan.DEFENSE ? (SqlGamePlan)_defensive : _offensive;
            if (plan == null || _criteria == null || IsGeneral(_criteria))
                return false;
            plan.TypeGamePlan = _type;
            if (_special != null)
                plan.IdSpecial = _special.Id;
            new EraseGamePlan().DoWork(plan, this, Identifier.Instance.IdWorld);
            // Matched by reference, so a criteria that was not taken from this list removes no
            // line.
            CriteriaListLine line = CriteriaList.FirstOrDefault(l => l.SqlCriteria == _criteria);
            if (line != null)
                CriteriaList.Remove(line);
            // Clearing the state makes a following Save or Delete return false until another
            // criteria is chosen.
            _criteria = null;
            _offensive = null;
            _defensive = null;
            _special = null;
            return true;
        }

        /// <summary>Starts a new criteria of this kind under a name; the criteria combos fill it, and Save adds it.</summary>
        public void New(string name)
        {
            ShowCriteria(new SqlGamePlanCriteria { IdTeam = Identifier.Instance.IdTeam, TypeGamePlan = _type, Name = name });
            // The old plans are dropped so slider moves do not write into the previous criteria's
            // plan.
            _offensive = null;
            _defensive = null;
            _special = null;
        }

        /// <summary>Adds a criteria and its plan, lists the criteria again and shows the new plan.</summary>
        private void Add(SqlGamePlanCriteria criteria)
        {
            AddGamePlanCriteria add = new AddGamePlanCriteria();
            add.Completed += (sender, e) =>
            {
                // Init runs either way so the list follows the server. Only on success is the
                // added criteria shown and its plan loaded.
                bool failed = e.Error != null || e.Result == null;
                if (failed)
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_ADD_CRITERIA", true);
                Init(_type);
                if (!failed)
                    SetCriteria(criteria);
            };
            add.DoWork(criteria, this, Identifier.Instance.IdWorld);
        }

        private static bool IsGeneral(SqlGamePlanCriteria criteria)
        {
            // General means each of the five conditions is at its Empty or NONE value.
            return criteria.TypeAttempt == TypeAttempt.Empty && criteria.TypeClock == TypeClock.Empty && criteria.TypeYardToCover == TypeYardToCover.NONE
                && criteria.TypeScore == TypeScore.NONE && criteria.TypePosition == TypePosition.NONE;
        }

        private void Show(params byte?[] values)
        {
            // Callers pass six values in slider order, and a null value shows as 50. The fields
            // are set directly, not through ClampSlider, so showing a plan does not write back
            // into it.
            for (int i = 0; i < _sliders.Length; i++)
            {
                _sliders[i] = values[i] ?? 50;
                RaisePropertyChanged("Slider" + i);
            }
        }
    }
}
