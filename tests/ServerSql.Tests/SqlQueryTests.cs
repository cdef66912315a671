/*
 * Runs SqlHandler, SqlQuery and the SqlTable classes against a SQLite file made fresh for each
 * test and deleted afterwards. The constructor creates the player and team tables from each table
 * class's column list, and tests that use other tables create or replace them on an open handler
 * first. Calls given the connection parameters open their own connection, while calls given a
 * SqlHandler use the connection the test opened and closes, possibly inside a transaction. Results
 * are checked by reading rows back; failures are checked through the Status and Message values and
 * the ExceptionOccured event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Table;
using Xunit;

namespace ServerSql.Tests
{
    /// <summary>
    /// SqlHandler and SqlQuery on a temporary SQLite file whose tables are made from the
    /// SqlTable* column lists.
    /// </summary>
    public class SqlQueryTests : IDisposable
    {
        /// <summary>
        /// Named with a new Guid for each instance; xUnit builds a new instance for every test, so
        /// no test sees another's rows.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "serversql-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly SqlConnectionParameters _parameters;

        public SqlQueryTests()
        {
            // Every SqlQuery call given these parameters opens this file, and a handler added to
            // ExceptionOccured stays on them only for the current test.
            _parameters = new SqlConnectionParameters { Database = _file, Offline = true };
            var handler = new SqlHandler(_parameters);
            Assert.True(handler.OpenConnection());
            // Each table is an ID INTEGER PRIMARY KEY AUTOINCREMENT column followed by the class's
            // GetField list; after an insert the tests read the new key back from the object's Id.
            foreach (SqlTable table in new SqlTable[] { new SqlTablePlayer(), new SqlTableTeam() })
                Assert.True(handler.SqlExecuteNonQuery("CREATE TABLE " + table.GetTableName() + " (ID INTEGER PRIMARY KEY AUTOINCREMENT, " + table.GetField() + ");"));
            // The connection is closed again, so every test starts with no connection open and
            // opens its own when it needs one.
            handler.TerminateConnection();
        }

        public void Dispose()
        {
            File.Delete(_file);
        }

        /// <summary>
        /// Sets every member, so the insert writes a full row; Position 4, Year 3 and Speed 70.25
        /// are the values the tests later check or change.
        /// </summary>
        private static SqlPlayer NewPlayer(string name, ulong idTeam)
        {
            return new SqlPlayer
            {
                Surname = "Doe", Name = name, IdWorld = 1, TypeLeague = TypeLeague.PRO, IdTeam = idTeam, IdTeamPrevious = 0,
                IdPlayerType = Player_Type.QB, Titular = 1, IdTeamHighSchool = 0, IdTeamUniversity = 0, Signed = true, Number = 12, Year = 3,
                Height = 60.5f, Weight = 55f, Strenght = 50f, Speed = 70.25f, Acceleration = 1f, Agility = 1f, Jumping = 1f, Stamina = 1f,
                Resistance = 1f, Coordination = 1f, Intelligence = 1f, Discipline = 1f, Moral = 1f, Playmaker = 1f, Work_Ethic = 1f,
                Life_Style = 1f, Arm = 1f, Hand = 1f, Foot = 1f, Kick = 1f, Fame = 300, Loyalty = 1, Affinity = 1, AffinityOld = 1,
                RefuseToPlay = false, WeekInjury = 0, WeekSuspension = 0, Position = 4, IdSkillOne = 0, IdSkillTwo = 0
            };
        }

        [Fact]
        public void Player_InsertSelectUpdateDelete_ThroughSqlQuery()
        {
            // The double quote in the name checks that the value passes through the generated SQL
            // unchanged.
            Assert.True(SqlQuery.Insert<SqlTablePlayer>(NewPlayer("O\"Neil", 7), _parameters).Status);
            var other = SqlQuery.Insert<SqlTablePlayer>(NewPlayer("Other", 8), _parameters);
            Assert.True(other.Status);

            // A filter with only IdTeam set selects team 7, so only the first player comes back.
            var team7 = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer { IdTeam = 7 }, _parameters);
            Assert.True(team7.StatusInfoValue.Status);
            var player = Assert.Single(team7.DataList);
            Assert.Equal("O\"Neil", player.Name);
            Assert.Equal(Player_Type.QB, player.IdPlayerType);
            // 70.25 is exact in binary floating point, so plain equality holds after the database
            // round trip.
            Assert.Equal(70.25f, player.Speed);
            Assert.True(player.Signed.Value);

            // Only the members set are written: the surname stays.
            Assert.True(SqlQuery.Update<SqlTablePlayer>(new SqlPlayer { Id = player.Id, Name = "Renamed", Year = 4 }, _parameters).Status);
            // SqlFilter built from an id selects that one row.
            var updated = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilter(player.Id), _parameters);
            Assert.Equal("Renamed", updated.Name);
            Assert.Equal("Doe", updated.Surname);
            Assert.Equal((byte)4, updated.Year);

            // Deleting by filter removes the team 7 player; the unfiltered select that follows
            // must return only the other player.
            Assert.True(SqlQuery.Delete<SqlTablePlayer>(new SqlFilterPlayer { IdTeam = 7 }, _parameters).Status);
            var left = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(_parameters);
            Assert.Equal(new[] { other.Id }, left.DataList.ConvertAll(p => p.Id).ToArray());
        }

        [Fact]
        public void PlayerDictionaryUpdate_WritesEachRowToItsOwnFields_WhenSomeLeavePositionUnset()
        {
            // Position 0 is unset and left out of a row's update, as the daily ranking leaves DTs.
            var ids = new List<ulong>();
            // Positions 4, 0 and 6: the middle player has the unset value and so leaves Position
            // out of its update.
            foreach (long position in new long[] { 4, 0, 6 })
            {
                var player = NewPlayer("P" + position, 1);
                player.Position = position;
                Assert.True(SqlQuery.Insert<SqlTablePlayer>(player, _parameters).Status);
                ids.Add(player.Id);
            }
            // Two rounds: the row without Position is in the middle of the batch, then first, so a
            // column shifted between rows would show up in one order or the other.
            foreach (var order in new[] { new[] { 0, 1, 2 }, new[] { 1, 0, 2 } })
            {
                var players = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(_parameters);
                var dictionary = new SqlDictionaryPlayer();
                foreach (int index in order)
                {
                    // Data is keyed by player id.
                    var player = players.Data[ids[index]];
                    // Year starts at 3 from NewPlayer and rises once per round, so it ends at 5
                    // after the two rounds.
                    player.Year++;
                    player.IdSkillOne = 7;
                    dictionary.Add(player);
                }
                // Updates the whole dictionary in one call.
                Assert.True(SqlQuery.Update<SqlTablePlayer, SqlPlayer>(dictionary, _parameters).Status);
            }
            var after = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(_parameters).Data;
            // Each player keeps its own Position, including 0 for the one that left it out.
            Assert.Equal(new long[] { 4, 0, 6 }, ids.ConvertAll(id => after[id].Position).ToArray());
            Assert.All(ids, id => Assert.Equal((byte?)5, after[id].Year));
            Assert.All(ids, id => Assert.Equal((ulong?)7, after[id].IdSkillOne));
        }

        [Fact]
        public void PlayerAllFieldInsert_WithNoSecondSkill_IsStoredAndReadBack()
        {
            var handler = new SqlHandler(_parameters);
            Assert.True(handler.OpenConnection());
            var table = new SqlTablePlayerAllField();
            // DROP TABLE without IF EXISTS fails in SQLite when the table is missing, so this
            // table's name must already be in the file; it is replaced by one built from the
            // all-field column list.
            Assert.True(handler.SqlExecuteNonQuery("DROP TABLE " + table.GetTableName() + "; CREATE TABLE " + table.GetTableName() + " (ID INTEGER PRIMARY KEY AUTOINCREMENT, " + table.GetField() + ");"));
            handler.TerminateConnection();

            // Only names, world, league, type (the insert requires these two) and one skill are set: the second skill and the rest are unset.
            var player = new SqlPlayerAllField { Surname = "Doe", Name = "Solo", IdWorld = 1, TypeLeague = TypeLeague.PRO, IdPlayerType = Player_Type.QB, IdSkillOne = 3 };
            Assert.True(SqlQuery.Insert<SqlTablePlayerAllField>(player, _parameters).Status);
            var read = SqlQuery.SelectUnique<SqlPlayerAllField, SqlTablePlayerAllField>(new SqlFilter(player.Id), _parameters);
            Assert.Equal("Solo", read.Name);
            Assert.Equal((ulong?)3, read.IdSkillOne);
            // The second skill was never set and reads back as 0, not null.
            Assert.Equal((ulong?)0, read.IdSkillTwo);
        }

        [Fact]
        public void PlayerListInsert_ThatTheDatabaseRefuses_ReportsAnError()
        {
            var handler = new SqlHandler(_parameters);
            Assert.True(handler.OpenConnection());
            // The trigger aborts every insert into the player table, so the dictionary insert
            // below must fail.
            Assert.True(handler.SqlExecuteNonQuery("CREATE TRIGGER Refuse BEFORE INSERT ON " + new SqlTablePlayer().GetTableName() + " BEGIN SELECT RAISE(ABORT, 'refused'); END;"));
            var players = new SqlDictionaryPlayer();
            players.Add(NewPlayer("Refused", 1));
            // The failure shows only as a false Status.
            Assert.False(SqlQuery.Insert<SqlTablePlayer, SqlPlayer>(players, handler).Status);
            handler.TerminateConnection();
        }

        [Fact]
        public void Team_InsertSelectUpdateDelete_ThroughSqlTable()
        {
            var handler = new SqlHandler(_parameters);
            Assert.True(handler.OpenConnection());
            var table = new SqlTableTeam(handler);
            var team = new SqlTeam
            {
                Name = "Bears", City = "Chicago", Stadium = TypeStadium.Undefined, Latitude = TypeLatitude.Undefined, League = TypeLeague.PRO,
                ColorPrimary = 0xFF0000FF, ColorSecondary = 0xFFFFFFFF, IdImageIcon = 1, IdImageMotif = 2, IdWorld = 1, IdOwner = 3,
                StadiumName = "Soldier's Field", IdDefaultTeam = 4, IdDefaultCity = 5, TypePlaybookAtt = 0, TypePlaybookDef = 0, TypeCoach = TypeCoach.Undefined
            };

            // A successful insert gives team.Id the new row's key.
            Assert.True(table.Insert(team));
            Assert.True(team.Id > 0);

            var read = (SqlDictionaryTeam)table.Select(new SqlFilter(team.Id));
            // The apostrophe checks that string values are quoted correctly.
            Assert.Equal("Soldier's Field", read.Data[team.Id].StadiumName);
            // 0xFF0000FF is 4278190335, above int.MaxValue, so this checks that the colour is not
            // cut down to a signed 32-bit value.
            Assert.Equal(0xFF0000FFu, read.Data[team.Id].ColorPrimary);

            // Only Name and City are set on this object, so IdOwner 3 stays as inserted.
            Assert.True(table.Update(new SqlTeam(team.Id) { Name = "Lions", City = "Detroit" }));
            var renamed = ((SqlDictionaryTeam)table.Select(new SqlFilter(team.Id))).Data[team.Id];
            Assert.Equal("Lions", renamed.Name);
            Assert.Equal((ulong?)3, renamed.IdOwner);

            Assert.True(table.Delete(team));
            // An empty SqlFilter selects every row, and none are left after the delete.
            Assert.Empty(((SqlDictionaryTeam)table.Select(new SqlFilter())).Data);
            handler.TerminateConnection();
        }

        [Fact]
        public void PlayerJoin_BindsTheJoinedTeamOntoThePlayer()
        {
            var handler = new SqlHandler(_parameters);
            Assert.True(handler.OpenConnection());
            var team = new SqlTeam
            {
                Name = "Bears", City = "Chicago", Stadium = TypeStadium.Undefined, Latitude = TypeLatitude.Undefined, League = TypeLeague.PRO,
                ColorPrimary = 7, ColorSecondary = 0, IdImageIcon = 0, IdImageMotif = 0, IdWorld = 1, IdOwner = 0,
                StadiumName = "", IdDefaultTeam = 0, IdDefaultCity = 0, TypePlaybookAtt = 0, TypePlaybookDef = 0, TypeCoach = TypeCoach.Undefined
            };
            Assert.True(new SqlTableTeam(handler).Insert(team));
            Assert.True(SqlQuery.Insert<SqlTablePlayer>(NewPlayer("Joined", team.Id), handler).Status);
            // Team id 0 has no team row.
            Assert.True(SqlQuery.Insert<SqlTablePlayer>(NewPlayer("Free", 0), handler).Status);

            var table = new SqlTablePlayerJoin();
            // The join adds the SqlPlayerMore part to each player row, read through GetJoin.
            table.AddJoin(new SqlJoinPlayerMore());
            var players = SqlQuery.Select<SqlDictionaryPlayerJoin>(table, new SqlFilterPlayer { IdWorld = 1 }, handler);
            handler.TerminateConnection();

            Assert.True(players.StatusInfoValue.Status);
            // Both players come back, so the player with no team row is not dropped by the join.
            Assert.Equal(2, players.Data.Count);
            var joined = players.DataList.Find(p => p.Name == "Joined");
            Assert.Equal("Bears", joined.GetJoin<SqlPlayerMore>().TeamName);
            Assert.Equal("Doe", joined.Surname);
            // With no team row, TeamName reads as an empty string rather than null.
            Assert.Equal(string.Empty, players.DataList.Find(p => p.Name == "Free").GetJoin<SqlPlayerMore>().TeamName);
        }

        [Fact]
        public void Transaction_IsReadAfterItsPlayerIsDeleted()
        {
            var handler = new SqlHandler(_parameters);
            Assert.True(handler.OpenConnection());
            var transactions = new SqlTableTransaction(handler);
            Assert.True(handler.SqlExecuteNonQuery("CREATE TABLE " + transactions.GetTableName() + " (ID INTEGER PRIMARY KEY AUTOINCREMENT, " + transactions.GetField() + ");"));
            var team = new SqlTeam
            {
                Name = "Bears", City = "Chicago", Stadium = TypeStadium.Undefined, Latitude = TypeLatitude.Undefined, League = TypeLeague.PRO,
                ColorPrimary = 7, ColorSecondary = 0, IdImageIcon = 0, IdImageMotif = 0, IdWorld = 1, IdOwner = 0,
                StadiumName = "", IdDefaultTeam = 0, IdDefaultCity = 0, TypePlaybookAtt = 0, TypePlaybookDef = 0, TypeCoach = TypeCoach.Undefined
            };
            Assert.True(new SqlTableTeam(handler).Insert(team));
            var player = NewPlayer("Retired", team.Id);
            Assert.True(SqlQuery.Insert<SqlTablePlayer>(player, handler).Status);
            // The transaction refers to the team and player by id.
            Assert.True(transactions.Insert(new SqlTransaction { IdWorld = 1, IdTeam = (uint)team.Id, IdPlayer = player.Id, TypeTransaction = (ushort)TypeTransaction.CUT, Season = 2014, Day = 3 }));
            // Deleting the player leaves the transaction row in place.
            Assert.True(SqlQuery.Delete<SqlTablePlayer>(player, handler).Status);

            var read = SqlQuery.Select<SqlTableTransaction, SqlDictionaryTransaction>(new SqlFilter(), handler);
            handler.TerminateConnection();

            Assert.True(read.StatusInfoValue.Status);
            var transaction = Assert.Single(read.DataList);
            Assert.Equal(player.Id, transaction.IdPlayer);
            // With its player gone, Surname is null while TeamName still comes from the team row.
            Assert.Null(transaction.Surname);
            Assert.Equal("Bears", transaction.TeamName);
        }

        [Fact]
        public void RolledBackTransaction_LeavesNoRow()
        {
            var handler = new SqlHandler(_parameters);
            Assert.True(handler.OpenConnection());
            // Rows inserted after StartTransaction are visible on this handler until the rollback
            // removes them.
            Assert.True(handler.StartTransaction());
            Assert.True(SqlQuery.Insert<SqlTablePlayer>(NewPlayer("Gone", 1), handler).Status);
            Assert.Single(SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(handler).Data);
            Assert.True(handler.RollbackTransaction());
            Assert.Empty(SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(handler).Data);
            handler.TerminateConnection();
        }

        [Fact]
        public void FailingQueries_ReportThroughStatusAndExceptionOccured()
        {
            var failures = new List<string>();
            // Collects the message of every failure that is reported through the event.
            _parameters.ExceptionOccured += (message, e) => failures.Add(message);

            // A query that fails gives an empty dictionary flagged ERROR_EXEC_SELECT, not null.
            var noTable = SqlQuery.Select<SqlTableManager, SqlDictionaryManager>(_parameters);
            // The manager table was never created, so the select fails.
            Assert.False(noTable.StatusInfoValue.Status);
            Assert.Equal("ERROR_EXEC_SELECT", noTable.StatusInfoValue.Message);
            Assert.Empty(noTable.Data);
            // The reported message names the query method and the table.
            Assert.Contains(failures, m => m.StartsWith("Error during SqlExecuteQuery") && m.Contains("TableManager"));

            // An insert the database refuses leaves the object's Id alone.
            var face = new SqlPlayerFace { IdPlayer = 1, FaceImage = new byte[] { 1, 2 } };
            // The face table was never created, so the insert reports ERROR_INSERT and the
            // object's Id stays 0.
            Assert.Equal("ERROR_INSERT", SqlQuery.Insert<SqlTablePlayerFace>(face, _parameters).Message);
            Assert.Equal(0UL, face.Id);

            var handler = new SqlHandler(_parameters);
            Assert.True(handler.OpenConnection());
            // A failing non-query returns false rather than throwing.
            Assert.False(handler.SqlExecuteNonQuery("UPDATE NoSuchTable SET A = 1;"));
            handler.TerminateConnection();

            // A database that can't be opened.
            var missing = new SqlConnectionParameters { Database = Path.Combine(_file + ".dir", "none", "x.db") };
            // The directory in the path does not exist, so the connection cannot open, and both
            // Insert and Select report ERROR_OPEN.
            Assert.Equal("ERROR_OPEN", SqlQuery.Insert<SqlTablePlayer>(NewPlayer("None", 1), missing).Message);
            Assert.Equal("ERROR_OPEN", SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(missing).StatusInfoValue.Message);
        }

        [Fact]
        public void ConnectionParameters_TakeTheDatabaseAccountFromTheProgramsSettings()
        {
            // App.config names the account, as a deployment's config does.
            var parameters = new SqlConnectionParameters();
            Assert.Equal("game_reader", parameters.UserID);
            Assert.Equal("set-by-deployment", parameters.Password);
        }

        [Fact]
        public void FormationUpdate_WithNoName_ChangesOnlyItsEnumsAndKeepsTheName()
        {
            var handler = new SqlHandler(_parameters);
            Assert.True(handler.OpenConnection());
            var table = new SqlTableFormation(handler);
            Assert.True(handler.SqlExecuteNonQuery("CREATE TABLE " + table.GetTableName() + " (ID INTEGER PRIMARY KEY AUTOINCREMENT, " + table.GetField() + ");"));
            var formation = new SqlFormation { Name = "I_FORM", TypeGame = TypeGame.I_FORM, TypeBonusAssitant = TypeBonusAssitant.Undefined };
            Assert.True(table.Insert(formation));

            // A null Name is left out of the update, so only TypeGame changes and the stored name
            // I_FORM stays.
            Assert.True(table.Update(new SqlFormation(formation.Id) { Name = null, TypeGame = TypeGame.SINGLEBACK }));
            var read = ((SqlDictionaryFormation)table.Select(new SqlFilter(formation.Id))).Data[formation.Id];
            Assert.Equal("I_FORM", read.Name);
            Assert.Equal(TypeGame.SINGLEBACK, read.TypeGame);
            handler.TerminateConnection();
        }
    }
}
