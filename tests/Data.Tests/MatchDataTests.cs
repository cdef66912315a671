using System;
using System.IO;
using System.Linq;
using Server.Sql;
using Server.Sql.FullObject;
using Server.Sql.Join;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using SimulationServer.Editor;
using SimulationServer.Enums;
using SimulationServer.PlaybookDefinition;
using SimulationServer.Randomize;
using SimulationServer.Sql;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// The plays and formulas the world database ships, loaded through the loaders Match.Init
    /// calls, finding what the match looks up.
    /// </summary>
    public class MatchDataTests
    {
        private static readonly SqlConnectionParameters World = new SqlConnectionParameters
        {
            Database = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FootUsWorld.db"), Offline = true
        };

        [Fact]
        public void EditorFormulaCompilesEveryFormulaTheProviderDeclares()
        {
            var sqlHandler = new SqlHandler(World);
            sqlHandler.OpenConnection();
            EditorFormula formula = EditorFormula.GetInstance(null, true, sqlHandler);
            sqlHandler.TerminateConnection();

            foreach (Formulas f in Enum.GetValues(typeof(Formulas)).Cast<Formulas>().Where(f => f != Formulas.Undefined))
                Assert.StartsWith("result = ", formula.GetFormula(f));
            Assert.Equal(5f, formula.Eval(2, 3).Value);
        }

        /// <summary>
        /// Play1Game's asks, as Team.GetGameId hands them on, from a team's playbooks as
        /// TeamOperation lists them: each finds a play of its side and kind, and the play its places
        /// and actions.
        /// </summary>
        [Fact]
        public void GameBooksFindAPlayForEachDownTheMatchPlays()
        {
            var sqlHandler = new SqlHandler(World);
            sqlHandler.OpenConnection();
            var rand = new Rand(1);
            var light = new GameBookLight(rand, sqlHandler);
            var book = new GameBook(rand, sqlHandler);
            var games = SqlQuery.Select<SqlJoinGame, SqlDictionaryFullGame>(sqlHandler).Data;
            var listGame = Tool.Team.TeamOperation.Instance.GetTeamPlaybook(1, TypeGameClass.POWER_FOOTBALL, TypeGameClass.UNIVERSAL, sqlHandler);

            Func<ulong, Tuple<TypeGameGeneral, TypeGameSpecific>> kind = id => Tuple.Create(games[id].TypeGameGeneral, games[id].TypeGameSpecific);
            var planAtt = new SqlGamePlanLight { PassRun = 50, TackleLine = 50, DirectFeint = 50, HbFb = 50, ShortLong = 50 };
            ulong attack = light.GetGame(TypeGameGeneral.ATTACK, TypeGameSpecific.NORMAL, listGame, planAtt);
            Assert.Equal(Tuple.Create(TypeGameGeneral.ATTACK, TypeGameSpecific.NORMAL), kind(attack));
            ulong defense = light.GetGame(TypeGameGeneral.DEFENSE, TypeGameSpecific.NORMAL, listGame, new SqlGamePlanLight { BlitzNoYes = 50, ZoneMan = 50 }, (int)attack);
            Assert.Equal(Tuple.Create(TypeGameGeneral.DEFENSE, TypeGameSpecific.NORMAL), kind(defense));
            // Every kickoff is play 0, for both sides.
            Assert.Equal(0ul, light.GetGame(TypeGameGeneral.ATTACK, TypeGameSpecific.KICK_OFF, listGame, null));
            Assert.Equal(TypeGameSpecific.KICK_OFF, kind(0).Item2);
            foreach (var specific in new[] { TypeGameSpecific.PUNT, TypeGameSpecific.FIELD_GOAL })
                foreach (var general in new[] { TypeGameGeneral.ATTACK, TypeGameGeneral.DEFENSE })
                    Assert.Equal(Tuple.Create(general, specific), kind(light.GetGame(general, specific, listGame, null)));
            // A team with no special plan never turns a punt or field goal into a play.
            Assert.Equal(0ul, book.GetGame(new SqlGamePlanCriteria(), TypeGameGeneral.ATTACK, TypeGameSpecific.Undefined,
                new SqlDictionaryGamePlanCriteria(), listGame, new SqlDictionaryGamePlanSpecial(), 0));

            // Playbook.Init can't run here (its Game holds GamePlayer's Point3D): its reads, as it
            // makes them, find each play's formation, the formation's places and each place's actions.
            var formations = SqlQuery.Select<SqlTableFormation, SqlDictionaryFormation>(new SqlFilter(), sqlHandler).Data;
            var actionKinds = SqlQuery.Select<SqlDictionary<SqlPlaybookAction>>(new SqlTablePlaybookAction(), sqlHandler).Data;
            sqlHandler.TerminateConnection();
            var items = SqlQuery.Select<SqlDictionary<SqlFormationItem>>(new SqlTableFormationItem(), new SqlFilter(), World).DataList;
            var actions = SqlQuery.Select<SqlDictionary<SqlGamePlayerAction>>(new SqlTableGamePlayerAction(), new SqlFilter(), World).DataList;
            foreach (SqlFullGame game in games.Values)
            {
                // Game_Type.ID is the TypeGame the play's formation is named after.
                Assert.Equal(((TypeGame)(int)game.IdGameType).ToString(), formations[game.IdFormation].Name);
                var places = items.Where(item => item.IdFormation == (int)game.IdFormation).ToList();
                // Team keys its players by job, a place's type and number.
                Assert.Equal(places.Count, places.Select(place => Tuple.Create(place.PlayerType, place.Number)).Distinct().Count());
                // InitOneGame gives a play no players unless it has places and actions.
                var own = actions.Where(action => action.IdGame == (int)game.Id).ToList();
                Assert.NotEmpty(places);
                Assert.NotEmpty(own);
                foreach (SqlGamePlayerAction action in own)
                {
                    Assert.Contains(places, place => (int)place.Id == action.IdFormationItem);
                    // A job argument names a place of the same formation (PlayerAction reads it so).
                    if (actionKinds[(ulong)action.IdPlaybookActions].Arg1 == Playbook_Actions_Arg.JOB)
                        Assert.Contains(places, place => place.Id == ulong.Parse(action.Argument1));
                }
            }
        }
    }
}
