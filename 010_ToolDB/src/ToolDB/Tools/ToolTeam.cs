/*
 * Creates a world's default teams for one league and gives PRO teams their base playbooks.
 * GenerateTeams loads the world, the default team names and the default cities of the world's
 * continent, and turns them into working pools through InitNameList. It then draws a name and a
 * city for each team without reuse, inserting the team and then a budget row for it.
 * AssignBasePlaybook builds one clamped playbook per game class and restores that map onto every
 * PRO team through TeamOperation. Both methods return false at the first failed status.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Join;
using Server.Sql.Filter;
using Server.Sql.Table;
using Server.Tool;
using Tool;
using Tool.Team;

namespace ToolDB.Tools
{
    public class ToolTeam
    {
        static void InitNameList(SqlDictionaryTeamDefault dicTeam, SqlDictionaryName dicCity, ref List<SqlDefaultTeam> listTeam, ref List<SqlName> listCity, SqlWorld sqlWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            // listTeam gets a new list, while listCity is cleared and refilled in place; these
            // become the pools GenerateTeams draws from and shrinks.
            listTeam = dicTeam.Data.Values.ToList();
            listCity.Clear();
            foreach (SqlName name in dicCity.Data.Values)
            {
                listCity.Add(name);
            }
        }

        static UInt32 GetRandomColor(Random random)
        {
            UInt32 alpha = 255;
            UInt32 red = (UInt32)random.Next(256);
            UInt32 green = (UInt32)random.Next(256);
            UInt32 blue = (UInt32)random.Next(256);
            // Packs 0xAARRGGBB with alpha 255; e.g. red 0x12, green 0x34, blue 0x56 give
            // 0xFF123456. Next(256) yields 0..255, so each channel fits one byte.
            var color32 = unchecked((alpha << 24) + (red << 16) + (green << 8) + (blue << 0));

            return color32;
        }

        #region Content All

        public static bool GenerateTeams(UInt64 idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            SqlFilterWorld filterWorld = new SqlFilterWorld {Id = idWorld};
            SqlWorld sqlWorld = SqlQuery.SelectUnique<SqlWorld, SqlTableWorld>(filterWorld, sqlHandler);
            // One SqlTeam instance serves every inserted team; icon and motif ids are set only
            // here, and the loop overwrites the other fields on each pass.
            SqlTeam sqlTeam = new SqlTeam { IdWorld = sqlWorld.Id, IdImageIcon = 1, IdImageMotif = 1 };
            bool result = true;
            SqlDictionaryTeamDefault listDefaultTeam = SqlQuery.Select<SqlTableDefaultTeam, SqlDictionaryTeamDefault>(sqlHandler);
            SqlFilterDefaultCity filterCity = new SqlFilterDefaultCity {TypeContinent = sqlWorld.TypeContinent};
            SqlDictionaryName listDefaultCity = SqlQuery.Select<SqlTableDefaultCity, SqlDictionaryName>(filterCity, sqlHandler);
            List<SqlDefaultTeam> listTeam = new List<SqlDefaultTeam>();
            List<SqlName> listCity = new List<SqlName>();
            InitNameList(listDefaultTeam, listDefaultCity, ref listTeam, ref listCity, sqlWorld, typeLeague, sqlHandler);

            Random random = Rand.GetNewRandom();
            sqlTeam.League = typeLeague;
            Int32 numberOfTeam = 0;
            // Only PRO creates teams (32). UNIVERSITY, HIGH_SCHOOL and any other value leave zero,
            // so the loop is skipped and true is returned.
            switch (typeLeague)
            {
                case TypeLeague.PRO:            // número  de times, divisão 1 - primeira
                    numberOfTeam = 32;
                    break;
                case TypeLeague.UNIVERSITY:            // número  de times, divisão 2 - segunda
                    numberOfTeam = 0;
                    break;
                case TypeLeague.HIGH_SCHOOL:          // número  de times, divisão 3 - NonLeague
                    numberOfTeam = 0;
                    break;
            }
            while (numberOfTeam-- > 0)
            {
                // Chosen names and cities are removed from their pools, so no two teams in one
                // call share either. Both pools need 32 entries, because Next(0) returns 0 and
                // indexing an empty list throws.
                SqlDefaultTeam sqlDefaultTeamRand = listTeam[random.Next(listTeam.Count)];
                SqlName sqlCityRand = listCity[random.Next(listCity.Count)];

                sqlTeam.Name = sqlDefaultTeamRand.Name;
                listTeam.Remove(sqlDefaultTeamRand);
                sqlTeam.City = sqlCityRand.Name;
                listCity.Remove(sqlCityRand);
                sqlTeam.StadiumName = sqlTeam.Name + "Field";
                sqlTeam.ColorPrimary = GetRandomColor(random);
                sqlTeam.ColorSecondary = GetRandomColor(random);
                sqlTeam.IdDefaultTeam = sqlDefaultTeamRand.Id;
                sqlTeam.IdDefaultCity = sqlCityRand.Id;
                // Next(1, 4) yields 1 to 3 and Next(1, 5) yields 1 to 4, so these enums never get
                // 0 here.
                sqlTeam.Stadium = (TypeStadium)random.Next(1, 4);
                sqlTeam.Latitude = (TypeLatitude)random.Next(1, 4);
                sqlTeam.TypeCoach = (TypeCoach)random.Next(1, 5);
                sqlTeam.IdOwner = 0;
                sqlTeam.TypePlaybookAtt = TypeGameClass.POWER_FOOTBALL;
                sqlTeam.TypePlaybookDef = TypeGameClass.UNIVERSAL;
                // A failed insert stops the loop and returns false; teams inserted earlier are not
                // removed here.
                result = SqlQuery.Insert<SqlTableTeam>(sqlTeam, sqlHandler).Status;
                if (!result)
                    break;
                // The budget row uses sqlTeam.Id as read after the team insert.
                SqlBudget sqlBudget = new SqlBudget()
                {
                    IdWorld = (uint)sqlWorld.Id,
                    IdTeam = (uint)sqlTeam.Id
                };
                result = SqlQuery.Insert<SqlTableBudget>(sqlBudget, sqlHandler).Status;
                if (!result)
                    break;
            }

            return result;
        }

        public static bool AssignBasePlaybook(UInt64 idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            if (typeLeague == TypeLeague.PRO)
            {
                SqlDictionaryTeam teams = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(new SqlFilterTeam { IdWorld = idWorld, League = typeLeague }, sqlHandler);
                if (!teams.StatusInfoValue.Status) return false;
                // The whole game join is read with an empty filter; GetClampPlaybook then picks
                // one playbook per class from it.
                SqlDictionaryFullGame sqlFullGames = SqlQuery.Select<SqlJoinGame, SqlDictionaryFullGame>(new SqlFilter(), sqlHandler);
                if (!sqlFullGames.StatusInfoValue.Status) return false;

                Dictionary<TypeGameClass, SqlGamePlanLight> dicGameClass = new Dictionary<TypeGameClass, SqlGamePlanLight>();
                // This relies on TypeGameClass values from POWER_FOOTBALL to THREE_THREE_FIVE being contiguous.
                for (TypeGameClass typeGameClass = TypeGameClass.POWER_FOOTBALL; typeGameClass <= TypeGameClass.THREE_THREE_FIVE; ++typeGameClass)
                {
                    SqlGamePlanLight sqlGame = TeamOperation.Instance.GetClampPlaybook(typeGameClass, sqlFullGames);
                    dicGameClass.Add(typeGameClass, sqlGame);
                }
                // Every team gets the same class-to-playbook map; the first failing team stops the
                // loop, leaving earlier teams already restored.
                foreach (SqlTeam sqlTeam in teams.DataList)
                {
                    StatusInfo status = TeamOperation.Instance.RestoreTeamGame((uint)sqlTeam.Id, dicGameClass, sqlHandler);
                    if (!(status).Status) return status.Status;
                }
            }

            return true;
        }
        #endregion
    }
}
