/*
 * Removes a player from a team or from the starting lineup by deleting the player's dependent rows
 * through SqlQuery and then resetting fields on the in-memory SqlPlayer. Each operation has an
 * overload taking connection parameters, which opens its own SqlHandler around the call, and one
 * taking an existing SqlHandler so several steps can share one connection. Fire chains dismissal
 * news, budget impact, LeaveTeam, a player update and a transaction record, each step running only
 * while the previous status succeeded. LeaveTeam and LeaveTitular change the player object without
 * saving it; Fire is the path that persists it.
 */
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Tool;

using Tool.Transactions;
using Tool.NewsInsertion;
using Tool.Money;

namespace Tool.Player
{
    public class PlayerOp
    {
        /// <summary>
        /// Opens a connection for the duration of one LeaveTeam call and ends it with
        /// TerminateConnection; the caller must still save sqlPlayer, since this only edits it in
        /// memory.
        /// </summary>
        public static StatusInfo LeaveTeam(SqlPlayer sqlPlayer, SqlConnectionParameters sqlConnectionParameters)
        {
            SqlHandler _sqlHandler;
            StatusInfo statusInfo;

            _sqlHandler = new SqlHandler(sqlConnectionParameters);

            _sqlHandler.OpenConnection();
            statusInfo = LeaveTeam(sqlPlayer, _sqlHandler);
            _sqlHandler.TerminateConnection();

            return statusInfo;
        }

        /// <summary>
        /// Deletes in a fixed order and stops at the first failed delete, returning that status, so
        /// tables later in the chain keep their rows.
        /// </summary>
        public static StatusInfo LeaveTeam(SqlPlayer sqlPlayer, SqlHandler sqlHandler)
        {
            StatusInfo statusInfo;
            SqlFilterPlayerGameKnowledge sqlFilterPlayerGameKnowledge = new SqlFilterPlayerGameKnowledge() { IdPlayer = sqlPlayer.Id };
            SqlFilterInfoPlayerOrder sqlFilterInfoPlayerOrder = new SqlFilterInfoPlayerOrder() { IdPlayer = sqlPlayer.Id };
            SqlFilterInfoGamePlayer sqlFilterInfoGamePlayer = new SqlFilterInfoGamePlayer() { IdPlayer = sqlPlayer.Id };
            SqlFilterTransfert sqlFilterTransfert = new SqlFilterTransfert() { IdPlayer = sqlPlayer.Id };
            SqlFilterContract sqlFilterContract = new SqlFilterContract() { IdPlayer = sqlPlayer.Id };
            SqlFilterTrainingResult sqlFilterTrainingResult = new SqlFilterTrainingResult() { IdPlayer = sqlPlayer.Id };
            SqlFilterTrainingGameResult sqlFilterTrainingGameResult = new SqlFilterTrainingGameResult() { IdPlayer = sqlPlayer.Id };
            SqlFilterTraining sqlFilterTraining = new SqlFilterTraining() { IdPlayer = sqlPlayer.Id };

            statusInfo = SqlQuery.Delete<SqlTablePlayerGameKnowledge>(sqlFilterPlayerGameKnowledge, sqlHandler);
            if (statusInfo.Status)
                statusInfo = SqlQuery.Delete<SqlTableInfoPlayerOrder>(sqlFilterInfoPlayerOrder, sqlHandler);
            if (statusInfo.Status)
                statusInfo = SqlQuery.Delete<SqlTableInfoGamePlayer>(sqlFilterInfoGamePlayer, sqlHandler);
            if (statusInfo.Status)
                statusInfo = SqlQuery.Delete<SqlTablePlayerRotation>(sqlFilterInfoGamePlayer, sqlHandler);
            if (statusInfo.Status)
                statusInfo = SqlQuery.Delete<SqlTableTransfert>(sqlFilterTransfert, sqlHandler);
            if (statusInfo.Status)
                statusInfo = SqlQuery.Delete<SqlTableContract>(sqlFilterContract, sqlHandler);
            if (statusInfo.Status)
                statusInfo = SqlQuery.Delete<SqlTableTrainingResult>(sqlFilterTrainingResult, sqlHandler);
            if (statusInfo.Status)
                statusInfo = SqlQuery.Delete<SqlTableTrainingGameResult>(sqlFilterTrainingGameResult, sqlHandler);
            if (statusInfo.Status)
                statusInfo = SqlQuery.Delete<SqlTableTraining>(sqlFilterTraining, sqlHandler);

            // These resets run whatever the delete status was, so the object is changed even when
            // the method returns a failed status.
            sqlPlayer.RefuseToPlay = false;
            sqlPlayer.Signed = false;
            // Keeps the old team before clearing it; for example IdTeam 7 becomes IdTeamPrevious 7
            // and IdTeam 0.
            sqlPlayer.IdTeamPrevious = sqlPlayer.IdTeam;
            sqlPlayer.IdTeam = 0;
            sqlPlayer.Titular = 0;
            return statusInfo;
        }

        /// <summary>
        /// Same wrapper as the LeaveTeam overload, but it ends with CloseConnection instead of
        /// TerminateConnection.
        /// </summary>
        public static StatusInfo LeaveTitular(SqlPlayer sqlPlayer, SqlConnectionParameters connectionParameters)
        {
            StatusInfo statusInfo;
            SqlHandler _sqlHandler = new SqlHandler(connectionParameters);

            _sqlHandler.OpenConnection();
            statusInfo = LeaveTitular(sqlPlayer, _sqlHandler);
            _sqlHandler.CloseConnection();
            return statusInfo;
        }

        /// <summary>
        /// Drops only order, game and rotation rows, keeping contract, transfer and training data,
        /// and clears Titular whatever the delete outcome.
        /// </summary>
        public static StatusInfo LeaveTitular(SqlPlayer sqlPlayer, SqlHandler sqlHandler)
        {
            StatusInfo statusInfo = SqlQuery.Delete<SqlTableInfoPlayerOrder>(new SqlFilterInfoPlayerOrder() { IdPlayer = sqlPlayer.Id }, sqlHandler);

            if (statusInfo.Status)
                statusInfo = SqlQuery.Delete<SqlTableInfoGamePlayer>(new SqlFilterInfoGamePlayer() { IdPlayer = sqlPlayer.Id }, sqlHandler);
            if (statusInfo.Status)
                statusInfo = SqlQuery.Delete<SqlTablePlayerRotation>(new SqlFilterInfoGamePlayer() { IdPlayer = sqlPlayer.Id }, sqlHandler);

            sqlPlayer.Titular = 0;
            return statusInfo;
        }

        /// <summary>
        /// A null sqlContract skips the budget step, and the chain continues from the status of the
        /// news insert.
        /// </summary>
        public static StatusInfo Fire(SqlTeam sqlTeam, SqlBudget sqlBudget, SqlPlayer sqlPlayer, SqlContract sqlContract, SqlHandler sqlHandler)
        {
            StatusInfo statusInfo;

            statusInfo = News.InsertNewsDismissall(sqlPlayer.Id, sqlHandler);
            if (statusInfo.Status && sqlContract != null)
            {
                statusInfo = Budget.Instance.ImpactFireOnTeam(sqlBudget, sqlContract, sqlHandler);
            }
            if (statusInfo.Status)
            {
                statusInfo = LeaveTeam(sqlPlayer, sqlHandler);
            }
            if (statusInfo.Status)
            {
                // Writes back the fields LeaveTeam reset, including the cleared team and the saved
                // previous team.
                statusInfo = SqlQuery.Update<SqlTablePlayer>(sqlPlayer, sqlHandler);
            }
            if (statusInfo.Status)
            {
                SqlFilterInfoCurrent sqlFilterInfoCurrent = new SqlFilterInfoCurrent()
                {
                    IdWorld = sqlPlayer.IdWorld
                };
                // The current season and day of the player's world stamp the transaction record.
                SqlInfoCurrent  sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterInfoCurrent, sqlHandler);
                SqlTransaction sqlTransaction = new SqlTransaction()
                {
                    IdWorld = (uint)sqlPlayer.IdWorld,
                    IdTeam = (uint)sqlTeam.Id,
                    IdPlayer = sqlPlayer.Id,
                    TypeTransaction = (ushort)TypeTransaction.CUT,
                    Season = (ushort)sqlInfoCurrent.Season,
                    Day = (ushort)sqlInfoCurrent.Day
                };
                // The returned status reflects the steps up to the player update; this insert does
                // not change it.
                Transaction.InsertTransaction(sqlTransaction, sqlHandler);
            }
           return statusInfo;

        }
    }
}
