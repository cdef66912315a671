using System;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using ToolDB.Tools;
using Xunit;

namespace ShadowScheduler.Tests
{
    /// <summary>
    /// Training injuries and AI sessions drawn by ToolTraining on a copy of the shipped world database, whose
    /// TypeInjury table holds one row for each TypeInjury but Undefined.
    /// </summary>
    [Collection("Scheduler")]
    public class InjuryDrawTests
    {
        /// <summary>A connection to a copy of the shipped world database, for this test alone.</summary>
        private static SqlHandler OpenWorldCopy()
        {
            var sqlHandler = new SqlHandler(SchedulerTests.CopyOfWorld());
            sqlHandler.OpenConnection();
            return sqlHandler;
        }

        [Fact]
        public void EveryTrainingInjuryFindsItsTypeInjuryRow()
        {
            SqlHandler sqlHandler = OpenWorldCopy();
            try
            {
                // The world's pro league as world creation makes it: teams, players, first trainings.
                Assert.True(ToolTeam.GenerateTeams(1, TypeLeague.PRO, sqlHandler));
                Assert.True(ToolPlayer.GenerateTeamPlayers(1, TypeLeague.PRO, 2014, sqlHandler));
                Assert.True(ToolTraining.GenerateFirstTraining(1, TypeLeague.PRO, sqlHandler));
                // The least resistant players: about one in twenty gets hurt at each training.
                Assert.True(sqlHandler.SqlExecuteNonQuery("UPDATE TablePlayer SET Resistance = 0, Work_Ethic = 0"));

                for (int i = 0; i < 3; i++)
                    Assert.True(ToolTraining.ProcessTraining(TypeDay.Monday, 1, TypeLeague.PRO, sqlHandler));

                var injuries = SqlQuery.Select<SqlTablePlayerInjury, SqlDictionaryPlayerInjury>(new SqlFilterPlayerInjury(), sqlHandler);
                Assert.True(injuries.Data.Count >= 20, injuries.Data.Count + " injuries");
                foreach (SqlPlayerInjury injury in injuries.DataList)
                {
                    Assert.InRange((int)injury.TypeInjury.Value, 1, Enum.GetValues(typeof(TypeInjury)).Length - 1);
                    Assert.Single(SqlQuery.Select<SqlTableInjuryClass, SqlDictionaryInjuryClass>(
                        new SqlFilterInjuryClass { TypeInjury = injury.TypeInjury }, sqlHandler).DataList);
                }
            }
            finally
            {
                sqlHandler.TerminateConnection();
            }
        }

        [Fact]
        public void TheAiPairsTrainingsOfWrWithTeAsTheTrainingBoxDoes()
        {
            SqlHandler sqlHandler = OpenWorldCopy();
            try
            {
                Assert.True(ToolTeam.GenerateTeams(1, TypeLeague.PRO, sqlHandler));
                Assert.True(ToolTraining.GenerateFirstTraining(1, TypeLeague.PRO, sqlHandler));
                var paired = SqlQuery.Select<SqlTableTraining, SqlDictionaryTraining>(new SqlFilterTraining(), sqlHandler).DataList
                    .FindAll(t => t.TypePlayerGroup2 != TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED);
                Assert.NotEmpty(paired);
                Assert.All(paired, t => Assert.Equal(TypePlayerGroup.WR + "+" + TypePlayerGroup.TE, t.TypePlayerGroup1 + "+" + t.TypePlayerGroup2));
            }
            finally
            {
                sqlHandler.TerminateConnection();
            }
        }
    }
}
