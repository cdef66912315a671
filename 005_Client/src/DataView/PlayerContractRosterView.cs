/*
 * Holds the contract currently shown for a player and raises a change notification for
 * CurrentContract on every assignment, even when the value is unchanged.
 */
using Server.Sql.Object;

namespace Client.DataView
{
    public class PlayerContractRosterView : DataView
    {
        private SqlContract _currentContract;
        public SqlContract CurrentContract
        {
            get { return _currentContract; }
            set
            {
                _currentContract = value;
                RaisePropertyChanged("CurrentContract");
            }
        }
    }
}
