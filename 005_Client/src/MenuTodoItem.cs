using System.Windows;
using Client.Utils;
using Server.Sql.Object;

namespace Client
{
    /// <summary>A task of the retractile to-do menu: the page it leads to, with the match or team it opens there.</summary>
    public class MenuTodoItem
    {
        public string TargetPage { get; set; }
        public DependencyProperty DependencyProperty { get; set; }
        public SqlStatMatch SqlStatMatch { get; set; }
        public ulong TeamId { get; set; }
        public string PageCategory { get; set; }
        public string PageName { get; set; }
        public LocalizedString ToolTip { get; set; }
    }
}
