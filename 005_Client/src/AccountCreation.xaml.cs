/*
 * Runs the account page: login with credentials remembered in cookies, account registration with a
 * captcha, password-reset requests, password change and sponsorship mails. Each request goes
 * through a handler object whose Completed event comes back to this class. Every request passes
 * `this` as user state, and each completion handler ignores events whose UserState is another
 * object, so only this page's own calls are acted on. Login state lives in _accessGranted and
 * _currentAccount, which the login completion sets and Disconnect or failures clear. Credentials
 * are AES-encrypted to Base64 through CryptographyTool before they are sent to the server or
 * stored in the password cookie.
 */
using System;
using DataBaseLite.Account;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using Server.Sql.Object;
using DataBaseLite;
using Client.Utils;
using Server.Tool;
using System.IO;
using LocalizationLib;
using Localization = LocalizationLib.Localization;
using CustomBinarySerializer;
using DataBaseLite.Handler;

namespace Client
{
    public partial class AccountCreation : FootUsPage
    {
        /// <summary>
        /// Used only in ValidateProfile_Click: a new password of 5 characters, such as "abcde", is
        /// rejected with ERROR_PASS_SIZE, and 6 is accepted.
        /// </summary>
        private const int PASSWORD_MIN_SIZE = 6;
        /// <summary>
        /// Both limits are checked with &gt;= in CreationButton_Click, so a 64-character email or a
        /// 16-character login is already rejected; the longest accepted values are 63 and 15
        /// characters.
        /// </summary>
        private const int EMAIL_MAX_SIZE = 64;
        private const int LOGIN_MAX_SIZE = 16;
        /// <summary>
        /// The login cookie holds the plain email, the pass cookie the encrypted password and the
        /// auto cookie the text "true"; LoadFromCookie and SaveCookies treat them as a chain in
        /// that order.
        /// </summary>
        private const string COOKIEKEYLOGIN = "FootUsLogin";
        private const string COOKIEKEYPASS = "FootUsPass";
        private const string COOKIEKEYAUTO = "FootUsAuto";
        /// <summary>
        /// Written with "Yes" or "No" by DisplayTutorial_Click; nothing on this page reads it back.
        /// </summary>
        private const string COOKIEKEYTUTO = "Tutorial";
        /// <summary>
        /// Passed to CookieHandler once, in the constructor.
        /// </summary>
        private const int COOKIEDAYS = 30;

        /// <summary>
        /// Signature of the one-shot callback that receives the result of an access request.
        /// </summary>
        public delegate void DelegateAccessStatus(bool accessStatus);

        /// <summary>
        /// Pending callback from IsAccessGranted; CallDelegateAccess clears it after invoking it,
        /// so each registered callback fires at most once, and a second registration before a
        /// result replaces the first.
        /// </summary>
        private DelegateAccessStatus _delegateAccessStatus;
        /// <summary>
        /// Set only by the login and registration completions, and cleared by failed logins and
        /// Disconnect.
        /// </summary>
        private Boolean _accessGranted = false;
        private CookieHandler _cookieHandler;
        /// <summary>
        /// Plain-text email and password of the current login, filled by LaunchConnection;
        /// ValidateProfile_Click and SendSponsor_Click refuse to run while it is null.
        /// </summary>
        private SqlAccount _currentAccount = null;

        public string access_token { get; set; }

        /// <summary>
        /// Reads and writes LocalizedControl.ControlContentProperty on this page; the constructor
        /// stores the page Content there.
        /// </summary>
        public object ControlContent
        {
            get { return this.GetValue(LocalizationLib.LocalizedControl.ControlContentProperty); }
            set { this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, value); }
        }

        //datalite
        private GetSettingContainer container = new GetSettingContainer();
        /// <summary>
        /// Each handler is created once per page and subscribed once in the constructor, so every
        /// later request reuses the same object and the same Completed handler.
        /// </summary>
        private IsPasswordCorrect pass = new IsPasswordCorrect();
        private InsertAccountHandler insertAccount = new InsertAccountHandler();
        private UpdateAccountHandler update = new UpdateAccountHandler();
        private SendSponsorship sponsor = new SendSponsorship();
        private ResetPassword reset = new ResetPassword();

        /// <summary>
        /// Wires the handlers before any request can be sent, so no completion can arrive without a
        /// subscriber.
        /// </summary>
        public AccountCreation()
        {
            this.InitializeComponent();

            //localization
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);

            _cookieHandler = new CookieHandler(COOKIEDAYS);

            container.Completed += new EventHandler<GetSettingContainerCompletedEventArgs>(GetSettingContainerCompleted);
            pass.Completed += new EventHandler<IsPasswordCorrectCompletedEventArgs>(IsPasswordCorrectCompleted);
            insertAccount.Completed += new EventHandler<InsertAccountHandlerCompletedEventArgs>(InsertAccountHandlerCompleted);
            update.Completed += new EventHandler<UpdateAccountHandlerCompletedEventArgs>(UpdateAccountHandlerCompleted);
            sponsor.Completed += new EventHandler<SendSponsorshipCompletedEventArgs>(SendSponsorshipCompleted);
            reset.Completed += new EventHandler<ResetPasswordCompletedEventArgs>(ResetPasswordCompleted);

            _currentAccount = null;
            // Starts with no account held and the HideMoney visual state applied.
            VisualStateManager.GoToState(this, "HideMoney", true);
        }

        /// <summary>
        /// Starts the loading overlay before asking for the settings; GetSettingContainerCompleted
        /// stops it in both its success and its error branch. The panel is also reset to the Close
        /// state each time the page is shown.
        /// </summary>
        public override void Show()
        {
            LoadingManager.Instance.StartWaiting();
            this.container.DoWork(this);
            Identifier.Instance.NavigationHelperView.PageCategory = Localization.FormatString("MENU_MYACCOUNT");
            Identifier.Instance.NavigationHelperView.PageName = Localization.FormatString("MENU_DETAILS");

            VisualStateManager.GoToState(this, "Close", true);

            base.Show();
        }

        /// <summary>
        /// The checkbox is set to the opposite of the Tuto property: true leaves it unchecked and
        /// false checks it. The unbox cast needs the property to already hold a bool.
        /// </summary>
        public void Init()
        {
            if ((bool)Application.Current.Properties["Tuto"])
                this.DisplayTutorial.IsChecked = false;
            else
                this.DisplayTutorial.IsChecked = true;
        }

        private void fbLogin_Click(object sender, RoutedEventArgs e)
        {
        }

        private void GetInfosUserWebClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            StringReader reader = new StringReader(e.Result);
        }

        private void LoginWithFacebookCompleted(object sender, LoginWithFacebookCompletedEventArgs e)
        {
            LoadingManager.Instance.StopWaiting();

            if (e.UserState == this)
            {
                LoadingManager.Instance.StopWaiting();

                if (e.Error == null)
                {
                    StatusInfo result = e.Result;

                    if (result.Status == true)
                    {
                        _accessGranted = true;

                        SaveCookies();

                        Identifier.Instance.IdAccount = result.Id;

                        DoTransition(TransitionType.Transition1);
                    }
                    else
                    {
                        _accessGranted = false;
                        _currentAccount = null;

                        FootUsPage.CurrentPage.ShowMessageBox("ERROR_ACCESS", true);
                    }

                    CallDelegateAccess(_accessGranted);
                }
                else
                {
                    _accessGranted = false;
                    _currentAccount = null;

                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM " + e.Error, true);
                }
            }
        }

        /// <summary>
        /// ClientTime is taken at the moment ServerTime is stored, so the two values form a pair
        /// read together. On error the settings keep their earlier values and only a message is
        /// shown.
        /// </summary>
        private void GetSettingContainerCompleted(object sender, GetSettingContainerCompletedEventArgs e)
        {

            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    Identifier.Instance.ClientTime = DateTime.Now;

                    var result = e.Result;

                    Identifier.Instance.ShopPageAddress = result.ShopPageAddress;
                    Identifier.Instance.ServerTime = result.ServerTime;
                    Identifier.Instance.LimitedMode = result.LimitedMode;
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_SETTING", true);
                }

                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// Invokes the stored callback and clears it; with no callback stored, nothing happens.
        /// </summary>
        private void CallDelegateAccess(Boolean status)
        {
            if (_delegateAccessStatus != null)
            {
                _delegateAccessStatus(status);
                _delegateAccessStatus = null;
            }
        }

        public Boolean IsAccessGranted()
        {
            return _accessGranted;
        }

        /// <summary>
        /// The callback is stored first so that every path of TryAutoLogin can report through it.
        /// When access is already granted it fires at once with true and no server call is made.
        /// </summary>
        public void IsAccessGranted(DelegateAccessStatus delegateAccessStatus)
        {
            _delegateAccessStatus = delegateAccessStatus;

            if (_accessGranted == false)
            {
                TryAutoLogin();
            }
            else
            {
                // Already logged, continue without delegateAccessStatus.
                CallDelegateAccess(true);
            }
        }

        /// <summary>
        /// A non-empty ParamLogin takes precedence: its credentials are used directly and the
        /// cookies are not read. Otherwise the cookies fill the form, and login is attempted only
        /// if the auto-connect box ends up checked.
        /// </summary>
        private void TryAutoLogin()
        {
            if (FootUsControl.ParamLogin != "")
            {
                this.EmailConnection.Text = FootUsControl.ParamLogin;
                this.PasswordConnection.Password = FootUsControl.ParamPassword;
                this.LaunchConnection();

                return;
            }

            LoadFromCookie();

            // LoadFromCookie has just set this box to true or false, never null, so Value does not
            // throw here.
            if (this.AutoConnection.IsChecked.Value)
            {
                // Try auto login.
                LaunchConnection();
            }
            else
            {
                // Redirect to login window.
                CallDelegateAccess(false);
            }
        }

        /// <summary>
        /// All three boxes are cleared first so that no state from an earlier visit survives.
        /// Fields are only overwritten when a cookie exists. With a login and a pass cookie but no
        /// auto cookie, both Remember boxes end up checked and AutoConnection unchecked.
        /// </summary>
        private void LoadFromCookie()
        {
            this.RememberEmail.IsChecked = false;
            this.RememberPassword.IsChecked = false; 
            this.AutoConnection.IsChecked = false;

            String cookieValue;
            cookieValue = _cookieHandler.GetCookie(COOKIEKEYLOGIN);

            if (cookieValue != null)
            {
                this.EmailConnection.Text = cookieValue;
                this.RememberEmail.IsChecked = true;

                cookieValue = _cookieHandler.GetCookie(COOKIEKEYPASS);

                if (cookieValue != null)
                {
                    // Decrypt password.
                    cookieValue = CryptographyTool.Instance.DecryptAESFromBase64(cookieValue);
                    this.PasswordConnection.Password = cookieValue;
                    this.RememberPassword.IsChecked = true;

                    cookieValue = _cookieHandler.GetCookie(COOKIEKEYAUTO);

                    // Only the exact text "true" turns auto-connect on; any other value leaves it
                    // off.
                    if (cookieValue != null && cookieValue == "true")
                    {
                        this.AutoConnection.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Removes cookies for options the user has unchecked, with a cascade. Unchecking the
        /// password drops the pass and auto cookies and unchecks auto-connect. Unchecking the email
        /// drops all three cookies and unchecks both other boxes. New values are written only by
        /// SaveCookies after a successful login.
        /// </summary>
        private void ManageCookies()
        {
            // Encrypt password, send it to cookie handler.
            String encryptedPassword = CryptographyTool.Instance.EncryptAESToBase64(this.PasswordConnection.Password);

            if (this.AutoConnection.IsChecked == false)
            {
                _cookieHandler.DeleteCookie(COOKIEKEYAUTO, "true");
            }

            if (this.RememberPassword.IsChecked == false)
            {
                _cookieHandler.DeleteCookie(COOKIEKEYAUTO, "true");
                _cookieHandler.DeleteCookie(COOKIEKEYPASS, encryptedPassword);
                this.AutoConnection.IsChecked = false;
            }

            if (this.RememberEmail.IsChecked == false)
            {
                _cookieHandler.DeleteCookie(COOKIEKEYAUTO, "true");
                _cookieHandler.DeleteCookie(COOKIEKEYPASS, encryptedPassword);
                _cookieHandler.DeleteCookie(COOKIEKEYLOGIN, this.EmailConnection.Text);
                this.AutoConnection.IsChecked = false;
                this.RememberPassword.IsChecked = false;
            }
        }

        /// <summary>
        /// Writes cookies in the same chain that LoadFromCookie reads: the password only when the
        /// email is remembered, and auto only when the password is remembered too. It is called
        /// only after a successful login, so a failed attempt never overwrites stored values.
        /// </summary>
        private void SaveCookies()
        {
            String email;
            String encryptedPassword;

            if (this.RememberEmail.IsChecked == true)
            {
                email = this.EmailConnection.Text;
                _cookieHandler.SetCookie(COOKIEKEYLOGIN, email);

                if (this.RememberPassword.IsChecked == true)
                {
                    encryptedPassword = CryptographyTool.Instance.EncryptAESToBase64(this.PasswordConnection.Password);
                    _cookieHandler.SetCookie(COOKIEKEYPASS, encryptedPassword);

                    if (this.AutoConnection.IsChecked == true)
                    {
                        _cookieHandler.SetCookie(COOKIEKEYAUTO, "true");
                    }
                }
            }
        }

        /// <summary>
        /// Clears the form before reloading, so afterwards it shows only what the cookies hold.
        /// </summary>
        private void Connection_GotFocus(object sender, RoutedEventArgs e)
        {
            this.EmailConnection.Text = "";
            this.PasswordConnection.Password = "";

            LoadFromCookie();
        }

        /// <summary>
        /// ManageCookies runs first, so deletions for unchecked options take effect even if the
        /// login then fails.
        /// </summary>
        private void ConnectionButton_Click(object sender, RoutedEventArgs e)
        {
            this.ManageCookies();
            this.LaunchConnection();
        }

        /// <summary>
        /// Keeps a plain copy in _currentAccount for the later profile change and sponsorship
        /// requests, and sends only the encrypted copy. The plain copy is set before the server
        /// answers; a refused or failed login clears it again.
        /// </summary>
        private void LaunchConnection()
        {
            _currentAccount = new SqlAccount();
            _currentAccount.Email = this.EmailConnection.Text;
            _currentAccount.Password = this.PasswordConnection.Password;

            SqlAccount accountEn = new SqlAccount();
            accountEn.Email = CryptographyTool.Instance.EncryptAESToBase64(_currentAccount.Email);
            accountEn.Password = CryptographyTool.Instance.EncryptAESToBase64(_currentAccount.Password);

            LoadingManager.Instance.StartWaiting();
            pass.DoWork(this, accountEn);
        }

        /// <summary>
        /// On success it grants access, saves cookies, records the account id and starts the
        /// transition. On a refusal or a communication error it clears the held account. In all
        /// three paths the pending callback receives the outcome, and the loading overlay stops at
        /// the end.
        /// </summary>
        private void IsPasswordCorrectCompleted(object sender, IsPasswordCorrectCompletedEventArgs e)
        {

            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    var result = e.Result;

                    if (result.Status == true)
                    {
                        _accessGranted = true;

                        SaveCookies();

                        Identifier.Instance.IdAccount = result.Id;

                        DoTransition(TransitionType.Transition1);
                    }
                    else
                    {
                        _accessGranted = false;
                        _currentAccount = null;

                        FootUsPage.CurrentPage.ShowMessageBox("ERROR_ACCESS", true);
                    }

                    CallDelegateAccess(_accessGranted);
                }
                else
                {
                    _accessGranted = false;
                    _currentAccount = null;
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM " + e.Error, true);

                    CallDelegateAccess(false);
                }

                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// Clears the registration fields and requests a fresh captcha each time the panel takes
        /// focus.
        /// </summary>
        private void Register_GotFocus(object sender, RoutedEventArgs e)
        {
            LoginCreation.Text = "";
            EmailCreation.Text = "";
            SponsorCreation.Text = "";

            CaptchaRegister.RequestCaptcha();

            VisualStateManager.GoToState(this, "Register_Load", true);
        }
        private bool CheckString(string text)
        {
             if (text.Length < 3)
                return false;

             text = text.Replace(" ", "");

            return (!Regex.IsMatch(text, @"\D"));
        }

        /// <summary>
        /// Only the length limits are checked here; the captcha answer is sent in the account's
        /// Password field. The money, extra-slot and sponsorship fields start at their zero values.
        /// </summary>
        private void CreationButton_Click(object sender, RoutedEventArgs e)
        {

            if (EmailCreation.Text.Length >= EMAIL_MAX_SIZE)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_EMAIL_SIZE", true);
                return;
            }

            if (LoginCreation.Text.Length >= LOGIN_MAX_SIZE)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_LOGIN_SIZE", true);
                return;
            }

            SqlAccount account = new SqlAccount();
            account.Login = LoginCreation.Text;
            account.Email = EmailCreation.Text;
            account.Password = CaptchaRegister.AnswerField.Text;

            account.Cyans = 0;
            account.ExtraSlot = false;
            account.IdSponsorship = 0;
            account.IdSponsor = 0;

            try
            {
                // An empty, non-numeric or too-large value throws and is caught, so IdSponsor
                // stays 0. For example, "42" gives 42 and "abc" gives 0.
                account.IdSponsor = UInt32.Parse(SponsorCreation.Text);
            }
            catch (Exception)
            {

            }

            LoadingManager.Instance.StartWaiting();
            insertAccount.DoWork(this, account, Localization.FormatString("MAIL_NEW_ACCOUNT_SUBJECT"), Localization.FormatString("MAIL_NEW_ACCOUNT_MESSAGE"));
        }

        /// <summary>
        /// On success access is granted and the page moves to the creation step, but
        /// _currentAccount is left as it was; profile change and sponsorship still depend on a
        /// login through LaunchConnection. On a refusal, result.Message is passed to
        /// ShowMessageBox.
        /// </summary>
        private void InsertAccountHandlerCompleted(object sender, InsertAccountHandlerCompletedEventArgs e)
        {

            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    var result = e.Result;

                    if (result.Status == true)
                    {
                        Identifier.Instance.IdAccount = result.Id;
                        FootUsPage.CurrentPage.ShowMessageBox("ACCOUNT_CREATED", true);
                      
                        _accessGranted = true;
                        Identifier.Instance.IdAccount = result.Id;

                        GoToPageHandlerCreation();
                    }
                    else
                    {
                        FootUsPage.CurrentPage.ShowMessageBox(result.Message, true);
                    }
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }

                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// Resets the Identifier data with true before updating the navigation labels and running
        /// the second transition.
        /// </summary>
        private void GoToPageHandlerCreation()
        {
            Identifier.Instance.ResetData(true);
            Identifier.Instance.NavigationHelperView.PageCategory = Localization.FormatString("MENU_MYACCOUNT");
            Identifier.Instance.NavigationHelperView.PageName = Localization.FormatString("MENU_SWITCHCREATE");
            DoTransition(TransitionType.Transition2);
        }

        /// <summary>
        /// Clears the email field and requests a new captcha for the reset form.
        /// </summary>
        private void PasswordLost_GotFocus(object sender, RoutedEventArgs e)
        {
            EmailLost.Text = "";

            CaptchaPassLost.RequestCaptcha();

            VisualStateManager.GoToState(this, "PasswordLost_Load", true);
        }

        /// <summary>
        /// As in registration, the captcha answer is sent in the Password field, next to the email
        /// as typed.
        /// </summary>
        private void GetPasswordButton_Click(object sender, RoutedEventArgs e)
        {
            SqlAccount account = new SqlAccount();
            account.Email = EmailLost.Text;
            account.Password = CaptchaPassLost.AnswerField.Text;

            LoadingManager.Instance.StartWaiting();
            reset.DoWork(this, account, Localization.FormatString("SUBJECT_EMAIL"), Localization.FormatString("MAIL_RETRIEVE_PASSWORD_MESSAGE"));
        }

        /// <summary>
        /// Closes the panel only when the server reports success; a refusal keeps the form open and
        /// shows result.Message.
        /// </summary>
        private void ResetPasswordCompleted(object sender, ResetPasswordCompletedEventArgs e)
        {

            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    var result = e.Result;

                    if (result.Status == true)
                    {
                        FootUsPage.CurrentPage.ShowMessageBox("PASS_SENT", true);

                        VisualStateManager.GoToState(this, "Close", true);
                    }
                    else
                    {
                        FootUsPage.CurrentPage.ShowMessageBox(result.Message, true);
                    }
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }

                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// Clears all password boxes and the sponsor email each time the panel takes focus.
        /// </summary>
        private void ModifyAccount_GotFocus(object sender, RoutedEventArgs e)
        {
            PasswordCurrent.Password = "";
            PasswordNew.Password = "";
            PasswordAgain.Password = "";
            EmailSponsor.Text = "";

            VisualStateManager.GoToState(this, "ModifyProfile_Load", true);
        }

        /// <summary>
        /// Checks run in this order: a held account, matching new passwords, then the minimum
        /// length. Two encrypted accounts are sent: the stored email with the typed current
        /// password, and the same email with the new password.
        /// </summary>
        private void ValidateProfile_Click(object sender, RoutedEventArgs e)
        {
            if (_currentAccount == null)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_DATA", true);
                Disconnect();
                return;
            }

            if (PasswordNew.Password != PasswordAgain.Password)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_PASS", true);
                return;
            }

            if (PasswordNew.Password.Length < PASSWORD_MIN_SIZE)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_PASS_SIZE", true);
                return;
            }

            SqlAccount account = new SqlAccount();
            account.Email = _currentAccount.Email;
            account.Password = PasswordCurrent.Password;

            //keep
            _currentAccount.Password = PasswordNew.Password;

            LoadingManager.Instance.StartWaiting();

            // Encryption.
            SqlAccount accountEn = new SqlAccount();
            accountEn.Email = CryptographyTool.Instance.EncryptAESToBase64(account.Email);
            accountEn.Password = CryptographyTool.Instance.EncryptAESToBase64(account.Password);

            SqlAccount newAccountEn = new SqlAccount();
            newAccountEn.Email = CryptographyTool.Instance.EncryptAESToBase64(_currentAccount.Email);
            newAccountEn.Password = CryptographyTool.Instance.EncryptAESToBase64(_currentAccount.Password);

            //serveur
            update.DoWork(this, accountEn, newAccountEn);
        }

        /// <summary>
        /// On success the password cookie is deleted, passing the encryption of the password still
        /// in the login box. The user then has to enter the new password at the next login. A
        /// refusal or communication error disconnects.
        /// </summary>
        private void UpdateAccountHandlerCompleted(object sender, UpdateAccountHandlerCompletedEventArgs e)
        {

            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    var result = e.Result;

                    if (result.Status == true)
                    {
                        // Delete old passeword before encryption.
                        String cookiePassword = CryptographyTool.Instance.EncryptAESToBase64(this.PasswordConnection.Password);
                        _cookieHandler.DeleteCookie(COOKIEKEYPASS, cookiePassword);

                        FootUsPage.CurrentPage.ShowMessageBox("ACCOUNT_UPDATED", true);
                        VisualStateManager.GoToState(this, "Close", true);
                    }
                    else
                    {
                        FootUsPage.CurrentPage.ShowMessageBox(result.Message, true);
                        Disconnect();
                    }
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                    Disconnect();
                }

                LoadingManager.Instance.StopWaiting();
            }
        }

        private void Disconnect_Click(object sender, RoutedEventArgs e)
        {
            Disconnect();
        }

        /// <summary>
        /// Clears only the in-memory login state; cookies and any pending callback are left as they
        /// are.
        /// </summary>
        private void Disconnect()
        {
            _accessGranted = false;
            _currentAccount = null;
        }

        /// <summary>
        /// Needs a held account, whose plain credentials are encrypted again before they are sent
        /// with the target email as typed.
        /// </summary>
        private void SendSponsor_Click(object sender, RoutedEventArgs e)
        {
            if (_currentAccount == null)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_DATA", true);
                return;
            }

            // Encryption.
            SqlAccount accountEn = new SqlAccount();
            accountEn.Email = CryptographyTool.Instance.EncryptAESToBase64(_currentAccount.Email);
            accountEn.Password = CryptographyTool.Instance.EncryptAESToBase64(_currentAccount.Password);

            sponsor.DoWork(this, accountEn, EmailSponsor.Text, Localization.FormatString("MAIL_SPONSOR_SUBJECT"), Localization.FormatString("MAIL_SPONSOR_MESSAGE"));
        }

        /// <summary>
        /// Closes the panel only on success; otherwise the server message or ERROR_COM is shown and
        /// the form stays open.
        /// </summary>
        private void SendSponsorshipCompleted(object sender, SendSponsorshipCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    var result = e.Result;

                    if (result.Status == true)
                    {
                        FootUsPage.CurrentPage.ShowMessageBox("SPONSORSHIP_SENT", true);
                        VisualStateManager.GoToState(this, "Close", true);
                    }
                    else
                    {
                        FootUsPage.CurrentPage.ShowMessageBox(result.Message, true);
                    }
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }

                LoadingManager.Instance.StopWaiting();
            }
        }

        private void ButtonBuyTest_Click(object sender, RoutedEventArgs e)
        {
            uint cyans = 0;

            try
            {
                cyans = UInt32.Parse(BoxCyanTest.Text);
            }
            catch (Exception)
            {
            }

            // To prevent exploit.
            cyans = Math.Min(cyans, 100);
        }

        // To remember if client display all pages available in tutorial.
        private void DisplayTutorial_Click(object sender, RoutedEventArgs e)
        {
            // Stores the checkbox state as "Yes" or "No" whenever it is clicked.
            if (this.DisplayTutorial.IsChecked == true)
                this._cookieHandler.SetCookie(COOKIEKEYTUTO, "Yes");
            else
                this._cookieHandler.SetCookie(COOKIEKEYTUTO, "No");
        }

        /// <summary>
        /// Toggles the Offline application property and shows or hides fbLogin to match.
        /// Visibility.Hidden keeps the button's layout space. The property must already hold a bool
        /// for the cast.
        /// </summary>
        private void OfflineButtonClick(object sender, RoutedEventArgs e)
        {
            if ((bool)Application.Current.Properties["Offline"])
            {
                Application.Current.Properties["Offline"] = false;
                fbLogin.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                Application.Current.Properties["Offline"] = true;
                fbLogin.Visibility = System.Windows.Visibility.Hidden;
            }
        }
    }
}
