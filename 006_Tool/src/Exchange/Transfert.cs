/*
 * Carries out an accepted transfer: the player leaves the team that holds him for the team named
 * on the transfer, up to two players and two draft turns pass the other way, history and news rows
 * are written, the transfer row is deleted and jersey numbers are recomputed for both teams.
 * ValidateTransfert wraps these steps in its own connection and transaction.
 * ValidateTransfertNoConnection runs them on the caller's connection and leaves commit or rollback
 * to the caller. The private helpers SetPlayerNewTeam and SetTurnNewTeam report failure by
 * returning false, which the callers turn into status codes.
 */
namespace Tool.Exchange
{
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using Server.Tool;
    using System.Collections.Generic;
    using System.Linq;

    public class Transfert
    {
        /// <summary>
        /// Shared object handed out by Instance; it stays null until the property is first read.
        /// </summary>
        private static Tool.Exchange.Transfert _instance;

        public Transfert()
        {
        }

        /// <summary>
        /// Creates the shared object on the first read and returns that same object on every later
        /// read.
        /// </summary>
        public static Tool.Exchange.Transfert Instance
        {
            get
            {
                if (Tool.Exchange.Transfert._instance == null)
                {
                    Tool.Exchange.Transfert._instance = new Tool.Exchange.Transfert();
                }
                return Tool.Exchange.Transfert._instance;
            }
        }

        /// <summary>
        /// Moves draft turn number turn so that idTeamExchange gets it from idTeamSource, and
        /// returns false on any failed or unexpected query. With no exchange row for this source
        /// and turn, a new row source, turn, exchange is inserted. Otherwise the row whose exchange
        /// team is idTeamSource is repointed to idTeamExchange, or deleted when that would name one
        /// team on both sides. Example: source 5, turn 2, exchange 9 with no (5, 2) row inserts (5,
        /// 2, 9); with a (5, 2, x) row and a row (9, 2, 5), the latter would become (9, 2, 9) and
        /// is deleted.
        /// </summary>
        private bool SetTurnNewTeam(SqlHandler sqlHandler, uint turn, uint idTeamSource, uint idTeamExchange)
        {
            SqlTableTurnExchange sqlTableTurnExchange = new SqlTableTurnExchange(sqlHandler);
            SqlDictionaryTurnExchange sqlDictionaryTurnExchange = sqlTableTurnExchange.Select(new SqlFilterTurnExchange
            {
                IdTeamSource = new ulong?(idTeamSource),
                Turn = new ulong?(turn)
            }) as SqlDictionaryTurnExchange;
            // A failed select stops here, before anything is written.
            if (!sqlDictionaryTurnExchange.StatusInfoValue.Status)
            {
                return false;
            }
            if (sqlDictionaryTurnExchange.Data.Values.Count > 0)
            {
                // Two or more rows for the same source and turn make the call fail without writing
                // anything.
                if (sqlDictionaryTurnExchange.Data.Values.Count > 1)
                {
                    return false;
                }
                // A row already has idTeamSource as its source, so the change goes to the row that
                // has idTeamSource as its exchange team for this turn; finding none is a failure.
                sqlDictionaryTurnExchange = sqlTableTurnExchange.Select(new SqlFilterTurnExchange
                {
                    IdTeamExchange = new ulong?(idTeamSource),
                    Turn = new ulong?(turn)
                }) as SqlDictionaryTurnExchange;
                if (!sqlDictionaryTurnExchange.StatusInfoValue.Status)
                {
                    return false;
                }
                if (sqlDictionaryTurnExchange.Data.Values.Count == 0)
                {
                    return false;
                }
                // When several rows match, only the first in the dictionary's value order is
                // changed.
                SqlTurnExchange firstOrDefault = sqlDictionaryTurnExchange.Data.Values.FirstOrDefault<SqlTurnExchange>();
                firstOrDefault.IdTeamExchange = new uint?(idTeamExchange);
                uint? idTeamSource2 = (uint?)firstOrDefault.IdTeamSource;
                uint? idTeamExchange2 = (uint?)firstOrDefault.IdTeamExchange;
                // This is the nullable inequality written out: the row is updated when source and
                // new exchange differ in value or in having a value. When they are equal,
                // including both null, the row would point a team at itself, so it is deleted
                // instead.
                if ((idTeamSource2.GetValueOrDefault() != idTeamExchange2.GetValueOrDefault()) || (idTeamSource2.HasValue != idTeamExchange2.HasValue))
                {
                    if (!sqlTableTurnExchange.Update(firstOrDefault))
                    {
                        return false;
                    }
                }
                else if (!sqlTableTurnExchange.Delete(firstOrDefault))
                {
                    return false;
                }
            }
            else
            {
                // No row for this source and turn yet, so the move is recorded as a new row. Turn
                // is narrowed to a byte, so in an unchecked context a turn above 255 keeps only
                // its low 8 bits (300 is stored as 44).
                SqlTurnExchange sqlTurnExchange = new SqlTurnExchange
                {
                    IdTeamSource = new uint?(idTeamSource),
                    Turn = (byte?)turn,
                    IdTeamExchange = new uint?(idTeamExchange)
                };
                if (!sqlTableTurnExchange.Insert(sqlTurnExchange))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Moves player idPlayer from idOldTeam to idNewTeam. First the player row is updated with
        /// the new team and its Number cleared. Then the single contract with IsOffer false is
        /// moved to the same team. Returns false on any count mismatch or failed update. The player
        /// update is not undone here when the contract step fails, so the caller's transaction
        /// handling decides what is kept.
        /// </summary>
        private bool SetPlayerNewTeam(SqlHandler sqlHandler, ulong idPlayer, uint idNewTeam, uint idOldTeam)
        {
            SqlTablePlayer sqlTablePlayer = new SqlTablePlayer(sqlHandler);
            SqlFilterPlayer filter = new SqlFilterPlayer();
            filter.Id = new ulong?(idPlayer);
            filter.IdTeam = new ulong?(idOldTeam);
            SqlDictionaryPlayer sqlDictionaryPlayer = sqlTablePlayer.Select(filter) as SqlDictionaryPlayer;
            // Zero rows (unknown id, or a player not on idOldTeam) or several rows stop the move
            // before any write.
            if (sqlDictionaryPlayer.Data.Values.Count != 1)
            {
                return false;
            }
            SqlPlayer firstOrDefault = sqlDictionaryPlayer.Data.Values.FirstOrDefault<SqlPlayer>();
            firstOrDefault.IdTeam = new uint?(idNewTeam);
            // Number is reset to 0. ValidateTransfert recomputes numbers for both teams through
            // JerseyManager once every move has succeeded.
            firstOrDefault.Number = 0;
            if (!sqlTablePlayer.Update(firstOrDefault))
            {
                return false;
            }
            SqlTableContract contractList = new SqlTableContract(sqlHandler);
            // Only the contract with IsOffer false is moved; rows with IsOffer true are not
            // selected and stay untouched.
            SqlDictionaryContract sqlDictionaryContract = contractList.Select(new SqlFilterContract
            {
                IdPlayer = new ulong?(idPlayer),
                IsOffer = new bool?(false)
            }) as SqlDictionaryContract;
            // Exactly one such contract is required. Otherwise false is returned after the player
            // row has already been changed.
            if (sqlDictionaryContract.Data.Values.Count != 1)
            {
                return false;
            }
            SqlContract nextContract = sqlDictionaryContract.Data.Values.FirstOrDefault<SqlContract>();
            nextContract.IdTeam = new uint?(idNewTeam);
            return contractList.Update(nextContract);
        }

        /// <summary>
        /// Runs a whole transfer inside its own connection and transaction. On success it returns
        /// the status of the player select; otherwise it returns the first failure. Each later step
        /// is guarded by info.Status, so once one step fails all remaining steps are skipped. The
        /// transaction is rolled back in that case, and committed only after the transfer row is
        /// deleted and jersey numbers are recomputed. Every return path terminates the connection.
        /// </summary>
        public StatusInfo ValidateTransfert(SqlHandler sqlHandler, SqlTransfert sqlTransfert)
        {
            StatusInfo info;
            sqlHandler.OpenConnection();
            // The transaction is started before the first write, so the early exits below only
            // need to roll back and close.
            sqlHandler.StartTransaction();
            SqlTablePlayer sqlTablePlayer = new SqlTablePlayer(sqlHandler);
            SqlDictionaryPlayer sqlDictionaryPlayer = sqlTablePlayer.Select(new SqlFilter
            {
                Id = sqlTransfert.IdPlayer
            }) as SqlDictionaryPlayer;
            // info begins as the select's status; later failures replace it with a specific error
            // code.
            info = sqlDictionaryPlayer.StatusInfoValue;
            // The transferred player must exist exactly once; otherwise nothing has been written
            // yet.
            if (sqlDictionaryPlayer.Data.Values.Count != 1)
            {
                sqlHandler.RollbackTransaction();
                sqlHandler.TerminateConnection();
                return new StatusInfo("TRANSFER_ERROR_PLAYER_GIVE");
            }
            SqlPlayer firstOrDefault = sqlDictionaryPlayer.Data.Values.FirstOrDefault<SqlPlayer>();
            // The player's current team is the giving side. IdTeam on the transfer record is the
            // receiving side, used for every move below.
            uint idTeamOwner = (uint)firstOrDefault.IdTeam.Value;
            // Roster limits are checked before any write; a refusal rolls back and returns
            // TRANSFER_ERROR_ROSTER.
            if (!Tool.Roster.RosterCheck.Instance.IsTransferAllowed(idTeamOwner, sqlTransfert, null, sqlHandler))
            {
                sqlHandler.RollbackTransaction();
                sqlHandler.TerminateConnection();
                return new StatusInfo("TRANSFER_ERROR_ROSTER");
            }
            Tool.NewsInsertion.News.InsertNewsTransferConfirmed(sqlTransfert, sqlHandler);
            // Current world info supplies the world, season and day stamped on every history row
            // below.
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent
            {
                IdWorld = firstOrDefault.IdWorld
            }, sqlHandler);
            // Each moved player gets two history rows: type 7 on the team he leaves and type 6 on
            // the team he joins. The draft players below reverse the two teams.
            SqlTransaction transaction = new SqlTransaction
            {
                IdWorld = new uint?((uint)sqlInfoCurrent.IdWorld.Value),
                IdTeam = new uint?(idTeamOwner),
                IdPlayer = new ulong?(firstOrDefault.Id),
                TypeTransaction = 7,
                Season = new ushort?((ushort)sqlInfoCurrent.Season.Value),
                Day = new ushort?((ushort)sqlInfoCurrent.Day.Value)
            };
            Tool.Transactions.Transaction.InsertTransaction(transaction, sqlHandler);
            transaction = new SqlTransaction
            {
                IdWorld = new uint?((uint)sqlInfoCurrent.IdWorld.Value),
                IdTeam = new uint?(sqlTransfert.IdTeam.Value),
                IdPlayer = new ulong?(firstOrDefault.Id),
                TypeTransaction = 6,
                Season = new ushort?((ushort)sqlInfoCurrent.Season.Value),
                Day = new ushort?((ushort)sqlInfoCurrent.Day.Value)
            };
            Tool.Transactions.Transaction.InsertTransaction(transaction, sqlHandler);
            // Moves the main player to the receiving team. A false result sets
            // TRANSFER_ERROR_PLAYER_GIVE_CONTRACT and skips every later step.
            if (info.Status && !this.SetPlayerNewTeam(sqlHandler, firstOrDefault.Id, sqlTransfert.IdTeam.Value, idTeamOwner))
            {
                info = new StatusInfo("TRANSFER_ERROR_PLAYER_GIVE_CONTRACT");
            }
            // The first counterpart player, when set, goes the other way, from the receiving team
            // to the owner, with its own pair of history rows.
            if (info.Status && sqlTransfert.DraftPlayerMainIdPlayer != 0)
            {
                transaction = new SqlTransaction
                {
                    IdWorld = new uint?((uint)sqlInfoCurrent.IdWorld.Value),
                    IdTeam = new uint?(sqlTransfert.IdTeam.Value),
                    IdPlayer = sqlTransfert.DraftPlayerMainIdPlayer.Value,
                    TypeTransaction = 7,
                    Season = new ushort?((ushort)sqlInfoCurrent.Season.Value),
                    Day = new ushort?((ushort)sqlInfoCurrent.Day.Value)
                };
                Tool.Transactions.Transaction.InsertTransaction(transaction, sqlHandler);
                transaction = new SqlTransaction
                {
                    IdWorld = new uint?((uint)sqlInfoCurrent.IdWorld.Value),
                    IdTeam = new uint?(idTeamOwner),
                    IdPlayer = sqlTransfert.DraftPlayerMainIdPlayer.Value,
                    TypeTransaction = 6,
                    Season = new ushort?((ushort)sqlInfoCurrent.Season.Value),
                    Day = new ushort?((ushort)sqlInfoCurrent.Day.Value)
                };
                Tool.Transactions.Transaction.InsertTransaction(transaction, sqlHandler);
                if (!this.SetPlayerNewTeam(sqlHandler, sqlTransfert.DraftPlayerMainIdPlayer.Value, idTeamOwner, sqlTransfert.IdTeam.Value))
                {
                    info = new StatusInfo("TRANSFER_ERROR_PLAYER_RECEIVE_1_CONTRACT");
                }
            }
            // The second counterpart player is handled like the first, and only when every earlier
            // step has succeeded.
            if (info.Status && sqlTransfert.DraftPlayerOptionValueIdPlayer != 0)
            {
                transaction = new SqlTransaction
                {
                    IdWorld = new uint?((uint)sqlInfoCurrent.IdWorld.Value),
                    IdTeam = new uint?(sqlTransfert.IdTeam.Value),
                    IdPlayer = sqlTransfert.DraftPlayerOptionValueIdPlayer.Value,
                    TypeTransaction = 7,
                    Season = new ushort?((ushort)sqlInfoCurrent.Season.Value),
                    Day = new ushort?((ushort)sqlInfoCurrent.Day.Value)
                };
                Tool.Transactions.Transaction.InsertTransaction(transaction, sqlHandler);
                transaction = new SqlTransaction
                {
                    IdWorld = new uint?((uint)sqlInfoCurrent.IdWorld.Value),
                    IdTeam = new uint?(idTeamOwner),
                    IdPlayer = sqlTransfert.DraftPlayerOptionValueIdPlayer.Value,
                    TypeTransaction = 6,
                    Season = new ushort?((ushort)sqlInfoCurrent.Season.Value),
                    Day = new ushort?((ushort)sqlInfoCurrent.Day.Value)
                };
                Tool.Transactions.Transaction.InsertTransaction(transaction, sqlHandler);
                if (!this.SetPlayerNewTeam(sqlHandler, sqlTransfert.DraftPlayerOptionValueIdPlayer.Value, idTeamOwner, sqlTransfert.IdTeam.Value))
                {
                    info = new StatusInfo("TRANSFER_ERROR_PLAYER_RECEIVE_2_CONTRACT");
                }
            }
            // Draft turns pass from the receiving team to the owner through SetTurnNewTeam; a turn
            // of 0 skips the step.
            if (info.Status && sqlTransfert.DraftTurnMain != 0 && !this.SetTurnNewTeam(sqlHandler, sqlTransfert.DraftTurnMain.Value, sqlTransfert.IdTeam.Value, idTeamOwner))
            {
                info = new StatusInfo("TRANSFERT_ERROR_TURN_1");
            }
            if (info.Status && sqlTransfert.DraftTurnOptionValue != 0 && !this.SetTurnNewTeam(sqlHandler, sqlTransfert.DraftTurnOptionValue.Value, sqlTransfert.IdTeam.Value, idTeamOwner))
            {
                info = new StatusInfo("TRANSFERT_ERROR_TURN_2");
            }
            // The pending transfer is removed only after all moves succeed. Its rows are matched
            // by player id alone.
            if (info.Status)
            {
                SqlTableTransfert sqlTableTransfert = new SqlTableTransfert(sqlHandler);
                if (!sqlTableTransfert.Delete(new SqlFilterTransfert
                {
                    IdPlayer = sqlTransfert.IdPlayer
                }))
                {
                    info = new StatusInfo("TRANSFERT_ERROR_DELETE");
                }
            }
            // Jersey numbers are recomputed for both teams, each with a fresh random source, and
            // only then is the transaction committed.
            if (info.Status)
            {
                Tool.Player.JerseyManager manager = new Tool.Player.JerseyManager();
                manager.ComputeJerseyNumber<SqlPlayer>(null, sqlTransfert.IdTeam.Value, Rand.GetNewRandom(), sqlHandler);
                manager.ComputeJerseyNumber<SqlPlayer>(null, idTeamOwner, Rand.GetNewRandom(), sqlHandler);
                sqlHandler.CommitTransaction();
            }
            else
            {
                // Any failure recorded in info discards the whole transfer.
                sqlHandler.RollbackTransaction();
            }
            sqlHandler.TerminateConnection();
            return info;
        }

        /// <summary>
        /// Performs the same steps, with the same status codes, as ValidateTransfert, but on a
        /// connection the caller has already opened. It never opens, commits, rolls back or
        /// terminates, so the caller decides whether the writes are kept.
        /// </summary>
        public StatusInfo ValidateTransfertNoConnection(SqlHandler sqlHandler, SqlTransfert sqlTransfert)
        {
            StatusInfo info;
            SqlTablePlayer sqlTablePlayer = new SqlTablePlayer(sqlHandler);
            SqlDictionaryPlayer sqlDictionaryPlayer = sqlTablePlayer.Select(new SqlFilter
            {
                Id = sqlTransfert.IdPlayer
            }) as SqlDictionaryPlayer;
            info = sqlDictionaryPlayer.StatusInfoValue;
            if (sqlDictionaryPlayer.Data.Values.Count != 1)
            {
                info = new StatusInfo("TRANSFER_ERROR_PLAYER_GIVE");
            }
            SqlPlayer firstOrDefault = sqlDictionaryPlayer.Data.Values.FirstOrDefault<SqlPlayer>();
            uint idTeamOwner = (uint)firstOrDefault.IdTeam.Value;
            // A roster refusal returns before any write. Failures further down leave the news,
            // history and earlier moves for the caller to keep or roll back.
            if (!Tool.Roster.RosterCheck.Instance.IsTransferAllowed(idTeamOwner, sqlTransfert, null, sqlHandler))
            {
                return new StatusInfo("TRANSFER_ERROR_ROSTER");
            }
            Tool.NewsInsertion.News.InsertNewsTransferConfirmed(sqlTransfert, sqlHandler);
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent
            {
                IdWorld = firstOrDefault.IdWorld
            }, sqlHandler);
            SqlTransaction transaction = new SqlTransaction
            {
                IdWorld = new uint?((uint)sqlInfoCurrent.IdWorld.Value),
                IdTeam = new uint?(idTeamOwner),
                IdPlayer = new ulong?(firstOrDefault.Id),
                TypeTransaction = 7,
                Season = new ushort?((ushort)sqlInfoCurrent.Season.Value),
                Day = new ushort?((ushort)sqlInfoCurrent.Day.Value)
            };
            Tool.Transactions.Transaction.InsertTransaction(transaction, sqlHandler);
            transaction = new SqlTransaction
            {
                IdWorld = new uint?((uint)sqlInfoCurrent.IdWorld.Value),
                IdTeam = new uint?(sqlTransfert.IdTeam.Value),
                IdPlayer = new ulong?(firstOrDefault.Id),
                TypeTransaction = 6,
                Season = new ushort?((ushort)sqlInfoCurrent.Season.Value),
                Day = new ushort?((ushort)sqlInfoCurrent.Day.Value)
            };
            Tool.Transactions.Transaction.InsertTransaction(transaction, sqlHandler);
            // From here the steps match ValidateTransfert: each is guarded by info.Status, so the
            // first failure code is the one returned.
            if (info.Status && !this.SetPlayerNewTeam(sqlHandler, firstOrDefault.Id, sqlTransfert.IdTeam.Value, idTeamOwner))
            {
                info = new StatusInfo("TRANSFER_ERROR_PLAYER_GIVE_CONTRACT");
            }
            if (info.Status && sqlTransfert.DraftPlayerMainIdPlayer != 0)
            {
                transaction = new SqlTransaction
                {
                    IdWorld = new uint?((uint)sqlInfoCurrent.IdWorld.Value),
                    IdTeam = new uint?(sqlTransfert.IdTeam.Value),
                    IdPlayer = sqlTransfert.DraftPlayerMainIdPlayer.Value,
                    TypeTransaction = 7,
                    Season = new ushort?((ushort)sqlInfoCurrent.Season.Value),
                    Day = new ushort?((ushort)sqlInfoCurrent.Day.Value)
                };
                Tool.Transactions.Transaction.InsertTransaction(transaction, sqlHandler);
                transaction = new SqlTransaction
                {
                    IdWorld = new uint?((uint)sqlInfoCurrent.IdWorld.Value),
                    IdTeam = new uint?(idTeamOwner),
                    IdPlayer = sqlTransfert.DraftPlayerMainIdPlayer.Value,
                    TypeTransaction = 6,
                    Season = new ushort?((ushort)sqlInfoCurrent.Season.Value),
                    Day = new ushort?((ushort)sqlInfoCurrent.Day.Value)
                };
                Tool.Transactions.Transaction.InsertTransaction(transaction, sqlHandler);
                if (!this.SetPlayerNewTeam(sqlHandler, sqlTransfert.DraftPlayerMainIdPlayer.Value, idTeamOwner, sqlTransfert.IdTeam.Value))
                {
                    info = new StatusInfo("TRANSFER_ERROR_PLAYER_RECEIVE_1_CONTRACT");
                }
            }
            if (info.Status && sqlTransfert.DraftPlayerOptionValueIdPlayer != 0)
            {
                transaction = new SqlTransaction
                {
                    IdWorld = new uint?((uint)sqlInfoCurrent.IdWorld.Value),
                    IdTeam = new uint?(sqlTransfert.IdTeam.Value),
                    IdPlayer = sqlTransfert.DraftPlayerOptionValueIdPlayer.Value,
                    TypeTransaction = 7,
                    Season = new ushort?((ushort)sqlInfoCurrent.Season.Value),
                    Day = new ushort?((ushort)sqlInfoCurrent.Day.Value)
                };
                Tool.Transactions.Transaction.InsertTransaction(transaction, sqlHandler);
                transaction = new SqlTransaction
                {
                    IdWorld = new uint?((uint)sqlInfoCurrent.IdWorld.Value),
                    IdTeam = new uint?(idTeamOwner),
                    IdPlayer = sqlTransfert.DraftPlayerOptionValueIdPlayer.Value,
                    TypeTransaction = 6,
                    Season = new ushort?((ushort)sqlInfoCurrent.Season.Value),
                    Day = new ushort?((ushort)sqlInfoCurrent.Day.Value)
                };
                Tool.Transactions.Transaction.InsertTransaction(transaction, sqlHandler);
                if (!this.SetPlayerNewTeam(sqlHandler, sqlTransfert.DraftPlayerOptionValueIdPlayer.Value, idTeamOwner, sqlTransfert.IdTeam.Value))
                {
                    info = new StatusInfo("TRANSFER_ERROR_PLAYER_RECEIVE_2_CONTRACT");
                }
            }
            if (info.Status && sqlTransfert.DraftTurnMain != 0 && !this.SetTurnNewTeam(sqlHandler, sqlTransfert.DraftTurnMain.Value, sqlTransfert.IdTeam.Value, idTeamOwner))
            {
                info = new StatusInfo("TRANSFERT_ERROR_TURN_1");
            }
            if (info.Status && sqlTransfert.DraftTurnOptionValue != 0 && !this.SetTurnNewTeam(sqlHandler, sqlTransfert.DraftTurnOptionValue.Value, sqlTransfert.IdTeam.Value, idTeamOwner))
            {
                info = new StatusInfo("TRANSFERT_ERROR_TURN_2");
            }
            // The transfer row is deleted only when every move and turn change succeeded.
            if (info.Status)
            {
                SqlTableTransfert sqlTableTransfert = new SqlTableTransfert(sqlHandler);
                if (!sqlTableTransfert.Delete(new SqlFilterTransfert
                {
                    IdPlayer = sqlTransfert.IdPlayer
                }))
                {
                    info = new StatusInfo("TRANSFERT_ERROR_DELETE");
                }
            }
            // Jersey numbers are recomputed only on success; committing is left to the caller.
            if (info.Status)
            {
                Tool.Player.JerseyManager manager = new Tool.Player.JerseyManager();
                manager.ComputeJerseyNumber<SqlPlayer>(null, sqlTransfert.IdTeam.Value, Rand.GetNewRandom(), sqlHandler);
                manager.ComputeJerseyNumber<SqlPlayer>(null, idTeamOwner, Rand.GetNewRandom(), sqlHandler);
            }
            return info;
        }
    }
}
