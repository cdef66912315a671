using System.Windows;
using System.Windows.Forms.Integration;
using Microsoft.Win32;
using Client.PageControls;
using Client.ManagedProcessProvider;
using Client.Utils;
using Server.Sql.Join;
using Server.Sql;
using Server.XMLOlympe;
using Server.Sql.Object;
using Server.Sql.Utils;
using System.Windows.Resources;
using SLReplayX;
using Client;
using Client.PageControls.Game;
using Client.DataView;
using CyaEngineX;
using System.Windows.Controls;
using Client.Editors;
using Client.PageControls.Replay;
using ParserInterfaceWPF;
using LocalizationLib;
using
 ShowLicense;
using System.Windows.Threading;
using Client.SpriteAnimation;

using ServerInterfaceX;
using Server;

namespace Client
{
    /// <summary>
    /// NotRunning is first, so it is the default value of a field of this type.
    /// </summary>
    public enum EngineState
    {
        NotRunning,
        Running,
        LastLaunchError
    };
}
