/*
 * Gathers data across the common database and each world's own database. The common database holds
 * one address row per world, and DBConfig.GetWorldParameter turns an address or id into the
 * connection for that world's database. GetCharacters and GetWorld visit every address and merge
 * the per-world dictionaries into one, renumbered from 1 by the MergerDictionary overloads.
 * SetWorldParameter stores a current world in DBConfig, and GetWorldParameterId and GetInfoCurrent
 * read it back, so GetInfoCurrent needs a world set first. AddWorld and AddStaticWorld copy a
 * template database file, register its address, then seed its rows.
 */
namespace DataBaseLite.Handler
{
    using DataBaseLite.DBConfig;
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Join;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using System;
    using System.Configuration;
    using System.IO;

    public class MultiBase
    {
        private static MultiBase _instance;
        public static MultiBase Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MultiBase();
                }
                return _instance;
            }
        }

        public SettingContainer GetSettingContainer()
        {
            // LimitedMode is true unless the setting is exactly "false", so a missing key or
            // "False" both give true. ServerTime is the current time written with
            // SqlConstant.DATETIME_FORMAT and parsed back, so it keeps only what that format
            // writes.
            return new SettingContainer { LimitedMode = ConfigurationManager.AppSettings.Get("LimitedMode") != "false", ShopPageAddress = ConfigurationManager.AppSettings.Get("ShopPageAddress"), ServerTime = DateTime.Parse(DateTime.Now.ToString(SqlConstant.DATETIME_FORMAT)), DicPrice = PurchaseHandler.Instance.GetPurchasePrices() };
        }

        private void MergerDictionary(ref SqlDictionaryFullManager dicSource, SqlDictionaryFullManager dicAdd)
        {
            // The ref parameter lets the first merge create the dictionary the caller holds.
            if (dicSource == null)
            {
                dicSource = new SqlDictionaryFullManager { Data = new System.Collections.Generic.Dictionary<ulong, SqlFullManager>() };
            }
            // New keys continue from Count. With 3 entries already, two added managers get keys 4
            // and 5, and dicAdd's own keys are dropped. Since only this method fills the
            // dictionary, its keys stay 1..Count and Add never meets a duplicate.
            ulong num = (ulong)dicSource.Data.Count;
            foreach (SqlFullManager manager in dicAdd.Data.Values)
            {
                dicSource.Data.Add(++num, manager);
            }
        }

        public SqlFullManager GetOneCharacter(ulong idAccount, ulong idWorld)
        {
            // The world's address comes from the common database; the account's manager is then
            // read from that world's database.
            SqlWorldAddress worldAddress = SqlQuery.SelectUnique<SqlWorldAddress, SqlTableWorldAddress>(new SqlFilterWorld
            {
                Id = new ulong?(idWorld)
            }, DBConfig.ConnectionParametersCommon);
            return SqlQuery.SelectUnique<SqlFullManager, SqlTableFullManager>(new SqlFilterFullManager
            {
                IdAccount = new ulong?(idAccount)
            }, DBConfig.GetWorldParameter(worldAddress));
        }

        public SqlDictionaryFullManager GetCharacters(ulong idAccount)
        {
            // If no world addresses exist, the loop never runs and null is returned.
            SqlDictionaryWorldAddress address = SqlQuery.Select<SqlTableWorldAddress, SqlDictionaryWorldAddress>(new SqlFilter(), DBConfig.ConnectionParametersCommon);
            ManagerHandler handler = new ManagerHandler();
            SqlDictionaryFullManager dicSource = null;
            foreach (SqlWorldAddress address2 in address.Data.Values)
            {
                SqlDictionaryFullManager managers = handler.GetCharacters(idAccount, address2);
                // The first world whose lookup reports failure is returned as is, discarding
                // results merged from earlier worlds.
                if (!managers.StatusInfoValue.Status)
                {
                    return managers;
                }
                this.MergerDictionary(ref dicSource, managers);
            }
            return dicSource;
        }

        public DataCharacterContainer GetInfoContainer(ulong idAccount)
        {
            return new DataCharacterContainer { DicFullManager = this.GetCharacters(idAccount) };
        }

        private void MergerDictionary(ref SqlDictionaryWorld dicSource, SqlDictionaryWorld dicAdd)
        {
            if (dicSource == null)
            {
                dicSource = new SqlDictionaryWorld { Data = new System.Collections.Generic.Dictionary<ulong, SqlWorld>() };
            }
            // Same renumbering as the manager overload: keys continue from the current count.
            ulong num = (ulong)dicSource.Data.Count;
            foreach (SqlWorld world in dicAdd.Data.Values)
            {
                dicSource.Data.Add(++num, world);
            }
        }
        public SqlDictionaryWorld GetWorld()
        {
            SqlDictionaryWorldAddress address = SqlQuery.Select<SqlTableWorldAddress, SqlDictionaryWorldAddress>(new SqlFilter(), DBConfig.ConnectionParametersCommon);
            SqlDictionaryWorld dicSource = null;
            foreach (SqlWorldAddress address2 in address.Data.Values)
            {
                SqlInfoCurrent current = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilter(), DBConfig.GetWorldParameter(address2));
                SqlManager manager = SqlQuery.SelectUnique<SqlManager, SqlTableManager>(new SqlFilter(), DBConfig.GetWorldParameter(address2));
                TypeDay? day = current.Day;
                // A world is listed only when its current Day has a value above 0 and its database
                // has no manager row. A world seeded by AddWorld (Day 0) stays out, while one
                // seeded by AddStaticWorld (Day 4) can appear. If none qualify, null is returned.
                if (((day.GetValueOrDefault() > 0) && day.HasValue) && (manager == null))
                {
                    SqlDictionaryWorld world = SqlQuery.Select<SqlTableWorld, SqlDictionaryWorld>(new SqlFilter(), DBConfig.GetWorldParameter(address2));
                    this.MergerDictionary(ref dicSource, world);
                }
            }
            return dicSource;
        }

        public void SetWorldParameter(ulong idWorld)
        {
            SqlWorldAddress address = null;
            // Id 0 skips the lookup and passes a null address to DBConfig. A non-zero id with no
            // address row throws instead.
            if (idWorld != 0L)
            {
                address = SqlQuery.SelectUnique<SqlWorldAddress, SqlTableWorldAddress>(new SqlFilterWorld
                {
                    Id = new ulong?(idWorld)
                }, DBConfig.ConnectionParametersCommon);
                if (address == null)
                {
                    throw new Exception("No database address found for world " + idWorld);
                }
            }
            DBConfig.SetWorldParameter(address);
        }

        public ulong GetWorldParameterId()
        {
            if (DBConfig.GetCurrentWorldAddress() == null)
            {
                // 0 matches the id SetWorldParameter accepts for no world.
                return 0;
            }
            return DBConfig.GetCurrentWorldAddress().Id;
        }

        public SqlInfoCurrent GetInfoCurrent()
        {
            SqlWorldAddress currentWorldAddress = DBConfig.GetCurrentWorldAddress();
            // Dereferences the current address, so SetWorldParameter with a non-zero id must have
            // run first.
            return SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent
            {
                IdWorld = new ulong?(currentWorldAddress.Id)
            }, DBConfig.GetWorldParameter(currentWorldAddress.Id));
        }

        public void AddStaticWorld(ulong idWorld)
        {
            // Copies the template over any existing file for this id. For id 7 the copy is
            // FootUsWorld7.db, and the world row below is named 'Monde7'.
            System.IO.File.Copy(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\ExampleStudio\FrontPageSportsFootball\FootUsWorldStatic.db", string.Concat(new object[] { Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"\ExampleStudio\FrontPageSportsFootball\FootUsWorld", idWorld, ".db" }), true);
            SqlHandler handler = new SqlHandler(DBConfig.ConnectionParametersCommon);
            handler.OpenConnection();
            // Registers the new file in the common database, with the same file for reads and
            // writes.
            handler.SqlExecuteInsert(string.Concat(new object[] { "INSERT INTO TableWorldAddress (ID, ServerRead, ServerWrite, DatabaseRead, DatabaseWrite, IdAppServer, IdAppServerOrigin) VALUES (", idWorld, ", 'localhost'	, 'localhost', 'FootUsWorld", idWorld, ".db', 'FootUsWorld", idWorld, ".db', 0, 0);" }));
            handler.TerminateConnection();
            handler = new SqlHandler(DBConfig.GetWorldParameter(idWorld));
            handler.OpenConnection();
            handler.SqlExecuteInsert(string.Concat(new object[] { "INSERT INTO TableWorld (ID, Name, TypeTimeZone, TypeContinent) VALUES (", idWorld, ", 'Monde", idWorld, "', 0, 1);" }));
            // Seeds season 2014 at day 4, hour 8, with a granularity of 3600.
            handler.SqlExecuteInsert(string.Concat(new object[] { "INSERT INTO InfoCurrent (ID, IdWorld, Season, Day, Hour, Date, Granularity, StartSeason, Stop, DelayMatch) VALUES (", idWorld, ", ", idWorld, ", 2014, 4, 8, '2014-01-01 00:00:00', 3600, 2014, 0, 0);" }));
            // These updates have no WHERE clause, so every template row in each listed table is
            // assigned to the new world.
            handler.SqlExecuteNonQuery("UPDATE TableBudget SET IdWorld = " + idWorld + ";");
            handler.SqlExecuteNonQuery("UPDATE TableContract SET IdWorld = " + idWorld + ";");
            handler.SqlExecuteNonQuery("UPDATE TableDraftRound SET IdWorld = " + idWorld + ";");
            handler.SqlExecuteNonQuery("UPDATE TablePlayer SET IdWorld = " + idWorld + ";");
            handler.SqlExecuteNonQuery("UPDATE TableNews SET IdWorld = " + idWorld + ";");
            handler.SqlExecuteNonQuery("UPDATE TableSchedulerTask SET IdWorld = " + idWorld + ";");
            handler.SqlExecuteNonQuery("UPDATE TableTeam SET IdWorld = " + idWorld + ";");
            handler.SqlExecuteNonQuery("UPDATE StatMatch SET IdWorld = " + idWorld + ";");
            handler.SqlExecuteNonQuery("UPDATE TableChampionship SET IdWorld = " + idWorld + ";");
            handler.TerminateConnection();
        }

        /// <summary>
        /// A new world's database starts from the static template (no world's rows: FootUsWorld.db
        /// is world 1's own) and holds this world's row and its day 0, hour 0, which the
        /// scheduler's World task then creates.
        /// </summary>
        public void AddWorld(ulong idWorld)
        {
            // Same file copy and address registration as AddStaticWorld, but template rows keep
            // their IdWorld values.
            System.IO.File.Copy(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\ExampleStudio\FrontPageSportsFootball\FootUsWorldStatic.db", string.Concat(new object[] { Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"\ExampleStudio\FrontPageSportsFootball\FootUsWorld", idWorld, ".db" }), true);
            SqlHandler handler = new SqlHandler(DBConfig.ConnectionParametersCommon);
            handler.OpenConnection();
            handler.SqlExecuteInsert(string.Concat(new object[] { "INSERT INTO TableWorldAddress (ID, ServerRead, ServerWrite, DatabaseRead, DatabaseWrite, IdAppServer, IdAppServerOrigin) VALUES (", idWorld, ", 'localhost'	, 'localhost', 'FootUsWorld", idWorld, ".db', 'FootUsWorld", idWorld, ".db', 0, 0);" }));
            handler.TerminateConnection();
            handler = new SqlHandler(DBConfig.GetWorldParameter(idWorld));
            handler.OpenConnection();
            handler.SqlExecuteInsert(string.Concat(new object[] { "INSERT INTO TableWorld (ID, Name, TypeTimeZone, TypeContinent) VALUES (", idWorld, ", 'Monde", idWorld, "', 0, 1);" }));
            // Because Day is 0, GetWorld leaves this world out until its day advances.
            handler.SqlExecuteInsert(string.Concat(new object[] { "INSERT INTO InfoCurrent (ID, IdWorld, Season, Day, Hour, Date, Granularity, StartSeason, Stop, DelayMatch) VALUES (", idWorld, ", ", idWorld, ", 2014, 0, 0, '2014-01-01 00:00:00', 3600, 2014, 0, 0);" }));
            handler.TerminateConnection();
        }
    }
}
