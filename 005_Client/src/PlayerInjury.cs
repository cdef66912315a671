using Client.Utils;
using Client.Utils.Abstract;
using Server.Sql;

namespace Client
{
    /// <summary>
    /// One row of the injuries lists (InjuriesView): an injured or suspended player, what he
    /// has, for how many days, and the action the manager can take.
    /// </summary>
    public class PlayerInjury : AbstractNotityPropertyChanged
    {
        public ulong Id { get; set; }
        public ulong IdPlayer { get; set; }
        public Player_Type Position { get; set; }
        public string Name { get; set; }
        public LocalizedString Injury { get; set; }
        public LocalizedString Consequence { get; set; }
        public float Duration { get; set; }

        private InjuryAction.Action _action;
        public InjuryAction.Action Action
        {
            get { return _action; }
            set { _action = value; RaisePropertyChanged("Action"); }
        }
    }
}
