using System;
using System.Reflection;
using Server.Sql.Object;
using Server.Tool;

namespace Client.Utils
{
    /// <summary>
    /// The checks the views make on a DataBaseLite answer, as PlayerCommon makes them: a
    /// completion is theirs when its UserState is the one they passed; an error shows ERROR_COM,
    /// and a result whose status failed shows its message.
    /// </summary>
    public static class DBError
    {
        /// <summary>
        /// True when the completion answers this caller and carries no error.
        /// </summary>
        public static bool CheckDBResult(EventArgs completed, object userState)
        {
            Type type = completed.GetType();
            PropertyInfo stateProperty = type.GetProperty("UserState");
            if (stateProperty != null && !Equals(stateProperty.GetValue(completed, null), userState))
                return false;
            PropertyInfo errorProperty = type.GetProperty("Error");
            if (errorProperty != null && errorProperty.GetValue(completed, null) != null)
            {
                LoadingManager.Instance.StopWaiting();
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when the dictionary came back with a successful status.
        /// </summary>
        public static bool CheckDBResult(SqlDictionary result)
        {
            if (result == null)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                return false;
            }
            if (!result.StatusInfoValue.Status)
            {
                FootUsPage.CurrentPage.ShowMessageBox(result.StatusInfoValue.Message, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when a call's StatusInfo came back successful.
        /// </summary>
        public static bool CheckDBResult(StatusInfo result)
        {
            if (result == null)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                return false;
            }
            if (!result.Status)
            {
                FootUsPage.CurrentPage.ShowMessageBox(result.Message, true);
                return false;
            }
            return true;
        }
    }
}
