/*
 * Handles purchases paid in cyans, an account balance kept in the common database, and records
 * what each purchase grants in a per-world purchase table. PurchaseItem is the main path. It
 * points the shared MultiBase world parameter at the requested world and opens transactions on the
 * common database and on that world's database. It then charges the listed price through
 * SpendSomeCyans and passes each granted type to UpdatePurchase, which either applies an immediate
 * effect or creates or extends a purchase row via AddDelay. On success both transactions are
 * committed, otherwise both are rolled back, and the previous world parameter is put back. The
 * other members read purchases and prices, and CreditSomeCyans adds cyans to an account and pays a
 * capped bonus to its sponsor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBaseLite.DBConfig;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Tool;

namespace DataBaseLite.Handler
{
    /**
     * The class PurchaseHandler
     */
    public class PurchaseHandler
    {
        /// <summary>
        /// Share of a credited amount paid to the sponsoring account in CreditSomeCyans; the
        /// product is truncated to a whole number, so a credit of 12 gives 2.4 and thus 2.
        /// </summary>
        const double _BONUS_RATIO = 0.2;
        /// <summary>
        /// Upper bound on that bonus: a credit of 100 would give 20 but is capped at 10.
        /// </summary>
        const uint _BONUS_MAX = 10;

        #region Singleton

        /// <summary>
        /// Gets the unique instance of the class PurchaseHandler
        /// </summary>
        public static PurchaseHandler Instance
        {
            // Created lazily on first read, and later reads return the same object. The class
            // holds no instance fields, so the only state callers share through it is the world
            // parameter in MultiBase.Instance.
            get
            {
                if (_instance == null)
                {
                    _instance = new PurchaseHandler();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Unique instance of the class PurchaseHandler
        /// </summary>
        static PurchaseHandler _instance;

        #endregion

        #region Get purchase duration

        /// <summary>
        /// Gets the time delay of a purchase
        /// </summary>
        /// <param name="_type">The type of purchase</param>
        /// <returns>Delay in days</returns>
        private TypeDay GetPurchaseDelay(TypePurchase _type)
        {
            // Every case, including types not listed, returns default(TypeDay). The two case
            // groups and the default arm give the same result, so AddDelay shifts every purchase
            // type by the same amount.
            switch (_type)
            {
                case TypePurchase.FacilityClub:

                case TypePurchase.FacilityManagerCenter:

                case TypePurchase.FacilityMedicalCenter:

                case TypePurchase.PromotionCoinProfile:

                case TypePurchase.PromotionSharpshooter:

                case TypePurchase.MagicBalls:

                    {
                        return default(TypeDay);
                    }

                case TypePurchase.AMKitMedium:

                case TypePurchase.AMKitIntermediate:

                case TypePurchase.AMKitupperpasses:

                case TypePurchase.AMKitHigh:

                case TypePurchase.AMKitNeckbeard:

                case TypePurchase.AMKitVeryHigh:

                case TypePurchase.AMKitExtremeLong:

                case TypePurchase.AMKitExtremeShort:

                case TypePurchase.AMKitPerformerHigh:

                case TypePurchase.AMKitPerformerLow:

                case TypePurchase.FacilityScoutingDpt:

                case TypePurchase.FacilityTrainingDpt:

                case TypePurchase.TransferFee:

                case TypePurchase.MedicalCertificate:

                case TypePurchase.Password:

                    {
                        return default(TypeDay);
                    }

                default:
                    return default(TypeDay);
            }
        }

        #endregion

        #region GetAccountCyans

        /// <summary>
        /// Identifies the account
        /// </summary>
        /// <param name="sqlFilter">Filter</param>
        /// <returns>Account</returns>
        public SqlDictionaryAccount GetAccountCyans(SqlFilterAccount sqlFilter)
        {
            // Reads from the common database with the common parameters, so the result does not
            // depend on the current world parameter; the filter may match several accounts, and
            // all of them are returned in the dictionary.
            var sqlAccountDictionary = SqlQuery.Select<SqlTableAccount, SqlDictionaryAccount>(sqlFilter, DBConfig.DBConfig.ConnectionParametersCommon);
            return sqlAccountDictionary;
        }

        #endregion

        #region SpendSomeCyans

        /// <summary>
        /// Spend some cyans
        /// </summary>
        /// <param name="sqlFilter">Filter</param>
        /// <param name="iNumCyans">Number of cyans</param>
        /// <param name="sqlHandler">Handler</param>
        /// <returns>Status</returns>
        private StatusInfo SpendSomeCyans(SqlFilterAccount sqlFilter, uint iNumCyans, SqlHandler sqlHandler)
        {
            // Loads the account through the caller's handler, so this read, the update below and
            // the caller's commit or rollback act on the account as one unit.
            var oSqlAccount = SqlQuery.SelectUnique<SqlAccount, SqlTableAccount>(sqlFilter, sqlHandler);
            if (oSqlAccount == null)
            {
                // A missing account is reported with the same generic error key used for the other
                // lookup failures in this class.
                return new StatusInfo("ERROR_COM");
            }

            // Cyans is nullable: when it is null the comparison is false and the check is passed,
            // and the subtraction below also yields null. Example: balance 50 and price 30 passes
            // and 20 is written; balance 20 and price 30 returns the not-enough popup key and
            // nothing is written.
            if (oSqlAccount.Cyans < iNumCyans && oSqlAccount.Cyans != null)
            {
                return new StatusInfo("POPUP_NOT_ENOUGH_CYANS");
            }

            oSqlAccount.Password = null;

            oSqlAccount.Cyans = oSqlAccount.Cyans - iNumCyans;
            return SqlQuery.Update<SqlTableAccount, SqlAccount>(oSqlAccount, sqlHandler);
        }

        #endregion

        #region GetPurchase

        /// <summary>
        /// Identifies the purchases
        /// </summary>
        /// <param name="sqlFilter">Filter</param>
        /// <returns>Account</returns>
        public SqlDictionaryPurchase GetPurchase(SqlFilterPurchase sqlFilter)
        {
            // Holds the world parameter active before the switch; it is only saved and restored
            // when IdWorld is non-zero, so a zero IdWorld leaves the shared parameter untouched.
            ulong idParametersPrec = 0;
            if (sqlFilter.IdWorld != 0)
            {
                idParametersPrec = MultiBase.Instance.GetWorldParameterId();
                MultiBase.Instance.SetWorldParameter(sqlFilter.IdWorld);
            }

            // The connection parameters come from GetWorldParameter for the filter's world, and
            // the MultiBase switch above makes the shared world parameter match it for the
            // duration of the query.
            var sqlPurchaseDictionary = SqlQuery.Select<SqlTablePurchase, SqlDictionaryPurchase>(sqlFilter, DBConfig.DBConfig.GetWorldParameter(sqlFilter.IdWorld));

            if (sqlFilter.IdWorld != 0)
            {
                // Puts back the caller's world so later code using the shared MultiBase instance
                // sees the world it had before this call.
                MultiBase.Instance.SetWorldParameter(idParametersPrec);
            }

            return sqlPurchaseDictionary;
        }

       /// <summary>
       /// Collects one account's purchases from every world listed in the common world address
       /// table, with the shared world parameter set to 0 during the scan and restored at the end.
       /// Rows from all worlds are merged into one dictionary whose keys are renumbered 1, 2, 3 and
       /// so on in visit order, so original row keys are not kept. Example: two rows from the first
       /// world and three from the second end up under keys 1 to 5. If no world is listed, the
       /// result is null.
       /// </summary>
       public SqlDictionaryPurchase GetAllPurchase(UInt32 _idAccount)
        {
            ulong idPrecWorld = MultiBase.Instance.GetWorldParameterId();
            MultiBase.Instance.SetWorldParameter(0);
            // The world list lives in the common database, so it is read with the common
            // parameters whatever the world parameter is.
            var sqlWorld = SqlQuery.Select<SqlTableWorldAddress, SqlDictionaryWorldAddress>(new SqlFilter(), DataBaseLite.DBConfig.DBConfig.ConnectionParametersCommon);
            ManagerHandler managerHandler = new ManagerHandler();

            SqlDictionaryPurchase sqlDird=null;
            foreach (var world in sqlWorld.Data.Values)
            {
                // Only the account is filtered on; no world id is set because each query below is
                // already pointed at one world's connection parameters.
                SqlFilterPurchase sqlFilterPurchase = new SqlFilterPurchase()
                {
                   IdAccount= _idAccount,
                };

                var sqlPurchaseDictionary = SqlQuery.Select<SqlTablePurchase, SqlDictionaryPurchase>(sqlFilterPurchase, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(world));
                if (sqlDird == null)
                {
                    sqlDird = new SqlDictionaryPurchase();
                    sqlDird.Data = new Dictionary<ulong, SqlPurchase>();
                }
                // Starts this world's keys after the last one used, which keeps keys unique across
                // worlds; Dictionary.Add would throw on a duplicate key.
                ulong all = (ulong)sqlDird.Data.Count;
                foreach (var ccc in sqlPurchaseDictionary.Data.Values)
                {
                    sqlDird.Data.Add(++all, ccc);
                }
            }
            MultiBase.Instance.SetWorldParameter(idPrecWorld);
            return sqlDird;
        }
        
        #endregion

        /// <summary>
        /// Define delay to enable purchase
        /// </summary>
        /// <param name="sqlPurchase">Object to manage this purchase</param>
        private void AddDelay(SqlPurchase sqlPurchase)
        {
            // Moves the expiration forward by the delay for the purchase type, counted in days.
            // Days run up to 27, and a sum above 27 wraps once into the next season. For example,
            // if the delay came to 5, day 25 would give 30, stored as day 3 of ExpirationSeason +
            // 1. A sum of exactly 27 stays in the same season.
            UInt32 day = (uint)sqlPurchase.ExpirationDay;
            day += (uint)GetPurchaseDelay(sqlPurchase.TypePurchase);

            if (day > 27)
            {
                day = day - 27;
                sqlPurchase.ExpirationSeason++;
            }
            sqlPurchase.ExpirationDay = (TypeDay)day;
        }

        #region UpdatePurchase

        /// <summary>
        /// Update a purchase
        /// </summary>
        /// <param name="sqlPurchase">Object to manage this purchase</param>
        /// <param name="sqlInfoCurrent">World information</param>
        /// <param name="sqlHandler">Sql handler</param>
        /// <returns>Status</returns>
        private StatusInfo UpdatePurchase(SqlPurchase sqlPurchase, SqlInfoCurrent sqlInfoCurrent, SqlHandler sqlHandler)
        {
            // The early branches return this object as constructed, without touching the purchase
            // table.
            StatusInfo statusInfo = new StatusInfo();

            // These types act at once on the character and store no purchase row, and IdCharacter
            // is passed as the manager id. The helpers write through
            // DBConfig.ConnectionParameters, not through sqlHandler, so their writes are outside
            // the transaction that PurchaseItem later commits or rolls back.
            if (sqlPurchase.TypePurchase == TypePurchase.MagicBalls)
            {
                ManagerGain100Points(sqlPurchase.IdCharacter);
                return statusInfo;
            }
            else
                if (sqlPurchase.TypePurchase == TypePurchase.PromotionSharpshooter)
                {
                    EachPlayerGain20Points(sqlPurchase.IdCharacter);
                    return statusInfo;
                }
                else
                    if (sqlPurchase.TypePurchase == TypePurchase.FacilityManagerCenter || sqlPurchase.TypePurchase == TypePurchase.FacilityMedicalCenter)
                    {
                        // The manager and medical centre facilities write nothing here; the cyans
                        // charged by PurchaseItem are their only database effect in this class.
                        return statusInfo;
                    }
                    else
                        if (sqlPurchase.TypePurchase == TypePurchase.PromotionCoinProfile)
                        {
                            ManagerGain1000Dollar(sqlPurchase.IdCharacter);
                            return statusInfo;
                        }

            // There is one row per account, character and type. A first purchase inserts it, and a
            // repeat extends its expiration from the stored date rather than from the current day.
            var oSqlPurchase = SqlQuery.SelectUnique<SqlPurchase, SqlTablePurchase>(new SqlFilterPurchase() { IdAccount = sqlPurchase.IdAccount, IdCharacter = sqlPurchase.IdCharacter, TypePurchase = sqlPurchase.TypePurchase }, sqlHandler);
            if (oSqlPurchase == null)
            {
                oSqlPurchase = new SqlPurchase();
                oSqlPurchase.IdAccount = sqlPurchase.IdAccount;
                oSqlPurchase.IdCharacter = sqlPurchase.IdCharacter;
                oSqlPurchase.TypePurchase = sqlPurchase.TypePurchase;
                // A new row starts from the season and day in sqlInfoCurrent; for facility
                // purchases PurchaseItem passes season 65535 and day 27 instead of the world's
                // calendar.
                oSqlPurchase.ExpirationSeason = (ushort)sqlInfoCurrent.Season.Value;
                oSqlPurchase.ExpirationDay = sqlInfoCurrent.Day.Value;
                AddDelay(oSqlPurchase);

                // Insert and Update here go through sqlHandler, so the row change belongs to the
                // world transaction that PurchaseItem commits or rolls back.
                statusInfo = SqlQuery.Insert<SqlTablePurchase>(oSqlPurchase, sqlHandler);
            }
            else
            {
                // A repeat purchase extends from the stored expiration, so time already bought is
                // kept.
                AddDelay(oSqlPurchase);
                statusInfo = SqlQuery.Update<SqlTablePurchase>(oSqlPurchase, sqlHandler);
            }

            return statusInfo;
        }

        #endregion

        #region PurchaseItem

        /// <summary>
        /// Purchase some item
        /// </summary>
        /// <param name="idWorld">Id of world</param>
        /// <param name="sqlPurchase">Object to manage this purchase</param>
        /// <returns>Status</returns>
        public StatusInfo PurchaseItem(UInt32 idWorld, SqlPurchase sqlPurchase)
        {
            // This status is threaded through every later step. Each step runs only while
            // statusInfo.Status is true and replaces it with its own result, so the first failure
            // skips the remaining writes and leads to a rollback.
            StatusInfo statusInfo = new StatusInfo();

            SqlInfoCurrent sqlInfoCurrent = null;
            ulong idPrecWorld = 0;
            // A non-zero world makes this call switch the shared MultiBase world parameter and put
            // it back before returning; a zero world leaves it untouched.
            if (0 != idWorld)
            {
                idPrecWorld = MultiBase.Instance.GetWorldParameterId();
                MultiBase.Instance.SetWorldParameter(idWorld);
            }

            // The common database holds accounts and prices; its transaction covers the cyans
            // charge and the extra-slot flag.
            SqlHandler sqlHandlerCommon = DBConfig.DBConfig.NewSqlHandlerCommon();
            sqlHandlerCommon.OpenConnection();
            sqlHandlerCommon.StartTransaction();

            SqlHandler sqlHandler = null;
            // idPrecWorld is only set when idWorld is non-zero, so this holds exactly when a world
            // was given. With idWorld 0, sqlHandler stays null and is passed as null to the world
            // queries below.
            if (idPrecWorld != 0 || idWorld!=0)
            {
                sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
                sqlHandler.OpenConnection();
                sqlHandler.StartTransaction();
            }

            // Facility purchases do not read the world's calendar; they get an in-memory base of
            // season 65535 and day 27. Every other type reads the world's current season and day
            // through sqlHandler.
            if (sqlPurchase.TypePurchase == TypePurchase.FacilityClub || sqlPurchase.TypePurchase == TypePurchase.FacilityManagerCenter || sqlPurchase.TypePurchase == TypePurchase.FacilityMedicalCenter)
            {
                sqlInfoCurrent = new SqlInfoCurrent();
                sqlInfoCurrent.Season = 65535;
                sqlInfoCurrent.Day = 27.NumToDay();
            }
            else
            {
                sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent() { IdWorld = idWorld }, sqlHandler);
            }

            // Records an error on statusInfo; the charge and the grants below run only while
            // statusInfo.Status is true, and the cleanup at the end still runs.
            if (sqlInfoCurrent == null)
            {
                statusInfo.SetErrorMessage("ERROR_COM");
            }

            {
                // The price row is keyed by the numeric value of the requested type and read
                // before any type is rewritten below, so a bundle is charged once, at its own
                // price.
                var sqlFilterPurchasePrice = new SqlFilter((ushort)sqlPurchase.TypePurchase);
                {
                    var oSqlPurchasePrice = SqlQuery.SelectUnique<SqlPurchasePrice, SqlTablePurchasePrice>(sqlFilterPurchasePrice, sqlHandlerCommon);
                    {
                        var sqlFilterAccount = new SqlFilterAccount() { Id = sqlPurchase.IdAccount };
                        if (statusInfo.Status)
                        {
                            // A missing price row gives an error; otherwise the price is taken
                            // from the account inside the common transaction.
                            statusInfo = oSqlPurchasePrice == null ? new StatusInfo("ERROR_COM") : SpendSomeCyans(sqlFilterAccount, oSqlPurchasePrice.Price, sqlHandlerCommon);
                        }

                        {
                            // Bundles are expanded by setting sqlPurchase.TypePurchase to each
                            // granted type in turn and calling UpdatePurchase for each, so the
                            // caller's object ends up holding the last type assigned. The special
                            // pack grants fourteen types. Among them, FacilityClub becomes a
                            // purchase row rather than the extra slot set further down, and
                            // AMPromotionsPack is stored as a row without being expanded again.
                            if (sqlPurchase.TypePurchase == TypePurchase.FacilitySpecialPack)
                            {
                                sqlPurchase.TypePurchase = TypePurchase.FacilityClub;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                                sqlPurchase.TypePurchase = TypePurchase.AMKitupperpasses;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                                sqlPurchase.TypePurchase = TypePurchase.AMKitIntermediate;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                                sqlPurchase.TypePurchase = TypePurchase.AMKitHigh;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                                sqlPurchase.TypePurchase = TypePurchase.AMKitMedium;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                                sqlPurchase.TypePurchase = TypePurchase.AMKitNeckbeard;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                                sqlPurchase.TypePurchase = TypePurchase.AMKitVeryHigh;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                                sqlPurchase.TypePurchase = TypePurchase.AMKitPerformerHigh;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                                sqlPurchase.TypePurchase = TypePurchase.AMKitExtremeLong;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                                sqlPurchase.TypePurchase = TypePurchase.AMKitExtremeShort;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                                sqlPurchase.TypePurchase = TypePurchase.AMKitPerformerLow;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                                sqlPurchase.TypePurchase = TypePurchase.AMPromotionsPack;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                                sqlPurchase.TypePurchase = TypePurchase.PromotionPlayerManager;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                                sqlPurchase.TypePurchase = TypePurchase.PromotionSharpshooter;
                                if (statusInfo.Status)
                                {
                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                }

                            }
                            else
                                if (sqlPurchase.TypePurchase == TypePurchase.AMKitupperpasses)
                                {
                                    // This kit grants the intermediate and high kits; on this path
                                    // no row is written for AMKitupperpasses itself, unlike inside
                                    // the special pack.
                                    sqlPurchase.TypePurchase = TypePurchase.AMKitIntermediate;
                                    if (statusInfo.Status)
                                    {
                                        statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                    }

                                    sqlPurchase.TypePurchase = TypePurchase.AMKitHigh;
                                    if (statusInfo.Status)
                                    {
                                        statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                    }
                                }
                                else
                                    if (sqlPurchase.TypePurchase == TypePurchase.AMKitNeckbeard)
                                    {
                                        // Same pattern: the very high and performer high kits are
                                        // granted instead of a row for AMKitNeckbeard.
                                        sqlPurchase.TypePurchase = TypePurchase.AMKitVeryHigh;
                                        if (statusInfo.Status)
                                        {
                                            statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                        }

                                        sqlPurchase.TypePurchase = TypePurchase.AMKitPerformerHigh;
                                        if (statusInfo.Status)
                                        {
                                            statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                        }
                                    }
                                    else
                                        if (sqlPurchase.TypePurchase == TypePurchase.AMKitExtremeLong)
                                        {
                                            // Grants the extreme short and performer low kits
                                            // instead of a row for AMKitExtremeLong.
                                            sqlPurchase.TypePurchase = TypePurchase.AMKitExtremeShort;
                                            if (statusInfo.Status)
                                            {
                                                statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                            }

                                            sqlPurchase.TypePurchase = TypePurchase.AMKitPerformerLow;
                                            if (statusInfo.Status)
                                            {
                                                statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                            }
                                        }
                                        else
                                            if (sqlPurchase.TypePurchase == TypePurchase.AMPromotionsPack)
                                            {
                                                // Grants the player manager and sharpshooter
                                                // promotions; through UpdatePurchase, the
                                                // sharpshooter one raises each player's affinity at
                                                // once instead of storing a row.
                                                sqlPurchase.TypePurchase = TypePurchase.PromotionPlayerManager;
                                                if (statusInfo.Status)
                                                {
                                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                                }

                                                sqlPurchase.TypePurchase = TypePurchase.PromotionSharpshooter;
                                                if (statusInfo.Status)
                                                {
                                                    statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                                }
                                            }
                                            else
                                                if (sqlPurchase.TypePurchase == TypePurchase.FacilityClub)
                                                {
                                                    // Buying the club facility on its own sets ExtraSlot
                                                    // on the account in the common database instead of
                                                    // writing a purchase row; the update object carries
                                                    // only Id and the flag.
                                                    SqlAccount account = new SqlAccount();
                                                    account.Id = sqlPurchase.IdAccount;
                                                    account.ExtraSlot = true;

                                                    if (statusInfo.Status)
                                                    {
                                                        statusInfo = SqlQuery.Update<SqlTableAccount>(account, sqlHandlerCommon);
                                                    }
                                                }
                                                else
                                                {
                                                    // Any other single type goes straight to
                                                    // UpdatePurchase with its own type.
                                                    if (statusInfo.Status)
                                                    {
                                                        statusInfo = UpdatePurchase(sqlPurchase, sqlInfoCurrent, sqlHandler);
                                                    }
                                                }

                            // The common transaction is committed first and the world transaction
                            // second; both are committed or both rolled back on the same final
                            // status.
                            if (statusInfo.Status)
                            {
                                sqlHandlerCommon.CommitTransaction();
                                if (sqlHandler != null)
                                {
                                    sqlHandler.CommitTransaction();
                                }
                            }
                            else
                            {
                                sqlHandlerCommon.RollbackTransaction();
                                if (sqlHandler != null)
                                {
                                    sqlHandler.RollbackTransaction();
                                }
                            }

                            // Connections are closed on every path that reaches this point, after
                            // the commit or rollback above.
                            sqlHandlerCommon.TerminateConnection();
                            if (sqlHandler != null)
                            {
                                sqlHandler.TerminateConnection();
                            }

                            // Restores the world parameter saved at the start; the same idWorld
                            // test guards both the save and the restore.
                            if (idWorld != 0)
                            {
                                MultiBase.Instance.SetWorldParameter(idPrecWorld);
                            }

                            return statusInfo;
                        }
                    }
                }
            }
        }

        #endregion

        #region PurchasePrice

        /// <summary>
        /// Gets full purchase prices
        /// </summary>
        /// <returns>Prices</returns>
        public SqlDictionaryPurchasePrice GetPurchasePrices()
        {
            // Reads the whole price table from the common database, the same table PurchaseItem
            // looks prices up in.
            return SqlQuery.Select<SqlTablePurchasePrice, SqlDictionaryPurchasePrice>(DBConfig.DBConfig.ConnectionParametersCommon);
        }

        public SqlDictionaryPrice GetAllPrices()
        {
            // Unlike the purchase prices, this table is read with DBConfig.ConnectionParameters
            // rather than the common parameters.
            var sqlPriceDictionary = SqlQuery.Select<SqlTablePrices, SqlDictionaryPrice>(DBConfig.DBConfig.ConnectionParameters);
            return sqlPriceDictionary;
        }

        /// <summary>
        /// Credit some cyans
        /// </summary>
        /// <param name="secretKey">Secret key</param>
        /// <param name="idAccount">Account</param>
        /// <param name="cyans">Cyans</param>
        public bool CreditSomeCyans(string secretKey, UInt32 idAccount, UInt32 cyans)
        {
            // Returns false without touching the database unless the first argument equals the
            // fixed string compared here.
            if (secretKey != "YOUR_SECRET_KEY")
            {
                return false;
            }

            var sqlFilterAccount = new SqlFilterAccount() { Id = idAccount };
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandlerCommon();
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            StatusInfo statusInfo = new StatusInfo();
            var oSqlAccount = SqlQuery.SelectUnique<SqlAccount, SqlTableAccount>(sqlFilterAccount, sqlHandler);
            // For a missing account, the transaction is rolled back and the connection closed
            // before false is returned.
            if (oSqlAccount == null)
            {
                statusInfo = new StatusInfo("ERROR_COM");
                sqlHandler.RollbackTransaction();
                sqlHandler.TerminateConnection();
                return false;
            }
            var oSqlAccountUpdate = new SqlAccount();
            oSqlAccountUpdate.Id = oSqlAccount.Id;
            // Only Id and the changed fields go into the update object, not the loaded account.
            // Cyans is nullable, as the check in SpendSomeCyans shows, so a null balance stays
            // null after the addition.
            oSqlAccountUpdate.Cyans = oSqlAccount.Cyans + cyans;

            if (statusInfo.Status)
            {
                // IdSponsor refers to another account's IdSponsorship code. If such an account
                // exists it receives the bonus: a credit of 30 gives min(6, 10) = 6, and a credit
                // of 100 gives min(20, 10) = 10. This account's IdSponsor is then set to 0 in the
                // update object, and once that is written the check above skips later credits. If
                // no account holds the code, nothing is paid and IdSponsor is left as it was.
                if (oSqlAccount.IdSponsor != 0)
                {
                   var oSqlAccountSponsor= SqlQuery.SelectUnique<SqlAccount, SqlTableAccount>(new SqlFilterAccount() { IdSponsorship = oSqlAccount.IdSponsor }, sqlHandler);
                   if (oSqlAccountSponsor != null)
                   {
                       // The cast truncates before the cap is applied, so credits below 5 give no
                       // bonus: 4 × 0.2 = 0.8 becomes 0.
                       UInt32 cyansBonus = Math.Min((uint)(cyans * _BONUS_RATIO), _BONUS_MAX);
                       var oSqlAccountSponsorUpdate = new SqlAccount();
                       oSqlAccountSponsorUpdate.Id = oSqlAccountSponsor.Id;
                       oSqlAccountSponsorUpdate.Cyans = oSqlAccountSponsor.Cyans + cyansBonus;
                       if (statusInfo.Status)
                       {
                           statusInfo = SqlQuery.Update<SqlTableAccount>(oSqlAccountSponsorUpdate, sqlHandler);
                       }
                       oSqlAccountUpdate.IdSponsor = 0;
                   }
                }
            }

            if (statusInfo.Status)
            {
                // An account with no sponsorship code gets one on its first credit: a random
                // number from 1000000000 up to but not including 2000000000, retried while another
                // account already holds it. A break leaves val above 0, but after 10 collisions in
                // a row val reaches 0 and the credit fails with a rollback.
                if (oSqlAccount.IdSponsorship == 0)
                {
                    Random random = new Random();
                    int val = 10;
                    for (; val > 0; val--)
                    {
                       oSqlAccountUpdate.IdSponsorship= (uint)random.Next(1000000000, 2000000000);
                       var oSqlAccountUpdateCmp = SqlQuery.SelectUnique<SqlAccount, SqlTableAccount>(new SqlFilterAccount() { IdSponsorship = oSqlAccountUpdate.IdSponsorship }, sqlHandler);
                       if (oSqlAccountUpdateCmp == null)
                       {
                           break;
                       }
                    }
                    if (val == 0)
                        statusInfo = new StatusInfo("ERROR_COM");
                }
            }

            if (statusInfo.Status)
            {
                // This single update writes the new balance and, where set above, the cleared
                // sponsor link and the new code, in the same common transaction as the sponsor's
                // bonus.
                statusInfo = SqlQuery.Update<SqlTableAccount>(oSqlAccountUpdate, sqlHandler);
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

            // Only the success flag reaches the caller; error keys stay internal.
            return statusInfo.Status;
        }

        /// <summary>
        /// Each player can gain 20 points of affinity
        /// </summary>
        /// <param name="idManager">Id of manager</param>
        private void EachPlayerGain20Points(UInt32 idManager)
        {
            // The team is found by its owner, using the IdCharacter passed from UpdatePurchase as
            // the manager id; a manager without a team is left unchanged. Each player row is then
            // written separately through DBConfig.ConnectionParameters.
            var sqlFilterTeam = new SqlFilterTeam() { IdOwner = idManager };
            var oSqlTeam = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(sqlFilterTeam, DBConfig.DBConfig.ConnectionParameters);
            if (oSqlTeam == null)
            {
                return;
            }

            var sqlFilterPlayer = new SqlFilterPlayer() { IdTeam = oSqlTeam.Id };
            var sqlPlayerDictionary = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(sqlFilterPlayer, DBConfig.DBConfig.ConnectionParameters);
            foreach (var sqlPlayer in sqlPlayerDictionary.DataList)
            {
                sqlPlayer.AffinityOld = sqlPlayer.Affinity;
                // Adds 20 with a ceiling of 99: 70 becomes 90, 79 becomes 99 and 85 becomes 99. A
                // null affinity fails the comparison and becomes 99. The previous value is copied
                // to AffinityOld first.
                sqlPlayer.Affinity = (byte?)(sqlPlayer.Affinity <= 79 ? sqlPlayer.Affinity + 20 : 99);
                // The new affinity is always at least 20 (0 + 20 at the lowest, or 99), so any
                // player refusing to play is set back to playing.
                if (sqlPlayer.RefuseToPlay.Value && (sqlPlayer.Affinity >= 20))
                {
                    sqlPlayer.RefuseToPlay = false;
                }
                SqlQuery.Update<SqlTablePlayer>(sqlPlayer, DBConfig.DBConfig.ConnectionParameters);
            }
        }

        /// <summary>
        /// Manager gain 100 points of affinity
        /// </summary>
        /// <param name="idManager">Id of manager</param>
        private void ManagerGain100Points(UInt32 idManager)
        {
            // Adds 100 to the manager's affinity with no upper limit, read and written through
            // DBConfig.ConnectionParameters outside any transaction.
            var sqlFilter = new SqlFilterManager() { Id = idManager };
            var oSqlManager = SqlQuery.SelectUnique<SqlManager, SqlTableManager>(sqlFilter, DBConfig.DBConfig.ConnectionParameters);
            oSqlManager.Affinity = oSqlManager.Affinity + 100;
            SqlQuery.Update<SqlTableManager>(oSqlManager, DBConfig.DBConfig.ConnectionParameters);
        }

        /// <summary>
        /// Manager gain 100 points of affinity
        /// </summary>
        /// <param name="idManager">Id of manager</param>
        private void ManagerGain1000Dollar(UInt32 idManager)
        {
            // Like ManagerGain100Points, this raises the manager's affinity by 100 and writes the
            // manager row back through DBConfig.ConnectionParameters.
            var sqlFilter = new SqlFilterManager() { Id = idManager };
            var oSqlManager = SqlQuery.SelectUnique<SqlManager, SqlTableManager>(sqlFilter, DBConfig.DBConfig.ConnectionParameters);
            var oSqlBudget = SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(sqlFilter, DBConfig.DBConfig.ConnectionParameters);
            oSqlManager.Affinity = oSqlManager.Affinity + 100;
            SqlQuery.Update<SqlTableManager>(oSqlManager, DBConfig.DBConfig.ConnectionParameters);
        }

        #endregion
    }
}
