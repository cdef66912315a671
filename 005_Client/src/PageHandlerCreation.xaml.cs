using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using Server.Sql.Object;
using Server.Tool;

using Client.Utils;
using Client.DataView;


using System.Diagnostics;

using LocalizationLib;

using System.ComponentModel;  


namespace Client
{
    /// <summary>
    /// Interaction logic for PageHandlerCreation.xaml
    /// </summary>
    public partial class PageHandlerCreation : FootUsPage
    {
        public AccountView AccountView { get { return Resources["AccountViewDS"] as AccountView; } }
        public bool IsDesignTime { get { return false; } }

        public PageHandlerCreation()
        {
            InitializeComponent();

            SetValue(LocalizedControl.ControlContentProperty, Content);

            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                insertManagerUpdateTeamHandler.Completed += new EventHandler<DataBaseLite.InsertManagerUpdateTeamHandlerCompletedEventArgs>(InsertManagerUpdateTeamHandlerCompleted);
                insertManagerInsertTeamHandler.Completed += new EventHandler<DataBaseLite.InsertManagerInsertTeamHandlerCompletedEventArgs>(InsertManagerInsertTeamHandlerCompleted);
            }

            this.characterWizard.CharacterValidation += new CharacterWizard.CharacterValidationEventHandler(this.CharacterValidation);
            this.teamCreation.TeamCreationValidation += new TeamCreation.TeamCreationValidationEventHandler(this.TeamCreationValidation);
            this.teamCreation.TeamInscriptionValidation += new TeamCreation.TeamInscriptionValidationEventHandler(this.TeamInscriptionValidation);

            this.characterInscription.LaunchTeamCreate += new CharacterInscription.LaunchTeamCreateEventHandler(this.LaunchTeamCreate);

        }

        public override void Show()
        {
            base.Show();
            // The account's cyans, which LaunchTeamCreate compares with the CreateTeam price.
            ShopView.Instance.UpdateMoney();

            InitPage();
        }

        public override void ShowTutorial()
        {
            var resourceKey = GetType().Name;
            Client.PageControls.Tutorial.TutorialItem.Instance.Show(resourceKey + "." + eCurrentStep.ToString());
        }

        private void OnStepClick( Steps.eStep _step )
        {
            if (_step < eCurrentStep)
            {
                GotoStep(_step);
            }
        }

        public void GotoStep(Steps.eStep _step)
        {
            switch (_step)
            {
                case Steps.eStep.Step1:
                    teamCreation.Visibility = Visibility.Collapsed;
                    teamCreation.Clear();
                    characterInscription.Visibility = Visibility.Collapsed;
                    characterInscription.Clear();

                    characterWizard.Visibility = Visibility.Visible;
                    Background_Player.Width = double.NaN;
                    characterWizard.Clear();
                    characterWizard.Show();
                    AccountView.HeaderText = new LocalizedString("STEP_1_HEADER", false);
                    break;
                case Steps.eStep.Step2:
                    characterWizard.Visibility = Visibility.Collapsed;
                    SqlManager manager =  characterWizard.GetManager();
                        
                    if(manager==null)
                    {
                        FootUsPage.CurrentPage.ShowMessageBox("ERROR_DATA", true);
                        characterWizard.Visibility = Visibility.Visible;
                        return;
                    }

                    teamCreation.Visibility = Visibility.Collapsed;
                    characterInscription.Visibility = Visibility.Visible;
                    Background_Player.Width = double.NaN;
                    characterInscription.DataView.ManagerType = manager.Manager.Value;
                    characterInscription.Init();
                    AccountView.HeaderText = new LocalizedString("STEP_2_HEADER", false);
                    break;
                case Steps.eStep.Step3:
                    characterInscription.Visibility = Visibility.Collapsed;
                    teamCreation.Visibility = Visibility.Visible;                   
                    Background_Player.Width = 3000.0;
                    teamCreation.Show();
                    teamCreation.SetBaseTeam(characterInscription.DataView.SelectedTeam);
                    AccountView.HeaderText = new LocalizedString("STEP_3_HEADER", false);
                    break;
                default:
                    break;
            }
            eCurrentStep = _step;
            ShowTutorial();            
            
        }

        private void InitPage()
        {
            GotoStep(Steps.eStep.Step1);
        }

        void CharacterValidation(object sender, CharacterWizard.CharacterValidationEventArgs e)
        {                 
            GotoStep(Steps.eStep.Step2);    
        }

        void LaunchTeamCreate(object sender, CharacterInscription.LaunchTeamCreateEventArgs e)
        {
            if (characterInscription.DataView.LeagueChoice == Parameters.LeagueChoice.AdvancedPro)
            {
                if (ShopView.Instance.Money >= ShopView.Instance.GetPurchasePrice(Server.Sql.TypePurchase.CreateTeam))
                {
                    GotoStep(Steps.eStep.Step3);
                }
                else
                {                    
                    ShowMessageBox(DialBox.Buttons.YesNo, "POPUP_NOT_ENOUGH_CYANS", new DialBox.DialBoxChoice(ShopView.Instance.OnReturnToShop), true);                    
                }
            }
        }

        void TeamCreationValidation(object sender, TeamCreation.TeamCreationValidationEventArgs e )
        {
            teamCreation.Visibility = Visibility.Collapsed;

            DataBaseLite.Handler.FullTeam team = teamCreation.GetFullTeam();

            characterInscription.TransfertTeam(team);

            characterInscription.Visibility = Visibility.Visible;                                
           
            GotoStep(Steps.eStep.Step2);
        }



        private void MergeDataTeam(DataBaseLite.Handler.FullTeam fullTeamBase,DataBaseLite.Handler.FullTeam fullTeam)
        {
            fullTeamBase.sqlImageEmblem = fullTeam.sqlImageEmblem;

            fullTeamBase.sqlTeam.City = fullTeam.sqlTeam.City;
            fullTeamBase.sqlTeam.Name = fullTeam.sqlTeam.Name;
            fullTeamBase.sqlTeam.Latitude = fullTeam.sqlTeam.Latitude;
            fullTeamBase.sqlTeam.Stadium = fullTeam.sqlTeam.Stadium;
            fullTeamBase.sqlTeam.ColorPrimary = fullTeam.sqlTeam.ColorPrimary;
            fullTeamBase.sqlTeam.ColorSecondary = fullTeam.sqlTeam.ColorSecondary;
            fullTeamBase.sqlTeam.IdImageIcon = fullTeam.sqlTeam.IdImageIcon;
        }

        void TeamInscriptionValidation(object sender, TeamCreation.TeamInscriptionValidationEventArgs e)
        {
            if (characterInscription.DataView.LeagueChoice == Parameters.LeagueChoice.AdvancedPro)
            {
                DoCreateManagerProfiler();
            }
        }

        private void DoCreateManagerProfiler()
        {
         
            DataBaseLite.Handler.FullTeam fullTeamBase = teamCreation.GetFullTeam();
            SqlTeam sqlTeam = characterInscription.GetTeam();

            SqlManager manager = characterWizard.GetManager();
            SqlImage sqlImage = characterWizard.GetManagerImage();

            if (manager == null || fullTeamBase == null)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_DATA", true);
                return;
            }

            manager.IdAccount = Identifier.Instance.IdAccount;
            manager.IdWorld = (uint)sqlTeam.IdWorld.Value;
            manager.Philosophy = true;
            manager.Roster =  true;
            manager.Training =  true;
            manager.Gameplan =  true;
            manager.Titular = true;

            DataBaseLite.Handler.FullTeam fullTeam = new DataBaseLite.Handler.FullTeam();
            fullTeam.sqlTeam = sqlTeam;

            MergeDataTeam(fullTeam, fullTeamBase);

            LoadingManager.Instance.StartWaiting();
            Identifier.Instance.IdWorld = (uint)fullTeam.sqlTeam.IdWorld.Value;
            LoadingManager.Instance.StartWaiting();
            if (characterInscription.IsCreationMode())
            {
                insertManagerInsertTeamHandler.DoWork(manager, fullTeamBase, sqlImage, this);
                
            }
            else
            {
                insertManagerUpdateTeamHandler.DoWork(manager, fullTeam, sqlImage, this, Identifier.Instance.IdWorld);
            }

        }

        void InsertManagerUpdateTeamHandlerCompleted(object sender, DataBaseLite.InsertManagerUpdateTeamHandlerCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    StatusInfo statusInfo = e.Result;
                    if (statusInfo.Status)
                    {
                        ulong idWorld = statusInfo.Id;
                       
                        if (characterInscription.DataView.LeagueChoice == Parameters.LeagueChoice.AdvancedPro)
                        {
                           
                            DoTransition(FootUsPage.TransitionType.Transition1);
                            Identifier.Instance.IdWorld = 0;
                        }


                    }
                    else
                    {
                        FootUsPage.CurrentPage.ShowMessageBox(statusInfo.Message, true);

                       Client.DataView.ShopView.Instance.CancelPurchase();
                    }
                }
                else
                {                    
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);

                    Client.DataView.ShopView.Instance.CancelPurchase();
                }

            }
            LoadingManager.Instance.StopWaiting();
        }

        void OnPurchaseCompleted()
        {            
            LoadingManager.Instance.StopWaiting();
     
            DoTransition(FootUsPage.TransitionType.Transition1);

            Identifier.Instance.IdWorld = 0;

        }

        void InsertManagerInsertTeamHandlerCompleted(object sender, DataBaseLite.InsertManagerInsertTeamHandlerCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    StatusInfo statusInfo = e.Result;
                    if (statusInfo.Status)
                    {                        
                        DoTransition(FootUsPage.TransitionType.Transition1);
                    }
                    else
                    {
                        FootUsPage.CurrentPage.ShowMessageBox(statusInfo.Message, true);
                    }
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
                LoadingManager.Instance.StopWaiting();

            }         
        }




        
        private Steps.eStep eCurrentStep = Steps.eStep.Step1;

        private DataBaseLite.InsertManagerUpdateTeamHandler insertManagerUpdateTeamHandler = new DataBaseLite.InsertManagerUpdateTeamHandler();
        private DataBaseLite.InsertManagerInsertTeamHandler insertManagerInsertTeamHandler = new DataBaseLite.InsertManagerInsertTeamHandler();              
    }
}
