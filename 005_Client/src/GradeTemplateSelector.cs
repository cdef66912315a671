/*
 * Picks the row template for a player item: the plain Profile template unless IdSkillOne is
 * exactly 0. Items that are not a SqlPlayer fall back to the default selection.
 */
using Server.Sql.Object;
using System.Windows;
using System.Windows.Controls;


namespace Client
{
    public class GradeTemplateSelector : DataTemplateSelector
    {
        // Properties.
        public DataTemplate Profile { get; set; }
        public DataTemplate ProfileNoPastille { get; set; }

        // Methods.
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var player = item as SqlPlayer;

            if (player == null)
                return base.SelectTemplate(item, container);

            // A null IdSkillOne also gets Profile, so ProfileNoPastille is chosen only for a known
            // value of 0.
            if (player.IdSkillOne == null || player.IdSkillOne != 0)
                return Profile;
            else
                return ProfileNoPastille;
        }
    }
}
