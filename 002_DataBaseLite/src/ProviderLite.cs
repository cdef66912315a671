/*
 * Adds the player-centred operations of ProviderLite: joined player queries, contract saving,
 * firing, short lists, affinity transfers from a manager to a player, budget and champion lookups,
 * and per-position player counts. Queries are assembled by attaching join objects to a
 * SqlTablePlayerJoin before SqlQuery.Select runs them. Writes either go through SqlQuery with
 * ConnectionParameters or share one SqlHandler. FirePlayer chains its steps in a single
 * transaction that commits only when every step reported success, and PlayerTypeNumber is the data
 * object the count operation returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using Server.Sql;
using Server.Sql.Common;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Specific;
using Server.Sql.Table;
using Server.Tool;

namespace DataBaseLite
{
    public partial class ProviderLite
    {
        /// <summary>
        /// Plain filtered read of contract rows through SqlQuery.
        /// </summary>
        [OperationContract]
        public SqlDictionaryContract SelectContract(SqlFilterContract filter)
        {
            return SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        #region Season Management
        /// <summary>
        /// The known types list every payload the seven joins can attach to a player, so WCF can
        /// serialize the full response.
        /// </summary>
        [ServiceKnownType(typeof(SqlPlayerMore))]
        [ServiceKnownType(typeof(SqlPlayerInjury))]
        [ServiceKnownType(typeof(SqlPlayerSuspension))]
        [ServiceKnownType(typeof(SqlContract))]
        [ServiceKnownType(typeof(SqlTransfert))]
        [ServiceKnownType(typeof(SqlPlayerFace))]
        [OperationContract]
        public SqlDictionaryPlayerJoin SelectPlayerJoin(SqlFilterPlayerJoin sqlFilter)
        {
            // Select Table Player Join
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            // The full player view runs contract, transfer, face, extras, group, injury and
            // suspension joins in one query.
            sqlTablePlayerJoin.AddJoin(new SqlJoinContract(true));
            sqlTablePlayerJoin.AddJoin(new SqlJoinTransfer());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerFace());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerGroup());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerInjury());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerSuspension());

            return SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Same as SelectPlayerJoin without the face join and its known type; the remaining six
        /// joins are identical.
        /// </summary>
        [ServiceKnownType(typeof(SqlPlayerInjury))]
        [ServiceKnownType(typeof(SqlPlayerMore))]
        [ServiceKnownType(typeof(SqlTransfert))]
        [ServiceKnownType(typeof(SqlPlayerSuspension))]
        [ServiceKnownType(typeof(SqlContract))]
        [OperationContract]
        public SqlDictionaryPlayerJoin SelectPlayerJoinLight(SqlFilterPlayerJoin sqlFilter)
        {
            // Select Table Player Join
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinContract(true));
            sqlTablePlayerJoin.AddJoin(new SqlJoinTransfer());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerGroup());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerInjury());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerSuspension());

            return SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Only the extras join is attached, for callers that need the base player row plus
        /// SqlPlayerMore.
        /// </summary>
        [ServiceKnownType(typeof(SqlPlayerMore))]
        [OperationContract]
        public SqlDictionaryPlayerJoin SelectPlayerJoinMore(SqlFilterPlayerJoin sqlFilter)
        {
            // Select Table Player Join
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());

            return SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }
        #endregion

        #region DraftList Management
        /// <summary>
        /// Returns players with their extras and draft-list entries; SqlInfoDraftTeamPlayer is
        /// registered so it can travel inside the joined result.
        /// </summary>
        [ServiceKnownType(typeof(SqlPlayerMore))]
        [ServiceKnownType(typeof(SqlInfoDraftTeamPlayer))]
        [OperationContract]
        public SqlDictionaryPlayerJoin SelectPlayerJoinDraftList(SqlFilterPlayerJoin sqlFilter)
        {
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerDraftList());

            return SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }
        #endregion

        #region Player Management
        /// <summary>
        /// Looks the player up by the contract's IdPlayer before delegating. An unknown player is
        /// logged as a data error and answered with ERROR_SELECT; otherwise Contract.SaveContract
        /// decides the result.
        /// </summary>
        [OperationContract]
        public StatusInfo SaveContract(SqlContract contract)
        {
            var filter = new SqlFilterPlayer { Id = contract.IdPlayer };
            var player = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(filter, DBConfig.DBConfig.ConnectionParameters);

            StatusInfo status = null;
            if (player != null)
                status = Tool.Money.Contract.Instance.SaveContract(player, contract, DBConfig.DBConfig.ConnectionParameters);
            else
            {
                FrontPageLogger.WriteError("SaveContract : No Player Id " + contract.IdPlayer, FrontPageLogger.TypeLog.ERROR_DATA);
                return new StatusInfo("ERROR_SELECT");
            }

            return status;
        }

        /// <summary>
        /// Releases a player from its team in one transaction. Each step runs only while status is
        /// still successful, and the first failure rolls all of them back.
        /// </summary>
        [OperationContract]
        public StatusInfo FirePlayer(ulong idPlayer)
        {
            StatusInfo status = new StatusInfo();

            SqlHandler sqlHandler = new SqlHandler(DBConfig.DBConfig.ConnectionParameters);
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            var sqlFilterPlayer = new SqlFilterPlayer { Id = idPlayer };
            // Reads the player on the transaction's handler. SelectUnique must find it and IdTeam
            // must be set, since both are dereferenced below.
            SqlPlayer sqlPlayer = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(sqlFilterPlayer, sqlHandler);

            // test if roster allow the fire
            if (!Tool.Roster.RosterCheck.Instance.IsFireAllowed((ulong)sqlPlayer.IdTeam.Value, null, sqlHandler))
            {
                // ROSTER_TOO_LOW is set when RosterCheck refuses the fire, which blocks every
                // later step and ends in a rollback.
                status = new StatusInfo("ROSTER_TOO_LOW");
            }

            // Insert News for Kill player
            if (status.Status)
                status = Tool.NewsInsertion.News.InsertNewsDismissall(idPlayer, sqlHandler);

            // Insert Transaction of team
            if (status.Status)
            {
                // Records a CUT transaction with the world, season and day read from the player's
                // world info-current row. The values are narrowed by casts to the types
                // SqlTransaction holds, and the row must exist since its .Value fields are read.
                var sqlFilterCurrent = new SqlFilterInfoCurrent { IdWorld = sqlPlayer.IdWorld };
                SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterCurrent, sqlHandler);

                var sqlTransaction = new SqlTransaction
                {
                    IdWorld = (uint)sqlInfoCurrent.IdWorld.Value,
                    IdTeam = (uint?)sqlPlayer.IdTeam,
                    IdPlayer = sqlPlayer.Id,
                    TypeTransaction = (ushort)Server.Sql.TypeTransaction.CUT,
                    Season = (ushort)sqlInfoCurrent.Season.Value,
                    Day = (ushort)sqlInfoCurrent.Day.Value
                };

               Tool.Transactions.Transaction.InsertTransaction(sqlTransaction, sqlHandler);
            }
            
            // Update Budget of team
            if (status.Status)
            {
                // Adjusts the budget only for signed players; unsigned players go straight to
                // LeaveTeam.
                if (sqlPlayer.Signed.Value)
                    status = Tool.Money.Budget.Instance.ImpactFireOnTeam(idPlayer, sqlHandler);
            }

            // Remove Player to Team
            if (status.Status)
                status = Tool.Player.PlayerOp.LeaveTeam(sqlPlayer, sqlHandler);

            // Writes back the player object that LeaveTeam received, on the same handler, so both
            // changes commit or roll back together.
            if (status.Status)
                status = SqlQuery.Update<SqlTablePlayer>(sqlPlayer, sqlHandler);

            // Finalize Transaction
            if (status.Status)
                sqlHandler.CommitTransaction();
            else
                sqlHandler.RollbackTransaction();

            sqlHandler.TerminateConnection();

            return status;
        }
        #endregion

        #region ShortList Management
        [OperationContract]
        public SqlDictionaryTeamShortList SelectShortList(SqlFilterTeamShortList sqlFilter)
        {
            return SqlQuery.Select<SqlTableTeamShortList, SqlDictionaryTeamShortList>(sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Forces TypeScout to SHORT_LIST before the insert. The insert's StatusInfo is discarded,
        /// so the caller receives nothing back.
        /// </summary>
        [OperationContract]
        public void AddToShortList(SqlTeamShortList sqlObject)
        {
            sqlObject.TypeScout = TypeScout.SHORT_LIST;
            SqlQuery.Insert<SqlTableTeamShortList, SqlTeamShortList>(sqlObject, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Deletes every row the filter matches and likewise returns nothing.
        /// </summary>
        [OperationContract]
        public void RemoveFromShortList(SqlFilterTeamShortList sqlFilter)
        {
            SqlQuery.Delete<SqlTableTeamShortList>(sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Inserts on one connection without a transaction, forcing SHORT_LIST on each row and
        /// stopping at the first failure, which is reported as ERROR_INSERT_DRAFT_TEAM_PLAYER. Rows
        /// inserted earlier stay stored.
        /// </summary>
        [OperationContract]
        public StatusInfo AddListToShortList(List<SqlTeamShortList> ListToAdd)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            SqlTableTeamShortList sqlTableTeamShortList = new SqlTableTeamShortList(sqlHandler);

            StatusInfo status = new StatusInfo();

            foreach (SqlTeamShortList sqlTeamShortList in ListToAdd)
            {
                sqlTeamShortList.TypeScout = TypeScout.SHORT_LIST;
                if (!sqlTableTeamShortList.Insert(sqlTeamShortList))
                {
                    status = new StatusInfo("ERROR_INSERT_DRAFT_TEAM_PLAYER");
                    break;
                }
            }

            sqlHandler.TerminateConnection();

            return status;
        }

        /// <summary>
        /// Deletes by team and player for each entry, stopping at the first failure. An empty list
        /// returns the default success.
        /// </summary>
        [OperationContract]
        public StatusInfo RemoveListFromShortList(List<SqlTeamShortList> ListToRemove)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            StatusInfo status = new StatusInfo();

            foreach (SqlTeamShortList sqlTeamShortList in ListToRemove)
            {
                var sqlFilter = new SqlFilterTeamShortList
                {
                    IdTeam = sqlTeamShortList.IdTeam,
                    IdPlayer = sqlTeamShortList.IdPlayer
                };

                status = SqlQuery.Delete<SqlTableTeamShortList>(sqlFilter, sqlHandler);
                if (!status.Status)
                    break;
            }

            sqlHandler.TerminateConnection();

            return status;
        }
        #endregion

        #region Affinity
        /// <summary>
        /// Moves one affinity point from the manager to the player. It acts only while the player
        /// is below 99 and the manager's balance is non-zero, and the previous value is kept in
        /// AffinityOld. Reaching 20 lifts RefuseToPlay. Example: a player at 19 with a manager at 3
        /// ends at 20 with RefuseToPlay cleared and the manager at 2; a player at 99 gets nothing.
        /// </summary>
        [OperationContract]
        public void ManagerGive1AffinityPointToPlayer(uint idManager, ulong idPlayer)
        {
            var manager = SqlQuery.SelectUnique<SqlManager, SqlTableManager>(new SqlFilterManager { Id = idManager }, DBConfig.DBConfig.ConnectionParameters);
            var player = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilterPlayer { Id = idPlayer }, DBConfig.DBConfig.ConnectionParameters);

            // A null player affinity makes the lifted comparison false, so nothing changes for
            // that player.
            if (player.Affinity < 99 && manager.Affinity != 0)
            {
                manager.Affinity -= 1;
                player.AffinityOld = player.Affinity;
                player.Affinity++;

                // RefuseToPlay must have a value here, since .Value is read. The two updates below
                // each use their own connection, and the method returns nothing to the caller.
                if (player.RefuseToPlay.Value && player.Affinity >= 20)
                    player.RefuseToPlay = false;

                SqlQuery.Update<SqlTablePlayer>(player, DBConfig.DBConfig.ConnectionParameters);
                SqlQuery.Update<SqlTableManager>(manager, DBConfig.DBConfig.ConnectionParameters);
            }
        }

        /// <summary>
        /// The variable-amount version: the sum must stay strictly below 99 and the manager must
        /// hold at least xPoints. Example: a player at 94 plus 4 gives 98 and passes, while 95 plus
        /// 4 gives 99 and nothing changes.
        /// </summary>
        [OperationContract]
        public void ManagerGiveXAffinityPointToPlayer(uint idManager, ulong idPlayer, byte xPoints)
        {
            var manager = SqlQuery.SelectUnique<SqlManager, SqlTableManager>(new SqlFilterManager { Id = idManager }, DBConfig.DBConfig.ConnectionParameters);
            var player = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilterPlayer { Id = idPlayer }, DBConfig.DBConfig.ConnectionParameters);

            if (player.Affinity + xPoints < 99 && manager.Affinity >= xPoints)
            {
                manager.Affinity -= xPoints;
                player.AffinityOld = player.Affinity;
                // The addition is done on int and cast back to byte?; the check above keeps the
                // result under 99, so the cast cannot wrap.
                player.Affinity = (byte?)(player.Affinity + xPoints);

                if (player.RefuseToPlay.Value && player.Affinity >= 20)
                    player.RefuseToPlay = false;

                SqlQuery.Update<SqlTablePlayer>(player, DBConfig.DBConfig.ConnectionParameters);
                SqlQuery.Update<SqlTableManager>(manager, DBConfig.DBConfig.ConnectionParameters);
            }
        }
        #endregion

        #region Budget
        /// <summary>
        /// Opens a handler for Budget.GetBudgetDetail and closes it with CloseConnection
        /// afterwards; the budget tool does the calculation.
        /// </summary>
        [OperationContract]
        public Tool.Money.BudgetDetail GetBudgetDetail(uint idTeam)
        {
            SqlHandler sqlHandler = new SqlHandler(DBConfig.DBConfig.ConnectionParameters);
            sqlHandler.OpenConnection();

            var budgetDetail = Tool.Money.Budget.Instance.GetBudgetDetail(idTeam, sqlHandler);

            sqlHandler.CloseConnection();

            return budgetDetail;
        }

        /// <summary>
        /// Same open, delegate, close shape; the StatusInfo from Budget.BuyBudget is returned
        /// unchanged.
        /// </summary>
        [OperationContract]
        public StatusInfo BuyBudget(uint idTeam)
        {
            SqlHandler sqlHandler = new SqlHandler(DBConfig.DBConfig.ConnectionParameters);
            sqlHandler.OpenConnection();

            StatusInfo status = Tool.Money.Budget.Instance.BuyBudget(idTeam, sqlHandler);

            sqlHandler.CloseConnection();

            return status;
        }
        #endregion

        #region Championship
        /// <summary>
        /// Registers the champion types so the returned dictionary serializes. The Championship
        /// tool does the lookup by world, season and league on the handler opened here.
        /// </summary>
        [ServiceKnownType(typeof(Tool.Championship.DictionaryChampion))]
        [ServiceKnownType(typeof(Tool.Championship.Champion))]
        [OperationContract]
        [ServiceKnownType(typeof(Tool.Championship.TypeChampion))]
        public Tool.Championship.DictionaryChampion GetChampions(uint idWorld, ushort season, TypeLeague typeLeague)
        {
            SqlHandler sqlHandler = new SqlHandler(DBConfig.DBConfig.ConnectionParameters);
            sqlHandler.OpenConnection();

            var champions = Tool.Championship.Championship.Instance.GetChampions(idWorld, season, typeLeague, sqlHandler);

            sqlHandler.CloseConnection();

            return champions;
        }
        #endregion

        #region Player Type Count
        /// <summary>
        /// Counts the matching players per position. The contract join is always attached; the
        /// transfer and scout joins are added only when the filter sets IsTransfer or ScoutIdTeam.
        /// </summary>
        [ServiceKnownType(typeof(SqlContract))]
        [ServiceKnownType(typeof(SqlTeamScout))]
        [OperationContract]
        public PlayerTypeNumber GetPlayerTypeNumber(SqlFilterPlayerJoin sqlFilter)
        {
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinContract(true));
            if (sqlFilter.IsTransfer.HasValue)
                sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerTransfert());
            if (sqlFilter.ScoutIdTeam.HasValue)
                sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerScout());

            var playerTypeNumber = new PlayerTypeNumber();
            // DataList is read once and captured by the counting lambda below, so all counts come
            // from the same result set.
            var players = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilter, DBConfig.DBConfig.ConnectionParameters).DataList;

            // countType scans the whole list for one Player_Type, so the seventeen assignments
            // below make seventeen passes. A position with no player gets 0.
            Func<Player_Type, int> countType = type => players.Count(player => player.IdPlayerType == type);

            playerTypeNumber.QB = countType(Player_Type.QB);
            playerTypeNumber.HB = countType(Player_Type.HB);
            playerTypeNumber.FB = countType(Player_Type.FB);
            playerTypeNumber.WR = countType(Player_Type.WR);
            playerTypeNumber.TE = countType(Player_Type.TE);
            playerTypeNumber.C = countType(Player_Type.C);
            playerTypeNumber.G = countType(Player_Type.G);
            playerTypeNumber.T = countType(Player_Type.T);
            playerTypeNumber.DT = countType(Player_Type.DT);
            playerTypeNumber.DE = countType(Player_Type.DE);
            playerTypeNumber.OLB = countType(Player_Type.OLB);
            playerTypeNumber.MLB = countType(Player_Type.MLB);
            playerTypeNumber.CB = countType(Player_Type.CB);
            playerTypeNumber.SS = countType(Player_Type.SS);
            playerTypeNumber.FS = countType(Player_Type.FS);
            playerTypeNumber.P = countType(Player_Type.P);
            playerTypeNumber.K = countType(Player_Type.K);

            return playerTypeNumber;
        }

        /// <summary>
        /// Serializable result object holding one count per position. Each setter stores a new
        /// value and raises PropertyChanged with the property name only when the value differs, so
        /// assigning the same count twice notifies once.
        /// </summary>
        [Serializable]
        public class PlayerTypeNumber
        {
            /// <summary>
            /// Backing fields, one per position. They all start at 0, which is also what a position
            /// without players reports.
            /// </summary>
            private int QBField;
            private int HBField;
            private int FBField;
            private int WRField;
            private int TEField;
            private int CField;
            private int GField;
            private int TField;
            private int DEField;
            private int DTField;
            private int OLBField;
            private int MLBField;
            private int CBField;
            private int SSField;
            private int FSField;
            private int PField;
            private int KField;

            /// <summary>
            /// IsRequired tells the data-contract serializer the member must be present when
            /// reading. Every property below follows the same compare, store, notify shape.
            /// </summary>
            [DataMember(IsRequired = true)]
            public int QB
            {
                get { return QBField; }
                set
                {
                    // Equals on int compares values, so the event fires only on a real change, for
                    // example 3 to 4 but not 3 to 3.
                    if (!QBField.Equals(value))
                    {
                        QBField = value;
                        RaisePropertyChanged("QB");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int HB
            {
                get { return HBField; }
                set
                {
                    if (!HBField.Equals(value))
                    {
                        HBField = value;
                        RaisePropertyChanged("HB");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int FB
            {
                get { return FBField; }
                set
                {
                    if (!FBField.Equals(value))
                    {
                        FBField = value;
                        RaisePropertyChanged("FB");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int WR
            {
                get { return WRField; }
                set
                {
                    if (!WRField.Equals(value))
                    {
                        WRField = value;
                        RaisePropertyChanged("WR");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int TE
            {
                get { return TEField; }
                set
                {
                    if (!TEField.Equals(value))
                    {
                        TEField = value;
                        RaisePropertyChanged("TE");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int C
            {
                get { return CField; }
                set
                {
                    if (!CField.Equals(value))
                    {
                        CField = value;
                        RaisePropertyChanged("C");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int G
            {
                get { return GField; }
                set
                {
                    if (!GField.Equals(value))
                    {
                        GField = value;
                        RaisePropertyChanged("G");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int T
            {
                get { return TField; }
                set
                {
                    if (!TField.Equals(value))
                    {
                        TField = value;
                        RaisePropertyChanged("T");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int DE
            {
                get { return DEField; }
                set
                {
                    if (!DEField.Equals(value))
                    {
                        DEField = value;
                        RaisePropertyChanged("DE");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int DT
            {
                get { return DTField; }
                set
                {
                    if (!DTField.Equals(value))
                    {
                        DTField = value;
                        RaisePropertyChanged("DT");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int MLB
            {
                get { return MLBField; }
                set
                {
                    if (!MLBField.Equals(value))
                    {
                        MLBField = value;
                        RaisePropertyChanged("MLB");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int OLB
            {
                get { return OLBField; }
                set
                {
                    if (!OLBField.Equals(value))
                    {
                        OLBField = value;
                        RaisePropertyChanged("OLB");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int CB
            {
                get { return CBField; }
                set
                {
                    if (!CBField.Equals(value))
                    {
                        CBField = value;
                        RaisePropertyChanged("CB");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int SS
            {
                get { return SSField; }
                set
                {
                    if (!SSField.Equals(value))
                    {
                        SSField = value;
                        RaisePropertyChanged("SS");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int FS
            {
                get { return FSField; }
                set
                {
                    if (!FSField.Equals(value))
                    {
                        FSField = value;
                        RaisePropertyChanged("FS");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int K
            {
                get { return KField; }
                set
                {
                    if (!KField.Equals(value))
                    {
                        KField = value;
                        RaisePropertyChanged("K");
                    }
                }
            }

            [DataMember(IsRequired = true)]
            public int P
            {
                get { return PField; }
                set
                {
                    if (!PField.Equals(value))
                    {
                        PField = value;
                        RaisePropertyChanged("P");
                    }
                }
            }

            /// <summary>
            /// Subscribers are notified of count changes made through the setters, not of changes
            /// to the backing fields made directly.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// The handler is copied to a local first, so a subscriber removed between the null
            /// check and the call cannot cause a NullReferenceException.
            /// </summary>
            protected void RaisePropertyChanged(string propertyName)
            {
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
