/*
 * Sets up the per-user data folder and the startup state, and handles page navigation. On startup
 * it creates ExampleStudio\FrontPageSportsFootball under the roaming application data path and
 * copies in any bundled database or config file that is missing. It then re-copies each file whose
 * version, read from the user's config file, differs from the expected one. Shared flags live in
 * Application.Properties, and the exit handler reads SchedulerState to decide whether to tell a
 * scheduler over a named pipe to stop. Pages register by name in a dictionary, and ShowPage hides
 * every registered page except the target.
 */
using System;
using MouseWheelScrolling = Client.Utils.MouseWheelScrolling;
using System.Collections.Generic;
using System.Windows;
using Client.Utils;
using System.Windows.Controls;
using Server.Sql;
using Client.DataView;
using Server.Sql.Object;
using LocalizationLib;
using Localization = LocalizationLib.Localization;
using System.IO;
using PrinoBex;
using System.IO.Pipes;
using Tool;
using System.Windows.Threading;


namespace Client
{
    public partial class App : Application
    {
        /// <summary>
        /// Registered pages keyed by their Name. ShowPage and GetPage only accept pages added here.
        /// </summary>
        private Dictionary<string, FootUsPage> pageDic = new Dictionary<string, FootUsPage>();

        /// <summary>
        /// Roaming application data folder. Every data, config and crash log path below is built on
        /// it.
        /// </summary>
        private string pathAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
		public App()
		{
			this.Startup += new StartupEventHandler(this.Application_Startup);
			this.Exit += new ExitEventHandler(this.Application_Exit);
			this.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(this.Application_UnhandledException);

			// Lowers WPF data binding tracing to Critical, so ordinary binding failures are not
			// written to trace listeners.
			System.Diagnostics.PresentationTraceSources.DataBindingSource.Switch.Level = System.Diagnostics.SourceLevels.Critical;
			this.InitializeComponent();
		}

		private void Application_Startup(object sender, StartupEventArgs e)
		{
           
            if (!Directory.Exists(pathAppData + "\\ExampleStudio"))
            {
                Directory.CreateDirectory(pathAppData + "\\ExampleStudio");
            }
            if (!Directory.Exists(pathAppData + "\\ExampleStudio\\FrontPageSportsFootball"))
            {
                Directory.CreateDirectory(pathAppData + "\\ExampleStudio\\FrontPageSportsFootball");
            }
            // Each bundled file is copied from the working directory only when the user's copy is
            // missing, so existing user databases survive restarts.
            if (!File.Exists(pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\FootUsCommon.db"))
            {
                File.Copy("FootUsCommon.db", pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\FootUsCommon.db",true);
            }
            if (!File.Exists(pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\FootUsWorld.db"))
            {
                File.Copy("FootUsWorld.db", pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\FootUsWorld.db", true);
            }
            if (!File.Exists(pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\FootUsWorldStatic.db"))
            {
                File.Copy("FootUsWorldStatic.db", pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\FootUsWorldStatic.db", true);
            }
            if (!File.Exists(pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\config.txt"))
            {
                File.Copy("config.txt", pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\config.txt", true);
            }
            if (!File.Exists(pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\config_custom_lite.txt"))
            {
                File.Copy("config_custom_lite.txt", pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\config_custom_lite.txt", true);
            }
            StreamReader file = File.OpenText(pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\Config.txt");
            string tmp = file.ReadLine();
            tmp = file.ReadLine();
            string custom = file.ReadLine();
            string DbCommon = file.ReadLine();
            string DbWorld = file.ReadLine();
            string DbStatic = file.ReadLine();
            file.Close();
            // Splitting on '=' leaves the version at index 1. For example, a line "x=1.4.2" gives
            // "1.4.2", which is not "1.4.4", so config.txt is overwritten with the bundled copy.
            String[] arrConfig = tmp.Split('=');
            if (!arrConfig[1].Equals("1.4.4"))
            {
                File.Copy("config.txt", pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\config.txt", true);
            }

            arrConfig = custom.Split('=');
            if (!arrConfig[1].Equals("1.1"))
            {
                File.Copy("config_custom_lite.txt", pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\config_custom_lite.txt", true);
            }

            arrConfig = DbCommon.Split('=');
            if (!arrConfig[1].Equals("1.1"))
            {
                // A version mismatch replaces the user's database file outright, since the copy
                // overwrites.
                File.Copy("FootUsCommon.db", pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\FootUsCommon.db", true);
            }

            arrConfig = DbWorld.Split('=');
            if (!arrConfig[1].Equals("1.2.3"))
            {
                File.Copy("FootUsWorld.db", pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\FootUsWorld.db", true);
            }
            arrConfig = DbStatic.Split('=');
            if (!arrConfig[1].Equals("1.6.4"))
            {
                File.Copy("FootUsWorldStatic.db", pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\FootUsWorldStatic.db", true);
            }

			// These keys must be set here because Application_Exit casts
			// Properties["SchedulerState"] and expects it to be present.
			this.Properties["Offline"] = false;
            this.Properties["Tuto"] = false;
            MouseWheelScrolling.MouseWheel.Enable(this.MainWindow);
            this.Properties["SchedulerState"] = SchedulerState.OFF;
		}

		private void Application_Exit(object sender, EventArgs e)
		{
            // Nothing is sent when the scheduler state is OFF. Any other state ends up reset to
            // OFF.
            if ((SchedulerState)this.Properties["SchedulerState"] != SchedulerState.OFF)
            {
                if ((SchedulerState)this.Properties["SchedulerState"] == SchedulerState.NOTCONNECT)
                {

                    // Only in the NOTCONNECT state does the client open the local pipe and send
                    // EndScheduler. Connect without a timeout waits until the pipe server accepts.
                    NamedPipeClientStream pipeClient =
                          new NamedPipeClientStream(".", "ClientSchedulerPipe",
                             PipeDirection.InOut, PipeOptions.None);
                    pipeClient.Connect();

                    StreamString schedulerPipe = new StreamString(pipeClient);
                    schedulerPipe.WriteString("EndScheduler");
                    pipeClient.Close();
                }
                
                this.Properties["SchedulerState"] = SchedulerState.OFF ;
            }
            // Releases the engine returned by Factory on every exit, after the scheduler handling.
            Engine engine = Factory.GetInstance();
            engine.Release();
		}

        private void Application_UnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Without a debugger, the exception is marked handled so the application keeps
            // running, and the report is queued on the dispatcher to run later. With a debugger
            // attached, it stays unhandled.
            if (!System.Diagnostics.Debugger.IsAttached )
            {
                e.Handled = true;
                ReportError errorReport = new ReportError(ReportErrorToDOM);
                Dispatcher.BeginInvoke(errorReport, new object[] { e });

            }
                // The crash log is appended to in both cases, with one entry per exception
                // followed by a separator line.
                string crashLogPath = pathAppData + "\\ExampleStudio\\FrontPageSportsFootball\\CrashLog.txt";
            
                StreamWriter sw = new StreamWriter(crashLogPath,true);

                try
                {
                    sw.WriteLine("Message :" + e.Exception.Message + "<br/>" + Environment.NewLine + "StackTrace :" + e.Exception.StackTrace +
                                         Environment.NewLine + "Date :" + System.DateTime.Now.ToString());
                    sw.WriteLine(Environment.NewLine + "-----------------------------------------------------------------------------" + Environment.NewLine);
                }
                finally
                {
                    sw.Dispose();
                }


        }
        private delegate void ReportError(DispatcherUnhandledExceptionEventArgs e);

        /// <summary>
        /// Joins message and stack trace into one string, replaces double quotes with single quotes
        /// and CRLF with a literal backslash-n, and swallows any exception.
        /// </summary>
        private void ReportErrorToDOM(DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.Exception.Message + e.Exception.StackTrace;
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", "\\n");
            }
            catch (Exception)
            {
            }
        }

       
        public bool SetLocalization(string language)
        {
            return Localization.SetLanguage(language, this.MainWindow);
        }

        /// <summary>
        /// A page whose name is already registered is ignored, so the first registration wins.
        /// </summary>
        public void RegisterPage(FootUsPage page)
        {
            if (!pageDic.ContainsKey(page.Name))
            {
                pageDic.Add(page.Name, page);
            }
        }

        /// <summary>
        /// Throws ArgumentException through ShowPage's check when CurrentPage is null or not
        /// registered.
        /// </summary>
        public void ShowCurrentPage()
        {
            ShowPage(FootUsPage.CurrentPage);
        }

        public void ShowPage(FootUsPage pagetoShow)
        {
            if (!pageDic.ContainsValue(pagetoShow)) 
            {
                throw new ArgumentException("The page need to be registerd before");
            }
            // An open dialog box on the current page is hidden and cancelled before switching.
            if (FootUsPage.CurrentPage != null && FootUsPage.CurrentPage.IsDialbox()) 
            {
                FootUsPage.CurrentPage.HideCurrentDialBox();
                FootUsPage.CurrentPage.CancelDialbox();
            }
            // Every registered page except the target is hidden, leaving only the target shown.
            foreach (FootUsPage page in pageDic.Values)
            {
                if (page != pagetoShow)
                {
                    page.Hide();
                }
                else
                {
                    page.Show();
                }
            }
        }


        public  void ShowPage(string pageName, FootUsPage.TransitionEventArgs e)
        {
            FootUsPage p = GetPage(pageName);
            // When the transition args carry a dependency property, its value is set on the target
            // before it is shown. Null args skip this step.
            if (e != null &&  e.DependencyProperty != null  )
            {
                p.SetValue(e.DependencyProperty,e.DependencyValue);
            }
            ShowPage(p);
        } 

        public FootUsPage GetPage(string pageName)
        {
            if (!pageDic.ContainsKey(pageName))
            {
                throw new ArgumentException("The page need to be registerd before");
            }
            return pageDic[pageName];
        }
        public void ShowPage(string pageName)
        {
            ShowPage(pageName,null);
        }
        /// <summary>
        /// Expects the sender to be a Grid holding a TextBlock named Tiptool, and attaches a
        /// FootUsToolTip showing that TextBlock's text.
        /// </summary>
        private void ToolTipFuckerLoaded(object sender, RoutedEventArgs e)
        {
            Grid g = sender as Grid;
            FootUsToolTip tooltip = new FootUsToolTip();
            TextBlock t = g.FindName("Tiptool") as TextBlock;

            tooltip.View.Text = t.Text;

            ToolTipService.SetToolTip(g, tooltip);

        }


    }
}
