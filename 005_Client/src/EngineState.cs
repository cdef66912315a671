/*
 * Declares the three states the client tracks for its engine: not running, running, or an error on
 * the last launch.
 */
using System.Windows;
using System.Windows.Forms.Integration;
using Microsoft.Win32;
using Client.PageControls;
using Client.Utils;
using Server.Sql.Join;
using Server.Sql;
using Server.Sql.Object;
using System.Windows.Resources;
using Client;
using Client.DataView;
using System.Windows.Controls;
using Client.PageControls.Replay;
using LocalizationLib;
using System.Windows.Threading;
using Client.SpriteAnimation;

using Server;

namespace Client
{
    public enum EngineState
    {
        NotRunning,
        Running,
        LastLaunchError
    };
}
