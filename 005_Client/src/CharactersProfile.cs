using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client
{
    /// <summary>
    /// The manager profiles page, the first page after login (Page.xaml charactersProfile).
    /// </summary>
    public class CharactersProfile : FootUsPage
    {
        /// <summary>
        /// Reconnects to the world after a day has run (Page), and takes the new season, day and
        /// hour into Identifier.
        /// </summary>
        public DataBaseLite.WorldConnection worldConnection = new DataBaseLite.WorldConnection();

        public CharactersProfile()
        {
            worldConnection.Completed += (sender, e) =>
            {
                if (e.Error != null || e.Result == null)
                    return;
                foreach (Server.Sql.Object.SqlInfoCurrent info in e.Result.Data.Values)
                {
                    if (info.Season.HasValue) Identifier.Instance.Season = (ushort)info.Season.Value;
                    if (info.Day.HasValue) Identifier.Instance.Day = info.Day.Value;
                    if (info.Hour.HasValue) Identifier.Instance.Hour = info.Hour.Value;
                }
            };
        }
    }
}
