/*
 * Sorts ErrorCode values into success or failure, turns them into messages, writes log lines to
 * the console and shows modal WPF message dialogs. Success means NO_ERROR, NOTHING_TO_DO or
 * USER_CANCELED. Failed is the negation of that test, and it gates both LogError(ErrorCode) and
 * DisplayErrorBox(ErrorCode). The DisplayInfoBox, DisplayErrorBox and DisplayWarningBox helpers go
 * through DisplayMessageBox. It picks a caption, button labels and a result table for each
 * MessageBoxType. It then calls DisplayCustomBox to build and show the window, and maps the button
 * that was clicked back to a MessageBoxResult. Log lines can carry a ::ColorName:: marker, which
 * ComputeRunFromString turns into a colored Run.
 */
using System.Windows;
using System.Diagnostics;
using System;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Media;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GarleRen
{
	public static class				ErrorHandler
	{
		/// <summary>
		/// Set while a failing code is shown and cleared afterwards, so a failing ErrorCode raised
		/// during that dialog returns Cancel.
		/// </summary>
		static bool						s_bEntered_DisplayErrorBox = false;
		/// <summary>
		/// Serializes dialogs requested from worker threads, so only one worker at a time shows a
		/// box; DisplayMessageBox takes it only off the UI thread.
		/// </summary>
		static Mutex					m_msgBoxMutex = new Mutex();

		/// <summary>
		/// Groups the four network and connection codes; any other code, failing or not, returns
		/// false.
		/// </summary>
		public static bool				IsNetworkError(ErrorCode errorCode)
		{
			return errorCode == ErrorCode.NETWORK_ERROR ||
				errorCode == ErrorCode.NETWORK_READ_STREAM_ERROR ||
				errorCode == ErrorCode.NETWORK_WRITE_STREAM_ERROR ||
				errorCode == ErrorCode.SERVER_CONNECTION_ERROR;
		}

		/// <summary>
		/// Tests the two characters just before the last one, so the closing "::" must be followed
		/// by exactly one more character; a line that ends directly in "::", or is shorter than
		/// three characters, is not treated as colored.
		/// </summary>
		public static bool				IsStringRun(string szLine)
		{
			return szLine.Length > 2 && szLine.Substring(szLine.Length - 3, 2) == "::";
		}
		
		/// <summary>
		/// Turns a console line into a WPF Run. A line with a ::Name:: marker loses the marker and
		/// takes the Colors property of that name. A marker that cannot be parsed or resolved gives
		/// the whole line in pink. Any other line is white.
		/// </summary>
		public static Inline			ComputeRunFromString(string szLine)
		{
			Inline						inlineArr;
			int							i;
			int							lengthToRemove;
			string						strToRemove;
			string						strColorStr;
			Color						tmpColor;
			string						strWithoutColor;

			inlineArr = null;
			if (IsStringRun(szLine))
			{
				try
				{
					// Example: for "Hi::Red::x", i is 2 and the second marker starts at 7, so
					// lengthToRemove is 7 - 2 + 2 = 7 and strToRemove is "::Red::".
					i = szLine.IndexOf("::");
					// When no second marker follows, index is -1, the length comes out too small
					// for the Substring calls below, and they throw into the pink fallback.
					int index = szLine.IndexOf("::", i + 2);
					lengthToRemove = index - i + 2;
					strToRemove = szLine.Substring(i, lengthToRemove);
					// Strips the two-character delimiter on each side, leaving "Red" in the
					// example.
					strColorStr = strToRemove.Substring(2, strToRemove.Length - 4);
					// Looks the name up by reflection as a static property of Colors, so it must
					// match a property name exactly; for an unknown name GetProperty returns null
					// and the call throws into the pink fallback.
					tmpColor = (Color)(typeof(Colors).GetProperty(strColorStr).GetValue(null, null));
					// Replace removes every copy of the marker, not just the first, giving "Hix"
					// in the example.
					strWithoutColor = szLine.Replace(strToRemove, "");
					inlineArr = new Run(strWithoutColor) { Foreground = new SolidColorBrush(tmpColor) };
				}
				catch (Exception e)
				{
					inlineArr = new Run(szLine) { Foreground = new SolidColorBrush(Colors.Pink) };
				}
			}
			else
			{
				inlineArr = new Run(szLine) { Foreground = new SolidColorBrush(Colors.White) };
			}
			return inlineArr;
		}

		/// <summary>
		/// Rewrites NOTHING_TO_DO and USER_CANCELED to NO_ERROR through the ref argument and
		/// returns that same value, so a caller can normalize a variable and use the result inline;
		/// other codes pass through unchanged.
		/// </summary>
		public static ErrorCode			CodeToNoError(ref ErrorCode errorCode)
		{
			if (errorCode == ErrorCode.NOTHING_TO_DO ||
                    errorCode == ErrorCode.USER_CANCELED)
			{
				errorCode = ErrorCode.NO_ERROR;
			}

			return errorCode;
		}

		/// <summary>
		/// NOTHING_TO_DO and USER_CANCELED count as success alongside NO_ERROR, so Failed,
		/// LogError(ErrorCode) and DisplayErrorBox(ErrorCode) ignore them.
		/// </summary>
		public static bool				Succeeded(ErrorCode errorCode)
		{
			return (errorCode == ErrorCode.NO_ERROR ||
					errorCode == ErrorCode.NOTHING_TO_DO ||
                    errorCode == ErrorCode.USER_CANCELED);
		}
		public static bool				Failed(ErrorCode errorCode)
		{
			return Succeeded(errorCode) == false;
		}

		public static void				LogStack()
		{
			// Skipping one frame makes the trace start at the caller of LogStack rather than at
			// LogStack itself.
			Console.WriteLine(new StackTrace(1).ToString());
		}
		public static void				Log(object _str)
		{
			Console.WriteLine(_str);
		}

		public static void				LogWarning(object _str)
		{
			// Appends an Orange marker in the ::Name:: format that ComputeRunFromString parses.
			Log("[WARNING] " + _str + "::Orange::");
		}

		public static void				LogError(object _str)
		{
			// Appends a Pink marker in the same ::Name:: format.
			Log("[ERROR] " + _str + "::Pink::");
		}
		public static void				LogError(ErrorCode _code)
		{
			// Logs only failing codes, and adds no color marker.
			if (Failed(_code))
				Log("[ERROR] " + GetErrorMsgFromCode(_code));
		}

		/// <summary>
		/// Returns Cancel without showing anything when the flag is already set or when the code
		/// counts as success; otherwise it shows the code's message as an error box and returns
		/// that box's result.
		/// </summary>
		public static MessageBoxResult	DisplayErrorBox(ErrorCode _code)
		{
			if (s_bEntered_DisplayErrorBox == false)
			{
				s_bEntered_DisplayErrorBox = true;
				if (Failed(_code))
				{
					var errorResult = DisplayErrorBox(GetErrorMsgFromCode(_code));
					s_bEntered_DisplayErrorBox = false;
					return errorResult;
				}
				else
					s_bEntered_DisplayErrorBox = false;
			}
			return MessageBoxResult.Cancel;
		}

		/// <summary>
		/// Selects the caption and buttons in DisplayMessageBox; Count has no case there, so it
		/// falls to the default Information caption with a single Ok button.
		/// </summary>
		public enum MessageBoxType
		{
			Message_Error,
			Message_Info,
			Message_Warning,
			Message_Warning_YesNo,
			Message_Warning_YesNoCancel,

			Count
		}
		public static MessageBoxResult	DisplayInfoBox(string _msg)
		{
			return DisplayMessageBox(_msg, MessageBoxType.Message_Info);
		}

		public static MessageBoxResult	DisplayErrorBox(string _msg)
		{
			// DisplayMessageBox swaps error boxes to Yes/No only when a debugger is attached, so
			// the break below happens only on an explicit Yes under a debugger.
			var msgBoxResult = DisplayMessageBox(_msg, MessageBoxType.Message_Error);
			if (msgBoxResult == MessageBoxResult.Yes)
				if  (Debugger.IsAttached) Debugger.Break(); 
			return msgBoxResult;
		}

		public static MessageBoxResult	DisplayWarningBox(string _msg)
		{
			return DisplayMessageBox(_msg, MessageBoxType.Message_Warning);
		}
		/// <summary>
		/// Builds and shows a modal window with a bold caption, a read-only wrapping message and up
		/// to six buttons. It returns the 1-based argument position of the clicked button, or 0
		/// when the window is closed without a click.
		/// </summary>
		public static int				DisplayCustomBox(string _msg, string btTextOne = "Ok", string btTextTwo = null, string btTextThree = null, string btTextFour = null, string btTextFive = null, string btTextSix = null, string _caption = "")
		{
			int res = 0;

			WindowSafeHandler.Instance.DispatchActionWait(() =>
			{
                Window dlg = new Window()
                {
                    WindowStyle = WindowStyle.ToolWindow,
                    Width = 600,
                    SizeToContent = SizeToContent.Height,
					WindowStartupLocation = WindowStartupLocation.CenterScreen,
                };

                var dockPanel = new DockPanel();
				var scrollViewer = new ScrollViewer() { VerticalAlignment = VerticalAlignment.Stretch };
				var textBox = new TextBox() { Text = _msg };
				var captionBox = new TextBlock { Text = _caption };

				// Each right-docked child sits to the left of the one before it, so reversing
				// first puts btTextOne leftmost and btTextSix rightmost.
				List<string> btTexts = new string[] { btTextOne, btTextTwo, btTextThree, btTextFour, btTextFive, btTextSix }.ToList();
				btTexts.Reverse();
                var buttonsPanel = new DockPanel();
				btTexts.ForEach(btText =>
				{
					var button = new Button()
					{
						Content = btText,
						MinWidth = 60,
						Height = 25,
						Margin = new Thickness(4),
						HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
					};
					button.Click += (s, e) =>
					{
						// Converts the index in the reversed list back to the argument position:
						// with six entries, btTextOne sits at index 5 and yields 1, while
						// btTextSix sits at index 0 and yields 6. IndexOf finds the first match,
						// so two buttons with equal text both return the later argument's
						// position.
						res = btTexts.Count - btTexts.IndexOf(btText);
						dlg.Close();
					};
					// A null label still gets a button, but it is collapsed, so it takes no space
					// and cannot be clicked.
					button.Visibility = btText != null ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
					DockPanel.SetDock(button, Dock.Right);
					buttonsPanel.Children.Add(button);
				});
				

				DockPanel.SetDock(captionBox, Dock.Top);

				scrollViewer.Content = textBox;

				DockPanel.SetDock(buttonsPanel, Dock.Bottom);
				scrollViewer.Content = textBox;

				dockPanel.Children.Add(buttonsPanel);
                dockPanel.Children.Add(captionBox);
                // Added last, the scroll viewer fills the space between the caption at the top and
                // the buttons at the bottom, because a DockPanel stretches its last child by
                // default.
                dockPanel.Children.Add(scrollViewer);
				float invLuminance = 0.17f;
				// FromScRgb takes linear components, so 0.17 on each channel gives a dark gray
				// behind the white text.
				dockPanel.Background = new SolidColorBrush(Color.FromScRgb(1, invLuminance, invLuminance, invLuminance));

				captionBox.FontWeight = FontWeights.Bold;
				Color captionForeground = Colors.White;
				// Only the exact captions Error and Warning get red and orange; every other
				// caption stays white.
				switch (captionBox.Text)
				{
				case "Error": captionForeground = Colors.Red; break;
				case "Warning": captionForeground = Colors.Orange; break;
				}
				captionBox.FontSize = 20;
				captionBox.Margin = new Thickness(5,10,2,2);
				captionBox.Foreground = new SolidColorBrush(captionForeground);

				textBox.FontWeight = FontWeights.DemiBold;
				textBox.Foreground = Brushes.White;
				textBox.FontSize = 15;
				textBox.Margin = new Thickness(5,0 ,5 ,0 );
				textBox.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
				textBox.TextWrapping = TextWrapping.Wrap;
				textBox.IsReadOnly = true;

                dlg.Content = dockPanel;
                dlg.Topmost = true;
                // Open the dialog box modally

                dlg.ShowDialog();
                dlg.Title = "Warning";
			}, System.Windows.Threading.DispatcherPriority.Normal);

			return res;
		}

		/// <summary>
		/// Maps a message type to a caption, button labels and the results those buttons stand for.
		/// It shows them through DisplayCustomBox and translates the returned button position back
		/// to a MessageBoxResult. Any exception yields None.
		/// </summary>
		public static MessageBoxResult	DisplayMessageBox(string _msg, MessageBoxType _messageType)
		{
			// An exception is caught below before the release runs, so the mutex is always
			// released.
			// The UI thread does not wait on the mutex, since a worker holding it waits on the UI thread.
			bool bUiThread = Application.Current != null && Application.Current.Dispatcher.CheckAccess();
			if (!bUiThread)
				m_msgBoxMutex.WaitOne();

			MessageBoxResult			res = MessageBoxResult.None;

			try
			{
				// Every message is written to the console before its dialog appears.
				Log(_msg);

				string caption;
				// b[k] holds the result for button k+1; None marks unused slots, which also lets
				// FindLastIndex below locate the last real button.
				MessageBoxResult[] b = new MessageBoxResult[] { System.Windows.MessageBoxResult.OK, MessageBoxResult.None, MessageBoxResult.None, MessageBoxResult.None };
				string[] buttons = new string[] { "Ok", null, null, null };
				switch (_messageType)
				{
				case MessageBoxType.Message_Error:
					caption = "Error";
					if (Debugger.IsAttached)
					{
						// With a debugger attached an error box becomes Yes/No, and
						// DisplayErrorBox(string) turns a Yes into a break.
						_msg += "\n\n (YES to break, NO to continue)";
						buttons[0] = "Yes"; buttons[1] = "No";
						b[0] = System.Windows.MessageBoxResult.Yes; b[1] = System.Windows.MessageBoxResult.No;
					}
					break;

				case MessageBoxType.Message_Info:
					caption = "Information";
					break;
				case MessageBoxType.Message_Warning:
					caption = "Warning";
					break;
				case MessageBoxType.Message_Warning_YesNo:
					caption = "Warning";
					buttons[0] = "Yes"; buttons[1] = "No";
					b[0] = System.Windows.MessageBoxResult.Yes; b[1] = System.Windows.MessageBoxResult.No;
					break;
				case MessageBoxType.Message_Warning_YesNoCancel:
					caption = "Warning";
					buttons[0] = "Yes"; buttons[1] = "No"; buttons[2] = "Cancel";
					b[0] = System.Windows.MessageBoxResult.Yes; b[1] = System.Windows.MessageBoxResult.No; b[2] = System.Windows.MessageBoxResult.Cancel;
					break;

				default:
					caption = "Information";
					break;
				}
				var buttonIndex = DisplayCustomBox(_msg, buttons[0], buttons[1], buttons[2], buttons[3], null, null, caption);

				// A click returns 1 to 4 and maps to b[0..3]. Closing the window returns 0, which
				// maps to the last button's result.
				int lastIndex = Array.FindLastIndex(b, r => r != MessageBoxResult.None);
				// Examples: with Ok alone lastIndex is 0, so closing gives OK; for Yes/No closing
				// gives No, and for Yes/No/Cancel it gives Cancel.
				res = b[buttonIndex > 0 ? buttonIndex - 1 : lastIndex];
			}
			catch (Exception e)
			{
			}

			if (!bUiThread)
				m_msgBoxMutex.ReleaseMutex();

			return res;
		}

		public static void				DisplayFilesError(List<string> _errFiles, string _errMessage)
		{
			// An empty list shows no box; otherwise each file name is appended on its own line
			// after the message.
			if (_errFiles.Count > 0)
			{
				_errMessage += "\n";
				foreach (string file in _errFiles)
				{
					_errMessage += file + "\n";
				}
				DisplayWarningBox(_errMessage);
			}
		}

		public static MessageBoxResult	DisplayFileModified(string _fileName)
		{
			// Returns Yes, No or Cancel; closing the window counts as Cancel.
			return DisplayMessageBox("Do you want to save " + _fileName + " before closing it?", MessageBoxType.Message_Warning_YesNoCancel);
		}

		public static bool				DisplayFileChanged(string _fileName)
		{
			MessageBoxResult res = DisplayMessageBox("The file " + _fileName + " changed from outside the editor, do you want to reload it?", MessageBoxType.Message_Warning_YesNo);

			// Only an explicit Yes returns true; closing the window maps to No.
			return res == MessageBoxResult.Yes;
		}

		/// <summary>
		/// Returns true only on an explicit Yes; closing the window maps to No and gives false.
		/// </summary>
		public static bool				DisplayFileDeleted(string _fileName)
		{
			MessageBoxResult res = DisplayMessageBox("The file " + _fileName + " doesn't exist anymore, keep this file in editor ?", MessageBoxType.Message_Warning_YesNo);
			return res == MessageBoxResult.Yes;
		}

		/// <summary>
		/// Maps known codes to user-facing text; any code without a case, BUILD_FAILED included,
		/// falls back to the enum member's name.
		/// </summary>
		public static string			GetErrorMsgFromCode(ErrorCode _code)
		{
			string						strRes;
			switch (_code)
			{
					case ErrorCode.ASSET_SAVE_DEPDENDENCY_FAILED: strRes = "One of the dependencies couldn't be saved."; break;
					case ErrorCode.ASSET_SAVE_UNKNOWN_TYPE: strRes = "Asset type is Uknown."; break;
					case ErrorCode.ASSET_IS_LOCKED: strRes = "Asset is locked by another user."; break;
					case ErrorCode.FILE_NOT_FOUND: strRes = "File not found."; break;
					case ErrorCode.WRONG_FILE_PATH: strRes = "Wrong file path, is file from current Assets Directory ?."; break;
					case ErrorCode.FILE_IS_READONLY: strRes = "Can't modify file, it's ReadOnly !"; break;
					case ErrorCode.USER_IS_READONLY: strRes = "Can't modify file, you are in ReadOnly User Mode!"; break;
					case ErrorCode.NETWORK_ERROR: strRes = "Network error."; break;
					case ErrorCode.JSON_DESERIALIZE_ERROR: strRes = "Json deserialize error."; break;
					case ErrorCode.JSON_SERIALIZE_ERROR: strRes = "Json serialize error."; break;
					case ErrorCode.FILE_WRITE_ERROR: strRes = "Could not save file."; break;
					case ErrorCode.FILE_OPEN_ERROR: strRes = "Could not open file."; break;
					case ErrorCode.NOTHING_TO_DO: strRes = "Nothing to do."; break;
					case ErrorCode.NO_ERROR: strRes = "No error."; break;
					case ErrorCode.SERVER_CONNECTION_ERROR: strRes = "Could not connect to server."; break;
					case ErrorCode.SART_SERVER_ERROR: strRes = "Could not start tcp server (socket port may not be available, try killing remaining processes)."; break;
					case ErrorCode.NO_DATABASE_FOUND: strRes = "Could not find database."; break;
					case ErrorCode.DATABASE_COLLECTION_NOT_FOUND: strRes = "Database couldn't find collection (are you connected to the DB ?)."; break;
					case ErrorCode.DATABASE_REQUEST_NOT_FOUND: strRes = "Database request returned nothing."; break;
					case ErrorCode.COULD_NOT_START_SERVER: strRes = "The Offline server could not start."; break;
					case ErrorCode.NETWORK_READ_STREAM_ERROR: strRes = "Error while trying to read network stream"; break;
					case ErrorCode.NETWORK_WRITE_STREAM_ERROR: strRes = "Error while trying to write network stream"; break;
					case ErrorCode.COMMIT_UNAVAILABLE_LOCK: strRes = "Commit error : somebody is committing, try later."; break;
					case ErrorCode.COMMIT_CONFLICT: strRes = "Commit error : conflict on files !"; break;
					case ErrorCode.COOKED_ASSET_UNAVAILABLE: strRes = "Cooked asset version is unavailable. You need to cook it."; break;					
					case ErrorCode.COOKING_CONVERTER_NOT_FOUND: strRes = "Could not find suitable converter to cook data."; break;					
					case ErrorCode.COOKING_CONVERTER_FAILED: strRes = "Converter for cooking failed."; break;					
					case ErrorCode.NULL_OBJECT: strRes = "An object is null."; break;					
					case ErrorCode.UNKNOWN_ENUM_VALUE: strRes = "Unknown enum value."; break;					
					case ErrorCode.SERVER_DATABASE_IS_NOT_SAME_VERSION_AS_CODE: strRes = "The Server database is not of the same version as current exe."; break;
					case ErrorCode.PLUGIN_IS_NOT_VALID: strRes = "AddIn is not valid, see log for detailed error."; break;
					case ErrorCode.METHOD_NOT_IMPLEMENTED: strRes = "The method is not implemented (derive virtual function)."; break;
					case ErrorCode.WRONG_ASSET_TYPE: strRes = "Wrong asset type , see log."; break;
					case ErrorCode.FILE_WRONG_EXT: strRes = "Wrong file extension."; break;
                    case ErrorCode.USER_CANCELED: strRes = "User canceled."; break;
                    default: strRes = _code.ToString(); break;
			}

			return strRes;
		}
	}
}
