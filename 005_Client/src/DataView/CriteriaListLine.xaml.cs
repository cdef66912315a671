/*
 * Combo box entry that holds a game plan criterion together with a display label, both plain
 * settable properties.
 */
using System.Windows;
using System.Windows.Controls;
using Server.Sql.Object;

namespace Client.DataView
{
    public class CriteriaListLine : ComboBoxItem
    {
        public SqlGamePlanCriteria SqlCriteria { get; set; }

        public string Label { get; set; }

        public CriteriaListLine()
        {

        }
    }
}
