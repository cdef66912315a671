/*
 * Backs the team philosophy screen. It loads the current team, decides whether its philosophy may
 * be changed today, and walks a three-tier choice (GM bonus, then HC bonus, then assistant bonus),
 * kept separately for offense and defense. Each tier's list comes from an asynchronous request
 * filtered by the choice above it. When a list arrives, the team's stored id is reselected, and
 * that reselection requests the next tier, so loading the team ripples down both chains. Choosing
 * an assistant bonus loads its formations and, when the two tiers above are set, writes all three
 * ids back to the team. Setting a tier to null clears every tier below it, and IsOffense picks
 * which side's formations and game-type text are shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

using Client.Utils;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Filter;
using Server.Sql.Tool.Stat;
namespace Client.DataView
{
    public class PhilosophieView : DataView
    {
        /// <summary>
        /// Chooses which side, offense or defense, FormationList and FormationGameType reflect.
        /// </summary>
        private bool _IsOffense;
        /// <summary>
        /// Each tier has a loaded list (a dictionary keyed by id) and the current selection from
        /// it; the offense fields come first, the Def-suffixed fields hold the defense side.
        /// </summary>
        SqlDictionaryBonusGM _GMBonus;
        SqlBonusGM _GmBonusSelected;
        SqlDictionaryBonusHC _HCBonus;
        SqlBonusHC _HCBonusSelected;
        SqlDictionaryBonusAssitant _AssitantBonus;
        SqlBonusAssitant _AssitantBonusSelected;
        SqlDictionaryBonusGM _GMBonusDef;
        SqlBonusGM _GmBonusDefSelected;
        SqlDictionaryBonusHC _HCBonusDef;
        SqlBonusHC _HCBonusDefSelected;
        SqlDictionaryBonusAssitant _AssitantDefBonus;
        SqlBonusAssitant _AssitantBonusDefSelected;
        /// <summary>
        /// Formations for the chosen offense and defense assistant bonus; FormationList returns one
        /// of the two depending on IsOffense.
        /// </summary>
        SqlDictionaryFormation _Formations;
        SqlDictionaryFormation _FormationsDef;
        /// <summary>
        /// One request object per query kind serves both sides; the completion handlers read the
        /// TypeServerCall back from UserState to route each result to the offense or defense
        /// fields.
        /// </summary>
        DataBaseLite.SelectBonusGM selectBonusGM = new DataBaseLite.SelectBonusGM();
        DataBaseLite.SelectBonusHC selectBonusHC = new DataBaseLite.SelectBonusHC();
        DataBaseLite.SelectBonusAssitant selectBonusAssitant = new DataBaseLite.SelectBonusAssitant();
        DataBaseLite.SelectFormation selectFormation = new DataBaseLite.SelectFormation();
        /// <summary>
        /// Saves the chosen bonus ids and the philosophy season and day held on _team; its
        /// completion handler only checks for failure.
        /// </summary>
        DataBaseLite.UpdateTeam updateTeam = new DataBaseLite.UpdateTeam();
        /// <summary>
        /// Team loaded by CallbackCompleteOneTeam; the completion handlers read its stored ids to
        /// restore selections, and it is the object sent by updateTeam.
        /// </summary>
        SqlTeam _team;
        CommonView _commonView = CommonView.Instance;
        bool _IsPhilosophyEditable;
        /// <summary>
        /// Shown until UpdateFormationGameType first runs, after which it holds a localized name or
        /// an empty string.
        /// </summary>
        string _FormationGameType = "Undefined";

        public PhilosophieView()
        {
            // Server calls stay off until Init, so IdTeam changes before then do not fetch the
            // team.
            AreServerCallAllowed = false;
            // Both labels get the $TYPEGAME placeholder together with this view and the property
            // name FormationGameType, whose setter raises PropertyChanged under that name.
            PhilosophyLabel = new Utils.LocalizedFormatedString("PHILOSOPHY_LABEL", "$TYPEGAME", this, "FormationGameType");
            FormationPhiLabel = new Utils.LocalizedFormatedString("FORMATION_PHI_LABEL", "$TYPEGAME", this, "FormationGameType");

            // In the designer no completion handlers are attached, and the property getters below
            // return sample objects instead of stored state.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                selectBonusGM.Completed += new EventHandler<DataBaseLite.SelectBonusGMCompletedEventArgs>(SelectBonusGMCompleted);
                selectBonusHC.Completed += new EventHandler<DataBaseLite.SelectBonusHCCompletedEventArgs>(SelectBonusHCCompleted);
                selectBonusAssitant.Completed += new EventHandler<DataBaseLite.SelectBonusAssitantCompletedEventArgs>(SelectBonusAssitantCompleted);
                selectFormation.Completed += new EventHandler<DataBaseLite.SelectFormationCompletedEventArgs>(SelectFormationCompleted);
                updateTeam.Completed += new EventHandler<DataBaseLite.UpdateTeamCompletedEventArgs>(UpdateTeamCompleted);
            }
            // These two subscriptions are made in design mode as well.
            Identifier.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
            LocalizationLib.Localization.LanguageChange += new LocalizationLib.Localization.LanguageChangeEventHandler(Localization_LanguageChange);
        }

        private void Localization_LanguageChange(object sender, LocalizationLib.Localization.LanguageChangeEventArgs e)
        {
            // Re-reads the localized name of the selected assistant bonus so the game-type text
            // follows the new language.
            UpdateFormationGameType();
        }

        public void Init()
        {
            // Enables GetTeam; a team already loaded is not fetched again here.
            AreServerCallAllowed = true;
            if (_team == null)
                GetTeam();
        }

        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new positive team id reloads the team, but only once Init has enabled server
            // calls.
            if (e.PropertyName == "IdTeam" && Identifier.Instance.IdTeam > 0)
            {
                GetTeam();
            }
        }

        private void GetTeam()
        {
            // This is the only place AreServerCallAllowed is checked; the selection setters send
            // their requests regardless of it.
            if (AreServerCallAllowed)
            {
                TeamCommon.Instance.GetTeam(CallbackCompleteOneTeam, Client.Utils.Identifier.Instance.IdTeam);
            }
        }

        public void CallbackCompleteOneTeam(SqlTeam team)
        {
            _team = team;
            // The philosophy is locked only when all three hold: it was set on a day other than
            // First, in the current season, and on a day other than today. A stored day of First,
            // a stored season different from the current one, or a stored day equal to today all
            // lead to the else branch.
            if (_team.PhilosophyDay != TypeDay.First && _team.PhilosophySeason == Identifier.Instance.Season && _team.PhilosophyDay != Identifier.Instance.Day)
            {
                IsPhilosophyEditable = false;
            }
            else
            {
                // Stamps today's season and day onto the local team object; they reach the server
                // only with a later updateTeam call.
                _team.PhilosophySeason = (uint)Identifier.Instance.Season;
                _team.PhilosophyDay = Identifier.Instance.Day;

                IsPhilosophyEditable = true;
            }

            // Starts both chains; each GM list result reselects the team's stored GM id, which
            // triggers the HC and then the assistant requests in turn.
            GetAvailableGmOffenseChoice();
            GetAvailableGmDefenseChoice();
        }

        private void GetAvailableGmOffenseChoice()
        {
            SqlFilterBonusGM filter = new SqlFilterBonusGM();
            filter.IsOffense = true;
            selectBonusGM.DoWork(filter, TypeServerCall.OffenseList, Identifier.Instance.IdWorld);
        }

        private void GetAvailableGmDefenseChoice()
        {
            SqlFilterBonusGM filter = new SqlFilterBonusGM();
            filter.IsOffense = false;
            selectBonusGM.DoWork(filter, TypeServerCall.DefenseList, Identifier.Instance.IdWorld);
        }

        /// <summary>
        /// Passed with each request so results can be told apart; the completion handlers act on
        /// OffenseList and DefenseList.
        /// </summary>
        enum TypeServerCall
        { OffenseList = 0, DefenseList, OffenseElement, DefenseElement };

        #region OffenseGameType
        public CommonView CommonView
        {
            get { return _commonView; }
            set { _commonView = value; }
        }

        public bool IsOffense
        {
            get { return _IsOffense; }
            set
            {
                // FormationList is raised as well because its getter switches on this flag; the
                // game-type text is then recomputed for the newly shown side.
                _IsOffense = value;
                RaisePropertyChanged("IsOffense");
                RaisePropertyChanged("FormationList");
                UpdateFormationGameType();
            }
        }

        public ICollection<SqlBonusGM> GMBonusList
        {
            get
            {
                // Null until the offense GM list has arrived.
                if (_GMBonus == null)
                    return null;
                else
                    return _GMBonus.Data.Values;
            }
        }

        public SqlBonusGM GmBonusSelected
        {
            get 
            {
                // Designer sample; at run time the getter returns the stored selection.
                if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                    return new SqlBonusGM() { Value = 5 };
                return _GmBonusSelected; 
            }
            set 
            { 
                _GmBonusSelected = value; 
                RaisePropertyChanged("GmBonusSelected");
                
                // A real selection requests the HC bonuses allowed for this GM id, stored as a
                // byte in the filter; SelectBonusHCCompleted stops the waiting indicator started
                // here.
                if (_GmBonusSelected != null && !DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    LoadingManager.Instance.StartWaiting();
                    SqlFiterBonusHC filter = new SqlFiterBonusHC();
                    filter.IdTypeBonusGM = (byte)_GmBonusSelected.Id;
                    selectBonusHC.DoWork(filter, TypeServerCall.OffenseList, Identifier.Instance.IdWorld);
                }

                // Clears the HC choice when the GM is cleared or when the selected HC belongs to
                // another GM (its IdTypeBonusGM differs from this Id). Setting HCBonusSelected to
                // null in turn clears the assistant choice and the offense formations, so the
                // whole chain below empties. On this side the HC request goes out before the
                // clearing.
                if (_GmBonusSelected == null || (HCBonusSelected != null && (ulong)_GmBonusSelected.Id != HCBonusSelected.IdTypeBonusGM))
                { 
                    HCBonusSelected = null;
                }
            }
        }

        public ICollection<SqlBonusHC> HCBonusList
        {
            get
            {
                if (_HCBonus == null)
                    return null;
                else
                    return _HCBonus.Data.Values;
            }
        }

        public SqlBonusHC HCBonusSelected
        {
            get 
            {
                if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                    return new SqlBonusHC() { Value = 10 };
                return _HCBonusSelected; 
            }
            set 
            { 
                _HCBonusSelected = value; 
                RaisePropertyChanged("HCBonusSelected");
                
                // Requests the assistant bonuses allowed for this HC id;
                // SelectBonusAssitantCompleted stops the waiting indicator.
                if (_HCBonusSelected != null && !DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    LoadingManager.Instance.StartWaiting();
                    SqlFilterBonusAssitant filter = new SqlFilterBonusAssitant();
                    filter.IdTypeBonusHC = (byte)_HCBonusSelected.Id;
                    selectBonusAssitant.DoWork(filter, TypeServerCall.OffenseList, Identifier.Instance.IdWorld);
                }

                // Same rule one tier down: a null HC, or an assistant whose IdTypeBonusHC differs
                // from this Id, clears the assistant choice and with it the offense formations.
                if (_HCBonusSelected == null || (AssitantBonusSelected != null && (ulong)_HCBonusSelected.Id != AssitantBonusSelected.IdTypeBonusHC))
                {
                    AssitantBonusSelected = null;
                }
            }
        }

        public ICollection<SqlBonusAssitant> AssitantBonusList
        {
            get
            {
                if (_AssitantBonus == null)
                    return null;
                else
                    return _AssitantBonus.Data.Values;
            }
        }

        public SqlBonusAssitant AssitantBonusSelected
        {
            get 
            {
                if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                    return new SqlBonusAssitant() { Value = 15 };
                return _AssitantBonusSelected; 
            }
            set 
            { 
                _AssitantBonusSelected = value; 
                RaisePropertyChanged("AssitantBonusSelected");
                
                // Loads the formations for the chosen assistant bonus, whose id the filter takes
                // as a TypeBonusAssitant.
                if (_AssitantBonusSelected != null && !DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    LoadingManager.Instance.StartWaiting();
                    SqlFilterFormation filter = new SqlFilterFormation();
                    filter.idTypeBonusAssitant = (TypeBonusAssitant)_AssitantBonusSelected.Id;
                    selectFormation.DoWork(filter, TypeServerCall.OffenseList, Identifier.Instance.IdWorld);

                    // With all three tiers set and a team loaded, the ids are copied onto the team
                    // and saved. This also happens when a selection is restored from the team's
                    // own stored ids while the lists load.
                    if (GmBonusSelected != null && HCBonusSelected != null && _team != null)
                    {
                        _team.IdTypeBonusGM = (byte)GmBonusSelected.Id;
                        _team.IdTypeBonusHC = (byte)HCBonusSelected.Id;
                        _team.IdTypeBonusAssitant = (byte)_AssitantBonusSelected.Id;
                        // StartWaiting is called twice on this path, once for the formations and
                        // once for the update; UpdateTeamCompleted stops the second.
                        LoadingManager.Instance.StartWaiting();
                        updateTeam.DoWork(_team, true, this);
                    }
                }
                else
                {
                    // No assistant bonus means no offense formations; FormationList is raised so
                    // the bound list empties.
                    _Formations = null;
                    RaisePropertyChanged("FormationList");
                }
            }
        }
        #endregion

        #region DefenseGameType
        public ICollection<SqlBonusGM> GMBonusDefList
        {
            get
            {
                if (_GMBonusDef == null)
                    return null;
                else
                    return _GMBonusDef.Data.Values;
            }
        }

        public SqlBonusGM GmBonusDefSelected
        {
            get 
            {
                if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    return new SqlBonusGM() { Value = 5 };
                }
                return _GmBonusDefSelected; 
            }
            set 
            { 
                _GmBonusDefSelected = value;
                RaisePropertyChanged("GmBonusDefSelected");
                // Defense mirrors offense, but it clears a mismatched HC choice before requesting
                // the new HC list.
                if (_GmBonusDefSelected == null || (HCBonusDefSelected != null && (ulong)_GmBonusDefSelected.Id != HCBonusDefSelected.IdTypeBonusGM))
                {
                    HCBonusDefSelected = null;
                }
                
                if (_GmBonusDefSelected != null && !DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    LoadingManager.Instance.StartWaiting();
                    SqlFiterBonusHC filter = new SqlFiterBonusHC();
                    filter.IdTypeBonusGM = (byte)_GmBonusDefSelected.Id;
                    selectBonusHC.DoWork(filter, TypeServerCall.DefenseList, Identifier.Instance.IdWorld);
                }
            }
        }

        public ICollection<SqlBonusHC> HCBonusDefList
        {
            get
            {
                if (_HCBonusDef == null)
                    return null;
                else
                    return _HCBonusDef.Data.Values;
            }
        }

        public SqlBonusHC HCBonusDefSelected
        {
            get 
            {
                if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                    return new SqlBonusHC() { Value = 10 };
                return _HCBonusDefSelected; 
            }
            set 
            { 
                _HCBonusDefSelected = value;
                RaisePropertyChanged("HCBonusDefSelected");
                // Clearing the defense assistant choice also empties the defense formations
                // through that setter's else branch.
                if (_HCBonusDefSelected == null || (AssitantBonusDefSelected != null && (ulong)_HCBonusDefSelected.Id != AssitantBonusDefSelected.IdTypeBonusHC))
                {
                    AssitantBonusDefSelected = null;
                }

                if (_HCBonusDefSelected != null && !DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    LoadingManager.Instance.StartWaiting();
                    SqlFilterBonusAssitant filter = new SqlFilterBonusAssitant();
                    filter.IdTypeBonusHC = (byte)_HCBonusDefSelected.Id;
                    selectBonusAssitant.DoWork(filter, TypeServerCall.DefenseList, Identifier.Instance.IdWorld);
                }
            }
        }

        public ICollection<SqlBonusAssitant> AssitantDefBonusList
        {
            get
            {
                if (_AssitantDefBonus == null)
                    return null;
                else
                    return _AssitantDefBonus.Data.Values;
            }
        }

        public SqlBonusAssitant AssitantBonusDefSelected
        {
            get 
            {
                if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                    return new SqlBonusAssitant() { Value = 15 };
                return _AssitantBonusDefSelected; 
            }
            set 
            { 
                _AssitantBonusDefSelected = value; 
                RaisePropertyChanged("AssitantBonusDefSelected");
                
                // Same as offense: loads formations for this assistant bonus, then saves the team
                // if the tiers above are set.
                if (_AssitantBonusDefSelected != null && !DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    LoadingManager.Instance.StartWaiting();
                    SqlFilterFormation filter = new SqlFilterFormation();
                    filter.idTypeBonusAssitant = (TypeBonusAssitant)_AssitantBonusDefSelected.Id;
                    selectFormation.DoWork(filter, TypeServerCall.DefenseList, Identifier.Instance.IdWorld);

                    // Writes the Def-suffixed ids on the team and saves it with the same
                    // updateTeam object as the offense side.
                    if (GmBonusDefSelected != null && HCBonusDefSelected != null && _team != null)
                    {
                        _team.IdTypeBonusGMDef = (byte)GmBonusDefSelected.Id;
                        _team.IdTypeBonusHCDef = (byte)HCBonusDefSelected.Id;
                        _team.IdTypeBonusAssitantDef = (byte)_AssitantBonusDefSelected.Id;
                        LoadingManager.Instance.StartWaiting();
                        updateTeam.DoWork(_team, true, this);
                    }
                }
                else
                {
                    _FormationsDef = null;
                    RaisePropertyChanged("FormationList");
                }
            }
        }
        #endregion

        void SelectBonusGMCompleted(object sender, DataBaseLite.SelectBonusGMCompletedEventArgs e)
        {
            // Results whose user state is not a TypeServerCall are ignored by this handler.
            if (e.UserState.GetType() == typeof(TypeServerCall))
            {
                if (e.Error == null)
                {
                    TypeServerCall type = (TypeServerCall)e.UserState;

                    switch (type)
                    {
                        case TypeServerCall.OffenseList:
                            // Stores the list and reselects the team's saved GM id if the list
                            // contains it; otherwise the selection becomes null, which clears the
                            // tiers below. For example, a team with IdTypeBonusGM 2 and a list
                            // keyed 1, 2, 3 selects entry 2, and the setter then requests HC
                            // bonuses filtered by GM 2.
                            _GMBonus = e.Result;
                            RaisePropertyChanged("GMBonusList");
                            if (_GMBonus != null && _team.IdTypeBonusGM != null && _GMBonus.Data.ContainsKey((ulong)_team.IdTypeBonusGM))
                            {
                                GmBonusSelected = _GMBonus.Data[(ulong)_team.IdTypeBonusGM];
                            }
                            else
                            {
                                GmBonusSelected = null;
                            }
                            break;
                        case TypeServerCall.DefenseList:
                            // Defense result: the same restore step, checked against the team's
                            // IdTypeBonusGMDef.
                            _GMBonusDef = e.Result;
                            RaisePropertyChanged("GMBonusDefList");
                            if (_GMBonusDef != null && _team.IdTypeBonusGMDef != null && _GMBonusDef.Data.ContainsKey((ulong)_team.IdTypeBonusGMDef))
                            {
                                GmBonusDefSelected = _GMBonusDef.Data[(ulong)_team.IdTypeBonusGMDef];
                            }
                            else
                            {
                                GmBonusDefSelected = null;
                            }
                            break;
                    }
                }
                else
                {
                    // A communication error shows the ERROR_COM message; the previous list and
                    // selection are left as they were.
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                    
                }
                LoadingManager.Instance.StopWaiting();
            }
        }

        void SelectBonusHCCompleted(object sender, DataBaseLite.SelectBonusHCCompletedEventArgs e)
        {
            if (e.UserState.GetType() == typeof(TypeServerCall))
            {
                if (e.Error == null)
                {
                    TypeServerCall type = (TypeServerCall)e.UserState;

                    switch (type)
                    {
                        case TypeServerCall.OffenseList:
                            _HCBonus = e.Result;
                            RaisePropertyChanged("HCBonusList");
                            // Same restore step as for GM: the team's stored HC id selects the
                            // entry, and the selection's setter then asks for the assistant list.
                            if (_HCBonus != null && _team.IdTypeBonusHC != null && _HCBonus.Data.ContainsKey((ulong)_team.IdTypeBonusHC))
                            {
                                HCBonusSelected = _HCBonus.Data[(ulong)_team.IdTypeBonusHC];
                            }
                            else
                            {
                                HCBonusSelected = null;
                            }
                            break;
                        case TypeServerCall.DefenseList:
                            _HCBonusDef = e.Result;
                            RaisePropertyChanged("HCBonusDefList");
                            if (_HCBonusDef != null && _team.IdTypeBonusHCDef != null && _HCBonusDef.Data.ContainsKey((ulong)_team.IdTypeBonusHCDef))
                            {
                                HCBonusDefSelected = _HCBonusDef.Data[(ulong)_team.IdTypeBonusHCDef];
                            }
                            else
                            {
                                HCBonusDefSelected = null;
                            }
                            break;
                    }

                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);                   
                }
                // Balances the StartWaiting made by the HC setter that issued this request, on
                // success and on error.
                LoadingManager.Instance.StopWaiting();
            }
        }

        void SelectBonusAssitantCompleted(object sender, DataBaseLite.SelectBonusAssitantCompletedEventArgs e)
        {
            if (e.UserState.GetType() == typeof(TypeServerCall))
            {
                if (e.Error == null)
                {
                    TypeServerCall type = (TypeServerCall)e.UserState;

                    switch (type)
                    {
                        case TypeServerCall.OffenseList:
                            _AssitantBonus = e.Result;
                            RaisePropertyChanged("AssitantBonusList");
                            // Restoring the assistant choice triggers the formation request and,
                            // with GM and HC set, a team save.
                            if (_AssitantBonus != null && _team.IdTypeBonusAssitant != null && _AssitantBonus.Data.ContainsKey((ulong)_team.IdTypeBonusAssitant))
                            {
                                AssitantBonusSelected = _AssitantBonus.Data[(ulong)_team.IdTypeBonusAssitant];
                            }
                            else
                            {
                                AssitantBonusSelected = null;
                            }
                            break;
                        case TypeServerCall.DefenseList:
                            _AssitantDefBonus = e.Result;
                            RaisePropertyChanged("AssitantDefBonusList");
                            if (_AssitantDefBonus != null && _team.IdTypeBonusAssitantDef != null && _AssitantDefBonus.Data.ContainsKey((ulong)_team.IdTypeBonusAssitantDef))
                            {
                                AssitantBonusDefSelected = _AssitantDefBonus.Data[(ulong)_team.IdTypeBonusAssitantDef];
                            }
                            else
                            {
                                AssitantBonusDefSelected = null;
                            }
                            break;
                    }
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);                   
                }
                // Balances the StartWaiting made by the HC setter before it requested this
                // assistant list.
                LoadingManager.Instance.StopWaiting();
            }
        }

        void SelectFormationCompleted(object sender, DataBaseLite.SelectFormationCompletedEventArgs e)
        {
            if (e.UserState.GetType() == typeof(TypeServerCall))
            {
                if (e.Error == null)
                {
                    TypeServerCall type = (TypeServerCall)e.UserState;

                    switch (type)
                    {
                        case TypeServerCall.OffenseList:
                            // FormationList is raised for either side because its getter picks the
                            // side by IsOffense at read time.
                            _Formations = e.Result;
                            RaisePropertyChanged("FormationList");
                            break;
                        case TypeServerCall.DefenseList:
                            _FormationsDef = e.Result;
                            RaisePropertyChanged("FormationList");
                            break;
                    }
                    // Runs for both sides, so the game-type text is recomputed from whichever side
                    // IsOffense currently shows.
                    UpdateFormationGameType();
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);                   
                }
                LoadingManager.Instance.StopWaiting();
            }
        }

        void UpdateTeamCompleted(object sender, DataBaseLite.UpdateTeamCompletedEventArgs e)
        {
            // A failed call, a missing result or a false Status all count as an error. StopWaiting
            // balances the StartWaiting made just before updateTeam.DoWork.
            if (e.Error != null || e.Result == null || !e.Result.Status)
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
            LoadingManager.Instance.StopWaiting();
        }

        private void UpdateFormationGameType()
        {
            // Uses the assistant bonus of the shown side; with none selected the text becomes
            // empty rather than the initial Undefined.
            if (IsOffense)
            {
                if (AssitantBonusSelected != null)
                    FormationGameType = AssitantBonusSelected.LocalizedContant.LocalizedValue;
                else
                    FormationGameType = String.Empty;
            }
            else
            {
                if (AssitantBonusDefSelected != null)
                    FormationGameType = AssitantBonusDefSelected.LocalizedContant.LocalizedValue;
                else
                    FormationGameType = String.Empty;
            }
        }

        /// <summary>
        /// Set to false by the constructor and to true by Init.
        /// </summary>
        public bool AreServerCallAllowed { get; set; }

        public ICollection<SqlFormation> FormationList
        {
            get 
            {
                // Designer sample holding one formation.
                if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    SqlFormation f = new SqlFormation(){
                        Name="Test",
                        TypeGame=TypeGame.ATTACK_TEST
                    };
                    List<SqlFormation> l = new List<SqlFormation>(){
                       f
                    };


                    return l;
                }
                // Null until the shown side's formations have loaded, or after its assistant
                // choice was cleared.
                if (IsOffense)
                {
                    if (_Formations == null)
                        return null;
                    else
                        return _Formations.Data.Values;
                }
                else
                {
                    if (_FormationsDef == null)
                        return null;
                    else
                        return _FormationsDef.Data.Values;
                }
            }
        }

        /// <summary>
        /// Whether the philosophy may be changed, raised for bindings; set by
        /// CallbackCompleteOneTeam from the team's stored season and day.
        /// </summary>
        public bool IsPhilosophyEditable 
        { 
            get  { return _IsPhilosophyEditable; } 
            set
            {
                _IsPhilosophyEditable = value;
                RaisePropertyChanged("IsPhilosophyEditable");
            }
        }

        /// <summary>
        /// Localized game-type name of the shown side's assistant bonus, filled in by
        /// UpdateFormationGameType.
        /// </summary>
        public string FormationGameType
        {
            get { return _FormationGameType; }
            set
            {
                _FormationGameType = value;
                RaisePropertyChanged("FormationGameType");
            }
        }

        public LocalizedFormatedString PhilosophyLabel { get; private set; }

        public LocalizedFormatedString FormationPhiLabel { get; private set; }

        /// <summary>
        /// Fills the given list with one PropertieDescriptor per enum member, pairing the member's
        /// name with its enum value.
        /// </summary>
        public void Fill<T>(System.Collections.ObjectModel.ObservableCollection<PropertieDescriptor> list)
        {
            Type t = typeof(T);
            if (t == null)
            {
                throw new System.ArgumentException("Cannot load the type: " + t.ToString());
            }
            // T must be an enum type; any other type throws ArgumentException.
            if (!t.IsEnum)
            {
                throw new System.ArgumentException(t.ToString() + "is not a Enum type ");
            }

            //for all Name of the enum
            for (int i = 0; Enum.IsDefined(t, i); i++)
            {
                // Values are read as consecutive integers from 0, and the loop stops at the first
                // gap. For an enum with members 0, 1 and 3 only the first two are added, and an
                // enum starting at 1 adds nothing.
                list.Add(new PropertieDescriptor(Enum.GetName(t, i), (T)Enum.ToObject(t, i)));
            }
        }

    }

 }
