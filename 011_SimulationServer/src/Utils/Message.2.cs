using System.Collections.Generic;

namespace SimulationServer.Utils
{
    public class Message
    {
        /// <summary>
        /// With English, an id that is not in the English table throws KeyNotFoundException. The
        /// other languages return a fixed placeholder string whatever the id is.
        /// </summary>
        public static string getMessage(MessageId messageId)
        {
            string message;
            switch (_CurrentLanguage)
            {
                case Message.Language.ENGLISH:
                    message = _MessageEnglish[messageId];
                    break;
                case Message.Language.FRENCH:
                    message = "Todo";
                    break;
                default:
                    message = "Unknow language";
                    break;
            }
            return message;
        }

        /// <summary>
        /// The language is static and shared by every caller in the process, so changing it affects
        /// all messages.
        /// </summary>
        private static Language _CurrentLanguage = Language.ENGLISH;
        public enum Language
        {
            ENGLISH, FRENCH
        };

        /// <summary>
        /// Every MessageId value needs an entry here, because getMessage uses the indexer and does
        /// not fall back.
        /// </summary>
        private static Dictionary<MessageId, string> _MessageEnglish = new Dictionary<MessageId, string>()
        {
			{MessageId.NO_MESSAGE,""},
            {MessageId.INVALID_LOGIN,"Invalid Login"},
            {MessageId.INVALID_EMAIL,"Invalid Email"},
            {MessageId.UNKNOW_LOGIN,"Unknown Login"},
            {MessageId.ERROR_DATABASE,"Error in database"},
            {MessageId.INVALID_ACCOUNT,"Unknown Account"},
            {MessageId.EXIST_LOGIN,"Login already exists"},
            {MessageId.ACCESS_DENIED,"Access denied"},
            {MessageId.PASSWORD_DIFFERENT,"Passwords are not equal"},
            {MessageId.PASSWORD_SIZE,"Password too short"},
            {MessageId.SUBJECT_EMAIL,"OBMENIX : new password for your account"},
            {MessageId.WRONG_CAPTCHA,"Wrong content"},
            {MessageId.ACCESS_GRANTED,"Access granted"},
            {MessageId.PASSORD_SENT,"New password sent to your email"},
            {MessageId.PASSWORD_CHANGED,"Password  successfully changed"},
            {MessageId.ACCOUNT_DELETED,"Account successfully deleted"},
            {MessageId.LOGIN_TOO_LONG,"Email too long"}


        };

        /// <summary>
        /// Adding a value here also needs a new entry in the English table, or looking it up
        /// throws.
        /// </summary>
        public enum MessageId
        {
            NO_MESSAGE, INVALID_LOGIN, INVALID_EMAIL, UNKNOW_LOGIN, ERROR_DATABASE, INVALID_ACCOUNT, EXIST_LOGIN, ACCESS_DENIED, PASSWORD_DIFFERENT, PASSWORD_SIZE, SUBJECT_EMAIL, WRONG_CAPTCHA, ACCESS_GRANTED, PASSORD_SENT, PASSWORD_CHANGED, ACCOUNT_DELETED, LOGIN_TOO_LONG
        };
    }
}
