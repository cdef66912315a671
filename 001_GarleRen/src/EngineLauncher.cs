using System;
using System.IO;
using System.Threading;
using System.Windows.Forms.Integration;
using PrinoBex;

namespace GarleRen
{
    /// <summary>
    /// Starts the engine process on a port, connects its RPC session and reports the outcome.
    /// </summary>
    public static class EngineLauncher
    {
        /// <summary>
        /// Host the RPC client connects to; the engine is started on this machine.
        /// </summary>
        public static string EngineHost = "localhost";
        /// <summary>
        /// Engine executable, beside the program by default.
        /// </summary>
        public static string EngineExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CyaEngineExe_Release_64.exe");
        /// <summary>
        /// Connection tries, 50 ms apart, while the engine starts listening.
        /// </summary>
        public static int ConnectTries = 200;

        public class LaunchResult
        {
            public IntPtr processWindowHandle;
            public MainEngineSession mainSession;
        }

        public class RpcClientEventArgs : EventArgs
        {
            public LaunchResult Result { get; private set; }

            public RpcClientEventArgs(LaunchResult _result)
            {
                Result = _result;
            }
        }

        /// <summary>
        /// Returns at once; the engine draws into a panel the host shows, and _onLaunched is called
        /// on the host's thread once the engine is connected or has failed.
        /// </summary>
        public static void RunEngine(WindowsFormsHost _host, int _port, string _args, EventHandler<RpcClientEventArgs> _onLaunched, bool _useAssetManager, ITextContainer _txtContainer, string _resourcesPath)
        {
            System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel();
            _host.Child = panel;
            string args = _args + " -parent " + panel.Handle.ToInt64();
            System.Windows.Threading.Dispatcher dispatcher = _host.Dispatcher;

            Thread thread = new Thread(() =>
            {
                RpcClientEventArgs result = StartEngine(_port, args, _useAssetManager, _txtContainer, _resourcesPath);
                dispatcher.BeginInvoke(new Action(() => _onLaunched(null, result)));
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Starts the engine and connects to it. Result.mainSession is null when the process could
        /// not start; its RpcRoot is null when the engine could not be reached.
        /// </summary>
        public static RpcClientEventArgs StartEngine(int _port, string _args, bool _useAssetManager, ITextContainer _txtContainer, string _resourcesPath)
        {
            LaunchResult result = new LaunchResult();
            ProcessInit init = new ProcessInit();
            init.FileName = EngineExePath;
            // A backslash before the closing quote would escape it, so the folder goes without its
            // trailing separator.
            init.Arguments = "-port " + _port + " -data \"" + _resourcesPath.TrimEnd('\\', '/') + "\"" + (_useAssetManager ? " -assetmanager" : "") + " " + _args;
            init.ReadStd = _txtContainer != null;
            init.ReadError = _txtContainer != null;

            if (ProcessTool.CreateProcess(init, false, false) == ErrorCode.NO_ERROR)
            {
                if (_txtContainer != null)
                {
                    init.Process.OutputDataReceived += (s, e) => { if (e.Data != null) _txtContainer.AddText(e.Data + "\n"); };
                    init.Process.ErrorDataReceived += (s, e) => { if (e.Data != null) _txtContainer.AddText(e.Data + "\n"); };
                }
                if (init.StartProcess(true) == ErrorCode.NO_ERROR)
                {
                    result.mainSession = new MainEngineSession(new EngineSession(init.Process, _port));
                    result.mainSession.Connect(EngineHost, ConnectTries);
                    result.processWindowHandle = init.Process.MainWindowHandle;
                }
            }
            return new RpcClientEventArgs(result);
        }
    }
}
