/*
 * Turns one player characteristic into a notation text and colour for binding. Changing the
 * player, characteristic name or display type asks ServerData for the player-type table, and its
 * callback stores the table and recomputes. Text and colour change only when the table's notation
 * lookup succeeds. Outside design mode the constructor makes the first request with the default
 * values.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Client.DataView;
using Client.Utils;
using Server.Sql.Object;
using Server.Sql.Join;
using Tool;

namespace Client
{
    public class PlayerCaracView : DataView.DataView
    {
        /// <summary>
        /// Starting values used until a setter or a successful lookup replaces them.
        /// </summary>
        private SqlPlayer m_Player = SqlPlayer.CreateFake();
        private string m_Caracteristic = "Arm";
        private PlayerCarac.DisplayType m_DisplayConstraint;
        private string m_ConvertedText = "Z";
        /// <summary>
        /// The same brush is kept and only its Color is set, so ConvertedColor never raises a
        /// change notification of its own.
        /// </summary>
        private SolidColorBrush m_ConvertedColor = new SolidColorBrush(Colors.Orange);

        private SqlDictionaryPlayerType _PlayerTypeTable;

       public SqlPlayer Player
        {
            get => m_Player;

            set
            {
                if (m_Player != value)
                {
                    m_Player = value;
                    RaisePropertyChanged("Player");

                    UpdateNotation();
                }
            }
        }

        public string Caracteristic
        {
            get => m_Caracteristic;

            set
            {
                if (m_Caracteristic != value)
                {
                    m_Caracteristic = value;
                    RaisePropertyChanged("Caracteristic");

                    UpdateNotation();
                }
            }
        }

        public PlayerCarac.DisplayType DisplayConstraint
        {
            get => m_DisplayConstraint;

            set
            {
                if (m_DisplayConstraint != value)
                {
                    m_DisplayConstraint = value;
                    RaisePropertyChanged("DisplayConstraint");

                    UpdateNotation();
                }
            }
        }

        public string ConvertedText
        {
            get => m_ConvertedText;

            private set
            {
                if (m_ConvertedText != value)
                {
                    m_ConvertedText = value;
                    RaisePropertyChanged("ConvertedText");
                }
            }
        }

        public Brush ConvertedColor => m_ConvertedColor;

        public PlayerCaracView()
        {
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                UpdateNotation();
            }
        }
        
        /// <summary>
        /// Each call issues a new table request; every completion recomputes from whatever the
        /// properties hold at that moment.
        /// </summary>
        private void UpdateNotation()
        {
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                ServerData.Instance.SelectPlayerTypeTable(PlayerTypeCompleted);
            }
        }

        private void PlayerTypeCompleted(SqlDictionaryPlayerType playerTypeTable)
        {
            _PlayerTypeTable = playerTypeTable;

            ComputeNotation();
        }

        private void ComputeNotation()
        {
            // Does nothing until the table has arrived; a null player or empty characteristic
            // keeps the previous text and colour.
            if (_PlayerTypeTable != null && Player != null && !string.IsNullOrEmpty(Caracteristic))
            {
                string notation = null;
                Color color = Colors.White;
                // Letter display asks the lookup to ignore the constraint; every other display
                // type passes false.
                bool ignoreConstraint = DisplayConstraint == PlayerCarac.DisplayType.Letter;
                bool done = _PlayerTypeTable.GetCharacteristicNotation(Player, Caracteristic, ref notation, ref color, ignoreConstraint);
                if (done)
                {
                    ConvertedText = notation;
                    m_ConvertedColor.Color = color;
                }
            }
        }
    }
}
