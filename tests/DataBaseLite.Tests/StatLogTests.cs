using System;
using System.Collections.Generic;
using System.Linq;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Tool.Stat;
using Server.Tool;
using Xunit;

namespace DataBaseLite.Tests
{
    /// <summary>
    /// The player page's STAT_LOGS after a played week. Playing it needs the scheduler and the
    /// simulation (WPF's Media3D), so the test saves each match's actions as the simulation does
    /// and has StatAgregator write the player's rows as the scheduler does after each match
    /// (ScheduleMatch); PlayerSummaryView.GetStatLog's call then reads them.
    /// </summary>
    public class StatLogTests
    {
        public StatLogTests()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DataBaseLiteTests).TypeHandle);
        }

        [Fact]
        public void A_played_week_gives_the_player_one_stat_log_line_per_match()
        {
            // Player 9201 of team 9011 catches a pass and runs twice at home in week 1, runs once
            // away in week 2 (ID, Surname, Name, IdWorld, TypeLeague, IdTeam; the other 57 columns 0).
            SqlConnectionParameters world = DataBaseLite.DBConfig.DBConfig.GetWorldParameter(1);
            DataBaseLiteTests.Execute(world.Database,
                "INSERT INTO TablePlayer VALUES (9201, 'A', 'Back', 1, 1, 9011" + string.Concat(Enumerable.Repeat(", 0", 57)) + ");"
                + "INSERT INTO StatMatch (ID) VALUES (9301), (9302);"
                + "INSERT INTO StatTeam (ID, IdTeam, IdStatMatch) VALUES (9401, 9011, 9301), (9402, 9011, 9302);"
                + "INSERT INTO StatPlayer (ID, IdStatTeam, IdPlayer) VALUES (9501, 9401, 9201), (9502, 9402, 9201);"
                + "INSERT INTO StatAction (IdStatPlayer, IdTypeStat, Value, Second) VALUES "
                + "(9501, " + (int)TypeStat.RUSH_YDS + ", 10, 0), (9501, " + (int)TypeStat.RUSH_YDS + ", 14, 0), "
                + "(9501, " + (int)TypeStat.RECEPT_YDS_RUN + ", 4, 0), (9501, " + (int)TypeStat.RECEPT_YDS_TOT + ", 12, 0), "
                + "(9502, " + (int)TypeStat.RUSH_YDS + ", 3, 0);");
            SqlTeam hawks = new SqlTeam { Id = 9011, Name = "Hawks" }, lions = new SqlTeam { Id = 9012, Name = "Lions" }, bears = new SqlTeam { Id = 9013, Name = "Bears" };
            SqlHandler handler = new SqlHandler(world);
            handler.OpenConnection();
            StatAgregator agregator = new StatAgregator(handler);
            agregator.AgregatePlayerStatMatch(new SqlStatMatch { Id = 9301, TypeLeague = TypeLeague.PRO, Season = 2099, TypeMatch = TypeMatch.REGULAR_SEASON,
                Week = 1, ScoreLocal = 21, ScoreVisitor = 14, IdTeamWin = 9011 }, hawks, lions);
            agregator.AgregatePlayerStatMatch(new SqlStatMatch { Id = 9302, TypeLeague = TypeLeague.PRO, Season = 2099, TypeMatch = TypeMatch.REGULAR_SEASON,
                Week = 2, ScoreLocal = 10, ScoreVisitor = 3, IdTeamWin = 9013 }, bears, hawks);
            handler.TerminateConnection();

            Func<string, List<StatEntry>> statLog = language =>
            {
                RefusalTextTests.UseLanguage(language);
                SelectPlayerStatLog select = new SelectPlayerStatLog();
                return DataBaseLiteTests.Run<SelectPlayerStatLogCompletedEventArgs>(h => select.Completed += h,
                    () => select.DoWork(new SqlFilterStatAgrPlayerMatch { IdPlayer = 9201, Season = 2099 }, null, 1)).Result;
            };
            List<StatEntry> english = statLog("EN");
            Assert.Equal(new[] { "Week 1: Lions, 21-14 (Win) ", "Week 2: Bears, 10-3 (Loss) " }, english.Select(line => line.Name));
            Assert.Equal("Receiving: REC 1, YDS 12, YDS/Rec 12, TD 0, Long 12" + Environment.NewLine + "Rushing: ATT 2, YDS 24, YDS/Att 12, Long 14, TD 0", english[0].Description);
            Assert.Equal("Courses: ATT 1, YDS 3, YDS/Att 3, Long 3, TD 0", statLog("FR")[1].Description);
        }
    }
}
