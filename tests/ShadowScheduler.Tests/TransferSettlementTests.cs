using System;
using System.Linq;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using ToolDB.Tools;
using Xunit;

namespace ShadowScheduler.Tests
{
    /// <summary>
    /// The shadow manager settling the offers made for the players of computer-run teams, on a copy
    /// of the shipped world database, as the scheduler's SHADOW_MANAGEMENT task runs it.
    /// </summary>
    [Collection("Scheduler")]
    public class TransferSettlementTests
    {
        /// <summary>
        /// A world whose first pro team, run by the computer, asks one round (asked, a first round
        /// unless given) for its first player, and whose second team, a player's club, has made an offer for him: its columns
        /// from DraftTurnMain to ChoiceTurnPlayer are given by offer from the club's first player
        /// that is no QB, made the best of his kind in his first year. The shadow manager then
        /// settles the offers.
        /// </summary>
        private static SqlConnectionParameters SettleOffer(Func<SqlPlayer, string> offer, int asked = 1)
        {
            var world = SchedulerTests.CopyOfWorld();
            var sqlHandler = new SqlHandler(world);
            sqlHandler.OpenConnection();
            try
            {
                Assert.True(ToolTeam.GenerateTeams(1, TypeLeague.PRO, sqlHandler));
                Assert.True(ToolPlayer.GenerateTeamPlayers(1, TypeLeague.PRO, 2014, sqlHandler));
                var teams = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(new SqlFilterTeam { League = TypeLeague.PRO }, sqlHandler).DataList;
                SqlTeam seller = teams[0];
                SqlTeam buyer = teams[1];
                var players = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(sqlHandler).DataList;
                SqlPlayer sold = players.First(p => p.IdTeam == seller.Id);
                SqlPlayer given = players.First(p => p.IdTeam == buyer.Id && p.IdPlayerType != Player_Type.QB);
                Assert.True(sqlHandler.SqlExecuteNonQuery("UPDATE TableTeam SET IdOwner = 1 WHERE ID = " + buyer.Id));
                Assert.True(sqlHandler.SqlExecuteNonQuery("UPDATE TablePlayer SET Position = 100000, Year = 1 WHERE ID = " + given.Id));
                const string insert = "INSERT INTO TableTransfert (IdTeam, IdPlayer, IsOffer, DraftTurnMain, DraftTurnOption, DraftTurnOptionValue, "
                    + "DraftPlayerMain, DraftPlayerMainIdPlayer, DraftPlayerOption, DraftPlayerOptionValue, DraftPlayerOptionValueIdPlayer, "
                    + "ChoiceTurnPlayer, IdWorld) VALUES ";
                Assert.True(sqlHandler.SqlExecuteNonQuery(insert + "(" + seller.Id + ", " + sold.Id + ", 0, " + asked + ", 0, 0, 0, 0, 0, 0, 0, 0, 1)"));
                Assert.True(sqlHandler.SqlExecuteNonQuery(insert + "(" + buyer.Id + ", " + sold.Id + ", 1, " + offer(given) + ", 1)"));
            }
            finally
            {
                sqlHandler.TerminateConnection();
            }

            SqlConnectionParameters scheduler = Program.SqlConnectionParameters;
            Program.SqlConnectionParameters = world;
            try
            {
                Assert.True(ToolShadowManager.ValidateTransfert(1, 2014, TypeLeague.PRO));
            }
            finally
            {
                Program.SqlConnectionParameters = scheduler;
            }
            return world;
        }

        /// <summary>
        /// The offer is paid in players, both player slots required, and names one player only.
        /// </summary>
        [Fact]
        public void AnOfferOfOnePlayerWhereBothPlayersAreRequiredIsSettled()
        {
            var world = SettleOffer(given => "0, " + (int)TransfertOption.NONE + ", 0, " + (int)given.IdPlayerType.Value + ", " + given.Id
                + ", " + (int)TransfertOption.NONE + ", 0, 0, " + (int)TransfertOption.AJOIN);

            // Taken or declined, the offer is settled.
            Assert.Empty(SqlQuery.Select<SqlTableTransfert, SqlDictionaryTransfert>(new SqlFilterTransfert { IsOffer = true, IdWorld = 1 }, world).DataList);
        }

        /// <summary>
        /// The offer mixes rounds and players, leaves the choice of player open, and names one
        /// first round and no player.
        /// </summary>
        [Fact]
        public void AMixedOfferOfOneRoundWithThePlayerLeftOpenIsSettled()
        {
            var world = SettleOffer(given => "1, " + (int)TransfertOption.NONE + ", 0, 0, 0, " + (int)TransfertOption.AJOIN + ", 0, 0, "
                + (int)TransfertOption.NONE);

            Assert.Empty(SqlQuery.Select<SqlTableTransfert, SqlDictionaryTransfert>(new SqlFilterTransfert { IsOffer = true, IdWorld = 1 }, world).DataList);
        }

        /// <summary>
        /// The offer leaves the choice between rounds and players open and names one player, the
        /// best of his kind, and no round; the computer asks a fourth round, the lowest asking price.
        /// </summary>
        [Fact]
        public void AChoiceOfferOfAPlayerAndNoRoundAgainstTheLowestAskingPriceGivesThePlayer()
        {
            SqlPlayer offered = null;
            var world = SettleOffer(given =>
            {
                offered = given;
                return "0, " + (int)TransfertOption.NONE + ", 0, " + (int)given.IdPlayerType.Value + ", " + given.Id
                    + ", " + (int)TransfertOption.NONE + ", 0, 0, " + (int)TransfertOption.AJOIN;
            }, 4);

            SqlTeam seller = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(new SqlFilterTeam { League = TypeLeague.PRO }, world).DataList[0];
            Assert.Equal(seller.Id, SqlQuery.SelectUnique<SqlPlayer, SqlTablePlayer>(new SqlFilter { Id = offered.Id }, world).IdTeam);
        }
    }
}
