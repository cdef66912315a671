/*
 * Exposes the game database as WCF operations on ProviderLite. Each operation either forwards its
 * arguments to a handler singleton (purchases, accounts, MultiBase, team, player and transfer
 * tools) or runs SQL itself through SqlQuery or a table class on a connection built from DBConfig.
 * When it runs SQL itself, the usual order is: create a handler, OpenConnection, optionally
 * StartTransaction, run the table calls, then CommitTransaction if the StatusInfo reports success
 * and RollbackTransaction otherwise, and last TerminateConnection or CloseConnection. Several
 * operations first point the shared Handler.MultiBase instance at a world with SetWorldParameter,
 * and some reset it to 0 afterwards, so that world value is state shared between calls. A
 * StatusInfo built without a message serves as the success value here, and one built with a code
 * string marks a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Server.Sql;
using Server.Sql.Common;
using Server.Sql.Filter;
using Server.Sql.FullObject;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Specific;
using Server.Sql.Table;
using Server.Sql.Tool.Stat;
using Server.Tool;

namespace DataBaseLite
{
    [ServiceContract(Namespace = "")]
    public partial class ProviderLite
    {
        #region Managers

        /// <summary>
        /// Returns the setting container kept by the MultiBase singleton; this method opens no
        /// connection of its own.
        /// </summary>
        [OperationContract]
        public Handler.SettingContainer GetSettingContainer()
        {
            return Handler.MultiBase.Instance.GetSettingContainer();
        }

        #endregion // Managers


        /// <summary>
        /// Passes the account filter unchanged to the PurchaseHandler singleton. The purchase
        /// operations that follow all delegate the same way and add no checks of their own.
        /// </summary>
        [OperationContract]
        public SqlDictionaryAccount GetAccountCyans(SqlFilterAccount sqlFilter)
        {
            return Handler.PurchaseHandler.Instance.GetAccountCyans(sqlFilter);
        }

        [OperationContract]
        public SqlDictionaryPurchase GetPurchase(SqlFilterPurchase sqlFilter)
        {
            return Handler.PurchaseHandler.Instance.GetPurchase(sqlFilter);
        }

        [OperationContract]
        public SqlDictionaryPurchase GetAllPurchase(uint _idAccount)
        {
            return Handler.PurchaseHandler.Instance.GetAllPurchase(_idAccount);
        }

        /// <summary>
        /// The world id and the purchase go to PurchaseHandler.PurchaseItem together, and the
        /// StatusInfo it produces is returned untouched.
        /// </summary>
        [OperationContract]
        public StatusInfo PurchaseItem(uint idWorld, SqlPurchase sqlPurchase)
        {
            return Handler.PurchaseHandler.Instance.PurchaseItem(idWorld, sqlPurchase);
        }
        
        [OperationContract]
        public SqlDictionaryPrice GetAllPrices()
        {
            return Handler.PurchaseHandler.Instance.GetAllPrices();
        }

        /// <summary>
        /// Returns the boolean from PurchaseHandler.CreditSomeCyans directly, so the caller sees
        /// only true or false and gets no StatusInfo message explaining a failure.
        /// </summary>
        [OperationContract]
        public bool CreditSomeCyans(string secretKey, uint idAccount, uint cyans)
        {
            return Handler.PurchaseHandler.Instance.CreditSomeCyans(secretKey, idAccount, cyans);
        }

        #region Team Management
        /// <summary>
        /// Reads teams on a connection of its own, in the order open, select, terminate. The
        /// table's Select result is cast with 'as', so a result of another dictionary type comes
        /// back as null instead of throwing.
        /// </summary>
        [OperationContract]
        public SqlDictionaryTeam SelectTeam(SqlFilterTeam sqlFilter)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            SqlTableTeam sqlTableTeam = new SqlTableTeam(sqlHandler);
            SqlDictionaryTeam sqlDictionaryTeam = sqlTableTeam.Select(sqlFilter) as SqlDictionaryTeam;

            sqlHandler.TerminateConnection();

            return sqlDictionaryTeam;
        }

        /// <summary>
        /// Runs the same team query through the SqlQuery helper and keeps only the ids. ConvertAll
        /// preserves the order of DataList, and an empty result gives an empty list.
        /// </summary>
        [OperationContract]
        public List<ulong> SelectTeamIds(SqlFilterTeam sqlFilter)
        {
            return SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(sqlFilter, DBConfig.DBConfig.ConnectionParameters).DataList.ConvertAll(team => team.Id);
        }

        /// <summary>
        /// Points the shared MultiBase at the filter's world before the select and does not reset
        /// it to 0 afterwards, so later calls on that instance still see this world. The filter's
        /// IdWorld must have a value, since .Value is read, and the value is narrowed to uint.
        /// </summary>
        [OperationContract]
        public SqlDictionaryTeam SelectTeamWorld(SqlFilterTeam sqlFilter)
        {
            Handler.MultiBase.Instance.SetWorldParameter((uint)sqlFilter.IdWorld.Value);
            return SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// inWorld tells whether the caller is already bound to the team's world. When it is false,
        /// the world is switched to team.IdWorld for the update and reset to 0 after it, whether or
        /// not the update succeeded.
        /// </summary>
        [OperationContract]
        public StatusInfo UpdateTeam(SqlTeam team, bool inWorld)
        {
            if (!inWorld)
                Handler.MultiBase.Instance.SetWorldParameter((uint) team.IdWorld.Value);

            StatusInfo status = SqlQuery.Update<SqlTableTeam, SqlTeam>(team, DBConfig.DBConfig.ConnectionParameters);

            if (!inWorld)
                Handler.MultiBase.Instance.SetWorldParameter(0);

            return status;
        }

        /// <summary>
        /// Builds one SqlFilterPlayerTeam from both team ids and runs it against the team table,
        /// using the same open, select with 'as', terminate sequence as SelectTeam.
        /// </summary>
        [OperationContract]
        public SqlDictionaryTeam SelectTeamByID(ulong idTeam1, ulong idTeam2)
        {
            SqlFilterPlayerTeam sqlFilter = new SqlFilterPlayerTeam(idTeam1, idTeam2);

            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            SqlTableTeam sqlTableTeam = new SqlTableTeam(sqlHandler);
            SqlDictionaryTeam sqlDictionaryTeam = sqlTableTeam.Select(sqlFilter) as SqlDictionaryTeam;

            sqlHandler.TerminateConnection();

            return sqlDictionaryTeam;
        }

        /// <summary>
        /// Copies only the id and the two playbook types into a fresh SqlTeam. The other values of
        /// the incoming team are therefore not passed to the update.
        /// </summary>
        [OperationContract]
        public StatusInfo UpdateTeamTypePlaybook(SqlTeam team)
        {
            var sqlTeam = new SqlTeam(team.Id) { TypePlaybookAtt = team.TypePlaybookAtt, TypePlaybookDef = team.TypePlaybookDef };
            StatusInfo status = SqlQuery.Update<SqlTableTeam, SqlTeam>(sqlTeam, DBConfig.DBConfig.ConnectionParameters);
            return status;
        }

        /// <summary>
        /// Creates nothing: whatever is sent, the caller receives a StatusInfo carrying the NEW
        /// TEAM DISABLE code, and the database is never touched.
        /// </summary>
        [OperationContract]
        public StatusInfo InsertManagerInsertTeamHandler(SqlManager sqlManager, Handler.FullTeam fullTeam, SqlImage sqlImage)
        {
            return new StatusInfo("NEW TEAM DISABLE");
        }
        #endregion

        #region Manager Management
        /// <summary>
        /// Uses the same world switch as UpdateTeam, driven by bInWorld. The table's boolean Update
        /// result becomes a StatusInfo with the ERROR_UPDATE_MANAGER code on failure. The world is
        /// reset to 0 only after the connection has been terminated.
        /// </summary>
        [OperationContract]
        public StatusInfo UpdateManager(SqlManager sqlManager, bool bInWorld)
        {
            if (!bInWorld)
                Handler.MultiBase.Instance.SetWorldParameter(sqlManager.IdWorld.Value);

            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            StatusInfo status = new StatusInfo();

            SqlTableManager sqlTableManager = new SqlTableManager(sqlHandler);
            if (!sqlTableManager.Update(sqlManager))
            {
                status = new StatusInfo("ERROR_UPDATE_MANAGER");
            }

            sqlHandler.TerminateConnection();

            if (!bInWorld)
                Handler.MultiBase.Instance.SetWorldParameter(0);
           

            return status;
        }

        /// <summary>
        /// Always switches to the manager's world, then lets PurchaseExpire.EraseManagerTeam do the
        /// removal on the handler it is given, inside one transaction. The whole erase is therefore
        /// committed or rolled back according to the single StatusInfo it returns. The world is
        /// reset to 0 at the end.
        /// </summary>
        [OperationContract]
        public StatusInfo DeleteManager(SqlManager sqlManager)
        {
            Handler.MultiBase.Instance.SetWorldParameter(sqlManager.IdWorld.Value);

            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            StatusInfo status = Tool.Purchase.PurchaseExpire.Instance.EraseManagerTeam(sqlManager.Id, sqlHandler);

            if (status.Status)
                sqlHandler.CommitTransaction();
            else
                sqlHandler.RollbackTransaction();

            sqlHandler.TerminateConnection();

            Handler.MultiBase.Instance.SetWorldParameter(0);

            return status;
        }

        #endregion


        #region Objective Management
        /// <summary>
        /// Casts the Select result directly, so a dictionary of another type raises
        /// InvalidCastException here instead of giving null as the 'as' casts elsewhere do.
        /// </summary>
        [OperationContract]
        public SqlDictionaryObjective SelectObjective(SqlFilterObjective sqlFilter)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            SqlTableObjective sqlTableObjective = new SqlTableObjective(sqlHandler);
            var sqlDictionary = (SqlDictionaryObjective)sqlTableObjective.Select(sqlFilter);

            sqlHandler.TerminateConnection();

            return sqlDictionary;
        }
        #endregion

        /// <summary>
        /// ServiceKnownType lets the serializer accept SqlPurchase values inside the returned
        /// container. The container itself comes from MultiBase.GetInfoContainer for the given
        /// account.
        /// </summary>
        [ServiceKnownType(typeof(SqlPurchase))]
        [OperationContract]
        public Handler.DataCharacterContainer GetDataCharacterContainer(ulong idAccount)
        {
            var data = Handler.MultiBase.Instance.GetInfoContainer(idAccount);
            return data;
        }

        #region Manager Management
        /// <summary>
        /// Reads managers on a dedicated connection with the same open, select, terminate sequence
        /// as SelectTeam; a result of another type becomes null through 'as'.
        /// </summary>
        [OperationContract]
        public SqlDictionaryManager SelectManager(SqlFilterManager sqlFilter)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            SqlTableManager sqlTableManager = new SqlTableManager(sqlHandler);
            SqlDictionaryManager sqlDictionaryManager = sqlTableManager.Select(sqlFilter) as SqlDictionaryManager;

            sqlHandler.TerminateConnection();

            return sqlDictionaryManager;
        }
        #endregion

        #region Image
        /// <summary>
        /// Sets the world on MultiBase before ManagerHandler runs and clears it to 0 after. idWorld
        /// is also passed to the handler, and a new ManagerHandler is created on each call.
        /// </summary>
        [OperationContract]
        public StatusInfo UpdateManagerImage(ulong idManager, SqlImage sqlImage, ulong idWorld)
        {
            Handler.MultiBase.Instance.SetWorldParameter(idWorld);

            var manager = new Handler.ManagerHandler();
            StatusInfo status = manager.UpdateManagerImage(idManager, sqlImage, idWorld);

            Handler.MultiBase.Instance.SetWorldParameter(0);
            return status;
        }

        /// <summary>
        /// Runs in one transaction, on a handler built straight from ConnectionParameters after the
        /// world switch. An image id of 0 or 1 counts as a new image: it is inserted, and the
        /// team's IdImageIcon is then set to sqlImage.Id as it stands after that insert. Any higher
        /// id only updates the existing image row. For example, id 1 gives an insert plus a team
        /// update, and id 57 gives one image update.
        /// </summary>
        [OperationContract]
        public StatusInfo UpdateTeamImage(ulong idTeam, SqlImage sqlImage, ulong idWorld)
        {
            Handler.MultiBase.Instance.SetWorldParameter(idWorld);

            SqlHandler sqlHandler = new SqlHandler(DBConfig.DBConfig.ConnectionParameters);
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            StatusInfo status = new StatusInfo();
            if (sqlImage.Id <= 1)
            {
                status = SqlQuery.Insert<SqlTableImage>(sqlImage, sqlHandler);

                // The team is linked only if the image insert succeeded, so a failed insert never
                // leaves the team pointing at a missing image.
                if (status.Status)
                {
                    var sqlTeam = new SqlTeam(idTeam){IdImageIcon = sqlImage.Id};
                    status = SqlQuery.Update<SqlTableTeam>(sqlTeam, sqlHandler);    
                }
            }
            else
            {
                status = SqlQuery.Update<SqlTableImage>(sqlImage, sqlHandler);    
            }
            
            if (status.Status)
                sqlHandler.CommitTransaction();
            else
                sqlHandler.RollbackTransaction();
         
            sqlHandler.TerminateConnection();


            Handler.MultiBase.Instance.SetWorldParameter(0);


            return status;
        }
        #endregion


        #region World connection
        /// <summary>
        /// Ignores the filter; the world list comes entirely from MultiBase.GetWorld.
        /// </summary>
        [OperationContract]
        public SqlDictionaryWorld SelectWorld(SqlFilterWorld sqlFilter)
        {
            return Handler.MultiBase.Instance.GetWorld();
        }
        #endregion

        #region Account management
        /// <summary>
        /// Forwards the account, the target address and the caller-supplied subject and message
        /// text to AccountHandler. The account operations below delegate in the same way, with
        /// arguments unchanged.
        /// </summary>
        [OperationContract]
        public StatusInfo SendSponsorship(SqlAccount sqlAccount, string emailSponsorship,string subject,string message)
        {
            return Account.AccountHandler.Instance.SendSponsorship(sqlAccount, emailSponsorship, subject, message);
        }

        [OperationContract]
        public Account.Captcha GetCaptcha()
        {
            return Account.AccountHandler.Instance.GetCaptcha();
        }

        [OperationContract]
        public StatusInfo IsPasswordCorrect(SqlAccount sqlAccount)
        {
            return Account.AccountHandler.Instance.IsPasswordCorrect(sqlAccount);
        }

        /// <summary>
        /// Calls ResetPasswordWithCaptcha, so the reset takes the captcha variant inside
        /// AccountHandler; subject and message come from the caller.
        /// </summary>
        [OperationContract]
        public StatusInfo ResetPassword(SqlAccount sqlAccount, string subject, string message)
        {
            return Account.AccountHandler.Instance.ResetPasswordWithCaptcha(sqlAccount, subject, message);
        }

        [OperationContract]
        public StatusInfo InsertAccountHandler(SqlAccount sqlAccount, string mailSubject, string mailMessage)
        {
            return Account.AccountHandler.Instance.InsertAccount(sqlAccount, mailSubject, mailMessage);
        }

        /// <summary>
        /// Hands both versions of the account to AccountHandler.UpdateAccount, in old, new order.
        /// </summary>
        [OperationContract]
        public StatusInfo UpdateAccountHandler(SqlAccount sqlAccountOld, SqlAccount sqlAccountNew)
        {
            return Account.AccountHandler.Instance.UpdateAccount(sqlAccountOld, sqlAccountNew);
        }

        /// <summary>
        /// Passes the token, email and id strings to AccountHandler.LoginWithFacebook in that
        /// order.
        /// </summary>
        [OperationContract]
        public StatusInfo LoginWithFacebook(
            string strFacebookToken, 
            string strFacebookEmail, 
            string strFacebookId)
        {
            return Account.AccountHandler.Instance.LoginWithFacebook(strFacebookToken, strFacebookEmail, strFacebookId);
        }

        [OperationContract]
        public StatusInfo LinkAccountToFacebook(
            ulong _idAccount,
            string strFacebookToken,
            string strFacebookId)
        {
            return Account.AccountHandler.Instance.LinkToFacebook(_idAccount, strFacebookToken, strFacebookId);
        }

        /// <summary>
        /// Returns a plain bool from AccountHandler, not wrapped in a StatusInfo.
        /// </summary>
        [OperationContract]
        public bool IsAccountLinkedToFacebook(ulong   _idAccount )
        {
            return Account.AccountHandler.Instance.IsLinkedToFacebook(_idAccount);
        }

        #endregion

        #region replay management
        /// <summary>
        /// Has no OperationContract, so it is not part of the service contract; GetLastMatchReplay
        /// calls it internally. It opens its own connection and casts the result with 'as'.
        /// </summary>
        public SqlDictionaryStatReplay SelectStatReplay(SqlFilter filter)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            SqlTableStatReplay sqlTableStatMatch = new SqlTableStatReplay(sqlHandler);
            SqlDictionaryStatReplay sqlDictionaryStatMatch = sqlTableStatMatch.Select(filter) as SqlDictionaryStatReplay;

            sqlHandler.TerminateConnection();

            return sqlDictionaryStatMatch;
        }

        /// <summary>
        /// Returns the stored replay bytes for one replay id. A filter without an Id returns null
        /// without touching the database. Otherwise the dictionary is checked for that key, so an
        /// id that matches nothing also gives null.
        /// </summary>
        [OperationContract]
        public byte[] GetStatReplay(SqlFilter filter)
        {
            if (filter.Id != null)
            {
                SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
                sqlHandler.OpenConnection();
                SqlTableStatReplay sqlTableStatMatch = new SqlTableStatReplay(sqlHandler);
                SqlDictionaryStatReplay sqlDictionaryStatMatch = sqlTableStatMatch.Select(filter) as SqlDictionaryStatReplay;
                sqlHandler.TerminateConnection();

                ulong key = filter.Id.Value;
                if (sqlDictionaryStatMatch.Data.ContainsKey(key))
                {
                    return sqlDictionaryStatMatch.Data[key].Data;
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// SelectUnique yields a single aggregated match row or null. Only its Data bytes leave the
        /// service, and null is returned when no row matches.
        /// </summary>
        [OperationContract]
        public byte[] GetMatchSumary(SqlFilterStatAgrMatch filter)
        {
            SqlStatAgrMatch sqlObject = SqlQuery.SelectUnique<SqlStatAgrMatch, SqlTableStatAgrMatch>(filter, DBConfig.DBConfig.ConnectionParameters);

            if (sqlObject != null) return sqlObject.Data;

            return null;
        }

        /// <summary>
        /// Selects every replay with an empty filter and returns the bytes of the last entry in the
        /// dictionary's enumeration order. Enumerable.Last throws InvalidOperationException when no
        /// replay exists.
        /// </summary>
        [OperationContract]
        public byte[] GetLastMatchReplay()
        {
            SqlDictionaryStatReplay result = SelectStatReplay(new SqlFilter());
            SqlStatReplay replay = result.Data.Last().Value;
            return replay.Data;
        }

        #endregion


        #region Player Actions

        /// <summary>
        /// Builds one player filter per team and calls SelectPlayer twice, each on its own
        /// connection. Index 0 of the result holds idTeam1's players and index 1 holds idTeam2's.
        /// </summary>
        [OperationContract]
        public SqlDictionaryPlayer[] SelectTwoTeamPlayer(ulong idTeam1, ulong idTeam2)
        {
            SqlFilterPlayer filterTeamOne = new SqlFilterPlayer();
            filterTeamOne.IdTeam = idTeam1;
            SqlFilterPlayer filterTeamTwo = new SqlFilterPlayer();
            filterTeamTwo.IdTeam = idTeam2;

            return new[] {SelectPlayer(filterTeamOne), SelectPlayer(filterTeamTwo)};
        }

        /// <summary>
        /// Opens a connection for a single player select and terminates it before returning; a
        /// result of another type becomes null.
        /// </summary>
        [OperationContract]
        public SqlDictionaryPlayer SelectPlayer(SqlFilterPlayer filter)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            SqlTablePlayer sqlTablePlayer = new SqlTablePlayer(sqlHandler);
            SqlDictionaryPlayer sqlDictionaryPlayer = sqlTablePlayer.Select(filter) as SqlDictionaryPlayer;

            sqlHandler.TerminateConnection();

            return sqlDictionaryPlayer;
        }

        /// <summary>
        /// Works like SelectTwoTeamPlayer but for depth-chart joins: index 0 is idTeam1 and index 1
        /// is idTeam2, one query each.
        /// </summary>
        [OperationContract]
        public SqlDictionaryPlayerJoin[] SelectTwoTeamDepthChart(ulong idTeam1, ulong idTeam2)
        {
            SqlFilterPlayer filterTeamOne = new SqlFilterPlayer();
            filterTeamOne.IdTeam = idTeam1;
            SqlFilterPlayer filterTeamTwo = new SqlFilterPlayer();
            filterTeamTwo.IdTeam = idTeam2;

            return new[] {SelectPlayerDepthChart(filterTeamOne), SelectPlayerDepthChart(filterTeamTwo)};
        }

        /// <summary>
        /// Attaches only the depth-chart join to a player join table. SqlQuery.Select opens the
        /// connection from ConnectionParameters itself.
        /// </summary>
        [OperationContract]
        public SqlDictionaryPlayerJoin SelectPlayerDepthChart(SqlFilterPlayer sqlFilter)
        {
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerDepthChart());
            return SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// The known-type attributes list the payload types the joins attach (contract and player
        /// extras), so WCF can serialize them inside the join dictionary.
        /// </summary>
        [ServiceKnownType(typeof(SqlContract))]
        [ServiceKnownType(typeof(SqlPlayerMore))]
        [OperationContract]
        public SqlDictionaryPlayerJoin SelectPlayerTransferable(SqlFilterPlayerJoin sqlFilter)
        {
            // Select Table Player Join
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            // Attaches three joins, transfer, contract and extras, all resolved in a single query;
            // the true argument to SqlJoinContract is passed as given.
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerTransfert());
            sqlTablePlayerJoin.AddJoin(new SqlJoinContract(true));
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());

            return SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Builds the scouting view from contract, scout, extras and main-stat joins. The main-stat
        /// join takes its season from sqlFilter.StatSaison, so the same filter controls both which
        /// players come back and which season's stats are attached.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(SqlStatAgrPlayerMain))]
        [ServiceKnownType(typeof(SqlContract))]
        [ServiceKnownType(typeof(SqlTeamScout))]
        [ServiceKnownType(typeof(SqlPlayerMore))]
        public SqlDictionaryPlayerJoin SelectPlayerScouted(SqlFilterPlayerJoin sqlFilter)
        {
            // Select Table Player Join
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinContract(true));
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerScout());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMainStat {Season = sqlFilter.StatSaison});

            return SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public SqlDictionaryTeamScout SelectTeamScout(SqlFilterTeamScout sqlFilter)
        {
            return SqlQuery.Select<SqlTableTeamScout, SqlDictionaryTeamScout>(sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Caps the scout entries per team and state: 2 by default, raised to 6 when any purchase
        /// of type eScouts is found. The enum state is converted to a ushort and used both to count
        /// the existing rows and on the new row.
        /// </summary>
        [OperationContract]
        public StatusInfo AddToScout(SqlTeamScout sqlObject, SqlTeamScout.ScoutState state)
        {
            var maxScout = 2;
            // Look if they have the scout subscription to add more players
            var purchase = SqlQuery.SelectUnique<SqlPurchase, SqlTablePurchase>(new SqlFilterPurchase { TypePurchase = TypePurchase.eScouts }, DBConfig.DBConfig.ConnectionParameters);
            if (purchase != null)
                maxScout = 6;

            ushort scoutState = Convert.ToUInt16(state);

            var sqlFilter = new SqlFilterTeamScout { IdTeam = sqlObject.IdTeam, Scouted = scoutState };

            var countScout = SqlQuery.Select<SqlTableTeamScout, SqlDictionaryTeamScout>(sqlFilter, DBConfig.DBConfig.ConnectionParameters);

            // Example: with no purchase and 2 rows already in that state, 2 >= 2 returns
            // TOO_MANY_SCOUT_ADDED. With the purchase, inserts succeed until 6 rows exist.
            if (countScout.Data.Values.Count >= maxScout)
            {
                StatusInfo ret = new StatusInfo();
                ret.SetErrorMessage("TOO_MANY_SCOUT_ADDED");
                return ret;
            }

            // Writes the state onto the caller's object, so the inserted row carries the same
            // state that was counted.
            sqlObject.Scouted = scoutState;
            return SqlQuery.Insert<SqlTableTeamScout, SqlTeamScout>(sqlObject, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Deletes every scout row the filter matches, in one call.
        /// </summary>
        [OperationContract]
        public StatusInfo RemoveFromScout(SqlFilterTeamScout sqlFilter)
        {
            return SqlQuery.Delete<SqlTableTeamScout>(sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Registers the joined contract, stat, extras and transfer payloads as known types so the
        /// short-list response can carry them.
        /// </summary>
        [ServiceKnownType(typeof(SqlContract))]
        [ServiceKnownType(typeof(SqlStatAgrPlayerMain))]
        [ServiceKnownType(typeof(SqlPlayerMore))]
        [ServiceKnownType(typeof(SqlTransfert))]
        [OperationContract]
        public SqlDictionaryPlayerJoin SelectPlayerShortList(SqlFilterPlayerJoin sqlFilter)
        {
            // Select Table Player Join
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            // Attaches five joins: short list, contract, transferable flag, extras, and main stats
            // for sqlFilter.StatSaison.
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerShortList());
            sqlTablePlayerJoin.AddJoin(new SqlJoinContract(true));
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerTransferable());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMainStat { Season = sqlFilter.StatSaison });

            return SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Hands the bare transaction table instance to SqlQuery.Select, which opens the connection
        /// itself. TypeTransaction is registered as a known type for the response.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(TypeTransaction))]
        public SqlDictionaryTransaction SelectTransaction(SqlFilterTransaction sqlFilter)
        {
            SqlTableTransaction sqlTableTransaction = new SqlTableTransaction();
            return SqlQuery.Select<SqlDictionaryTransaction>(sqlTableTransaction, sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        } 

        /// <summary>
        /// Reads a team's player order rows with SqlQuery, without opening a handler here.
        /// </summary>
        [OperationContract]
        public SqlDictionaryInfoPlayerOrder SelectInfoPlayerOrder(SqlFilterInfoPlayerOrder filter)
        {
            return SqlQuery.Select<SqlTableInfoPlayerOrder,SqlDictionaryInfoPlayerOrder>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public SqlDictionaryInfoPlayerFavorite SelectInfoPlayerFavorite(SqlFilterInfoPlayerFavorite filter)
        {
            return SqlQuery.Select<SqlTableInfoPlayerFavorite, SqlDictionaryInfoPlayerFavorite>(filter, DBConfig.DBConfig.ConnectionParameters);    
        }

        /// <summary>
        /// Replaces a team's depth chart in one transaction, then makes every player's Titular flag
        /// agree with it. Steps run only while status stays successful: delete all the team's order
        /// rows, insert each row of listOrder, load the team's players on the same handler, then
        /// adjust the flags. Any failure rolls back every earlier step, including the delete.
        /// </summary>
        [OperationContract]
        public StatusInfo SaveDepthChart(ulong idTeam, List<SqlInfoPlayerOrder> listOrder)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            // On vide les ordre de la team des lignes
            SqlTableInfoPlayerOrder sqlTableInfoPlayerOrder = new SqlTableInfoPlayerOrder(sqlHandler);   

            StatusInfo status = new StatusInfo();

            // idTeam is narrowed to uint for the filter; in the default unchecked context a value
            // above uint.MaxValue keeps only its low 32 bits.
            if (!sqlTableInfoPlayerOrder.Delete(new SqlFilterInfoPlayerOrder { IdTeam = (uint)idTeam }))
            {
                status = new StatusInfo("ERROR_DELETE_PLAYER_ORDER");
            }


            // SaveList
            if (status.Status)
            {
                // Stops at the first failed insert. The break leaves status failed, which skips
                // the flag pass and ends in a rollback.
                foreach (SqlInfoPlayerOrder sqlInfoPlayerOrder in listOrder)
                {
                    if (!sqlTableInfoPlayerOrder.Insert(sqlInfoPlayerOrder))
                    {
                        status = new StatusInfo("ERROR_INSERT_PLAYER_ORDER");
                        break;
                    }
                }
            }


            if (status.Status)
            {
                // On récupere les joueurs
                var sqlDictionaryTeamPlayers = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer { IdTeam = idTeam }, sqlHandler );
                // Adopts the select's own StatusInfo, so a failed read stops the flag pass and
                // leads to a rollback.
                status = sqlDictionaryTeamPlayers.StatusInfoValue;

                if (status.Status)
                {
                    // A player listed in listOrder becomes titular (1) and any other player
                    // becomes 0, and a row is written only when the flag changes. Example:
                    // listOrder holds players 10 and 11, and the team has 10 (flag 0), 11 (flag 1)
                    // and 12 (flag 1). Then 10 is set to 1, 11 is left alone and 12 is set to 0.
                    foreach (var player in sqlDictionaryTeamPlayers.DataList)
                    {
                        // The check at the loop head stops the pass right after the first failed
                        // update, so no further player is written.
                        if (!status.Status)
                            break;

                        var list = listOrder;
                        // Matches listOrder rows to players by IdPlayer with a linear search, so
                        // each player costs one pass over the list.
                        if (list.FirstOrDefault(item => item.IdPlayer == player.Id) == null)
                        {
                            if (player.Titular == 1)
                            {
                                player.Titular = 0;
                                status = SqlQuery.Update<SqlTablePlayer>(player, sqlHandler);
                            }
                        }
                        else
                        {
                            if (player.Titular == 0)
                            {
                                player.Titular = 1;
                                status = SqlQuery.Update<SqlTablePlayer>(player, sqlHandler);
                            }
                        }
                    }
                }
            }

            if (status.Status)
                sqlHandler.CommitTransaction();
            else
                sqlHandler.RollbackTransaction();

            sqlHandler.TerminateConnection();

            return status;
        }

        /// <summary>
        /// Follows the same replace pattern as SaveDepthChart, for favourites and without the
        /// titular pass. It deletes all the team's favourite rows, inserts the new list and commits
        /// only if every step succeeded, so an empty list clears the favourites.
        /// </summary>
        [OperationContract]
        public StatusInfo SavePlayerFavorite(ulong idTeam, List<SqlInfoPlayerFavorite> list)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();

            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            // On vide les favoris de la team
            SqlTableInfoPlayerFavorite sqlTableInfoPlayerFavorite = new SqlTableInfoPlayerFavorite(sqlHandler);

            StatusInfo status = new StatusInfo();

            if (!sqlTableInfoPlayerFavorite.Delete(new SqlFilterInfoPlayerFavorite { IdTeam = (uint)idTeam }))
            {
                status = new StatusInfo("ERROR_DELETE_PLAYER_FAVORITE");
            }


            // SaveList
            if (status.Status)
            {
                foreach (SqlInfoPlayerFavorite sqlInfoPlayerFavorite in list)
                {
                    if (!sqlTableInfoPlayerFavorite.Insert(sqlInfoPlayerFavorite))
                    {
                        status = new StatusInfo("ERROR_INSERT_PLAYER_FAVORITE");
                        break;
                    }

                }
            }

            if (status.Status)
                sqlHandler.CommitTransaction();
            else
                sqlHandler.RollbackTransaction();

            sqlHandler.TerminateConnection();

            return status;
        }

        /// <summary>
        /// Inserts draft rows one by one on a plain connection with no transaction, stopping at the
        /// first failed insert. Rows inserted before that failure stay stored, and an empty list
        /// returns success without writing.
        /// </summary>
        [OperationContract]
        public StatusInfo InsertInfoDraftTeamPlayerList(List<SqlInfoDraftTeamPlayer> listPlayers)
        {
            StatusInfo status = new StatusInfo();

            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            SqlTableInfoDraftTeamPlayer sqlTableInfoDraftTeamPlayer = new SqlTableInfoDraftTeamPlayer(sqlHandler);

            foreach (SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer in listPlayers)
            {
                if (!sqlTableInfoDraftTeamPlayer.Insert(sqlInfoDraftTeamPlayer))
                {
                    status = new StatusInfo("ERROR_INSERT_DRAFT_TEAM_PLAYER");
                    break;
                }
            }

            sqlHandler.TerminateConnection();

            return status;
        }

        /// <summary>
        /// Works in two phases on one connection without a transaction. First each (IdTeam,
        /// IdPlayer) pair from listPlayers is deleted. Then each row of
        /// sqlInfoDraftTeamPlayerToUpdate is updated through a filter on its own team and player
        /// ids. The status of the last statement executed is returned.
        /// </summary>
        [OperationContract]
        public StatusInfo DeleteInfoDraftTeamPlayerList(List<SqlInfoDraftTeamPlayer> listPlayers, List<SqlInfoDraftTeamPlayer> sqlInfoDraftTeamPlayerToUpdate)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            var sqlTableInfoDraftTeamPlayer = new SqlTableInfoDraftTeamPlayer(sqlHandler);

            StatusInfo status = new StatusInfo();

            foreach (SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer in listPlayers)
            {
                SqlFilterInfoDraftTeamPlayer sqlIDTPFilter = new SqlFilterInfoDraftTeamPlayer
                {
                    IdTeam =  sqlInfoDraftTeamPlayer.IdTeam,
                    IdPlayer =  sqlInfoDraftTeamPlayer.IdPlayer
                };

                status = SqlQuery.Delete<SqlTableInfoDraftTeamPlayer>(sqlIDTPFilter, sqlHandler);
                if (!status.Status)
                    break;
            }

            // A failure in the delete phase skips the update phase entirely; the connection is
            // still terminated before the failing status is returned.
            if (!status.Status)
            {
                sqlHandler.TerminateConnection();
                return status;
            }


            foreach (SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer in sqlInfoDraftTeamPlayerToUpdate)
            {
                SqlFilterInfoDraftTeamPlayer sqlIDTPFilter = new SqlFilterInfoDraftTeamPlayer
                {
                    IdTeam = sqlInfoDraftTeamPlayer.IdTeam,
                    IdPlayer = sqlInfoDraftTeamPlayer.IdPlayer
                };
                
                status = SqlQuery.Update<SqlTableInfoDraftTeamPlayer>(sqlInfoDraftTeamPlayer, sqlIDTPFilter, sqlHandler);
                if (!status.Status)
                    break;
            }

            sqlHandler.TerminateConnection();

            return status;

        }

        /// <summary>
        /// Reads rotation rows with a player filter; writes to this table are refused by the next
        /// two operations.
        /// </summary>
        [OperationContract]
        public SqlDictionaryPlayerRotation SelectPlayerRotation(SqlFilterPlayer filter)
        {
            return SqlQuery.Select<SqlTablePlayerRotation, SqlDictionaryPlayerRotation>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Refuses to write rotations: both this insert and the update below return ACCESS_DENIED
        /// without touching the database.
        /// </summary>
        [OperationContract]
        public StatusInfo InsertPlayerRotation(SqlPlayerRotation sqlPlayerRotation)
        {
            return new StatusInfo("ACCESS_DENIED");
        }

        [OperationContract]
        public StatusInfo UpdatePlayerRotation(SqlPlayerRotation sqlPlayerRotation)
        {
            return new StatusInfo("ACCESS_DENIED");
        }

        /// <summary>
        /// Changes a player's titular flag behind a purchase gate. The stored row is reloaded by
        /// id, and if it is currently titular (1) at least one ePackEvolution purchase must exist,
        /// or ERROR_PURCHASE_MISSING is returned. When titular is false, PlayerOp.LeaveTitular runs
        /// first. The final update writes the Titular value carried by the incoming player, not the
        /// titular argument.
        /// </summary>
        [ServiceKnownType(typeof(SqlPlayerSuspension))]
        [ServiceKnownType(typeof(SqlPlayerFace))]
        [ServiceKnownType(typeof(SqlPlayerMore))]
        [ServiceKnownType(typeof(SqlTransfert))]
        [OperationContract]
        [ServiceKnownType(typeof(SqlContract))]
        [ServiceKnownType(typeof(SqlPlayerInjury))]
        public StatusInfo ChangeTitularDevelopment(SqlPlayerJoin player, bool titular)
        {
            var filterPlayer = new SqlFilterPlayer { Id = player.Id };
            var playerDic = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(filterPlayer, DBConfig.DBConfig.ConnectionParameters);
            // If the id matches no row, the purchase check is skipped and the method goes on to
            // the update.
            if (playerDic.Data.Count > 0)
            {
                var p = playerDic.Data.FirstOrDefault();
                if (p.Value.Titular == 1)
                {
                    // purchase to check
                    var purchaseDic = SqlQuery.Select<SqlTablePurchase, SqlDictionaryPurchase>(new SqlFilterPurchase { TypePurchase = TypePurchase.ePackEvolution }, DBConfig.DBConfig.ConnectionParameters);
                    if (purchaseDic.Data.Count == 0)
                    {
                        StatusInfo ret = new StatusInfo();
                        ret.SetErrorMessage("ERROR_PURCHASE_MISSING");
                        return ret;
                    }
                }
                
            }

            if (!titular)
            {
                Tool.Player.PlayerOp.LeaveTitular(player, DBConfig.DBConfig.ConnectionParameters);
            }

            return SqlQuery.Update<SqlTablePlayer, SqlPlayer>(
                new SqlPlayer(player) { Titular = player.Titular }, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// These two empty methods carry OperationBehavior but not OperationContract, so neither is
        /// exposed as an operation of the contract.
        /// </summary>
        [OperationBehavior]
        public void UserChangePlayerSelection(SqlPlayer sqlPlayer)
        {
        }

        [OperationBehavior]
        public void UserConfirmPlayerSelection()
        {
        }
        #endregion

        #region Draft
        /// <summary>
        /// Opens a connection for one draft-round select and terminates it before returning; a
        /// result of another type becomes null.
        /// </summary>
        [OperationContract]
        public SqlDictionaryDraftRound SelectDraftRound(SqlFilterDraftRound filter)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            SqlTableDraftRound sqlTableDraftRound = new SqlTableDraftRound(sqlHandler);
            SqlDictionaryDraftRound sqlDictionaryDraftRound = sqlTableDraftRound.Select(filter) as SqlDictionaryDraftRound;

            sqlHandler.TerminateConnection();

            return sqlDictionaryDraftRound;
        }

        /// <summary>
        /// When the filter has no season, the current season of the filter's world is read from the
        /// info-current table and written into the filter, which changes the caller's filter
        /// object. If no info-current row exists, the season stays null. The joined rows then carry
        /// the extra draft-round data and the drafted player.
        /// </summary>
        [OperationContract]
        [ServiceKnownType(typeof(SqlPlayer))]
        [ServiceKnownType(typeof(SqlDraftRoundMore))]
        public SqlDictionaryDraftRoundJoin SelectDraftRoundJoin(SqlFilterDraftRound sqlFilter)
        {
            if (sqlFilter.Season == null)
            {
                var filter = new SqlFilterInfoCurrent {IdWorld = sqlFilter.IdWorld};
                var infocurrent = SqlQuery.Select<SqlTableInfoCurrent, SqlDictionaryInfoCurrent>(filter, DBConfig.DBConfig.ConnectionParameters);
                if (infocurrent.DataList.Count > 0)
                {
                    sqlFilter.Season = infocurrent.DataList[0].Season;
                }
            }

            // Select Table
            SqlTableDraftRoundJoin sqlTableDraftRoundJoin = new SqlTableDraftRoundJoin();
            sqlTableDraftRoundJoin.AddJoin(new SqlJoinDraftRoundMore());
            sqlTableDraftRoundJoin.AddJoin(new SqlJoinPlayer());

            return SqlQuery.Select<SqlDictionaryDraftRoundJoin>(sqlTableDraftRoundJoin, sqlFilter,
                                                               DBConfig.DBConfig.ConnectionParameters);

        }

        /// <summary>
        /// Reads draft players on a dedicated connection with the open, select, terminate sequence.
        /// </summary>
        [OperationContract]
        public SqlDictionaryDraftPlayer GetDraftPlayer(SqlFilterDraftPlayer filter)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            var sqlTableDraftPlayer = new SqlTableDraftPlayer(sqlHandler);
            SqlDictionaryDraftPlayer sqlDictionaryDraftPlayer = sqlTableDraftPlayer.Select(filter) as SqlDictionaryDraftPlayer;

            sqlHandler.TerminateConnection();

            return sqlDictionaryDraftPlayer;
        }
        #endregion

        [OperationContract]
        public SqlDictionaryInfoDraftTeamPlayer SelectInfoDraftTeamPlayer(SqlFilterInfoDraftTeamPlayer filter)
        {
            return SqlQuery.Select<SqlTableInfoDraftTeamPlayer, SqlDictionaryInfoDraftTeamPlayer>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Returns the same object that was passed in once the insert succeeds, or null on failure,
        /// so callers test for null instead of reading a StatusInfo.
        /// </summary>
        [OperationContract]
        public SqlInfoDraftTeamPlayer InsertInfoDraftTeamPlayer(SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer)
        {
            var status = SqlQuery.Insert<SqlTableInfoDraftTeamPlayer>(sqlInfoDraftTeamPlayer, DBConfig.DBConfig.ConnectionParameters);
            if (!status.Status)
                return null;

            return sqlInfoDraftTeamPlayer;
        }

        /// <summary>
        /// Deletes one draft row, then updates each row of the second list; each call uses its own
        /// connection from ConnectionParameters. The first failure, whether delete or update,
        /// returns ERROR_UPDATE_INFO_DRAFT_TEAM_PLAYER and leaves the work done before it in place.
        /// Success returns a new default StatusInfo, not the last call's status.
        /// </summary>
        [OperationContract]
        public StatusInfo DeleteInfoDraftTeamPlayer(SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer, List<SqlInfoDraftTeamPlayer> sqlInfoDraftTeamPlayerToUpdate)
        {
            StatusInfo status = SqlQuery.Delete<SqlTableInfoDraftTeamPlayer, SqlInfoDraftTeamPlayer>(sqlInfoDraftTeamPlayer, DBConfig.DBConfig.ConnectionParameters);
            if (!status.Status)
                return new StatusInfo("ERROR_UPDATE_INFO_DRAFT_TEAM_PLAYER");

            foreach (SqlInfoDraftTeamPlayer insuffisant in sqlInfoDraftTeamPlayerToUpdate)
            {
                status = SqlQuery.Update<SqlTableInfoDraftTeamPlayer>(insuffisant, DBConfig.DBConfig.ConnectionParameters);
                if (!status.Status)
                    return new StatusInfo("ERROR_UPDATE_INFO_DRAFT_TEAM_PLAYER");
            }

            return new StatusInfo();
        }

        /// <summary>
        /// Runs a single update on its own connection; a false result from the table is reported
        /// with the ERROR_UPDATE_MANAGER code.
        /// </summary>
        [OperationContract]
        public StatusInfo UpdateInfoDraftTeamPlayer(SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();


            StatusInfo status = new StatusInfo();
            SqlTableInfoDraftTeamPlayer sqlTableInfoDraftTeamPlayer = new SqlTableInfoDraftTeamPlayer(sqlHandler);
            if (!sqlTableInfoDraftTeamPlayer.Update(sqlInfoDraftTeamPlayer))
            {
                status = new StatusInfo("ERROR_UPDATE_MANAGER");
            }

            sqlHandler.TerminateConnection();

            return status;
        }

        /// <summary>
        /// Updates every row in the list without stopping. A failure sets the error status, but
        /// later rows are still tried, so the result tells only whether any update failed. No
        /// transaction wraps the loop.
        /// </summary>
        [OperationContract]
        public StatusInfo UpdateInfoDraftTeamPlayers(List<SqlInfoDraftTeamPlayer> sqlInfoDraftTeamPlayerList)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();


            StatusInfo status = new StatusInfo();
            SqlTableInfoDraftTeamPlayer sqlTableInfoDraftTeamPlayer = new SqlTableInfoDraftTeamPlayer(sqlHandler);
            foreach (var sqlInfoDraftTeamPlayer in sqlInfoDraftTeamPlayerList)
            {
                if (!sqlTableInfoDraftTeamPlayer.Update(sqlInfoDraftTeamPlayer))
                {
                    status = new StatusInfo("ERROR_UPDATE_INFO_DRAFT_TEAM_PLAYER");
                }
            }

            sqlHandler.TerminateConnection();

            return status;
        }

        /// <summary>
        /// Reads the turn-exchange rows of one team; the local named status holds the dictionary
        /// itself, not a StatusInfo.
        /// </summary>
        [OperationContract]
        public SqlDictionaryTurnExchange GetNextDraft(ulong idTeam)
        {
            SqlDictionaryTurnExchange status = SqlQuery.Select<SqlTableTurnExchange, SqlDictionaryTurnExchange>(new SqlFilterTurnExchange { IdTeam = idTeam }, DBConfig.DBConfig.ConnectionParameters);

            return status;
        }

        [OperationContract]
        public SqlDictionaryInfoDraftTeamPlayerType SelectInfoDraftTeamPlayerType(SqlFilterInfoDraftTeamPlayerType filter)
        {
            return SqlQuery.Select<SqlTableInfoDraftTeamPlayerType, SqlDictionaryInfoDraftTeamPlayerType>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Uses the same null-or-object convention as InsertInfoDraftTeamPlayer: the argument comes
        /// back on success and null on failure.
        /// </summary>
        [OperationContract]
        public SqlInfoDraftTeamPlayerType InsertInfoDraftTeamPlayerType(SqlInfoDraftTeamPlayerType sqlInfoDraftTeamPlayerType)
        {
            var status = SqlQuery.Insert<SqlTableInfoDraftTeamPlayerType>(sqlInfoDraftTeamPlayerType, DBConfig.DBConfig.ConnectionParameters);
            if (!status.Status)
                return null;

            return sqlInfoDraftTeamPlayerType;
        }

        /// <summary>
        /// Returns the updated object itself on success and null on failure, mirroring the insert
        /// above.
        /// </summary>
        [OperationContract]
        public SqlInfoDraftTeamPlayerType UpdateInfoDraftTeamPlayerType(SqlInfoDraftTeamPlayerType sqlInfoDraftTeamPlayerType)
        {
            var status = SqlQuery.Update<SqlTableInfoDraftTeamPlayerType>(sqlInfoDraftTeamPlayerType, DBConfig.DBConfig.ConnectionParameters);
            if (!status.Status)
                return null;

            return sqlInfoDraftTeamPlayerType;
        }

        /// <summary>
        /// Deletes each type row in turn and stops at the first failure, replacing its status with
        /// ERROR_UPDATE_INFO_DRAFT_TEAM_PLAYER_TYPE. Earlier deletes are kept, and an empty list
        /// returns default success.
        /// </summary>
        [OperationContract]
        public StatusInfo DeleteInfoDraftTeamPlayerType(List<SqlInfoDraftTeamPlayerType> sqlInfoDraftTeamPlayerToRemove)
        {
            StatusInfo status = new StatusInfo();
            foreach (var sqlInfoDraftTeamPlayerType in sqlInfoDraftTeamPlayerToRemove)
            {
                 status = SqlQuery.Delete<SqlTableInfoDraftTeamPlayerType, SqlInfoDraftTeamPlayerType>(sqlInfoDraftTeamPlayerType, DBConfig.DBConfig.ConnectionParameters);
                 if (!status.Status)
                 {
                     status = new StatusInfo("ERROR_UPDATE_INFO_DRAFT_TEAM_PLAYER_TYPE");
                     break;
                 }                                       
            }

            return status;
        }

        /// <summary>
        /// Removes all of a team's draft rows with one filtered delete; the next method does the
        /// same for the type rows.
        /// </summary>
        [OperationContract]
        public StatusInfo DeleteTeamInfoDraftTeamPlayer(uint idTeam)
        {
            var filter = new SqlFilterInfoDraftTeamPlayer { IdTeam = idTeam };

            var status = SqlQuery.Delete<SqlTableInfoDraftTeamPlayer>(filter, DBConfig.DBConfig.ConnectionParameters);
            return status;
        }

        [OperationContract]
        public StatusInfo DeleteTeamInfoDraftTeamPlayerType(uint idTeam)
        {
            var filter = new SqlFilterInfoDraftTeamPlayerType { IdTeam = idTeam };

            var status = SqlQuery.Delete<SqlTableInfoDraftTeamPlayerType>(filter, DBConfig.DBConfig.ConnectionParameters);
            return status;
        }


        #region Stat Player
        [OperationContract]
        public SqlDictionaryStatAgrPlayerMain SelectPlayerMainStat(SqlFilterStatAgrPlayerMain filter)
        {
            return SqlQuery.Select<SqlTableStatAgrPlayerMain, SqlDictionaryStatAgrPlayerMain>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public SqlDictionaryStatAgrPlayerMatch SelectPlayerStatLog(SqlFilterStatAgrPlayerMatch filter)
        {
            return SqlQuery.Select<SqlTableStatAgrPlayerMatch, SqlDictionaryStatAgrPlayerMatch>(filter, DBConfig.DBConfig.ConnectionParameters);
        }
        #endregion

        /// <summary>
        /// Reads team leader rows with the filter as given, through SqlQuery on
        /// ConnectionParameters.
        /// </summary>
        [OperationContract]
        public SqlDictionaryStatLeaderTeam SelectLeaderTeams(SqlFilterStatAgrLeaderTeam filter)
        {
            SqlDictionaryStatLeaderTeam ret = SqlQuery.Select<SqlTableStatAgrLeaderTeam, SqlDictionaryStatLeaderTeam>(filter, DBConfig.DBConfig.ConnectionParameters);
            return ret;
        }

        [OperationContract]
        public SqlDictionaryStatLeaderPlayer SelectLeaderPlayers(SqlFilterStatAgrLeaderPlayer filter)
        {
            SqlDictionaryStatLeaderPlayer ret = SqlQuery.Select<SqlTableStatAgrLeaderPlayer, SqlDictionaryStatLeaderPlayer>(filter, DBConfig.DBConfig.ConnectionParameters);
            return ret;
        }

        /// <summary>
        /// Has no OperationContract, so it stays internal; the query runs on the
        /// SqlJointStatRanking join type.
        /// </summary>
        public SqlDictionaryStatRanking SelectStatRanking(SqlFilterStatRanking filter)
        {
            return SqlQuery.Select<SqlJointStatRanking, SqlDictionaryStatRanking>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Turns each aggregated stat row into a StatPlayer built from its line and its header.
        /// filter.IdPlayer must have a value, since .Value is read for every row, and an empty
        /// result gives an empty list.
        /// </summary>
        [OperationContract]
        public List<StatPlayer> GetPlayerStat(SqlFilterStatAgrPlayer filter)
        {
            List<StatPlayer> statListPlayer = new List<StatPlayer>();

            var sqlDicoStatPlayer = SqlQuery.Select<SqlTableStatAgrPlayer, SqlDictionaryStatAgrPlayer>(filter, DBConfig.DBConfig.ConnectionParameters);
            foreach (SqlStatAgrPlayer sqlStatPlayer in sqlDicoStatPlayer.Data.Values)
            {
                statListPlayer.Add(new StatPlayer(filter.IdPlayer.Value, new RankLine(sqlStatPlayer), new RanckHeader(sqlStatPlayer)));
            }

            return statListPlayer;
        }

        /// <summary>
        /// Groups the stats of all a team's players by StatGroup, running one stat query per
        /// player. dico and values share the same List instances: the list created for a new group
        /// goes into dico and also into values, under a header built from the first row seen for
        /// that group. Rows appended through dico therefore show up in values. Example: players A
        /// and B with rows in one group give one header with two lines, A's first.
        /// </summary>
        [OperationContract]
        public Dictionary<RanckHeader, List<RankLine>> GetPlayersStats(ulong idTeam)
        {
            var dico = new Dictionary<SqlStatGroup, List<RankLine>>();
            var values = new Dictionary<RanckHeader, List<RankLine>>();

            var players = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer { IdTeam = idTeam }, DBConfig.DBConfig.ConnectionParameters);
            foreach (var player in players.Data.Values)
            {
                var sqlDicoStatPlayer = SqlQuery.Select<SqlTableStatAgrPlayer, SqlDictionaryStatAgrPlayer>(new SqlFilterStatAgrPlayer { IdPlayer = (player.Id)}, DBConfig.DBConfig.ConnectionParameters);
                foreach (SqlStatAgrPlayer sqlStatPlayer in sqlDicoStatPlayer.Data.Values)
                {
                    if (!dico.ContainsKey(sqlStatPlayer.StatGroup.Value))
                    {
                        dico.Add(sqlStatPlayer.StatGroup.Value, new List<RankLine>());
                        values.Add(new RanckHeader(sqlStatPlayer), dico[sqlStatPlayer.StatGroup.Value]);
                    }
                    dico[sqlStatPlayer.StatGroup.Value].Add(new RankLine(sqlStatPlayer));
                }
            }

            return values;
        }

        /// <summary>
        /// Builds one ranking per stat group for the filter, using the connection parameters of the
        /// given world. Groups are walked from 0 upward while Enum.IsDefined reports the value, so
        /// the first gap in the enum values ends the walk.
        /// </summary>
        [OperationContract]
        public Dictionary<RanckHeader, List<RankLine>> GetFullStat(SqlFilterStatAgrPlayer filter, ulong idWorld)
        {
            var values = new Dictionary<RanckHeader, List<RankLine>>();

            var sqlDicoStatPlayer = SqlQuery.Select<SqlTableStatAgrPlayer, SqlDictionaryStatAgrPlayer>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld));

            for (int groupIndex = 0; Enum.IsDefined(typeof(SqlStatGroup), groupIndex); groupIndex++)
            {
                SqlStatGroup sqlStatGroup = (SqlStatGroup)groupIndex;
                // Sorts the current group's rows by RankCriteria, highest first. The header is
                // built from the top row and the lines keep that order, and groups with no rows
                // are left out of the result.
                var statagrplayers =( from sqlStatAgrPlayer in sqlDicoStatPlayer.Data.Values where sqlStatAgrPlayer.StatGroup == sqlStatGroup orderby sqlStatAgrPlayer.RankCriteria descending select sqlStatAgrPlayer).ToList();
                if (statagrplayers.Count > 0)
                {
                    values.Add(new RanckHeader(statagrplayers[0]), ( from sqlStatAgrPlayer in  statagrplayers  select new RankLine(sqlStatAgrPlayer)).ToList());
                }

            }

            return values;
        }

        #region Stat Team

        /// <summary>
        /// Reads team aggregates from the world's connection parameters. When stat rows exist, each
        /// is wrapped as it is. When none exist, the teams of the filter's league are listed
        /// instead, with stat objects holding only IdTeam, the team name as TeamProfile and the
        /// league, so the caller still gets one row per team.
        /// </summary>
        [OperationContract]
        public List<SqlStatAgrTeamFull> SelectStatAgrTeamFull(SqlFilterStatAgrTeam filter, ulong idWorld)
        {
            SqlDictionaryStatAgrTeam statAgrTeams = SqlQuery.Select<SqlTableStatAgrTeam, SqlDictionaryStatAgrTeam>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld));
            List<SqlStatAgrTeamFull> listFull = new List<SqlStatAgrTeamFull>();

            if (statAgrTeams.Data.Count > 0)
            {
                foreach (SqlStatAgrTeam statAgrTeam in statAgrTeams.DataList)
                {
                    SqlStatAgrTeamFull fullStat = new SqlStatAgrTeamFull();
                    fullStat.SqlStatAgrTeam = statAgrTeam;
                    listFull.Add(fullStat);
                }
            }
            else
            {
                SqlDictionaryTeam teams = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(new SqlFilterTeam { League = filter.TypeLeague }, DBConfig.DBConfig.GetWorldParameter(idWorld));

                foreach (SqlTeam team in teams.DataList)
                {
                    SqlStatAgrTeamFull fullStat = new SqlStatAgrTeamFull();
                    fullStat.SqlStatAgrTeam = new SqlStatAgrTeam { IdTeam = team.Id, TeamProfile = team.Name, TypeLeague = team.League };
                    listFull.Add(fullStat);
                }
            }

            return listFull;
        }

        [OperationContract]
        public SqlDictionaryStatAgrPlayer SelectStatAgrPlayer(SqlFilterStatAgrPlayer filter)
        {
            return SqlQuery.Select<SqlTableStatAgrPlayer, SqlDictionaryStatAgrPlayer>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Reads team aggregates with the world's own connection parameters rather than the default
        /// ConnectionParameters.
        /// </summary>
        [OperationContract]
        public SqlDictionaryStatAgrTeam SelectStatAgrTeam(SqlFilterStatAgrTeam filter, ulong idWorld)
        {
            return SqlQuery.Select<SqlTableStatAgrTeam, SqlDictionaryStatAgrTeam>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld));
        }

        /// <summary>
        /// Maps the first stat row's two arrays onto named StatTeam fields. When nothing matches,
        /// the default StatTeam built with "-" is returned.
        /// </summary>
        [OperationContract]
        public StatTeam GetStatTeam(SqlFilterStatAgrTeam filter, ulong idWorld)
        {
            SqlDictionaryStatAgrTeam sqlDico = SqlQuery.Select<SqlTableStatAgrTeam, SqlDictionaryStatAgrTeam>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld));

            StatTeam statTeam = new StatTeam("-");

            if (sqlDico.Data.Count > 0)
            {
                SqlStatAgrTeam sqlStatAgrTeam = sqlDico.Data.Values.First();

                // Reads both arrays at indices 0 to 8 in a fixed order: total offense yards,
                // offense, total rushing, rushing, total passing, passing, sacks, field goals,
                // touchdowns. Each array therefore needs at least nine entries, and reordering
                // these lines changes which value lands in which field.
                int i = 0;
                statTeam.TeamTotalOffenseYard = sqlStatAgrTeam.TeamVsOpponent[i++];
                statTeam.TeamOffense = sqlStatAgrTeam.TeamVsOpponent[i++];
                statTeam.TeamTotalRushing = sqlStatAgrTeam.TeamVsOpponent[i++];
                statTeam.TeamRushing = sqlStatAgrTeam.TeamVsOpponent[i++];
                statTeam.TeamTotalPassing = sqlStatAgrTeam.TeamVsOpponent[i++];
                statTeam.TeamPassing = sqlStatAgrTeam.TeamVsOpponent[i++];
                statTeam.TeamSacks = sqlStatAgrTeam.TeamVsOpponent[i++];
                statTeam.TeamFieldGoal = sqlStatAgrTeam.TeamVsOpponent[i++];
                statTeam.TeamTouchDowns = sqlStatAgrTeam.TeamVsOpponent[i];
                
                i = 0;
                statTeam.OpponentTotalOffenseYard = sqlStatAgrTeam.OpponentVsTeam[i++];
                statTeam.OpponentOffense = sqlStatAgrTeam.OpponentVsTeam[i++];
                statTeam.OpponentTotalRushing = sqlStatAgrTeam.OpponentVsTeam[i++];
                statTeam.OpponentRushing = sqlStatAgrTeam.OpponentVsTeam[i++];
                statTeam.OpponentTotalPassing = sqlStatAgrTeam.OpponentVsTeam[i++];
                statTeam.OpponentPassing = sqlStatAgrTeam.OpponentVsTeam[i++];
                statTeam.OpponentSacks = sqlStatAgrTeam.OpponentVsTeam[i++];
                statTeam.OpponentFieldGoal = sqlStatAgrTeam.OpponentVsTeam[i++];
                statTeam.OpponentTouchDowns = sqlStatAgrTeam.OpponentVsTeam[i];
            }

            return statTeam;
        } 
        #endregion

        #region Generic Table
        /// <summary>
        /// Reads the whole player-type table without a filter, from the world's connection
        /// parameters.
        /// </summary>
        [OperationContract]  
        public SqlDictionaryPlayerType SelectTablePlayerType(ulong idWorld)
        {
            var sqlDictionaryPlayerType = SqlQuery.Select<SqlTablePlayerType, SqlDictionaryPlayerType>(DBConfig.DBConfig.GetWorldParameter(idWorld));

            return sqlDictionaryPlayerType;
        }
        #endregion 

        #region Game
        /// <summary>
        /// NewSqlHandler takes the world id here, so the match stats are read through the handler
        /// built for that world.
        /// </summary>
        [OperationContract]
        public SqlDictionaryStatMatch SelectStatMatch(SqlFilterStatMatch filter, ulong idWorld)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            sqlHandler.OpenConnection();

            SqlTableStatMatch sqlTableStatMatch = new SqlTableStatMatch(sqlHandler);
            SqlDictionaryStatMatch sqlDictionaryStatMatch = sqlTableStatMatch.Select(filter) as SqlDictionaryStatMatch;

            sqlHandler.TerminateConnection();

            return sqlDictionaryStatMatch;
        }

        /// <summary>
        /// Selects full games through SqlJoinGame on a world-specific handler; a result of another
        /// type becomes null through 'as'.
        /// </summary>
        [OperationContract]
        public SqlDictionaryFullGame SelectFullGame(SqlFilterFullGame filter, ulong idWorld)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            sqlHandler.OpenConnection();

            SqlJoinGame sqlJoinGame = new SqlJoinGame(sqlHandler);
            SqlDictionaryFullGame sqlDictionaryFullGame = sqlJoinGame.Select(filter) as SqlDictionaryFullGame;

            sqlHandler.TerminateConnection();

            return sqlDictionaryFullGame;
        }

        /// <summary>
        /// Builds a team's playbook view. Every game is loaded with an empty filter, the team is
        /// read by id, and TeamOperation returns the game ids for the team's two playbook types.
        /// Each id is then looked up in the loaded games and copied into a SqlFullTeamGame with
        /// narrowed ids and enum-cast types. SelectUnique must find the team, and both playbook
        /// types must be set, since .Value is read.
        /// </summary>
        [OperationContract]
        public SqlDictionaryFullTeamGame SelectFullTeamGame(SqlFilterTeamGame filter, ulong idWorld)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            sqlHandler.OpenConnection();

            SqlJoinGame sqlJoinGame = new SqlJoinGame(sqlHandler);
            SqlDictionaryFullGame sqlDictionaryFullGame = sqlJoinGame.Select(new SqlFilterFullGame()) as SqlDictionaryFullGame;

            SqlTeam team = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new SqlFilter{Id = filter.IdTeam}, sqlHandler);

            List<ulong> ids = Tool.Team.TeamOperation.Instance.GetTeamPlaybook(team.Id, team.TypePlaybookAtt.Value, team.TypePlaybookDef.Value, sqlHandler);

            // The connection is terminated before the loop, which only reads data already in
            // memory.
            sqlHandler.TerminateConnection();

            var ret = new SqlDictionaryFullTeamGame();
            foreach(ulong id in ids)
            {
                SqlFullGame game = sqlDictionaryFullGame.Data[id];
                SqlFullTeamGame sqlObject = new SqlFullTeamGame { Id = id, IdGame = (uint)id, IdTeam = (uint)team.Id, IdFormation = (int)game.IdFormation, FormationName = game.NameFormation,Name = game.Name, TypeGame = (TypeGame)game.IdGameType, TypeGameGroup = (TypeGameGroup)game.IdGameTypeGroup };
                ret.Data[id] = sqlObject;
            }
            // Sets the status to default success explicitly, because this dictionary is assembled
            // by hand rather than returned by a query.
            ret.StatusInfoValue = new StatusInfo();

            return ret;
        }

        [OperationContract]
        public SqlDictionaryTeamGame SelectTeamGame(SqlFilterTeamGame filter)
        {
            return SqlQuery.Select<SqlTableTeamGame, SqlDictionaryTeamGame>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Reads game types joined with their formations, from the world's connection parameters.
        /// </summary>
        [OperationContract]
        public SqlDictionaryInfoGameType SelectInfoGameType(SqlFilter filter, ulong idWorld)
        {
            return SqlQuery.Select<SqlJoinGameTypeFormation, SqlDictionaryInfoGameType>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld));
        }

        /// <summary>
        /// The result of GetClampGamePlan is cast to SqlGamePlanOffensive, so a value of another
        /// type raises InvalidCastException; the defensive variant below does the same with
        /// DEFENSE.
        /// </summary>
        [OperationContract]
        public SqlGamePlanOffensive GetClampGamePlanOffensive(ulong idTeam)
        {
            return (SqlGamePlanOffensive)Tool.Team.TeamOperation.Instance.GetClampGamePlan(idTeam, TypeGamePlan.OFFENSE, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public SqlGamePlanDefensive GetClampGamePlanDefensive(ulong idTeam)
        {
            return (SqlGamePlanDefensive)Tool.Team.TeamOperation.Instance.GetClampGamePlan(idTeam, TypeGamePlan.DEFENSE, DBConfig.DBConfig.ConnectionParameters);
        }


        /// <summary>
        /// One connection serves all the per-class calls; it is opened before the loop and
        /// terminated after it. The loop increments the enum, so every integer value between the
        /// two bounds is passed, and the range must be contiguous.
        /// </summary>
        [OperationContract]
        public List<SqlGamePlanLight> GetListClampGamePlanLight(ulong idTeam)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            var listSitGamePlan = new List<SqlGamePlanLight>();
            // One plan per playbook GetClampGamePlanLight knows: the eight offensive, then the six
            // defensive ones.
            for (TypeGameClass gameClass = TypeGameClass.POWER_FOOTBALL; gameClass <= TypeGameClass.THREE_THREE_FIVE; gameClass++)
            {
                var sitGamePlan = Tool.Team.TeamOperation.Instance.GetClampGamePlanLight(idTeam, gameClass, sqlHandler);
                listSitGamePlan.Add(sitGamePlan);
            }

            sqlHandler.TerminateConnection();

            return listSitGamePlan;
        }

        /// <summary>
        /// Wraps TeamOperation.SaveTeamGame in a transaction: the tool works on the handler given,
        /// and its StatusInfo decides commit or rollback.
        /// </summary>
        [OperationContract]
        public StatusInfo SaveTeamGame(uint idTeam, TypeGameClass typePlaybook, List<SqlTeamGame> listGame)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            var status = Tool.Team.TeamOperation.Instance.SaveTeamGame(idTeam, typePlaybook, listGame, sqlHandler);

            if (status.Status)
                sqlHandler.CommitTransaction();
            else
                sqlHandler.RollbackTransaction();

            sqlHandler.TerminateConnection();

            return status;
        }
        #endregion

        #region GameEngine

        /// <summary>
        /// Casts the game and formation ids to int and loads the playbook display data for that
        /// pair through a new SqlPlaybookDisplay.
        /// </summary>
        [OperationContract]
        public SilverGame GetSilverGame(SqlFullGame sqlGame)
        {
            var sqlPlaybookDisplay = new SqlPlaybookDisplay();
            return sqlPlaybookDisplay.SqlGetSilverGame((int)sqlGame.Id, (int)sqlGame.IdFormation, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public SqlDictionaryInfoGamePlayer SelectInfoGamePlayer(SqlFilterInfoGamePlayer filter)
        {
            return SqlQuery.Select<SqlTableInfoGamePlayer, SqlDictionaryInfoGamePlayer>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Replaces a team's rows for one game in one transaction: delete by team and game, then
        /// insert each row with IdTeam forced to idTeam. A failed delete or insert rolls everything
        /// back and yields ERROR_SAVE_TEAM_GAME, and an empty list just clears the rows.
        /// </summary>
        [OperationContract]
        public StatusInfo SaveInfoGamePlayer(uint idTeam, uint idGame, List<SqlInfoGamePlayer> listGame)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            SqlTableInfoGamePlayer sqlTableInfoGamePlayer = new SqlTableInfoGamePlayer(sqlHandler);

            bool result = sqlTableInfoGamePlayer.Delete(new SqlFilterInfoGamePlayer { IdTeam = idTeam, IdGame = idGame });
            if (result)
            {
                foreach (SqlInfoGamePlayer sqlInfoGamePlayer in listGame)
                {
                    sqlInfoGamePlayer.IdTeam = idTeam;
                    if (!sqlTableInfoGamePlayer.Insert(sqlInfoGamePlayer))
                    {
                        result = false;
                        break;
                    }
                }
            }

            if (result)
                sqlHandler.CommitTransaction();
            else
                sqlHandler.RollbackTransaction();

            sqlHandler.TerminateConnection();

            if (!result)
                return new StatusInfo("ERROR_SAVE_TEAM_GAME");

            return new StatusInfo();
        }

        #endregion

        #region Training
        [OperationContract]
        public SqlDictionaryTraining SelectTraining(SqlFilterTraining sqlFilter)
        {
            return SqlQuery.Select<SqlTableTraining, SqlDictionaryTraining>(sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Single-row update, insert and delete through SqlQuery, each call on its own connection
        /// and with no transaction.
        /// </summary>
        [OperationContract]
        public StatusInfo UpdateTraining(SqlTraining sqlTraining)
        {
            return SqlQuery.Update<SqlTableTraining, SqlTraining>(sqlTraining, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public StatusInfo InsertTraining(SqlTraining sqlTraining)
        {
            return SqlQuery.Insert<SqlTableTraining, SqlTraining>(sqlTraining, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public StatusInfo DeleteTraining(SqlTraining sqlTraining)
        {
            return SqlQuery.Delete<SqlTableTraining, SqlTraining>(sqlTraining, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Swaps a set of training rows in one transaction. Every row in oldTraining is deleted,
        /// then every row in training is inserted. The first failure stops its loop, skips the
        /// insert phase if it happened during deletion, and leads to a rollback.
        /// ERROR_DELETE_TRAINING or ERROR_INSERT_TRAINING tells which phase failed.
        /// </summary>
        [OperationContract]
        public StatusInfo RegisterTraining(List<SqlTraining> training, List<SqlTraining> oldTraining)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            StatusInfo statusInfo = new StatusInfo();

            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            SqlTableTraining sqlTableTraining = new SqlTableTraining(sqlHandler);

            foreach (var trainingToRemove in oldTraining)
            {
                if (!sqlTableTraining.Delete(trainingToRemove))
                {
                    statusInfo = new StatusInfo("ERROR_DELETE_TRAINING");
                    break;
                }
            }

            if (statusInfo.Status)
            {
                foreach (var sqlTraining in training)
                {
                    if (!sqlTableTraining.Insert(sqlTraining))
                    {
                        statusInfo = new StatusInfo("ERROR_INSERT_TRAINING");
                        break;
                    }
                }
            }

            if (statusInfo.Status)
                sqlHandler.CommitTransaction();
            else
                sqlHandler.RollbackTransaction();

            sqlHandler.TerminateConnection();

            return statusInfo;
        }

        /// <summary>
        /// Opens a connection for one select of training game results and terminates it before
        /// returning.
        /// </summary>
        [OperationContract]
        public SqlDictionaryTrainingGameResult SelectTrainingGameResult(SqlFilterTrainingGameResult filter)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            SqlTableTrainingGameResult sqlTableTrainingGameResult = new SqlTableTrainingGameResult(sqlHandler);
            SqlDictionaryTrainingGameResult sqlDictionaryTrainingGameResult = sqlTableTrainingGameResult.Select(filter) as SqlDictionaryTrainingGameResult;

            sqlHandler.TerminateConnection();

            return sqlDictionaryTrainingGameResult;
        }

        /// <summary>
        /// Runs a single insert without a transaction; a false result from the table becomes
        /// ERROR_INSERT_TRAINING_GAME.
        /// </summary>
        [OperationContract]
        public StatusInfo InsertTrainingGameResult(SqlTrainingGameResult sqlObject)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            StatusInfo statusInfo = new StatusInfo();

            sqlHandler.OpenConnection();
            SqlTableTrainingGameResult sqlTableTrainingGameResult = new SqlTableTrainingGameResult(sqlHandler);

            if (!sqlTableTrainingGameResult.Insert(sqlObject))
            {
                statusInfo = new StatusInfo("ERROR_INSERT_TRAINING_GAME");
            }

            sqlHandler.TerminateConnection();

            return statusInfo;
        }

        [OperationContract]
        public SqlDictionaryTrainingResult SelectTrainingResult(SqlFilterTrainingResult filter)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();
            SqlTableTrainingResult sqlTableTrainingResult = new SqlTableTrainingResult(sqlHandler);
            SqlDictionaryTrainingResult sqlDictionaryTrainingResult = sqlTableTrainingResult.Select(filter) as SqlDictionaryTrainingResult;
            sqlHandler.TerminateConnection();

            return sqlDictionaryTrainingResult;
        }

        /// <summary>
        /// Runs a single insert; a failure is reported with ERROR_INSERT_TRAINING, the same code
        /// RegisterTraining uses for its insert phase.
        /// </summary>
        [OperationContract]
        public StatusInfo InsertTrainingResult(SqlTrainingResult sqlObject)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            StatusInfo statusInfo = new StatusInfo();

            sqlHandler.OpenConnection();
            SqlTableTrainingResult sqlTableTrainingResult = new SqlTableTrainingResult(sqlHandler);

            if (!sqlTableTrainingResult.Insert(sqlObject))
            {
                statusInfo = new StatusInfo("ERROR_INSERT_TRAINING");
            }

            sqlHandler.TerminateConnection();

            return statusInfo;
        }

        /// <summary>
        /// A failed delete is reported with ERROR_DELETE_TRAINING, the code RegisterTraining uses
        /// for its delete phase.
        /// </summary>
        [OperationContract]
        public StatusInfo DeleteTrainingResult(SqlTrainingResult sqlObject)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            StatusInfo statusInfo = new StatusInfo();

            sqlHandler.OpenConnection();

            SqlTableTrainingResult sqlTableTrainingResult = new SqlTableTrainingResult(sqlHandler);
            if (!sqlTableTrainingResult.Delete(sqlObject))
            {
                statusInfo = new StatusInfo("ERROR_DELETE_TRAINING");
            }

            sqlHandler.TerminateConnection();

            return statusInfo;
        }
        #endregion

        [OperationContract]
        public SqlDictionaryFormation SelectFormation(SqlFilterFormation filter)
        {
            return SqlQuery.Select<SqlTableFormation, SqlDictionaryFormation>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        #region Match Modifiers
        /// <summary>
        /// Reads player match modifiers on a dedicated connection; a result of another type becomes
        /// null.
        /// </summary>
        [OperationContract]
        public SqlDictionaryInfoPlayerMatchModifier SelectInfoPlayerMatchModifier(SqlFilterInfoPlayerMatchModifier filter)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            SqlTableInfoPlayerMatchModifier sqlTableInfoPlayerMatchModifier = new SqlTableInfoPlayerMatchModifier(sqlHandler);
            SqlDictionaryInfoPlayerMatchModifier sqlDictionaryInfoPlayerMatchModifier = sqlTableInfoPlayerMatchModifier.Select(filter) as SqlDictionaryInfoPlayerMatchModifier;

            sqlHandler.TerminateConnection();

            return sqlDictionaryInfoPlayerMatchModifier;
        }

        /// <summary>
        /// Player and team modifier inserts both report failure with
        /// ERROR_INSERT_INFO_MATCH_MODIFIER, so the code alone does not say which table refused the
        /// row.
        /// </summary>
        [OperationContract]
        public StatusInfo InsertInfoPlayerMatchModifier(SqlInfoPlayerMatchModifier sqlInfoMatchModifier)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            StatusInfo statusInfo = new StatusInfo();

            sqlHandler.OpenConnection();

            SqlTableInfoPlayerMatchModifier sqlTableInfoPlayerMatchModifier = new SqlTableInfoPlayerMatchModifier(sqlHandler);
            if (!sqlTableInfoPlayerMatchModifier.Insert(sqlInfoMatchModifier))
            {
                statusInfo = new StatusInfo("ERROR_INSERT_INFO_MATCH_MODIFIER");
            }

            sqlHandler.TerminateConnection();

            return statusInfo;
        }

        [OperationContract]
        public SqlDictionaryInfoTeamMatchModifier SelectInfoTeamMatchModifier(SqlFilterInfoTeamMatchModifier filter)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            SqlTableInfoTeamMatchModifier sqlTableInfoTeamMatchModifier = new SqlTableInfoTeamMatchModifier(sqlHandler);
            SqlDictionaryInfoTeamMatchModifier sqlDictionaryInfoTeamMatchModifier = sqlTableInfoTeamMatchModifier.Select(filter) as SqlDictionaryInfoTeamMatchModifier;

            sqlHandler.TerminateConnection();

            return sqlDictionaryInfoTeamMatchModifier;
        }

        [OperationContract]
        public StatusInfo InsertInfoTeamMatchModifier(SqlInfoTeamMatchModifier sqlInfoMatchModifier)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            StatusInfo statusInfo = new StatusInfo();

            sqlHandler.OpenConnection();

            SqlTableInfoTeamMatchModifier sqlTableInfoTeamMatchModifier = new SqlTableInfoTeamMatchModifier(sqlHandler);
            if (!sqlTableInfoTeamMatchModifier.Insert(sqlInfoMatchModifier))
            {
                statusInfo = new StatusInfo("ERROR_INSERT_INFO_MATCH_MODIFIER");
            }

            sqlHandler.TerminateConnection();

            return statusInfo;
        }
        #endregion

        #region PlayerGameKnowledge
        /// <summary>
        /// Inserts and updates of game knowledge use one connection per call, with no transaction,
        /// and map a false table result to a code naming the operation.
        /// </summary>
        [OperationContract]
        public StatusInfo InsertPlayerGameKnowledge(SqlPlayerGameKnowledge sqlObject)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            StatusInfo statusInfo = new StatusInfo();

            sqlHandler.OpenConnection();

            SqlTablePlayerGameKnowledge sqlTable = new SqlTablePlayerGameKnowledge(sqlHandler);
            if (!sqlTable.Insert(sqlObject))
            {
                statusInfo = new StatusInfo("ERROR_INSERT_PLAYER_GAME_KNOWLEDGE");
            }

            sqlHandler.TerminateConnection();

            return statusInfo;
        }

        [OperationContract]
        public StatusInfo UpdatePlayerGameKnowledge(SqlPlayerGameKnowledge sqlObject)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            StatusInfo statusInfo = new StatusInfo();

            sqlHandler.OpenConnection();

            SqlTablePlayerGameKnowledge sqlTable = new SqlTablePlayerGameKnowledge(sqlHandler);
            if (!sqlTable.Update(sqlObject))
            {
                statusInfo = new StatusInfo("ERROR_UPDATE_PLAYER_GAME_KNOWLEDGE");
            }

            sqlHandler.TerminateConnection();

            return statusInfo;
        }

        [OperationContract]
        public SqlDictionaryPlayerGameKnowledge SelectPlayerGameKnowledge(SqlFilterPlayerGameKnowledge sqlFilter)
        {
            return SqlQuery.Select<SqlTablePlayerGameKnowledge, SqlDictionaryPlayerGameKnowledge>(sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }
        #endregion

        [OperationContract]
        public SqlDictionaryStatAgrTeamGame SelectStatAgrTeamGame(SqlFilterStatAgrTeamGame sqlFilter)
        {
            return SqlQuery.Select<SqlTableStatAgrTeamGame, SqlDictionaryStatAgrTeamGame>(sqlFilter, DBConfig.DBConfig.ConnectionParameters);
        }

        #region Connection Management
        /// <summary>
        /// Switches MultiBase to the filter's world and leaves it set after the read; IdWorld must
        /// have a value and is narrowed to uint.
        /// </summary>
        [OperationContract]
        public SqlDictionaryInfoCurrent SelectInfoCurrent(SqlFilterInfoCurrent filter)
        {
            Handler.MultiBase.Instance.SetWorldParameter((uint)filter.IdWorld.Value);
            return SqlQuery.Select<SqlTableInfoCurrent, SqlDictionaryInfoCurrent>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Binds MultiBase to idWorld for the calls that follow and returns that world's
        /// info-current rows. The world is not reset here.
        /// </summary>
        [OperationContract]
        public SqlDictionaryInfoCurrent WorldConnection(ulong idWorld)
        {
            Handler.MultiBase.Instance.SetWorldParameter(idWorld);

            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            SqlTableInfoCurrent sqlTableInfoCurrent = new SqlTableInfoCurrent(sqlHandler);
            SqlDictionaryInfoCurrent sqlDictionaryInfoCurrent = sqlTableInfoCurrent.Select(new SqlFilterInfoCurrent { IdWorld = idWorld }) as SqlDictionaryInfoCurrent;

            sqlHandler.TerminateConnection();

            return sqlDictionaryInfoCurrent;
        }
        #endregion

        /// <summary>
        /// Takes five enum parameters and uses none of them; it only writes a fixed line to the
        /// console.
        /// </summary>
        [OperationContract]
        public void BigTurtleBattleFunc(TypePlayerGroup playerGroup, TypeGameGroup gameGroup, TypeTraining training, TypeGame test, OffsetDay off)
        {
            Console.WriteLine("In Turtles we trust....");
        }

        #region Transfert Management
        /// <summary>
        /// Inserts a transfer on one connection without a transaction. A wish (IsOffer false) only
        /// adds a transfer news item. An offer must first pass the roster check and then the budget
        /// check, which return TRANSFER_ERROR_ROSTER or BUDGET_TOO_LOW and close the connection
        /// before anything is written; an offer that passes gets an offer news item. The news is
        /// always written before the transfer row, and IsOffer must have a value.
        /// </summary>
        [OperationContract]
        public StatusInfo InsertTransfert(SqlTransfert sqlTransfert)
        {
            SqlHandler sqlHandler = new SqlHandler(DBConfig.DBConfig.ConnectionParameters);
            sqlHandler.OpenConnection();

            if (!sqlTransfert.IsOffer.Value)
            {
                Tool.NewsInsertion.News.InsertNewsTransfer(sqlTransfert, sqlHandler);
            }
            else
            {
                if (!Tool.Roster.RosterCheck.Instance.IsTransferAllowed(0, sqlTransfert, null, sqlHandler))
                {
                    sqlHandler.CloseConnection();
                    return new StatusInfo("TRANSFER_ERROR_ROSTER");
                }

                if (!Tool.Money.Budget.Instance.IsEnoughBudget(sqlTransfert, sqlHandler))
                {
                    sqlHandler.CloseConnection();
                    return new StatusInfo("BUDGET_TOO_LOW");
                }

                Tool.NewsInsertion.News.InsertNewsTransferOffer(sqlTransfert, sqlHandler);
            }

            StatusInfo status = SqlQuery.Insert<SqlTableTransfert>(sqlTransfert, sqlHandler);

            sqlHandler.CloseConnection();

            return status;
        }

        /// <summary>
        /// Re-checks only offers against roster and budget before the update, in the same order as
        /// InsertTransfert; wishes are updated without checks and without news.
        /// </summary>
        [OperationContract]
        public StatusInfo UpdateTransfert(SqlTransfert sqlTransfert)
        {
            SqlHandler sqlHandler = new SqlHandler(DBConfig.DBConfig.ConnectionParameters);
            sqlHandler.OpenConnection();

            if (sqlTransfert.IsOffer.Value)
            {
                if (!Tool.Roster.RosterCheck.Instance.IsTransferAllowed(0, sqlTransfert, null, sqlHandler))
                {
                    sqlHandler.CloseConnection();
                    return new StatusInfo("TRANSFER_ERROR_ROSTER");
                }

                if (!Tool.Money.Budget.Instance.IsEnoughBudget(sqlTransfert, sqlHandler))
                {
                    sqlHandler.CloseConnection();
                    return new StatusInfo("BUDGET_TOO_LOW");
                }
            }

            StatusInfo status = SqlQuery.Update<SqlTableTransfert>(sqlTransfert, sqlHandler);

            sqlHandler.CloseConnection();

            return status;
        }

        [OperationContract]
        public SqlDictionaryTransfert SelectTransfert(SqlFilterTransfert filter)
        {
            return SqlQuery.Select<SqlTableTransfert, SqlDictionaryTransfert>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public StatusInfo DeleteTransfert(SqlTransfert sqlTransfert)
        {
            return SqlQuery.Delete<SqlTableTransfert, SqlTransfert>(sqlTransfert, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Writes the decline news only after the delete succeeded; the news call opens its own
        /// connection from ConnectionParameters.
        /// </summary>
        [OperationContract]
        public StatusInfo DeleteTransfertDecline(SqlTransfert sqlTransfert)
        {
            StatusInfo status = SqlQuery.Delete<SqlTableTransfert, SqlTransfert>(sqlTransfert, DBConfig.DBConfig.ConnectionParameters);
            if (status.Status)
                Tool.NewsInsertion.News.InsertNewsTransferDeclined(sqlTransfert, DBConfig.DBConfig.ConnectionParameters);

            return status;
        }

        /// <summary>
        /// Filters the delete on IdPlayer alone, so every transfer row of that player is removed,
        /// not only the row passed in. The cancel news follows a successful delete.
        /// </summary>
        [OperationContract]
        public StatusInfo RemoveTransfertWish(SqlTransfert sqlTransfert)
        {
            StatusInfo status = SqlQuery.Delete<SqlTableTransfert>(new SqlFilterTransfert { IdPlayer = sqlTransfert.IdPlayer }, DBConfig.DBConfig.ConnectionParameters);
            if (status.Status)
                Tool.NewsInsertion.News.InsertNewsTransferCancelled(sqlTransfert, DBConfig.DBConfig.ConnectionParameters);

            return status;
        }

        /// <summary>
        /// Creates the handler here but neither opens nor closes it in this method;
        /// ValidateTransfert receives it as it is.
        /// </summary>
        [OperationContract]
        public StatusInfo ValidateTransfert(SqlTransfert sqlTransfert)
        {
            return Tool.Exchange.Transfert.Instance.ValidateTransfert(DBConfig.DBConfig.NewSqlHandler(), sqlTransfert);
        }

        [OperationContract]
        public SqlDictionaryTurnExchange SelectTurnExchange(SqlFilterTurnExchange filter)
        {
            return SqlQuery.Select<SqlTableTurnExchange, SqlDictionaryTurnExchange>(filter, DBConfig.DBConfig.ConnectionParameters);
        }
        #endregion

        #region PlayerFace
        [OperationContract]
        public SqlDictionaryPlayerFace SelectPlayerFace(SqlFilterPlayerFace filter)
        {
            return SqlQuery.Select<SqlTablePlayerFace, SqlDictionaryPlayerFace>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Refuses face deletion with ACCESS_DENIED and never touches the table.
        /// </summary>
        [OperationContract]
        public StatusInfo DeletePlayerFace(SqlPlayerFace face)
        {
            return new StatusInfo("ACCESS_DENIED");
        }
        #endregion

        #region Bonus
        /// <summary>
        /// Each bonus read is a plain filtered select, one per bonus table, through SqlQuery on
        /// ConnectionParameters.
        /// </summary>
        [OperationContract]
        public SqlDictionaryBonusGM SelectBonusGM(SqlFilterBonusGM filter)
        {
            return SqlQuery.Select<SqlTableBonusGM, SqlDictionaryBonusGM>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public SqlDictionaryBonusHC SelectBonusHC(SqlFiterBonusHC filter)
        {
            return SqlQuery.Select<SqlTableBonusHC, SqlDictionaryBonusHC>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public SqlDictionaryBonusAssitant SelectBonusAssitant(SqlFilterBonusAssitant filter)
        {
            return SqlQuery.Select<SqlTableBonusAssitant, SqlDictionaryBonusAssitant>(filter, DBConfig.DBConfig.ConnectionParameters);
        }
        #endregion

        #region Game Plan
        /// <summary>
        /// Has no OperationContract; it is the helper shared by AddGamePlanCriteria and
        /// GetGamePlanCriteria. It inserts the criteria row, then the plan rows its type needs: one
        /// offensive row for OFFENSE, one defensive row for DEFENSE, and for SPECIAL a special row
        /// followed by an offensive row. Each plan row is built from the team id and sqlCriteria.Id
        /// as it stands after the criteria insert. It returns null as soon as an insert fails.
        /// </summary>
        public SqlGamePlan DoAddGamePlanCriteria(SqlGamePlanCriteria sqlCriteria)
        {
            SqlGamePlan sqlGamePlan = new SqlGamePlan();

            StatusInfo statusCriteria = SqlQuery.Insert<SqlTableGamePlanCriteria, SqlGamePlanCriteria>(sqlCriteria, DBConfig.DBConfig.ConnectionParameters);
            if (!statusCriteria.Status)
                return null;

            // Starts from a failed status, so a TypeGamePlan that matches no case also ends in a
            // null return.
            StatusInfo status = new StatusInfo("Failed");
            switch (sqlCriteria.TypeGamePlan)
            {
                case TypeGamePlan.OFFENSE:
                    status = SqlQuery.Insert<SqlTableGamePlanOffensive, SqlGamePlanOffensive>(new SqlGamePlanOffensive(sqlCriteria.IdTeam, sqlCriteria.Id), DBConfig.DBConfig.ConnectionParameters);
                    break;
                case TypeGamePlan.DEFENSE:
                    status = SqlQuery.Insert<SqlTableGamePlanDefensive, SqlGamePlanDefensive>(new SqlGamePlanDefensive(sqlCriteria.IdTeam, sqlCriteria.Id), DBConfig.DBConfig.ConnectionParameters);
                    break;
                case TypeGamePlan.SPECIAL:
                    status = SqlQuery.Insert<SqlTableGamePlanSpecial, SqlGamePlanSpecial>(new SqlGamePlanSpecial(sqlCriteria.IdTeam, sqlCriteria.Id), DBConfig.DBConfig.ConnectionParameters);
                    if (status.Status)
                    {
                        // For SPECIAL, IdSpecial keeps the special row's id, while Id below
                        // receives the offensive row's id from the second insert; EraseGamePlan
                        // deletes by both.
                        sqlGamePlan.IdSpecial = status.Id;
                        status = SqlQuery.Insert<SqlTableGamePlanOffensive, SqlGamePlanOffensive>(new SqlGamePlanOffensive(sqlCriteria.IdTeam, sqlCriteria.Id), DBConfig.DBConfig.ConnectionParameters);
                    }
                    break;
            }

            if (!status.Status)
                return null;

            sqlGamePlan.Id = status.Id;
            sqlGamePlan.IdCriteria = statusCriteria.Id;
            sqlGamePlan.IdTeam = sqlCriteria.IdTeam;

            return sqlGamePlan;
        }

        /// <summary>
        /// Creating an extra plan requires at least one eGamePlan purchase. Without one the caller
        /// gets null, the same value a failed insert gives.
        /// </summary>
        [OperationContract]
        public SqlGamePlan AddGamePlanCriteria(SqlGamePlanCriteria sqlCriteria)
        {
            var purchaseDic = SqlQuery.Select<SqlTablePurchase, SqlDictionaryPurchase>(new SqlFilterPurchase { TypePurchase = TypePurchase.eGamePlan }, DBConfig.DBConfig.ConnectionParameters);
            if (purchaseDic.Data.Count == 0)
                return null;

            return DoAddGamePlanCriteria(sqlCriteria);
        }

        /// <summary>
        /// Deletes the plan rows by type, using Id for the offensive or defensive row and IdSpecial
        /// plus Id for SPECIAL. The criteria row is then deleted whatever the plan deletes
        /// returned. A failed plan delete is returned as it is; otherwise the criteria delete's
        /// status comes back with its Id set to the criteria id. IdCriteria must have a value.
        /// </summary>
        [OperationContract]
        public StatusInfo EraseGamePlan(SqlGamePlan sqlPlan)
        {
            StatusInfo status = new StatusInfo("Failed");
            switch (sqlPlan.TypeGamePlan)
            {
                case TypeGamePlan.OFFENSE:
                    status = SqlQuery.Delete<SqlTableGamePlanOffensive, SqlGamePlanOffensive>(new SqlGamePlanOffensive(sqlPlan.Id), DBConfig.DBConfig.ConnectionParameters);
                    break;
                case TypeGamePlan.DEFENSE:
                    status = SqlQuery.Delete<SqlTableGamePlanDefensive, SqlGamePlanDefensive>(new SqlGamePlanDefensive(sqlPlan.Id), DBConfig.DBConfig.ConnectionParameters);
                    break;
                case TypeGamePlan.SPECIAL:
                    status = SqlQuery.Delete<SqlTableGamePlanSpecial, SqlGamePlanSpecial>(new SqlGamePlanSpecial(sqlPlan.IdSpecial), DBConfig.DBConfig.ConnectionParameters);
                    if (status.Status)
                        status = SqlQuery.Delete<SqlTableGamePlanOffensive, SqlGamePlanOffensive>(new SqlGamePlanOffensive(sqlPlan.Id), DBConfig.DBConfig.ConnectionParameters);
                    break;
            }

            StatusInfo statusCriteria = SqlQuery.Delete<SqlTableGamePlanCriteria, SqlGamePlanCriteria>(new SqlGamePlanCriteria(sqlPlan.IdCriteria.Value), DBConfig.DBConfig.ConnectionParameters);
            if (!status.Status)
                return status;

            statusCriteria.Id = sqlPlan.IdCriteria.Value;
            return statusCriteria;
        }

        /// <summary>
        /// Gets or creates the criteria. If the filter finds none, one is created for the filter's
        /// team and plan type through DoAddGamePlanCriteria and the select runs again. A failed
        /// creation returns an empty dictionary carrying ERROR_ADD_CRITERIA. IdTeam and
        /// TypeGamePlan must be set in the filter.
        /// </summary>
        [OperationContract]
        public SqlDictionaryGamePlanCriteria GetGamePlanCriteria(SqlFilterGamePlanCriteria filter)
        {
            SqlDictionaryGamePlanCriteria sqlDictionary = SelectGamePlanCriteria(filter);
            if (sqlDictionary.Data.Count == 0)
            {
                var sqlCriteria = new SqlGamePlanCriteria { IdTeam = filter.IdTeam.Value, TypeGamePlan = filter.TypeGamePlan.Value };

                if (DoAddGamePlanCriteria(sqlCriteria) == null)
                {
                    sqlDictionary = new SqlDictionaryGamePlanCriteria();
                    sqlDictionary.StatusInfoValue = new StatusInfo("ERROR_ADD_CRITERIA");
                }
                else
                {
                    sqlDictionary = SqlQuery.Select<SqlTableGamePlanCriteria, SqlDictionaryGamePlanCriteria>(filter, DBConfig.DBConfig.ConnectionParameters);
                }
            }

            return sqlDictionary;
        }

        [OperationContract]
        public SqlDictionaryGamePlanCriteria SelectGamePlanCriteria(SqlFilterGamePlanCriteria filter)
        {
            return SqlQuery.Select<SqlTableGamePlanCriteria, SqlDictionaryGamePlanCriteria>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Select and update pairs follow for each plan kind, each a single SqlQuery call on
        /// ConnectionParameters.
        /// </summary>
        [OperationContract]
        public SqlDictionaryGamePlanOffensive SelectGamePlanOffensive(SqlFilterGamePlan filter)
        {
            return SqlQuery.Select<SqlTableGamePlanOffensive, SqlDictionaryGamePlanOffensive>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public StatusInfo UpdateGamePlanOffensive(SqlGamePlanOffensive gamePlan)
        {
            return SqlQuery.Update<SqlTableGamePlanOffensive, SqlGamePlanOffensive>(gamePlan, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public SqlDictionaryGamePlanDefensive SelectGamePlanDefensive(SqlFilterGamePlan filter)
        {
            return SqlQuery.Select<SqlTableGamePlanDefensive, SqlDictionaryGamePlanDefensive>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public StatusInfo UpdateGamePlanDefensive(SqlGamePlanDefensive gamePlan)
        {
            return SqlQuery.Update<SqlTableGamePlanDefensive, SqlGamePlanDefensive>(gamePlan, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public SqlDictionaryGamePlanSpecial SelectGamePlanSpecial(SqlFilterGamePlan filter)
        {
            return SqlQuery.Select<SqlTableGamePlanSpecial, SqlDictionaryGamePlanSpecial>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public StatusInfo UpdateGamePlanSpecial(SqlGamePlanSpecial gamePlan)
        {
            return SqlQuery.Update<SqlTableGamePlanSpecial, SqlGamePlanSpecial>(gamePlan, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public SqlDictionaryGamePlanLight SelectGamePlanLight(SqlFilterGamePlanLight filter)
        {
            return SqlQuery.Select<SqlTableGamePlanLight, SqlDictionaryGamePlanLight>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        [OperationContract]
        public StatusInfo UpdateGamePlanLight(SqlGamePlanLight gamePlan)
        {
            return SqlQuery.Update<SqlTableGamePlanLight, SqlGamePlanLight>(gamePlan, DBConfig.DBConfig.ConnectionParameters);
        }
        #endregion

        [OperationContract]
        public SqlDictionaryChampionship SelectChampionship(SqlFilterChampionship filter)
        {
            return SqlQuery.Select<SqlTableChampionship, SqlDictionaryChampionship>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        #region Mail Management
        /// <summary>
        /// Reading mail marks it as received: after the select, every recipient row matched by the
        /// same filter gets Recept = true. The dictionary was read before that update, so it still
        /// shows the earlier Recept values, and the update's status is not checked.
        /// </summary>
        [OperationContract]
        public SqlDictionaryMail SelectMail(SqlFilterMail filter)
        {
            SqlDictionaryMail sqlDictionaryMail = SqlQuery.Select<SqlTableJoinMail, SqlDictionaryMail>(filter, DBConfig.DBConfig.ConnectionParameters);

            SqlMailRecipient sqlMailRecipient = new SqlMailRecipient { Recept = true };
            SqlQuery.Update<SqlTableMailRecipient>(sqlMailRecipient, filter, DBConfig.DBConfig.ConnectionParameters);

            return sqlDictionaryMail;
        }

        /// <summary>
        /// Removes recipient rows, then deletes the mail itself once it has no recipient left.
        /// Example: mail 42 goes to teams 3 and 5. When team 3 deletes, one recipient remains and
        /// the mail stays; when team 5 deletes, none remain and mail 42 is removed. No transaction
        /// spans these steps, and IdMail must be set.
        /// </summary>
        [OperationContract]
        public StatusInfo DeleteMail(SqlFilterMailRecipient filterMail)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            StatusInfo statusInfo = SqlQuery.Delete<SqlTableMailRecipient>(filterMail, sqlHandler);
            if (statusInfo.Status)
            {
                SqlDictionaryMailRecipient sqlDictionaryMailRecipient = SqlQuery.Select<SqlTableMailRecipient, SqlDictionaryMailRecipient>(new SqlFilterMailRecipient { IdMail = filterMail.IdMail }, sqlHandler);
                statusInfo = sqlDictionaryMailRecipient.StatusInfoValue;
                if (statusInfo.Status && sqlDictionaryMailRecipient.Data.Count() == 0)
                {
                    SqlMail sqlMail = new SqlMail();
                    sqlMail.Id = filterMail.IdMail.Value;
                    statusInfo = SqlQuery.Delete<SqlTableMail>(sqlMail, sqlHandler);
                }
            }

            sqlHandler.TerminateConnection();

            return statusInfo;
        }

        /// <summary>
        /// Creates a mail and its recipient rows in one transaction. The mail row is stamped with
        /// the local server time and inserted first, so its id is available for the recipients, and
        /// that id is also returned in the status. Any failed insert rolls back the mail and all
        /// its recipients.
        /// </summary>
        [OperationContract]
        public StatusInfo NewMail(SqlNewMail mail)
        {
            StatusInfo statusInfo = new StatusInfo();

            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();

            sqlHandler.StartTransaction();

            SqlMail sqlMail = new SqlMail();
            sqlMail.Date = DateTime.Now;
            sqlMail.IdFromTeam = mail.FromTeamId;
            sqlMail.Subject = mail.Subject;
            sqlMail.Mail = mail.Mail;

            SqlTableMail sqlTableMail = new SqlTableMail();
            sqlTableMail.SetSqlHandler(sqlHandler);

            if (!sqlTableMail.Insert(sqlMail))
            {
                statusInfo = new StatusInfo("ERROR_INSERT_NEW_MAIL TEAMID = " + mail.FromTeamId);
            }
            else
            {
                statusInfo.Id = sqlMail.Id;
            }

            if (statusInfo.Status)
            {
                // Remembers which teams already have a recipient row, so a team listed twice gets
                // one row: IdToTeams 5, 7, 5 yields rows for 5 and 7. The 10 is only the list's
                // starting capacity.
                List<ulong> listIdToTeam = new List<ulong>(10);
                foreach (ulong idtoTeam in mail.IdToTeams)
                {
                    if (!listIdToTeam.Contains(idtoTeam))
                    {
                        SqlMailRecipient sqlMailRecipient = new SqlMailRecipient();
                        sqlMailRecipient.IdMail = sqlMail.Id;
                        sqlMailRecipient.IdToTeam = idtoTeam;
                        sqlMailRecipient.Recept = false;

                        SqlTableMailRecipient sqlTableMailRecipient = new SqlTableMailRecipient();
                        sqlTableMailRecipient.SetSqlHandler(sqlHandler);

                        if (!sqlTableMailRecipient.Insert(sqlMailRecipient))
                        {
                            statusInfo = new StatusInfo("ERROR_INSERT_NEW_MAIL_RECIPIENT MAILID = " + sqlMail.Id);
                            break;
                        }
                        listIdToTeam.Add(idtoTeam);
                    }
                }
            }

            if (statusInfo.Status)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                sqlHandler.RollbackTransaction();
            }

            sqlHandler.TerminateConnection();

            return statusInfo;
        }


        [OperationContract]
        public SqlDictionaryNews SelectNews(SqlFilterNews filter)
        {
            return SqlQuery.Select<SqlTableNews, SqlDictionaryNews>(filter, DBConfig.DBConfig.ConnectionParameters);
        }
        #endregion

        #region PlayerInjury
        [OperationContract]
        public SqlDictionaryPlayerInjury SelectPlayerInjury(SqlFilterPlayerInjury filter)
        {
            return SqlQuery.Select<SqlTablePlayerInjury, SqlDictionaryPlayerInjury>(filter, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Updates an injury row. When TimeOff is set, the player is first taken out of the titular
        /// set, each step only if the previous one succeeded: a time-off news item is inserted, the
        /// player is loaded, PlayerOp.LeaveTitular adjusts it, and the player row is saved. The
        /// commit or rollback at the end covers the work done on sqlHandler. TimeOff must have a
        /// value.
        /// </summary>
        [OperationContract]
        public StatusInfo UpdatePlayerInjury(SqlPlayerInjury sqlPlayerInjury)
        {
            var statusInfo = new StatusInfo();
            SqlHandler sqlHandler = new SqlHandler(DBConfig.DBConfig.ConnectionParameters);
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();
            if (sqlPlayerInjury.TimeOff.Value)
            {
                statusInfo = Tool.NewsInsertion.News.InsertNewsTimeOff(sqlPlayerInjury, sqlHandler);
                // We remove from the first depth chart
                SqlPlayer player = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilterPlayer { Id = sqlPlayerInjury.IdPlayer }, sqlHandler);
                if (statusInfo.Status)
                {
                    statusInfo = Tool.Player.PlayerOp.LeaveTitular(player, sqlHandler);
                }
                if (statusInfo.Status)
                {
                    statusInfo = SqlQuery.Update<SqlTablePlayer>(player, sqlHandler);
                }
            }
            if (statusInfo.Status)
            {
                statusInfo = SqlQuery.Update<SqlTablePlayerInjury>(sqlPlayerInjury, DBConfig.DBConfig.ConnectionParameters);
            }

            if (!statusInfo.Status)
            {
                sqlHandler.RollbackTransaction();
            }
            else
            {
                sqlHandler.CommitTransaction();
            }

            sqlHandler.CloseConnection();

            return statusInfo;
        }
        #endregion
    }
}
