/*
 * Bindable record of one draft pick: the round, the lap, the team, and the picked player's name,
 * position, height, weight and university, with change notification on the player fields.
 */
using Client.Utils.Abstract;
using Server.Sql;

namespace Client.Utils
{
    public class InfoDraftRound : AbstractNotityPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Round, Lap and TeamName are plain auto-properties that never call RaisePropertyChanged,
        /// so a bound view is not told when they change after it has read them.
        /// </summary>
        public ushort Round { get; set; }
        public ushort Lap { get; set; }
        public string TeamName { get; set; }
        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                // Each notifying setter passes its own property name as a literal, which must be
                // kept equal to the property name if the property is renamed.
                RaisePropertyChanged("Name");
            }
        }
        private Player_Type _position;
        public Player_Type Position
        {
            get { return _position; }
            set
            {
                _position = value;
                RaisePropertyChanged("Position");
            }
        }
        /// <summary>
        /// Height and Weight are stored as text and are neither parsed nor checked.
        /// </summary>
        private string _heigth;
        public string Height
        {
            get { return _heigth; }
            set
            {
                _heigth = value;
                RaisePropertyChanged("Height");
            }
        }
        private string _weigth;
        public string Weight
        {
            get { return _weigth; }
            set
            {
                _weigth = value;
                RaisePropertyChanged("Weight");
            }
        }
        private string _universityName;
        public string UniversityName
        {
            get { return _universityName; }
            set
            {
                _universityName = value;
                RaisePropertyChanged("UniversityName");
            }
        }
        #endregion
     
    
        /// <summary>
        /// Strings start empty and Position starts as None, so bindings never receive null
        /// from a fresh instance.
        /// </summary>
        public InfoDraftRound()
        {
            // Going through the setters here raises notifications for the five notifying
            // properties during construction.
            Round = 0;
            Lap = 0;
            Name = string.Empty;
            Position = Player_Type.None;
            TeamName = string.Empty;
            Height = string.Empty;
            Weight = string.Empty;
            UniversityName = string.Empty;
        }
    }
}
