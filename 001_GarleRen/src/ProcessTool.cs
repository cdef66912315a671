/*
 * Handles processes, services and windows on the local machine, and launches processes.
 * CreateProcess only fills a Process and its ProcessStartInfo from a ProcessInit and stores the
 * Process there. LaunchProcess then starts it through ProcessInit.StartProcess and can wait for
 * its exit code. Several name lookups skip the current process, and the start, stop and running
 * checks for services each call ServiceExists before building a ServiceController. Several methods
 * catch exceptions and report them through ErrorHandler instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows;
using EnvDTE80;
using System.Security.Principal;
using System.Linq;
using System.ServiceProcess;
using DWORD = System.UInt32;

namespace GarleRen
{
	public class ProcessTool
	{
		/// <summary>
		/// Finds the current process by ID in the local process list of the IDE returned by
		/// DebuggerTool.GetVisualStudioIde and attaches to it; nothing happens when no IDE is
		/// returned.
		/// </summary>
		public static void		AttachCurrentProcessToDebugger()
		{
			try
			{
				int						processId = Process.GetCurrentProcess().Id;
				DTE2					dte = DebuggerTool.GetVisualStudioIde("MiveLor");

				if (dte != null)
				{
					foreach (Process2 processIter in dte.Debugger.LocalProcesses)
					{
						if (processIter.ProcessID == processId)
						{
							processIter.Attach2("");
							break;
						}
					}
				}
			}
			catch (COMException e)
			{
				// A COM error equal to kAttachNoVisibleUICode is ignored silently; any other COM
				// error is logged, and non-COM exceptions are not caught here.
				const int		kAttachNoVisibleUICode = unchecked((int)0x800401F3);
				if (e.ErrorCode != kAttachNoVisibleUICode)
				{
					ErrorHandler.LogError("Cannot debug process " + Process.GetCurrentProcess().StartInfo.FileName + " because : " + e);
				}
			}
		}

		/// <summary>
		/// Treats a process as waiting when any of its threads waits with reason UserRequest, or,
		/// failing that, when WinApi.GetWindow finds a GW_CHILD window under its main window.
		/// </summary>
		public static bool		IsProcessWaitingForUserInput(Process _proc)
		{
			bool				isWaiting = false;

			// Test if any process thread is waiting after user
			foreach (ProcessThread procThread in _proc.Threads)
			{
				if (procThread.ThreadState == ThreadState.Wait && procThread.WaitReason == ThreadWaitReason.UserRequest)
				{
					isWaiting = true;
					break;
				}
			}

			// Test if process main window has a control waiting for a user input (ex:a modal window)
			if (isWaiting == false)
			{
				IntPtr mainWindowHandle = _proc.MainWindowHandle;
				IntPtr modalWindowHandle = WinApi.GetWindow(mainWindowHandle, WinApi.GetWindow_Cmd.GW_CHILD);
				if (IntPtr.Zero != modalWindowHandle)
					isWaiting = true;			
			}

			return (isWaiting);
		}
		/// <summary>
		/// Closes or kills every other process with the given name, for up to 10 rounds spaced 100
		/// ms apart. It returns true only when such processes were still being found in all 10
		/// rounds. Example: if none remain by the third lookup, currentAttempt is 2 and the result
		/// is false.
		/// </summary>
		public static bool		KillProcessByName(string _procName, bool bForce = true)
		{
			bool				tryAgain = true;

			// Nbr attempt to windows closing
			int					attempt = 10;
			int					currentAttempt = 0;

			// Time between attempts
			int					timeAttempt = 100;

			// Close and kill program 
			while (tryAgain && currentAttempt < attempt)
			{
				tryAgain = false;
				Process[]		procList = Process.GetProcessesByName(_procName);
                    
				foreach (Process procIter in procList)
				{
					if (procIter.Id != Process.GetCurrentProcess().Id)
					{
						try
						{
							// Without bForce, a process that has a main window is asked to close
							// instead of being killed; a windowless process is killed either way.
							if (!bForce && procIter.MainWindowHandle != IntPtr.Zero)
								procIter.CloseMainWindow();
							else
								procIter.Kill();

							// A close or kill that throws leaves tryAgain unchanged, so if every
							// attempt in a round throws, the loop stops and the method returns
							// false.
							tryAgain = true;
						}
						catch (Exception e)
						{
							ErrorHandler.LogError(e.ToString());
						}
					}
				}

				if (tryAgain)
				{
					System.Threading.Thread.Sleep(timeAttempt);
					currentAttempt++;
				}
			}

			// Test that process has been closed, 
			// return true if countAttempt and currentAttempt are equals ( demonstrates that process has not succefuly closed )
			return (currentAttempt == attempt);
		}

		public static bool		ServiceExists(string _serviceName)
		{
			bool				bRes = false;

			ServiceController[] services = ServiceController.GetServices();
			// Exact, case-sensitive match on ServiceName over every installed service.
			bRes = services.ToList().Exists((_a) => (_a.ServiceName == _serviceName));

			return bRes;
		}

		/// <summary>
		/// Returns true only when the service existed, was running and Stop was issued; it does not
		/// wait for the Stopped status, and exceptions are logged and give false.
		/// </summary>
		public static bool		StopService(string _serviceName, bool uninstall = false)
		{
			bool				bRes = false;

			try
			{
				if (ServiceExists(_serviceName) && IsServiceRunning(_serviceName))
				{
					ServiceController sc = new ServiceController(_serviceName);
					sc.Stop();

					bRes = true;
				}
			}
			catch (System.Exception e)
			{
				ErrorHandler.LogError("StopService : " + e.ToString());
			}

			return bRes;
		}

		/// <summary>
		/// Starts only an existing service whose status is not Running, pending states included,
		/// and returns true once Start is issued without waiting for it to run.
		/// </summary>
		public static bool		StartService(string _serviceName)
		{
			bool				bRes = false;

			try
			{
				if (ServiceExists(_serviceName) && !IsServiceRunning(_serviceName))
				{
					ServiceController sc = new ServiceController(_serviceName);
					sc.Start();

					bRes = true;
				}                
			}
			catch (Exception e)
			{
				ErrorHandler.LogError("StartService : " + e.ToString());
				bRes = false;
			}

			return bRes;
		}

		/// <summary>
		/// Only the Running status counts, so pending states return false; exceptions here are
		/// shown in an error box rather than logged.
		/// </summary>
		public static bool		IsServiceRunning(string _serviceName)
		{
			bool				bRes = false;

			try
			{
				if (ServiceExists(_serviceName))
				{
					ServiceController sc = new ServiceController(_serviceName);
					if ((sc.Status == ServiceControllerStatus.Running))
					{
						bRes = true;
					}
				}
			}
			catch (System.Exception e)
			{
				ErrorHandler.DisplayErrorBox("IsServiceRunning : " + e.ToString());
			}

			return bRes;
		}

		/// <summary>
		/// Exact title match against the main window of every process, the current one included.
		/// </summary>
		public static bool		IsWindowOpened(string _windowName)
		{
			bool				bRes = false;

			Process[]			procList = Process.GetProcesses();                       
			foreach (Process procIter in procList)
			{
				if (!string.IsNullOrEmpty(procIter.MainWindowTitle))
					if (procIter.MainWindowTitle == _windowName)
					{
						bRes = true;
						break;
					}
			}

			return bRes;
		}

		/// <summary>
		/// Returns the first matching main window handle, or IntPtr.Zero when no title matches.
		/// </summary>
		public static IntPtr	GetWindowHandleByName(string _windowName)
		{
			IntPtr				windowHandle = IntPtr.Zero;

			Process[]			procList = Process.GetProcesses();
			foreach (Process procIter in procList)
			{
				if (!string.IsNullOrEmpty(procIter.MainWindowTitle))
					if (procIter.MainWindowTitle == _windowName)
					{
						windowHandle = procIter.MainWindowHandle;
						break;
					}
			}

			return windowHandle;
		}

		/// <summary>
		/// Reading MainWindowHandle can throw, for example after the process has exited, and that
		/// case counts as having no window.
		/// </summary>
		private static bool		ProcessHasWindow(Process proc)
		{
			bool hasWindow = true;
			try
			{
				hasWindow = proc.MainWindowHandle != System.IntPtr.Zero;
			}
			catch (Exception)
			{
				hasWindow = false;
			}
			return hasWindow;
		}

		/// <summary>
		/// Only the first process with this name other than the current one decides the result;
		/// with testWindowHandle, its window check is returned and later processes are not
		/// examined.
		/// </summary>
		public static bool		IsProcessRunning(string _processName, bool testWindowHandle = false)
		{
			bool				bRes = false;

			Process[]			procList = Process.GetProcessesByName(_processName);			
			foreach (Process procIter in procList)
			{
				if (procIter.Id != Process.GetCurrentProcess().Id)
				{
					if (testWindowHandle)
					{
						bRes = ProcessHasWindow(procIter);
						break;
					}
					else
					{
						bRes = true;
						break;
					}
				}
			}

			return bRes;
		}

		/// <summary>
		/// Blocks with no timeout until the first other process with this name is idle for input,
		/// provided it has a main window; it stops after that first process either way.
		/// </summary>
		public static bool		WaitFroProcessIdle(string _processName)
		{
			bool				bRes = false;

			Process[]			proces = Process.GetProcessesByName(_processName);
			foreach (Process procIter in proces)
			{
				if (procIter.Id != Process.GetCurrentProcess().Id)
				{
					if (ProcessHasWindow(procIter))
						procIter.WaitForInputIdle();
					else
						break;
					break;
				}
			}

			return bRes;
		}

		/// <summary>
		/// Any exception while reading the current identity or its role counts as not
		/// administrator.
		/// </summary>
		public static bool		IsUserAdministrator()
		{
			bool isAdmin;
			try
			{
				WindowsIdentity identity = WindowsIdentity.GetCurrent();
				WindowsPrincipal principal = new WindowsPrincipal(identity);
				isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
			}
			catch (UnauthorizedAccessException)
			{
				isAdmin = false;
			}
			catch (Exception)
			{
				isAdmin = false;
			}
			return isAdmin;
		}
		/// <summary>
		/// Same as CreateProcess with _environement set, so the file name is used as given and no
		/// working directory is set.
		/// </summary>
		public static ErrorCode	CreateEnvironementProcess(ProcessInit _processInit)
		{
			return CreateProcess(_processInit, true);
		}
		/// <summary>
		/// Creates the process, starts it through ProcessInit.StartProcess and, when wait is set,
		/// blocks until it exits.
		/// </summary>
		public static ErrorCode		LaunchProcess(string exePath, string param, bool wait)
		{
			ErrorCode ret = ErrorCode.NO_ERROR;

			ProcessInit processInit = new ProcessInit();
			processInit.Arguments = param;
			processInit.FileName = exePath;			

			ret = CreateProcess(processInit);
			if (ret == ErrorCode.NO_ERROR)
				ret = processInit.StartProcess(true);

			// Waits only when creation and start succeeded; BUILD_FAILED maps any nonzero exit code.
			if (wait && ret == ErrorCode.NO_ERROR)
			{
				processInit.Process.WaitForExit();
				ret = processInit.Process.ExitCode == 0 ? ErrorCode.NO_ERROR : ErrorCode.BUILD_FAILED;
			}

			return ret;
		}
		/// <summary>
		/// Configures a Process from the ProcessInit and stores it in processInit.Process without
		/// starting it; the returned ErrorCode stays NO_ERROR throughout.
		/// </summary>
		public static ErrorCode	CreateProcess(ProcessInit processInit, bool _environement = false, bool? _shellexecute = null)
		{
			ErrorCode			ret = ErrorCode.NO_ERROR;

			// Clears the field first, so it never keeps a Process from an earlier call.
			processInit.Process = null;

			Process				process = new Process();
			ProcessStartInfo	info = new ProcessStartInfo();
			bool				bMustFeedIO = processInit.ReadError || processInit.ReadStd || processInit.WriteInput;

			if (_environement)
			{
				info.FileName = processInit.FileName;
			}
			else
			{
				// Outside environment mode the path is made absolute against the current
				// directory, and the child runs in the directory part of the path as given.
				info.FileName = System.IO.Path.GetFullPath(processInit.FileName);
				info.WorkingDirectory = System.IO.Path.GetDirectoryName(processInit.FileName);
			}

			// The runas verb requests elevation, takes effect only with UseShellExecute, and is
			// set only when the OS major version is 6 or above.
			if (processInit.RusAsAdmin)
				if (Environment.OSVersion.Version.Major >= 6) // higher than VISTA
					info.Verb = "runas";


			info.Arguments = processInit.Arguments;
			// An explicit _shellexecute wins; otherwise shell execution is used only when no
			// stream is redirected, since redirection requires UseShellExecute to be false.
			info.UseShellExecute = _shellexecute != null ? (bool)_shellexecute : !bMustFeedIO;
			info.CreateNoWindow = true;
			info.ErrorDialog = false;
			info.RedirectStandardOutput = processInit.ReadStd;
			info.RedirectStandardError = processInit.ReadError;
			info.RedirectStandardInput = processInit.WriteInput;

			process.StartInfo = info;

			if (ret == ErrorCode.NO_ERROR)			
				if (ret == ErrorCode.NO_ERROR)
					processInit.Process = process;

			return ret;
		}
	}
}
