/*
 * The data-context object behind PlayerCaracGrid. It holds the player collection, the rating
 * display mode and the shared tooltip view. Players and DisplayConstraint raise property-change
 * notifications only when their value actually changes. The grid control pushes new values into
 * them from its dependency-property callbacks. In the designer, the view fills itself with three
 * fake players so that the grid shows sample rows.
 */
using Client.Utils;
using Client.DataView;
using Server.Sql.Object;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace Client
{
    public class PlayerCaracGridView : DataView.DataView
    {
        /// <summary>
        /// Starts as an empty collection, so bindings always have a non-null source before the grid
        /// assigns one.
        /// </summary>
        private ObservableCollection<SqlPlayer> m_Players = new ObservableCollection<SqlPlayer>();
        public ObservableCollection<SqlPlayer> Players
        {
            get { return m_Players; }
            set
            {
                // A reference comparison, so assigning the same collection again raises no
                // notification.
                if (m_Players != value)
                {
                    m_Players = value;
                    RaisePropertyChanged("Players");
                }
            }
        }

        private PlayerCarac.DisplayType m_DisplayConstraint;
        public PlayerCarac.DisplayType DisplayConstraint
        {
            get
            {
                return m_DisplayConstraint;
            }
            set
            {
                if (m_DisplayConstraint != value)
                {
                    m_DisplayConstraint = value;
                    RaisePropertyChanged("DisplayConstraint");
                }
            }
        }

        /// <summary>
        /// Defaults to the ToolTipView singleton instance, so every grid shares one tooltip view
        /// unless this is replaced.
        /// </summary>
        private ToolTipView _toolTipView = ToolTipView.Instance;
        public ToolTipView ToolTipView
        {
            get { return _toolTipView; }
            set { _toolTipView = value; }
        }

        public PlayerCaracGridView()
        {
            // A fresh DependencyObject reads the default of IsInDesignMode, which the designer
            // sets to true. At runtime the list therefore starts empty.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                Players.Add(SqlPlayer.CreateFake());
                Players.Add(SqlPlayer.CreateFake());
                Players.Add(SqlPlayer.CreateFake());
            }
        }
    }
}
