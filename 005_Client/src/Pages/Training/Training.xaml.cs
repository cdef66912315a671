using Client.DataView;

namespace Client.Pages.Training
{
    /// <summary>
    /// The training page (Page.xaml pageTraining): its TrainingView loads the team's training on
    /// show. The head coach's box and the other one plan the sessions (TrainingView.RegisterBoxes),
    /// under the planned totals and the last training results.
    /// </summary>
    public partial class Training : FootUsPage
    {
        public TrainingView View
        {
            get { return Resources["TrainingViewDS"] as TrainingView; }
        }

        private bool _boxesInitialized;

        public Training()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
            View.RegisterBoxes(_trainingBoxHC, _trainingBoxUndef, _gameSelector);
        }

        public override void Show()
        {
            // The first show starts with the game selector, whose end starts View.Init.
            if (_boxesInitialized)
                View.Init();
            else
            {
                _boxesInitialized = true;
                View.InitBoxes();
            }
            base.Show();
        }
    }
}
