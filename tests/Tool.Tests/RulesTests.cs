/*
 * Checks each rule family of the tool layer against a temporary copy of the world database that
 * World builds. Every test opens a World in a using block, seeds rows with AddPlayer, AddContract
 * or Row, and calls one rule through the database handler. It then reads the outcome back with raw
 * SQL through World.Scalar, which returns -1 when a query yields no value. Disposing the World
 * ends the handler's connection and deletes the copy, so no test sees another's rows.
 */
using System;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Tool.Championship;
using Tool.Money;
using Tool.Player;
using Tool.Purchase;
using Xunit;

namespace Tool.Tests
{
    /// <summary>
    /// Each rule family of 006_Tool through its public calls, on a copy of the shipped world
    /// database.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Player 1 earns 2,000,000 and five teammates earn 3,000,000 each, all on team 1. Firing
        /// must charge 300,000 to FiringBonusPaid, delete the contract, release the player and
        /// write one CUT transaction and one dismissal news item.
        /// </summary>
        [Fact]
        public void FiringAPlayerChargesTheBudgetRecordsTheCutAndTheNews()
        {
            using (var world = new World())
            {
                world.AddPlayer(1, 1, true);
                world.AddContract(1, 1, 2000000, false);
                // Five better-paid teammates: the dismissal news then gives the stats reason, and
                // with no stats yet it still goes in.
                for (int id = 10; id < 15; id++)
                {
                    world.AddPlayer(id, 1, true);
                    world.AddContract(id, 1, 3000000, false);
                }
                var handler = world.Handler;
                // The four records Fire takes are loaded through the same handler it later writes
                // with, so they match the seeded rows.
                var team = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new SqlFilter { Id = 1 }, handler);
                var budget = SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(new SqlFilterBudget { IdTeam = 1 }, handler);
                var player = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilter { Id = 1 }, handler);
                var contract = SqlQuery.SelectUnique<SqlContract, SqlTableContract>(new SqlFilterContract { IdPlayer = 1 }, handler);

                var status = PlayerOp.Fire(team, budget, player, contract, handler);

                // The status message is passed as the failure text, so a refused firing reports
                // its reason.
                Assert.True(status.Status, status.Message);
                // 15% of the 2,000,000 salary.
                Assert.Equal(-300000, world.Scalar("SELECT FiringBonusPaid FROM TableBudget WHERE IdTeam = 1"));
                Assert.Equal(0, world.Scalar("SELECT COUNT(*) FROM TableContract WHERE IdPlayer = 1"));
                // An IdTeam of 0 is the "no team" value that AddPlayer also uses.
                Assert.Equal(0, world.Scalar("SELECT IdTeam FROM TablePlayer WHERE ID = 1"));
                // Season 2014 is the current season that World writes into InfoCurrent, so the cut
                // is recorded in that season.
                Assert.Equal((long)TypeTransaction.CUT, world.Scalar("SELECT TypeTransaction FROM TableTransaction WHERE IdPlayer = 1 AND IdTeam = 1 AND Season = 2014"));
                Assert.Equal(1, world.Scalar("SELECT COUNT(*) FROM TableNews WHERE IdPlayer = 1 AND Data LIKE '%/NOSTATS/%' AND TypeNews = " + (int)TypeNews.DISMISSALL));
            }
        }

        /// <summary>
        /// Player 99 has no player or contract row, so ImpactFireOnTeam must refuse. Team 1's
        /// FiringBonusPaid stays at the 0 that World.Row gave every unset budget column.
        /// </summary>
        [Fact]
        public void FiringAPlayerWithoutContractIsRefusedAndCostsNothing()
        {
            using (var world = new World())
            {
                var status = Budget.Instance.ImpactFireOnTeam(99, world.Handler);

                Assert.False(status.Status);
                Assert.Equal("PLAYER_NOT_FOUND", status.Message);
                Assert.Equal(0, world.Scalar("SELECT FiringBonusPaid FROM TableBudget WHERE IdTeam = 1"));
            }
        }

        [Fact]
        public void SigningADraftedPlayerSavesTheContractToReadBack()
        {
            using (var world = new World())
            {
                // The player starts unsigned, so a successful save must flip Signed to 1.
                world.AddPlayer(2, 1, false);
                var player = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilter { Id = 2 }, world.Handler);
                var offer = new SqlContract { IdTeam = 1, IdPlayer = 2, IdWorld = 1, StartSeason = 2014, EndSeason = 2016,
                                              AnnualSalary = 1000000, Guarantee = 0, SigningBonus = 0, IsOffer = false };

                var status = Contract.Instance.SaveContract(player, offer, world.Handler);

                Assert.True(status.Status, status.Message);
                // Filtering on IsOffer = false reads back the signed contract rather than an
                // offer. The asserted values are unsigned because the contract's fields are.
                var saved = SqlQuery.SelectUnique<SqlContract, SqlTableContract>(new SqlFilterContract { IdPlayer = 2, IsOffer = false }, world.Handler);
                Assert.Equal(1000000u, saved.AnnualSalary);
                Assert.Equal(2016u, saved.EndSeason);
                Assert.Equal(1u, saved.IdTeam);
                Assert.Equal(1, world.Scalar("SELECT Signed FROM TablePlayer WHERE ID = 2"));
                Assert.Equal((long)TypeTransaction.TRANSFERIN, world.Scalar("SELECT TypeTransaction FROM TableTransaction WHERE IdPlayer = 2"));
            }
        }

        /// <summary>
        /// Two refusals run in order on the same offer. A salary one above the cap gives
        /// BUDGET_TOO_LOW. A player whose world differs from the offer's gives ERROR_DATA. Neither
        /// may leave a contract or a signed player behind.
        /// </summary>
        [Fact]
        public void AContractOverTheSalaryCapOrOutsideAWorldIsNotSaved()
        {
            using (var world = new World())
            {
                world.AddPlayer(2, 1, false);
                var player = SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilter { Id = 2 }, world.Handler);
                var offer = new SqlContract { IdTeam = 1, IdPlayer = 2, IdWorld = 1, StartSeason = 2014, EndSeason = 2016,
                                              AnnualSalary = (uint)Budget.SALARY_CAP + 1, Guarantee = 0, SigningBonus = 0, IsOffer = false };

                Assert.Equal("BUDGET_TOO_LOW", Contract.Instance.SaveContract(player, offer, world.Handler).Message);

                // Only the in-memory player moves to world 2 while the offer stays in world 1. The
                // salary is put back under the cap so the world mismatch is the only reason left
                // to refuse.
                player.IdWorld = 2;
                offer.AnnualSalary = 1000000;
                Assert.Equal("ERROR_DATA", Contract.Instance.SaveContract(player, offer, world.Handler).Message);

                // Counting every contract, not only player 2's, proves neither rejected call wrote
                // any row.
                Assert.Equal(0, world.Scalar("SELECT COUNT(*) FROM TableContract"));
                Assert.Equal(0, world.Scalar("SELECT Signed FROM TablePlayer WHERE ID = 2"));
            }
        }

        [Fact]
        public void ATradeSendingAPlayerAwayCountsOnlyTheSalaryDifference()
        {
            using (var world = new World())
            {
                // Team 1 pays 100,000,000 to player 10 and offers him for player 20, paid
                // 110,000,000: the payroll after the trade, 110,000,000, is under the cap.
                world.AddPlayer(10, 1, true);
                world.AddContract(10, 1, 100000000, false);
                world.AddPlayer(20, 2, true);
                world.AddContract(20, 2, 110000000, false);
                var trade = new SqlTransfert { IdTeam = 1, IdPlayer = 20, IdWorld = 1, IsOffer = true,
                                               DraftPlayerMainIdPlayer = 10, DraftPlayerOptionValueIdPlayer = 0 };

                // The offered player's 100,000,000 is taken off before the incoming 110,000,000 is
                // added, which leaves a 110,000,000 payroll. The option-value slot is 0 in this
                // trade.
                Assert.True(Budget.Instance.IsEnoughBudget(trade, world.Handler));
            }
        }

        [Fact]
        public void PayingALeagueSkipsATeamWithoutBudget()
        {
            using (var world = new World())
            {
                // Team 2 joins the same pro league with no TableBudget row, so PayLeague must pass
                // over it and still return true.
                world.Row("TableTeam", "ID", 2, "Name", "T2", "TypeLeague", 1, "IdWorld", 1);
                world.AddPlayer(10, 1, true);
                world.AddContract(10, 1, 2700000, false);

                // Team 1's one contract of 2,700,000 divided by 27 gives 100,000, which is
                // recorded as a negative paid wage.
                Assert.True(Budget.Instance.PayLeague(1, TypeLeague.PRO, world.Handler));
                // One pay period is 1/27 of the salary.
                Assert.Equal(-100000, world.Scalar("SELECT PaidWagesTitular FROM TableBudget WHERE IdTeam = 1"));
            }
        }

        [Fact]
        public void AnUnpaidOptionStaysUnpaid()
        {
            using (var world = new World())
            {
                // Manager 5 bought the playbook only; manager 6 bought the roster option.
                world.Row("TablePurchase", "IdAccount", 1, "IdCharacter", 5, "TypePurchase", (int)TypePurchase.ePlayBook, "ExpirationSeason", 2015);
                world.Row("TablePurchase", "IdAccount", 2, "IdCharacter", 6, "TypePurchase", (int)TypePurchase.eRoster, "ExpirationSeason", 2015);
                var check = PurchaseCheck.Instance;

                // Manager 5 has only a playbook purchase, so both the roster and the game-plan
                // checks must be false.
                Assert.False(check.IsRosterOption(5, world.Handler));
                Assert.False(check.IsGamePlanOption(5, world.Handler));
                // Manager 7 has no purchase row at all and must not get the roster option.
                Assert.False(check.IsRosterOption(7, world.Handler));
                Assert.True(check.IsPlaybookOption(5, world.Handler));
            }
        }

        [Fact]
        public void AChampionshipCrownsDivisionConferenceAndBowlWinners()
        {
            using (var world = new World())
            {
                // Eight teams, one per division 0 to 7; the final, week 20, has team 1 (division
                // 0, Association) beat team 5 (division 4, Union).
                for (int team = 2; team <= 8; team++)
                    world.Row("TableTeam", "ID", team, "Name", "T" + team, "TypeLeague", 1, "IdWorld", 1);
                // Team N goes into division N-1 with 10+N victories, so team 1 ends with 11 wins
                // and team 6 sits in division 5.
                for (int team = 1; team <= 8; team++)
                    world.Row("TableChampionship", "IdWorld", 1, "IdTeam", team, "TypeLeague", 1, "Season", 2014, "Division", team - 1, "Victory", 10 + team, "Defeat", 2);
                // This single play-off row is the final, and its winner is team 1.
                world.Row("StatMatch", "IdTeamLocal", 1, "IdTeamVisitor", 5, "TypeMatch", (int)TypeMatch.PLAY_OFF, "IdTeamWin", 1,
                          "IdWorld", 1, "TypeLeague", 1, "Season", 2014, "Week", 20);

                // Eleven titles are expected from the eight divisions plus the two conferences and
                // the bowl.
                DictionaryChampion champions = Championship.Championship.Instance.GetChampions(1, 2014, TypeLeague.PRO, world.Handler);

                Assert.Equal(11, champions.Count);
                Assert.Equal(6ul, champions[TypeChampion.DivisionUnionSud].IdTeam);
                Assert.Equal(1ul, champions[TypeChampion.ConferenceAssociation].IdTeam);
                Assert.Equal(5ul, champions[TypeChampion.ConferenceUnion].IdTeam);
                Assert.Equal(1ul, champions[TypeChampion.Bowl].IdTeam);
                // The bowl winner's name comes from the Bears team row that World inserts.
                Assert.Equal("Bears", champions[TypeChampion.Bowl].TeamName);
                Assert.Equal(11, champions[TypeChampion.Bowl].NbVictory);

                // Without its final the season has no champions to give.
                world.Exec("DELETE FROM StatMatch");
                // Any exception type is accepted once the final is gone; the test only requires
                // that no champions come back.
                Assert.ThrowsAny<Exception>(() => Championship.Championship.Instance.GetChampions(1, 2014, TypeLeague.PRO, world.Handler));
            }
        }
        /// <summary>
        /// Every position except None and NT gets an Average of 60 with all other attributes at 0.
        /// Each raw average must stay above 0, and the type's name in the message identifies which
        /// position failed.
        /// </summary>
        [Fact]
        public void EveryPositionARosterHoldsGetsARawAverage()
        {
            // NT (10) is the one position ToolPlayer.TypeQuantities gives no place.
            foreach (Player_Type type in Enum.GetValues(typeof(Player_Type)))
                if (type != Player_Type.None && type != Player_Type.NT)
                    Assert.True(Average.GetRawAverage(new SqlPlayer { IdPlayerType = type, Average = 60, Coordination = 0, Intelligence = 0,
                        Discipline = 0, Moral = 0, Playmaker = 0, Strenght = 0, Speed = 0, Acceleration = 0, Agility = 0, Jumping = 0,
                        Stamina = 0, Height = 0, Weight = 0, Arm = 0, Hand = 0, Foot = 0, Kick = 0 }) > 0, type.ToString());
        }

        [Fact]
        public void TheSignatureNewsOfAnOffensivePlayerGivesHisOwnReceptionYards()
        {
            using (var world = new World())
            {
                // Player 1 holds the contract; player 2 is a teammate whose statistics must not
                // leak into player 1's news.
                world.AddPlayer(1, 1, true);
                world.AddPlayer(2, 1, true);
                world.AddContract(1, 1, 1000000, false);
                // Last season's match of team 1: 40 yards for the player, 100 for his teammate.
                world.Row("StatMatch", "ID", 1, "IdTeamLocal", 1, "IdWorld", 1, "TypeLeague", 1, "Season", 2013, "Week", 8);
                // Both stat players hang off this one team line, so the news must pick player 1's
                // line and not total the team's.
                world.Row("StatTeam", "ID", 1, "IdTeam", 1, "IdStatMatch", 1);
                world.Row("StatPlayer", "ID", 1, "IdStatTeam", 1, "IdPlayer", 1);
                world.Row("StatPlayer", "ID", 2, "IdStatTeam", 1, "IdPlayer", 2);
                // Expecting 40 rules out the teammate's 100 and the sum of 140.
                world.Row("StatAction", "IdStatPlayer", 1, "IdTypeStat", (int)TypeStat.RECEPT_YDS_TOT, "Value", 40);
                world.Row("StatAction", "IdStatPlayer", 2, "IdTypeStat", (int)TypeStat.RECEPT_YDS_TOT, "Value", 100);
                var contract = SqlQuery.SelectUnique<SqlContract, SqlTableContract>(new SqlFilterContract { IdPlayer = 1 }, world.Handler);

                Assert.True(NewsInsertion.News.InsertNewsSignature(contract, world.Handler));

                var news = SqlQuery.SelectUnique<SqlNews, SqlTableNews>(new SqlFilterNews { IdPlayer = 1, TypeNews = TypeNews.SIGNATURE }, world.Handler);
                // "Doe, John" is AddPlayer's surname and first name, and "Boston Bears" is World's
                // city and team name.
                Assert.Contains("/OFFENSE/Doe, John/Boston Bears/40/", news.Data);
            }
        }

        [Fact]
        public void AcceptingAnOfferForAPlayerNoLongerThereIsRefused()
        {
            using (var world = new World())
            {
                // This handler is built on the same copy but is never given the OpenConnection
                // call that World makes on its own handler.
                var handler = new SqlHandler(new SqlConnectionParameters { Database = world.Path, Offline = true });
                // Player 99 does not exist, so validating the offer fails on the player being
                // given.
                var status = Tool.Exchange.Transfert.Instance.ValidateTransfert(handler, new SqlTransfert { IdPlayer = 99, IdTeam = 1, IdWorld = 1, IsOffer = true });

                Assert.False(status.Status);
                Assert.Equal("TRANSFER_ERROR_PLAYER_GIVE", status.Message);
            }
        }
    }
}
