/*
 * Picks the template for a roster row by looking at the row's Player. Profile is used unless
 * IdSkillOne is exactly 0, and items that are not a RosterRow get the default selection.
 */
using Client.DataView;
using Server.Sql.Object;
using System.Windows;
using System.Windows.Controls;


namespace Client.Pages.Roster
{
    public class GradeTemplateSelector : DataTemplateSelector
    {
        // Properties.
        public DataTemplate Profile { get; set; }
        public DataTemplate ProfileNoPastille { get; set; }

        // Methods.
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var row = item as RosterRow;

            if (row == null)
                return base.SelectTemplate(item, container);

            // The test matches the player-level selector, so the roster and player lists decorate
            // the same players the same way.
            if (row.Player.IdSkillOne == null || row.Player.IdSkillOne != 0)
                return Profile;
            else
                return ProfileNoPastille;
        }
    }
}
