using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Server.Sql;
using Server.Sql.Object;
using SimulationServer.PlaybookDefinition;
using SimulationServer.Randomize;
using Xunit;

namespace SimulationServer.Tests
{
    /// <summary>
    /// The classes of play a game plan asks for, as the play books draw them before they pick a
    /// play of the team's playbook: a plan value of 100 always gives the first class of its pair,
    /// the one whose share TeamOperation stores in the value.
    /// </summary>
    public class GameBookTests
    {
        private static readonly SqlConnectionParameters World = new SqlConnectionParameters
        {
            Database = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FootUsWorld.db"), Offline = true
        };

        private static List<TypeGameClass> Draw(object book, string method, object plan)
        {
            MethodInfo draw = book.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic);
            return (List<TypeGameClass>)draw.Invoke(book, new[] { plan });
        }

        /// <summary>Twenty draws of the plan by the book's method: each asks for wanted and never for its pair.</summary>
        private static void AssertDrawsOnly(object book, string method, object plan, TypeGameClass wanted, TypeGameClass pair)
        {
            for (int i = 0; i < 20; i++)
            {
                List<TypeGameClass> classes = Draw(book, method, plan);
                Assert.Contains(wanted, classes);
                Assert.DoesNotContain(pair, classes);
            }
        }

        private static T Open<T>(Func<SqlHandler, T> make)
        {
            var sqlHandler = new SqlHandler(World);
            sqlHandler.OpenConnection();
            try
            {
                return make(sqlHandler);
            }
            finally
            {
                sqlHandler.TerminateConnection();
            }
        }

        [Fact]
        public void ALightPlanAllForTackleAsksForOffTacklePlays()
        {
            var light = Open(h => new GameBookLight(new Rand(1), h));
            var plan = new SqlGamePlanLight { PassRun = 50, TackleLine = 100, DirectFeint = 50, HbFb = 50, ShortLong = 50 };

            AssertDrawsOnly(light, "GetGameClassOffense", plan, TypeGameClass.OFF_TACKLE, TypeGameClass.LINE);
        }

        [Fact]
        public void ALightPlanAllForNoBlitzAsksForPlaysWithoutBlitz()
        {
            var light = Open(h => new GameBookLight(new Rand(1), h));
            var plan = new SqlGamePlanLight { BlitzNoYes = 100, ZoneMan = 50 };

            AssertDrawsOnly(light, "GetGameClassDefense", plan, TypeGameClass.BLITZ_NO, TypeGameClass.BLITZ_YES);
        }

        [Fact]
        public void AFullDefensivePlanAllForZoneCoverAsksForZonePlays()
        {
            var book = Open(h => new GameBook(new Rand(1), h));
            var plan = new SqlGamePlanDefensive { WithoutBlitzVsWith = 50, DlGapCVsDlRush = 50, ZoneCoverVsManCover = 100 };

            AssertDrawsOnly(book, "GetGameClassDefense", plan, TypeGameClass.ZONE, TypeGameClass.MAN);
        }
    }
}
