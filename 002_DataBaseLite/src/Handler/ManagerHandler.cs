/*
 * Writes manager records into a world's database and reads them back with their league purchases.
 * Each write method opens its own handler and starts a transaction. It then chains steps that run
 * only while the previous StatusInfo reports success, commits on success or rolls back otherwise,
 * and closes the connection. Both insert paths share a private helper that saves the manager and
 * links its id into the team's role column, so the team must exist or be inserted earlier in the
 * same transaction. GetCharacters runs selects without a transaction.
 */
using System;
using System.Linq;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Join;
using Server.Tool;
using DataBaseLite.DBConfig;

namespace DataBaseLite.Handler
{
    public class ManagerHandler
    {
        /// <summary>
        /// Runs four steps in one transaction on the database chosen by idWorld: optionally insert
        /// the image, update the team, insert the manager, then delete the team's training rows.
        /// </summary>
        public StatusInfo InsertManagerUpdateTeam(SqlManager sqlManager, FullTeam fullTeam, SqlImage sqlImage, ulong idWorld)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();
            StatusInfo result = new StatusInfo();
            if (sqlImage != null)
            {
                result = SqlQuery.Insert<SqlTableImage>(sqlImage, sqlHandler);
                // The manager takes the Id the image insert left on sqlImage.
                sqlManager.IdImage = sqlImage.Id;
            }
            else
            {
                // Without an image, the manager is given image id 1 and no image row is written.
                sqlManager.IdImage = 1;
            }
            // An IdImage of 0 after the image insert turns the result into ERROR_IMAGE_AVATAR,
            // even if the insert's own status was success.
            if (sqlManager.IdImage == 0)
            {
                result = new StatusInfo("ERROR_IMAGE_AVATAR");
            }
            if (result.Status)
            {
                FullTeamHandler fullTeamHandler = new FullTeamHandler();
                result = fullTeamHandler.Update(sqlHandler, fullTeam);
            }
            if (result.Status)
            {
                result = LocalInsertManagerUpdateTeam(sqlHandler, sqlManager, fullTeam);
            }
            if (result.Status == true)
            {
                // This step runs only after the manager is saved. Its return value is not assigned
                // to result, so the commit decision rests on the earlier steps.
                SqlFilterTraining sqlFilter = new SqlFilterTraining()
                {
                    IdTeam = (uint)fullTeam.sqlTeam.Id
                };
                SqlQuery.Delete<SqlTableTraining>(sqlFilter, sqlHandler);
            }
            // A single commit or rollback covers the image, team, manager and training changes
            // together.
            if (result.Status)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                sqlHandler.RollbackTransaction();
            }
            sqlHandler.TerminateConnection();
            return result;
        }


        /// <summary>
        /// Fills IdTeam and both dates, then inserts the manager, whose Id becomes the success
        /// result's Id and the value written to the team. A failed insert returns
        /// ERROR_MANAGER_SAVE before the team is touched.
        /// </summary>
        private StatusInfo LocalInsertManagerUpdateTeam(SqlHandler sqlHandler, SqlManager sqlManager, FullTeam fullTeam)
        {
            sqlManager.IdTeam = (uint)fullTeam.sqlTeam.Id;
            sqlManager.DateCreation = DateTime.Now;
            sqlManager.DateConnection = DateTime.Now;
            SqlTableManager sqlTableManager = new SqlTableManager(sqlHandler);
            if (sqlTableManager.Insert(sqlManager) == false)
            {
                return new StatusInfo("ERROR_MANAGER_SAVE");
            }
            StatusInfo result = new StatusInfo();
            result.Id = sqlManager.Id;
            // This new SqlTeam carries only the team id plus the one role column set below. No
            // other data from fullTeam is copied into it.
            SqlTeam sqlTeam = new SqlTeam(fullTeam.sqlTeam.Id);
            // For a Manager value outside these five cases, no column is set, but the team update
            // below still runs.
            switch (sqlManager.Manager)
            {
                case TypeManager.OWNER:
                    sqlTeam.IdOwner = sqlManager.Id;
                    break;
                case TypeManager.GENERAL_MANAGER:
                    sqlTeam.IdGeneralManager = sqlManager.Id;
                    break;
                case TypeManager.HEAD_COACH:
                    sqlTeam.IdHeadCoach = sqlManager.Id;
                    break;
                case TypeManager.ASSIST_DEF:
                    sqlTeam.IdAssistDef = sqlManager.Id;
                    break;
                case TypeManager.ASSIST_ATT:
                    sqlTeam.IdAssistAtt = sqlManager.Id;
                    break;
            }
            SqlTableTeam sqlTableTeam = new SqlTableTeam(sqlHandler);
            // A failed team update returns ERROR_TEAM_UPDATE. The caller then rolls back, which
            // also undoes the manager insert made earlier in this transaction.
            if (sqlTableTeam.Update(sqlTeam) == false)
            {
                return new StatusInfo("ERROR_TEAM_UPDATE");
            }
            return result;
        }


        /// <summary>
        /// Follows the same commit-or-rollback pattern, but inserts the full team first, calls
        /// NewSqlHandler with no world id, and has no image or training step.
        /// </summary>
        public StatusInfo InsertManagerInsertTeam(SqlManager sqlManager, FullTeam fullTeam)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();
            FullTeamHandler fullTeamHandler = new FullTeamHandler();
            // The helper then reads fullTeam.sqlTeam.Id to link the manager to this team.
            StatusInfo result = fullTeamHandler.Insert(sqlHandler, fullTeam);
            if (result.Status)
            {
                result = LocalInsertManagerUpdateTeam(sqlHandler, sqlManager, fullTeam);
            }
            if (result.Status)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                sqlHandler.RollbackTransaction();
            }
            sqlHandler.TerminateConnection();
            return result;

        }


        /// <summary>
        /// An image whose Id is 1 gets a new image row, and manager id is pointed at it. Any other
        /// image Id is updated in place, and the manager row is left unchanged.
        /// </summary>
        public StatusInfo UpdateManagerImage(ulong id, SqlImage sqlImage, ulong idWorld)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();
            SqlTableImage sqlTableImage = new SqlTableImage(sqlHandler);
            StatusInfo result = new StatusInfo();
            if (sqlImage.Id == 1)
            {
                if (sqlTableImage.Insert(sqlImage) == false)
                {
                    result = new StatusInfo("ERROR_IMAGE_AVATAR");
                }
                // The manager is built from id alone, so the update below carries only the new
                // IdImage.
                SqlManager sqlManager = new SqlManager(id);
                sqlManager.IdImage = sqlImage.Id;
                SqlTableManager sqlTableManager = new SqlTableManager(sqlHandler);
                // The manager update is skipped when the image insert already failed.
                if (result.Status)
                {
                    if (sqlTableManager.Update(sqlManager) == false)
                    {
                        result = new StatusInfo("ERROR_IMAGE_AVATAR");
                    }
                }
            }
            else
            {
                if (sqlTableImage.Update(sqlImage) == false)
                {
                    result = new StatusInfo("ERROR_IMAGE_AVATAR");
                }
            }
            if (result.Status == true)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                sqlHandler.RollbackTransaction();
            }
            sqlHandler.TerminateConnection();
            return result;
        }



        /// <summary>
        /// Selects every manager of the account from the world database resolved from
        /// sqlWorldAddress. A failed select returns the dictionary as it came back, carrying its
        /// failing status.
        /// </summary>
        public SqlDictionaryFullManager GetCharacters(ulong idAccount, SqlWorldAddress sqlWorldAddress)
        {
            SqlFilterFullManager sqlFilterFullManager;
            SqlDictionaryFullManager sqlDictionaryFullManager;
            sqlFilterFullManager = new SqlFilterFullManager()
            {
                IdAccount = (uint)idAccount
            };
            sqlDictionaryFullManager = SqlQuery.Select<SqlTableFullManager, SqlDictionaryFullManager>(sqlFilterFullManager, DBConfig.DBConfig.GetWorldParameter(sqlWorldAddress));
            if (sqlDictionaryFullManager.StatusInfoValue.Status == true)
            {
                foreach (SqlFullManager sqlFullManager in sqlDictionaryFullManager.Data.Values)
                {
                    // PRO and RETURN_PRO managers each get one purchase of the matching type.
                    // Managers in any other league keep PurchaseLeaguePro as it was loaded.
                    switch (sqlFullManager.TypeLeague)
                    {
                        case TypeLeague.PRO:
                            sqlFullManager.PurchaseLeaguePro = SqlQuery.SelectUnique<SqlPurchase, SqlTablePurchase>(new SqlFilterPurchase()
                            {
                                IdCharacter = sqlFullManager.Id,
                                TypePurchase = TypePurchase.eAboLiguePro
                            }, DBConfig.DBConfig.GetWorldParameter(sqlWorldAddress));
                            break;
                        case TypeLeague.RETURN_PRO:
                            sqlFullManager.PurchaseLeaguePro = SqlQuery.SelectUnique<SqlPurchase, SqlTablePurchase>(new SqlFilterPurchase()
                            {
                                IdCharacter = sqlFullManager.Id,
                                TypePurchase = TypePurchase.RETURN_LEAGUEPRO
                            }, DBConfig.DBConfig.GetWorldParameter(sqlWorldAddress));
                            break;
                    }
                }
            }
            return sqlDictionaryFullManager;
        }



    }
}
