using System;
using System.Linq;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Tool;

namespace DataBaseLite.Account
{
    /// <summary>
    /// The accounts of the common database. A new account and a lost password are granted against
    /// the answer to the last captcha handed out, which the caller sends in the Password field; the
    /// password is then made by PasswordGenerator and mailed through System.Net.Mail, set up by
    /// the program's configuration (system.net/mailSettings), and stored only once the mail is
    /// sent. A signed-in account's e-mail and password come encrypted by CryptographyTool, as the
    /// client sends them. Facebook sign-in is an outside service that is not had here: it is
    /// always refused.
    /// </summary>
    public class AccountHandler
    {
        private static AccountHandler _instance;
        public static AccountHandler Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AccountHandler();
                }
                return _instance;
            }
        }

        private Captcha _captcha;

        public Captcha GetCaptcha()
        {
            _captcha = new Captcha();
            return _captcha;
        }

        public StatusInfo InsertAccount(SqlAccount sqlAccount, string mailSubject, string mailMessage)
        {
            if (!IsCaptchaAnswered(sqlAccount.Password))
            {
                return new StatusInfo("ERROR_CAPTCHA");
            }
            if (FindAccount(sqlAccount.Login, sqlAccount.Email) != null)
            {
                return new StatusInfo("ERROR_ACCOUNT_EXIST");
            }
            sqlAccount.Password = PasswordGenerator.Generate(8, 10);
            StatusInfo mailed = SendMail(sqlAccount.Email, mailSubject, mailMessage + sqlAccount.Password, new StatusInfo());
            return mailed.Status ? SqlQuery.Insert<SqlTableAccount>(sqlAccount, DBConfig.DBConfig.ConnectionParametersCommon) : mailed;
        }

        public StatusInfo IsPasswordCorrect(SqlAccount sqlAccount)
        {
            SqlAccount account = FindAccount(sqlAccount.Login, Decrypt(sqlAccount.Email));
            if (account == null || sqlAccount.Password == null || !string.Equals(account.Password, Hash(Decrypt(sqlAccount.Password)), StringComparison.OrdinalIgnoreCase))
            {
                return new StatusInfo("ERROR_LOGIN");
            }
            return new StatusInfo { Id = account.Id };
        }

        public StatusInfo UpdateAccount(SqlAccount sqlAccountOld, SqlAccount sqlAccountNew)
        {
            StatusInfo status = IsPasswordCorrect(sqlAccountOld);
            if (status.Status)
            {
                // The account form changes the e-mail and the password, nothing else: cyans come
                // only through a purchase.
                SqlAccount update = new SqlAccount { Id = status.Id, Email = Decrypt(sqlAccountNew.Email), Password = Decrypt(sqlAccountNew.Password) };
                status = SqlQuery.Update<SqlTableAccount>(update, DBConfig.DBConfig.ConnectionParametersCommon);
            }
            return status;
        }

        public StatusInfo ResetPasswordWithCaptcha(SqlAccount sqlAccount, string subject, string message)
        {
            if (!IsCaptchaAnswered(sqlAccount.Password))
            {
                return new StatusInfo("ERROR_CAPTCHA");
            }
            SqlAccount account = FindAccount(null, sqlAccount.Email);
            if (account == null)
            {
                return new StatusInfo("ERROR_EMAIL");
            }
            SqlAccount update = new SqlAccount { Id = account.Id, Password = PasswordGenerator.Generate(8, 10) };
            StatusInfo mailed = SendMail(account.Email, subject, message + update.Password, new StatusInfo());
            return mailed.Status ? SqlQuery.Update<SqlTableAccount>(update, DBConfig.DBConfig.ConnectionParametersCommon) : mailed;
        }

        /// <summary>
        /// Mails the signed-in account's id, which the friend gives as sponsor when registering
        /// (the account's IdSponsor).
        /// </summary>
        public StatusInfo SendSponsorship(SqlAccount sqlAccount, string emailSponsorship, string subject, string message)
        {
            StatusInfo status = IsPasswordCorrect(sqlAccount);
            return status.Status ? SendMail(emailSponsorship, subject, message + status.Id, status) : status;
        }

        public StatusInfo LoginWithFacebook(string strFacebookToken, string strFacebookEmail, string strFacebookId)
        {
            return new StatusInfo("ERROR_FACEBOOK");
        }

        public StatusInfo LinkToFacebook(ulong idAccount, string strFacebookToken, string strFacebookId)
        {
            return new StatusInfo("ERROR_FACEBOOK");
        }

        public bool IsLinkedToFacebook(ulong idAccount)
        {
            SqlAccount account = SqlQuery.SelectUnique<SqlAccount, SqlTableAccount>(new SqlFilterAccount { Id = idAccount }, DBConfig.DBConfig.ConnectionParametersCommon);
            return account != null && !string.IsNullOrEmpty(account.FacebookId);
        }

        /// <summary>
        /// True when the answer matches the last captcha handed out; that captcha is then spent.
        /// </summary>
        private bool IsCaptchaAnswered(string answer)
        {
            Captcha captcha = _captcha;
            _captcha = null;
            return captcha != null && answer != null && captcha.IsValidCaptcha(answer);
        }

        private static SqlAccount FindAccount(string login, string email)
        {
            SqlDictionaryAccount accounts = SqlQuery.Select<SqlTableAccount, SqlDictionaryAccount>(new SqlFilterAccount(), DBConfig.DBConfig.ConnectionParametersCommon);
            return accounts.Data.Values.FirstOrDefault(a => (login != null && a.Login == login) || (email != null && a.Email == email));
        }

        /// <summary>
        /// The clear text of a field the client encrypted (AccountCreation); null stays null.
        /// </summary>
        private static string Decrypt(string encrypted)
        {
            return encrypted == null ? null : CryptographyTool.Instance.DecryptAESFromBase64(encrypted);
        }

        /// <summary>
        /// The hex SHA1 that SqlTableAccount stores in place of a password.
        /// </summary>
        private static string Hash(string password)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                return string.Concat(sha1.ComputeHash(Encoding.UTF8.GetBytes(password)).Select(b => b.ToString("x2")));
            }
        }

        private static StatusInfo SendMail(string to, string subject, string body, StatusInfo status)
        {
            try
            {
                using (SmtpClient client = new SmtpClient())
                using (MailMessage mail = new MailMessage { Subject = subject, Body = body })
                {
                    mail.To.Add(to);
                    client.Send(mail);
                }
                return status;
            }
            catch (Exception)
            {
                return new StatusInfo("ERROR_MAIL");
            }
        }
    }
}
