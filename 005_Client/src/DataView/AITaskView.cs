using Client.Utils;
using DataBaseLite;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// View model of AITask: which of the team's tasks the manager handles himself (starters,
    /// roster, training, game plan, philosophy) and which he leaves to the AI; validating saves
    /// the choice on his manager row.
    /// </summary>
    public class AITaskView : DataView
    {
        public bool HandleTitular { get; set; }
        public bool HandleRoster { get; set; }
        public bool HandleTraining { get; set; }
        public bool HandleGameplan { get; set; }
        public bool HandlePhilosophy { get; set; }
        /// <summary>Whether the news page follows once the choice is saved.</summary>
        public bool GoToNews { get; set; }

        public AITaskView()
        {
            GoToNews = true;
        }

        public void Update()
        {
            HandleTitular = Identifier.Instance.HandleTitular;
            HandleRoster = Identifier.Instance.HandleRoster;
            HandleTraining = Identifier.Instance.HandleTraining;
            HandleGameplan = Identifier.Instance.HandleGameplan;
            HandlePhilosophy = Identifier.Instance.HandlePhilosophy;
            RaisePropertyChanged("HandleTitular");
            RaisePropertyChanged("HandleRoster");
            RaisePropertyChanged("HandleTraining");
            RaisePropertyChanged("HandleGameplan");
            RaisePropertyChanged("HandlePhilosophy");
        }

        public bool Validate()
        {
            Identifier.Instance.HandleTitular = HandleTitular;
            Identifier.Instance.HandleRoster = HandleRoster;
            Identifier.Instance.HandleTraining = HandleTraining;
            Identifier.Instance.HandleGameplan = HandleGameplan;
            Identifier.Instance.HandlePhilosophy = HandlePhilosophy;
            SqlManager manager = new SqlManager(Identifier.Instance.IdManager)
            {
                Titular = HandleTitular,
                Roster = HandleRoster,
                Training = HandleTraining,
                Gameplan = HandleGameplan,
                Philosophy = HandlePhilosophy
            };
            new UpdateManager().DoWork(manager, true, this);
            return true;
        }
    }
}
