/*
 * Declares the scheduler's connection and match modes, with OFF as the default value.
 */
using Server;
using Server.Sql;
using Server.Sql.Join;
using Server.Sql.Object;
using System.Windows;
using Client.PageControls;
using Client.DataView;
using Client.SpriteAnimation;

namespace Client
{
    public enum SchedulerState { OFF, CONNECT, NOTCONNECT, AUTOMATCH, PLAYMATCH };
}
