/*
 * Backs a login form: it holds the email, password and three remember/auto-connect flags, and each
 * setter except Cyans raises a change notification. LaunchConnection first trims the cookies to
 * match the flags. It then starts the loading indicator and sends encrypted credentials to an
 * asynchronous password check, passing the view itself as user state. The completion handler,
 * subscribed in the constructor, either stores the account id, saves cookies and sets both success
 * flags, or shows an error. In every case it then stops the indicator.
 */
using System;
using System.Data;
using Server.Sql.Object;
using Client.Utils;
using DataBaseLite;
using DataBaseLite.Account;

namespace Client.DataView
{
    public class AccountCreationView : DataView
    {
        #region Constants

        /// <summary>
        /// Taille minimum d'un mod de passe
        /// </summary>
        private const int PASSWORD_MIN_SIZE = 6;

        /// <summary>
        /// Taille maximum d'un email
        /// </summary>
        private const int EMAIL_MAX_SIZE = 64;

        /// <summary>
        /// Cookie Key login
        /// </summary>
        private const string COOKIEKEYLOGIN = "FootUsLogin";

        /// <summary>
        /// Cookie Key pass
        /// </summary>
        private const string COOKIEKEYPASS = "FootUsPass";

        /// <summary>
        /// Cookie Key auto connection
        /// </summary>
        private const string COOKIEKEYAUTO = "FootUsAuto";

        /// <summary>
        /// Day numbers of cookie
        /// </summary>
        private const int COOKIEDAYS = 30;

        #endregion

        #region Variables

        /// <summary>
        /// Handles cookie
        /// </summary>
        private CookieHandler _cookieHandler;

        /// <summary>
        /// Password check
        /// </summary>
        private DataBaseLite.IsPasswordCorrect pass = new DataBaseLite.IsPasswordCorrect();

        /// <summary>
        /// Current account
        /// </summary>
        private SqlAccount _currentAccount;

        private string _Email = string.Empty;

        private string _Password = string.Empty;
        private bool _IsAutoConnection;
        private bool _IsRememberPassword;
        private bool _IsRememberEmail;
        private bool _IsPasswordCorrect;
        private bool _IsAccessGranted;

        #endregion

        private uint _Cyans;

        #region Properties

        public bool IsAutoConnection
        {
            get { return _IsAutoConnection; }
            set
            {
                _IsAutoConnection = value;
                RaisePropertyChanged("IsAutoConnection");
            }
        }

        public bool IsRememberPassword
        {
            get { return _IsRememberPassword; }
            set
            {
                _IsRememberPassword = value;
                RaisePropertyChanged("IsRememberPassword");
            }
        }

        public bool IsRememberEmail
        {
            get { return _IsRememberEmail; }
            set
            {
                _IsRememberEmail = value;
                RaisePropertyChanged("IsRememberEmail");
            }
        }

        public bool IsPasswordCorrect
        {
            get { return _IsPasswordCorrect; }
            set
            {
                _IsPasswordCorrect = value;
                RaisePropertyChanged("IsPasswordCorrect");
            }
        }

        public bool IsAccessGranted
        {
            get { return _IsAccessGranted; }
            set
            {
                _IsAccessGranted = value;
                RaisePropertyChanged("IsAccessGranted");
            }
        }

        public string Email
        {
            get { return _Email; }
            set
            {
                _Email = value;
                RaisePropertyChanged("Email");
            }
        }

        public string Password
        {
            get { return _Password; }
            set
            {
                _Password = value;
                RaisePropertyChanged("Password");
            }
        }

        /// <summary>
        /// Unlike the other properties, this setter raises no change notification, so bound
        /// controls are not told when it changes.
        /// </summary>
        public uint Cyans
        {
            get { return _Cyans; }
            set { _Cyans = value; }
        }

        #endregion

        #region Constructor destructor

        /// <summary>
        /// Initialisation
        /// </summary>
        public AccountCreationView()
        {
            // The handler is built with COOKIEDAYS (30), the lifetime it applies to the cookies it
            // sets.
            _cookieHandler = new CookieHandler(COOKIEDAYS);
            // Subscribed once per view, so every completion of this view's check reaches the
            // handler below.
            pass.Completed += new EventHandler<IsPasswordCorrectCompletedEventArgs>(IsPasswordCorrectCompleted);

            _currentAccount = null;
        }

        void IsPasswordCorrectCompleted(object sender, IsPasswordCorrectCompletedEventArgs e)
        {
            // LaunchConnection passes this view as user state, so completions carrying any other
            // state are ignored entirely, including the StopWaiting call.
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    Server.Tool.StatusInfo res = e.Result;
                    if (res.Status)
                    {
                        // The id is stored before IsAccessGranted is raised, so anything reacting
                        // to that change can already read it.
                        Identifier.Instance.IdAccount = res.Id;

                        IsAccessGranted = true;
                        // Cookies are written only on a successful check; failed or broken calls
                        // never store credentials.
                        SaveCookies();
                        IsPasswordCorrect = true;
                    }
                    else
                    {
                        IsAccessGranted = false;
                        _currentAccount = null;
                        // The message shown is the text returned by the server, not a local one.
                        FootUsPage.CurrentPage.ShowMessageBox(res.Message, true);
                    }
                }
                else
                {
                    IsAccessGranted = false;
                    _currentAccount = null;
                    // A call that fails with an error shows the fixed "ERROR_COM" text instead of
                    // any server message.
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }

                // This pairs with StartWaiting in LaunchConnection and runs for success, refusal
                // and error alike.
                LoadingManager.Instance.StopWaiting();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Delete the cookies that are no longer wanted
        /// </summary>
        private void ManageCookies()
        {
            // The deletions cascade. Forgetting the email also removes the password and auto
            // cookies. Forgetting the password also removes the auto cookie. For example, with
            // IsRememberEmail false and IsRememberPassword true, all three cookies go and both
            // flags are reset to false.
            if (!IsAutoConnection)
            {
                _cookieHandler.DeleteCookie(COOKIEKEYAUTO, "true");
            }
            if (!IsRememberPassword)
            {
                _cookieHandler.DeleteCookie(COOKIEKEYAUTO, "true");
                // The password is passed in the same encrypted form that SaveCookies stores.
                _cookieHandler.DeleteCookie(COOKIEKEYPASS, CryptographyTool.Instance.EncryptAESToBase64(Password));
                // The setters raise notifications, so bound checkboxes are updated to match.
                IsAutoConnection = false;
            }
            if (!IsRememberEmail)
            {
                _cookieHandler.DeleteCookie(COOKIEKEYAUTO, "true");
                _cookieHandler.DeleteCookie(COOKIEKEYPASS, CryptographyTool.Instance.EncryptAESToBase64(Password));
                _cookieHandler.DeleteCookie(COOKIEKEYLOGIN, Email);
                IsAutoConnection = false;
                IsRememberPassword = false;
            }
        }

        public void LaunchConnection()
        {
            // Runs before the check so that flags it resets are already false when SaveCookies
            // reads them in the completion handler.
            ManageCookies();

            // This local copy keeps the plain values with Cyans at 0. It is not what gets sent.
            _currentAccount = new SqlAccount { Email = Email, Password = Password, Cyans = 0 };
            // The indicator stays active until the completion handler stops it.
            LoadingManager.Instance.StartWaiting();
            // The data service reads both fields encrypted, as AccountCreation sends them.
            pass.DoWork(this, new SqlAccount { Email = CryptographyTool.Instance.EncryptAESToBase64(Email), Password = CryptographyTool.Instance.EncryptAESToBase64(Password) });
        }

        /// <summary>
        /// Save the cookies
        /// </summary>
        private void SaveCookies()
        {
            // Each cookie depends on the one above it. For example, with the email flag true, the
            // password flag false and the auto flag true, only the login cookie is written.
            if (IsRememberEmail)
            {
                _cookieHandler.SetCookie(COOKIEKEYLOGIN, Email);

                if (IsRememberPassword)
                {
                    // Stored encrypted, as AccountCreation stores and reads back the same cookie.
                    _cookieHandler.SetCookie(COOKIEKEYPASS, CryptographyTool.Instance.EncryptAESToBase64(Password));
                    // Auto connection is stored only when both the email and the password are
                    // remembered.
                    if (IsAutoConnection)
                    {
                        _cookieHandler.SetCookie(COOKIEKEYAUTO, "true");
                    }
                }
            }
        }
        #endregion
    }
}
