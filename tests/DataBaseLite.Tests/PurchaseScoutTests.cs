/*
 * Checks two shop and scouting flows against the databases that DataBaseLiteTests' static
 * constructor creates; this class's static constructor forces that constructor to run first. Each
 * asynchronous handler is driven through DataBaseLiteTests.Run, which subscribes to Completed,
 * calls DoWork and hands back the completed event args. The purchase test reads the price table
 * from the settings and creates one account just under the scouts price and one just over it. It
 * then checks the balance and the purchase rows after each buy. The scout test adds one team scout
 * row and updates it twice by its id.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using DataBaseLite.Handler;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Tool;
using Xunit;

namespace DataBaseLite.Tests
{
    /// <summary>
    /// The shop's and the scouting's data calls as the client makes them (ShopView,
    /// ScoutListCommon), on the databases DataBaseLiteTests makes from the shipped schema.
    /// </summary>
    public class PurchaseScoutTests
    {
        /// <summary>
        /// World id passed to every world-database call and to DBConfig.GetWorldParameter, so all
        /// rows these tests touch live in world 1's database.
        /// </summary>
        private const uint World = 1;

        static PurchaseScoutTests()
        {
            // Forces DataBaseLiteTests' static constructor so the databases exist before any test
            // here runs; a type's static constructor runs at most once, so calling it from several
            // test classes builds them only once.
            RuntimeHelpers.RunClassConstructor(typeof(DataBaseLiteTests).TypeHandle);
        }

        /// <summary>
        /// Reads an account's balance from the common database through GetAccountCyans; Single
        /// throws unless exactly one row matches the id, so an unknown or duplicated account fails
        /// the test at this point.
        /// </summary>
        private static uint Cyans(ulong idAccount)
        {
            GetAccountCyans call = new GetAccountCyans();
            return DataBaseLiteTests.Run<GetAccountCyansCompletedEventArgs>(h => call.Completed += h, () => call.DoWork(new SqlFilterAccount { Id = idAccount }, null)).Result.Data.Values.Single().Cyans.Value;
        }

        [Fact]
        public void PurchaseItem_refuses_too_few_cyans_and_charges_the_shipped_price_once()
        {
            // The prices the shop shows come with the settings and are read by position
            // (ShopView.GetRequestedValue), so each row must stand at its TypePurchase value.
            GetSettingContainer settings = new GetSettingContainer();
            // The settings call returns the whole price dictionary; its status is checked before
            // any price is read from it.
            SqlDictionaryPurchasePrice prices = DataBaseLiteTests.Run<GetSettingContainerCompletedEventArgs>(h => settings.Completed += h, () => settings.DoWork(null)).Result.DicPrice;
            Assert.True(prices.StatusInfoValue.Status, prices.StatusInfoValue.Message);
            // eNoPurchase has no row; every other value n must be the row at position n - 1
            // (eScouts is looked up at (int)eScouts - 1), and ElementAt relies on the dictionary's
            // enumeration order matching the row order.
            foreach (TypePurchase type in Enum.GetValues(typeof(TypePurchase)).Cast<TypePurchase>().Where(t => t != TypePurchase.eNoPurchase))
                Assert.Equal((ulong)type, prices.Data.Values.ElementAt((int)type - 1).Id);
            uint price = prices.Data.Values.ElementAt((int)TypePurchase.eScouts - 1).Price;
            // A zero price would make price - 1 wrap around to uint.MaxValue and give the "poor"
            // account a huge balance, so the refusal case needs a positive price.
            Assert.True(price > 0);

            // Both accounts go straight into the common database: one is a single cyan short of
            // the price, the other has 5 cyans more than the price, so one purchase should leave
            // exactly 5.
            StatusInfo poor = SqlQuery.Insert<SqlTableAccount>(new SqlAccount { Email = "p@s", Password = "x", Cyans = price - 1, ExtraSlot = false, Login = "poorScout", IdSponsorship = 0, IdSponsor = 0 }, DataBaseLite.DBConfig.DBConfig.ConnectionParametersCommon);
            StatusInfo rich = SqlQuery.Insert<SqlTableAccount>(new SqlAccount { Email = "r@s", Password = "x", Cyans = price + 5, ExtraSlot = false, Login = "richScout", IdSponsorship = 0, IdSponsor = 0 }, DataBaseLite.DBConfig.DBConfig.ConnectionParametersCommon);
            Assert.True(poor.Status && rich.Status);

            // Builds a scouts purchase for character 3 of the given account in world 1 and returns
            // the handler's StatusInfo, which carries either success or a refusal message key.
            Func<ulong, StatusInfo> buy = idAccount =>
            {
                PurchaseItem call = new PurchaseItem();
                SqlPurchase purchase = new SqlPurchase { IdAccount = (uint)idAccount, IdCharacter = 3, TypePurchase = TypePurchase.eScouts };
                return DataBaseLiteTests.Run<PurchaseItemCompletedEventArgs>(h => call.Completed += h, () => call.DoWork(World, purchase, null)).Result;
            };
            // Counts the account's rows in world 1's purchase table, which shows whether a
            // purchase was recorded.
            Func<ulong, int> purchases = idAccount => SqlQuery.Select<SqlTablePurchase, SqlDictionaryPurchase>(new SqlFilterPurchase { IdAccount = idAccount }, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(World)).Data.Count;

            // A refused purchase must return the not-enough-cyans key, leave the balance at price
            // - 1 and write no purchase row.
            Assert.Equal("POPUP_NOT_ENOUGH_CYANS", buy(poor.Id).Message);
            Assert.Equal(price - 1, Cyans(poor.Id));
            Assert.Equal(0, purchases(poor.Id));

            // Trace: a balance of price + 5 minus one charge of price leaves 5. A single purchase
            // row shows that the buy was recorded once.
            StatusInfo bought = buy(rich.Id);
            Assert.True(bought.Status, bought.Message);
            Assert.Equal(5u, Cyans(rich.Id));
            Assert.Equal(1, purchases(rich.Id));
        }

        [Fact]
        public void A_scout_assignment_changed_twice_keeps_one_row()
        {
            // Team 77 is used only by this test, so the select at the end sees no rows from the
            // other tests that share world 1's database.
            const uint team = 77;
            SqlTeamScout scout = new SqlTeamScout { IdTeam = team, IdPlayer = 5, Scouted = (ushort)SqlTeamScout.ScoutState.InScoutList, Season = 1, Day = 2 };
            AddToScout add = new AddToScout();
            StatusInfo added = DataBaseLiteTests.Run<AddToScoutCompletedEventArgs>(h => add.Completed += h, () => add.DoWork(scout, null, World)).Result;
            Assert.True(added.Status, added.Message);

            // ScoutListCommon changes the player's own row through UpdateScout.
            foreach (SqlTeamScout.ScoutState state in new[] { SqlTeamScout.ScoutState.ScoutedNextWeek, SqlTeamScout.ScoutState.InScoutList })
            {
                UpdateScout update = new UpdateScout();
                SqlTeamScout change = new SqlTeamScout { IdTeam = team, IdPlayer = 5, Scouted = (ushort)state, Season = 1, Day = 3 };
                // Copying the id from the add result makes UpdateScout target the existing row;
                // the two updates move it to ScoutedNextWeek and then back to InScoutList, with
                // Day 3.
                change.Id = added.Id;
                StatusInfo updated = DataBaseLiteTests.Run<UpdateScoutCompletedEventArgs>(h => update.Completed += h, () => update.DoWork(change, null, World)).Result;
                Assert.True(updated.Status, updated.Message);
            }

            SelectTeamScout select = new SelectTeamScout();
            SqlDictionaryTeamScout rows = DataBaseLiteTests.Run<SelectTeamScoutCompletedEventArgs>(h => select.Completed += h, () => select.DoWork(new SqlFilterTeamScout { IdTeam = team }, null, World)).Result;
            // Exactly one row for the team shows that neither update inserted a new row. Its id
            // and final state show that both updates changed the original row.
            SqlTeamScout row = Assert.Single(rows.Data.Values);
            Assert.Equal(added.Id, row.Id);
            Assert.Equal((ushort)SqlTeamScout.ScoutState.InScoutList, row.Scouted);
        }
    }
}
