/*
 * Runs the client's account and team data calls against the common database and world 1 that
 * DataBaseLiteTests sets up: a login check, reading a full team with its images, the captcha and
 * account insertion, listing an account's managers, and storing a new manager on a team. Each test
 * first seeds rows directly, through SqlQuery or raw SQL on a SqlHandler, then runs one call
 * through DataBaseLiteTests.Run, which takes a way to subscribe to the call's Completed event and
 * a way to start it, and hands back the completion's event args. The tests share one set of
 * databases, so each keeps to its own ids (team 50, team 60 with manager 70 and account 77, team
 * 80 with account 88).
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using DataBaseLite.Account;
using DataBaseLite.Handler;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Tool;
using Xunit;

namespace DataBaseLite.Tests
{
    /// <summary>
    /// The client's way in, through its own data calls on the databases DataBaseLiteTests makes:
    /// the login AccountCreation sends and the team CharacterInscription reads.
    /// </summary>
    public class AccountWorldTests
    {
        /// <summary>
        /// The world id the calls are given and that read rows are checked against;
        /// GetWorldParameter turns it into that world's connection.
        /// </summary>
        private const ulong World = 1;

        /// <summary>
        /// Running DataBaseLiteTests' static constructor here makes sure the databases exist before
        /// any test of this class, whichever class the runner loads first; RunClassConstructor runs
        /// a static constructor at most once, so repeating it from other classes costs nothing.
        /// </summary>
        static AccountWorldTests()
        {
            // The common database and world 1, made by DataBaseLiteTests' static constructor.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DataBaseLiteTests).TypeHandle);
        }

        [Fact]
        public void Login_takes_the_credentials_encrypted_as_AccountCreation_sends_them()
        {
            // The account is stored with plain fields, while the login lambda sends them
            // AES-encrypted to Base64, so the test passes only if IsPasswordCorrect accepts the
            // form AccountCreation sends.
            StatusInfo inserted = SqlQuery.Insert<SqlTableAccount>(new SqlAccount { Email = "e@f", Password = "secret", ExtraSlot = false, Login = "eve", IdSponsorship = 0, IdSponsor = 0 }, DataBaseLite.DBConfig.DBConfig.ConnectionParametersCommon);
            Assert.True(inserted.Status, inserted.Message);

            // Builds and runs a fresh login for one password, always with the email the account
            // was stored with.
            Func<string, StatusInfo> login = password =>
            {
                // AccountCreation.LaunchConnection: both fields through CryptographyTool.
                SqlAccount accountEn = new SqlAccount
                {
                    Email = CryptographyTool.Instance.EncryptAESToBase64("e@f"),
                    Password = CryptographyTool.Instance.EncryptAESToBase64(password)
                };
                // A new call object per login, so the handler Run subscribes belongs to this call
                // alone; reusing one instance would leave the earlier handler attached to its
                // Completed event.
                IsPasswordCorrect call = new IsPasswordCorrect();
                return DataBaseLiteTests.Run<IsPasswordCorrectCompletedEventArgs>(h => call.Completed += h, () => call.DoWork(null, accountEn)).Result;
            };
            // The right password gives a true Status and the Id of the row just inserted.
            StatusInfo right = login("secret");
            Assert.True(right.Status, right.Message);
            Assert.Equal(inserted.Id, right.Id);
            // A password that differs only in the case of its first letter is refused with
            // ERROR_LOGIN.
            Assert.Equal("ERROR_LOGIN", login("Secret").Message);
        }

        [Fact]
        public void SelectFullTeam_reads_the_team_with_its_pictures_and_a_free_team_is_free()
        {
            SqlConnectionParameters world = DataBaseLite.DBConfig.DBConfig.GetWorldParameter(World);
            SqlImage emblem = new SqlImage { Data = new byte[] { 1, 2, 3 } };
            SqlImage jersey = new SqlImage { Data = new byte[] { 4, 5 } };
            // The images are stored first so their generated ids can go into the team row.
            emblem.Id = SqlQuery.Insert<SqlTableImage>(emblem, world).Id;
            jersey.Id = SqlQuery.Insert<SqlTableImage>(jersey, world).Id;
            // Every column SqlTableTeam reads back is set; IdOwner 0 is a team no manager owns.
            string[] fields = new SqlTableTeam().GetField().Split(',').Select(f => f.Trim()).ToArray();
            // Builds one value per field, in the same order as fields: IdImageIcon gets the
            // emblem's id, IdImageMotif the jersey's, IdWorld 1, and every other column 0, IdOwner
            // included.
            string values = string.Join(", ", fields.Select(f => f == "IdImageIcon" ? emblem.Id.ToString() : f == "IdImageMotif" ? jersey.Id.ToString() : f == "IdWorld" ? "1" : "0"));
            SqlHandler handler = new SqlHandler(world);
            handler.OpenConnection();
            // The ID is given explicitly as 50 so the select below can ask for that team.
            Assert.True(handler.SqlExecuteNonQuery("INSERT INTO TableTeam (ID, " + string.Join(", ", fields) + ") VALUES (50, " + values + ");"));
            handler.TerminateConnection();

            Func<ulong, FullTeam> select = id =>
            {
                SelectFullTeam call = new SelectFullTeam();
                // A new SelectFullTeam per lookup, for the same reason as the login call.
                return DataBaseLiteTests.Run<SelectFullTeamCompletedEventArgs>(h => call.Completed += h, () => call.DoWork(this, id, World)).Result;
            };
            FullTeam team = select(50);
            Assert.True(team.statusInfo.Status, team.statusInfo.Message);
            // The pictures come back by the ids stored in the team row, with their bytes
            // unchanged.
            Assert.Equal(new byte[] { 1, 2, 3 }, team.sqlImageEmblem.Data);
            Assert.Equal(new byte[] { 4, 5 }, team.sqlImageJersey.Data);
            // CharacterInscription raises LaunchTeamCreate only for a free team.
            Assert.True(team.IsFree);

            // An id with no team row gives a false Status rather than an exception.
            Assert.False(select(999).statusInfo.Status);
        }

        [Fact]
        public void A_new_account_is_stored_only_once_its_password_is_mailed()
        {
            // RootDirectory is not set here: the captcha's letters are read under the working folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            GetCaptcha get = new GetCaptcha();
            Captcha captcha = DataBaseLiteTests.Run<GetCaptchaCompletedEventArgs>(h => get.Completed += h, () => get.DoWork(null)).Result;
            // The markup the client's Captcha parses holds the letters, in order.
            XDocument markup = XDocument.Parse(captcha.XAML);
            // Joins the Text attribute of every TextBlock in document order, so TextBlocks reading
            // A, B and C must match Letters "ABC"; matching on the local name ignores the XAML
            // namespace.
            Assert.Equal(captcha.Letters, string.Concat(markup.Descendants().Where(e => e.Name.LocalName == "TextBlock").Select(e => (string)e.Attribute("Text"))));

            SqlAccount account = new SqlAccount { Login = "newbie", Email = "n@x", Password = captcha.Letters.ToLowerInvariant(), Cyans = 0, ExtraSlot = false, IdSponsorship = 0, IdSponsor = 0 };
            InsertAccountHandler insert = new InsertAccountHandler();
            StatusInfo status = DataBaseLiteTests.Run<InsertAccountHandlerCompletedEventArgs>(h => insert.Completed += h, () => insert.DoWork(this, account, "Welcome", "Password: ")).Result;
            // No mail settings here: the password can't be mailed, so no account is stored with it.
            Assert.Equal("ERROR_MAIL", status.Message);
            // Reads every account of the common database with an empty filter, to show the failed
            // mail left no row with this login.
            Assert.DoesNotContain(SqlQuery.Select<SqlTableAccount, SqlDictionaryAccount>(new SqlFilterAccount(), DataBaseLite.DBConfig.DBConfig.ConnectionParametersCommon).Data.Values, a => a.Login == "newbie");
        }

        [Fact]
        public void GetDataCharacterContainer_lists_the_account_characters_with_their_team_and_world()
        {
            SqlConnectionParameters world = DataBaseLite.DBConfig.DBConfig.GetWorldParameter(World);
            SqlHandler handler = new SqlHandler(world);
            handler.OpenConnection();
            // Both statements go in one call; the manager's IdTeam 60 and IdAccount 77 are what
            // the call below must follow to its team.
            Assert.True(handler.SqlExecuteNonQuery("INSERT INTO TableTeam (ID, Name, City, TypeLeague, IdWorld, IdOwner) VALUES (60, 'Bears', 'Town', 1, 1, 0);"
                + "INSERT INTO TableManager (ID, Name, TypeManager, IdTeam, IdAccount, IdWorld) VALUES (70, 'Joe', 2, 60, 77, 1);"));
            handler.TerminateConnection();

            GetDataCharacterContainer call = new GetDataCharacterContainer();
            // Asks for the characters of account 77, the one only the manager inserted above has.
            DataCharacterContainer container = DataBaseLiteTests.Run<GetDataCharacterContainerCompletedEventArgs>(h => call.Completed += h, () => call.DoWork(77, this)).Result;

            // CharactersProfile takes these into Identifier when the character is played.
            SqlFullManager manager = Assert.Single(container.DicFullManager.Data.Values);
            Assert.Equal(70UL, manager.Id);
            Assert.Equal("Joe", manager.Name);
            // The raw insert wrote integers, so the enums are compared as casts of those numbers:
            // manager type 2 and league 1.
            Assert.Equal((TypeManager)2, manager.Manager);
            Assert.Equal(60UL, manager.IdTeam);
            Assert.Equal(World, manager.IdWorld);
            Assert.Equal((TypeLeague)1, manager.TypeLeague);
            Assert.Equal("Bears", manager.TeamName);
        }

        [Fact]
        public void InsertManagerUpdateTeamHandler_stores_the_new_manager_with_his_name_and_type_on_his_team()
        {
            SqlConnectionParameters world = DataBaseLite.DBConfig.DBConfig.GetWorldParameter(World);
            SqlHandler handler = new SqlHandler(world);
            handler.OpenConnection();
            // A free team with every column SqlTableTeam reads back.
            string[] fields = new SqlTableTeam().GetField().Split(',').Select(f => f.Trim()).ToArray();
            // Every column set to 0 except IdWorld 1, so IdOwner is 0 and the team is free.
            Assert.True(handler.SqlExecuteNonQuery("INSERT INTO TableTeam (ID, " + string.Join(", ", fields) + ") VALUES (80, " + string.Join(", ", fields.Select(f => f == "IdWorld" ? "1" : "0")) + ");"));
            handler.TerminateConnection();

            // PageHandlerCreation.DoCreateManagerProfiler: the wizard's manager (CharacterCreationView.ToSqlManager),
            // the team picked (CharacterInscription) with the name and city TeamCreation gives it, no avatar.
            SqlManager manager = new SqlManager { Name = "Ann Lee", Manager = TypeManager.HEAD_COACH, DateCreation = DateTime.Now,
                CarBuLsLsPr = 20, CarTtNgScTm = 15, CarTgGeOfAn = 25, CarOlMkDfTe = 20, Affinity = 0,
                IdAccount = 88, IdWorld = World, Philosophy = true, Roster = true, Training = true, Gameplan = true, Titular = true };
            // Only the team part of FullTeam is filled: id 80 plus the new name and city the call
            // is expected to write.
            FullTeam team = new FullTeam { sqlTeam = new SqlTeam(80) { IdWorld = World, Name = "Wolves", City = "Lyon" } };
            InsertManagerUpdateTeamHandler call = new InsertManagerUpdateTeamHandler();
            StatusInfo status = DataBaseLiteTests.Run<InsertManagerUpdateTeamHandlerCompletedEventArgs>(h => call.Completed += h, () => call.DoWork(manager, team, null, this, World)).Result;
            Assert.True(status.Status, status.Message);

            // Account 88 is used only by this test, so exactly one manager must be found for it.
            SqlManager stored = Assert.Single(SqlQuery.Select<SqlTableManager, SqlDictionaryManager>(new SqlFilterManager { IdAccount = 88 }, world).Data.Values);
            Assert.Equal(status.Id, stored.Id);
            Assert.Equal("Ann Lee", stored.Name);
            Assert.Equal(TypeManager.HEAD_COACH, stored.Manager);
            Assert.Equal(80UL, stored.IdTeam);
            // This characteristic is the only one set to 25 (the others are 20 and 15), so the
            // check also shows the values were not swapped between columns.
            Assert.Equal(25, stored.CarTgGeOfAn);
            SqlTeam updated = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(world).Data.Values.Single(t => t.Id == 80);
            Assert.Equal("Wolves", updated.Name);
            // The manager was a HEAD_COACH, and the team's IdHeadCoach must now hold his stored
            // id.
            Assert.Equal(stored.Id, updated.IdHeadCoach);
        }
    }
}
