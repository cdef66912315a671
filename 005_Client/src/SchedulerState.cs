using Server;
using Server.ClientServer;
using Server.DataBase;
using Server.DataBaseServer;
using Server.Sql;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Utils;
using Server.XMLOlympe;
using System.Windows;
using Client.PageControls;
using Client.DataView;
using ServerInterfaceX;
using TeamStrategyX;
using Client.SpriteAnimation;

namespace Client
{
    /// <summary>
    /// OFF is first, so a default-initialized scheduler state reads as OFF.
    /// </summary>
    public enum SchedulerState { OFF, CONNECT, NOTCONNECT, AUTOMATCH, PLAYMATCH };
}
