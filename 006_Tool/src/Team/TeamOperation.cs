/*
 * Manages a team's playbook settings in SQL tables and turns counts of games per class into
 * balance percentages. GetTeamPlaybook builds a team's list of game ids from class membership plus
 * the team's own additions and removals. GetClampGamePlanLight keeps only those games and turns
 * class counts into percentages. GetClampPlaybook does the same over every game carrying a
 * playbook class, and RestoreTeamGame uses it to rebuild stored plans when the caller passes none.
 * Calls share one instance, reached through Instance, and its Random, and each write method passes
 * a StatusInfo along so a failed SQL step stops the writes after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Sql;
using Server.Sql.FullObject;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using Server.Tool;

namespace Tool.Team
{
    /// <summary>
    /// Has no public constructor, so callers reach it through Instance.
    /// </summary>
    public class TeamOperation
    {
        /// <summary>
        /// Set on the first read of Instance and returned on every later read.
        /// </summary>
        private static TeamOperation _instance = null;

        /// <summary>
        /// Shared by every call on the single instance; only RestoreTeamGame draws from it.
        /// </summary>
        private Random rnd = new Random();
        
        public static TeamOperation Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TeamOperation();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 保存団队战术配置
        /// </summary>
        /// <param name="idTeam">団队ID</param>
        /// <param name="typePlaybook">战术类型</param>
        /// <param name="listGame">配置</param>
        /// <param name="sqlHandler">MSSQL连接句柄</param>
        public StatusInfo SaveTeamGame(uint idTeam, TypeGameClass typePlaybook, List<SqlTeamGame> listGame, SqlHandler sqlHandler)
        {
            // Both the delete and the inserts below go through this one table object and the
            // caller's handler.
            SqlTableTeamGame table = new SqlTableTeamGame(sqlHandler);
            // Removes every row for this team and playbook type first, so listGame replaces the
            // stored set instead of merging with it; if the delete fails no insert is tried.
            bool result = table.Delete(new SqlFilterTeamGame()
            {
                IdTeam = idTeam,
                TypePlaybook = typePlaybook
            });
            if (result == true)
            {
                foreach (SqlTeamGame team in listGame)
                {
                    // Overwrites IdTeam on the caller's own objects, so items in listGame carry
                    // this team's id after the call.
                    team.IdTeam = idTeam;
                    if (table.Insert(team) == false)
                    {
                        // Stops at the first failed insert; rows inserted before it are not
                        // removed here, so the stored set can be partial.
                        result = false;
                        break;
                    }
                }
            }
            if (result == false)
            {
                // Returned for a failed delete and for a failed insert alike; an empty listGame
                // after a successful delete returns success.
                return new StatusInfo("ERROR_SAVE_TEAM_GAME");
            }
            return new StatusInfo();
        }

        /// <summary>
        /// Restore 2012 Teamgame values (Note Passing Run, etc...)
        /// </summary>
        public StatusInfo RestoreTeamGame(uint idTeam, Dictionary<TypeGameClass, SqlGamePlanLight> dicPlanClamp, SqlHandler sqlHandler)
        {

            // Clears all stored plan rows for the team; the status of this delete decides whether
            // the team update and the plan inserts run.
            StatusInfo status = SqlQuery.Delete<SqlTableGamePlanLight>(new SqlFilterGamePlanLight() { IdTeam = (ulong)idTeam }, sqlHandler);
            SqlInfoData infoPlaybookAtt = SqlQuery.SelectUnique<SqlInfoData, SqlTableInfoData>(new SqlFilterInfoData() { Name = "PlaybookAtt" }, sqlHandler);
            SqlInfoData infoPlaybookDef = SqlQuery.SelectUnique<SqlInfoData, SqlTableInfoData>(new SqlFilterInfoData() { Name = "PlaybookDef" }, sqlHandler);
            // Random.Next excludes its upper bound, so the attack value falls in 30 to 37 and the
            // defense value in 38 to 43.
            int value = rnd.Next(30, 38);
            int value2 = rnd.Next(38, 44);
            // The drawn numbers replace the values read from the two info rows; they are not
            // written back to those rows here.
            infoPlaybookAtt.Value = Convert.ToDouble(value);
            infoPlaybookDef.Value = Convert.ToDouble(value2);


            SqlTeam team = new SqlTeam((ulong)idTeam);
            // The doubles go back to int and are cast to TypeGameClass, so every number from 30 to
            // 43 is read as a playbook enum value.
            team.TypePlaybookAtt = (TypeGameClass)(int)infoPlaybookAtt.Value;
            team.TypePlaybookDef = (TypeGameClass)(int)infoPlaybookDef.Value;

            // If the delete failed the update is skipped and status keeps the delete's failure.
            if (status.Status == true)
            {
                status= SqlQuery.Update<SqlTableTeam>(team, sqlHandler);
            }

            if (dicPlanClamp == null)
            {
                // With no plans supplied, every game is loaded through an empty filter and a plan
                // is computed per playbook type.
                SqlDictionaryFullGame dicGame = SqlQuery.Select<SqlJoinGame, SqlDictionaryFullGame>(new SqlFilter(), sqlHandler);
                // If no earlier step failed, status now follows the game select, so a failed select skips all inserts below.
                if (status.Status == true)
                {
                    status = dicGame.StatusInfoValue;
                }
                // Built with a key for each value from POWER_FOOTBALL to THREE_THREE_FIVE, the
                // same range the insert loop below reads, so its lookups find every key.
                dicPlanClamp = new Dictionary<TypeGameClass, SqlGamePlanLight>();
                for (TypeGameClass typeGameClass = TypeGameClass.POWER_FOOTBALL; typeGameClass <= TypeGameClass.THREE_THREE_FIVE; typeGameClass = typeGameClass + 1)
                {
                    SqlGamePlanLight planLight = TeamOperation.Instance.GetClampPlaybook(typeGameClass, dicGame);
                    dicPlanClamp.Add(typeGameClass, planLight);
                }
            }

            for (TypeGameClass typeGameClass = TypeGameClass.POWER_FOOTBALL; typeGameClass <= TypeGameClass.THREE_THREE_FIVE; typeGameClass = typeGameClass + 1)
            {
                if (status.Status == false)
                {
                    break;
                }
                // Throws KeyNotFoundException if a caller-supplied dictionary lacks any value from
                // POWER_FOOTBALL to THREE_THREE_FIVE.
                SqlGamePlanLight planLight = dicPlanClamp[typeGameClass];
                // The team id is set only for the insert and reset to 0 afterwards, so a
                // caller-supplied dictionary can be reused for other teams without holding this
                // team's id.
                planLight.IdTeam = (ulong)idTeam;
                // The loop stops at the first failed insert, and that status is what the method
                // returns.
                status = SqlQuery.Insert<SqlTableGamePlanLight>(planLight, sqlHandler);
                planLight.IdTeam = 0;
            }
            return status;
        }
        
        /// <summary>
        /// 获取常规战术Clamp
        /// </summary>
        /// <param name="typePlaybook">常规战术</param>
        /// <param name="dicGame">比赛集合</param>
        public SqlGamePlanLight GetClampPlaybook(TypeGameClass typePlaybook, SqlDictionaryFullGame dicGame)
        {
            // Keeps only games whose class list contains the playbook type; games with no class
            // list entry for it do not count toward any balance.
            List<SqlFullGame> listGame = dicGame.Data.Values.Where(item => item.ListGameClass.Contains(typePlaybook)).ToList();
            SqlGamePlanLight plan = new SqlGamePlanLight();
            plan.TypePlaybook = typePlaybook;
            // Steps by 2 because each balance is a pair of adjacent enum values, X against X + 1,
            // from PASS to ZONE_BLITZ. Only pairs with a case in the switch below are stored.
            for (TypeGameClass typeGameClass = TypeGameClass.PASS; typeGameClass <= TypeGameClass.ZONE_BLITZ; typeGameClass = typeGameClass + 2)
            {
                // Stays at 50 when either side of the pair has no games, so a pair with 4 games on
                // one side and 0 on the other still gives 50.
                byte value = 50;
                float count1 = listGame.Where(item => item.ListGameClass.Contains(typeGameClass)).Count();
                float count2 = listGame.Where(item => item.ListGameClass.Contains(typeGameClass + 1)).Count();
                if (count1 > 0 && count2 > 0)
                {
                    // Share of the first class in percent, cut down to a whole number by the byte
                    // cast: 2 against 1 gives 66.67, stored as 66. Since both counts are above
                    // zero the result is between 1 and 99.
                    value = (byte)((count1 / (count1 + count2)) * 100);
                }
                switch (typeGameClass)
                {
                    case TypeGameClass.PASS: plan.PassRun = value; break;
                    case TypeGameClass.PASS_SHORT: plan.ShortLong = value; break;
                    case TypeGameClass.OFF_TACKLE: plan.TackleLine = value; break;
                    case TypeGameClass.DIRECT: plan.DirectFeint = value; break;
                    case TypeGameClass.HB: plan.HbFb = value; break;
                    // This pair is stored inverted: 3 BLITZ_YES plays and 1 of the next class give 75,
                    // saved as 25.
                    case TypeGameClass.BLITZ_YES: plan.BlitzNoYes = (byte)(100 - value); break;
                    case TypeGameClass.ZONE: plan.ZoneMan = value; break;
                }
            }
            return plan;
        }


        /// <summary>
        /// 获取Clamp常规战术
        /// </summary>
        /// <param name="idTeam">团队ID</param>
        /// <param name="typePlaybook">战术</param>
        /// <param name="sqlHandler">SQL连接句柄</param>
        public SqlGamePlanLight GetClampGamePlanLight(ulong idTeam, TypeGameClass typePlaybook, SqlHandler sqlHandler)
        {
            // Loads every game; if this select fails the method returns null before any team data
            // is read.
            SqlDictionaryFullGame dicGame = SqlQuery.Select<SqlJoinGame, SqlDictionaryFullGame>(new SqlFilter(), sqlHandler);
            if (dicGame.StatusInfoValue.Status == false)
            {
                return null;
            }

            // Sorts the requested playbook onto the attack or the defense side, so GetTeamPlaybook
            // queries only that side's class and team rows.
            TypeGameClass typePlaybookAtt = TypeGameClass.Undefined;
            TypeGameClass typePlaybookDef = TypeGameClass.Undefined;
            // Any value not listed leaves both sides at Undefined. GetTeamPlaybook then returns the
            // full game list rather than one playbook.
            switch (typePlaybook)
            {
                //进攻
                case TypeGameClass.POWER_FOOTBALL: typePlaybookAtt = typePlaybook; break;
                case TypeGameClass.PRO_SET: typePlaybookAtt = typePlaybook; break;
                case TypeGameClass.VERTICAL_OFFENSE: typePlaybookAtt = typePlaybook; break;
                case TypeGameClass.WEST_COAST_OFFENSE: typePlaybookAtt = typePlaybook; break;
                case TypeGameClass.THE_SPREAD: typePlaybookAtt = typePlaybook; break;
                case TypeGameClass.ONE_BACK: typePlaybookAtt = typePlaybook; break;
                case TypeGameClass.SHOTGUN: typePlaybookAtt = typePlaybook; break;
                case TypeGameClass.I_FORM: typePlaybookAtt = typePlaybook; break;
                //防守
                case TypeGameClass.UNIVERSAL: typePlaybookDef = typePlaybook; break;
                case TypeGameClass.MULTIPLE_D: typePlaybookDef = typePlaybook; break;
                case TypeGameClass.FOUR_THREE: typePlaybookDef = typePlaybook; break;
                case TypeGameClass.THREE_FOUR: typePlaybookDef = typePlaybook; break;
                case TypeGameClass.FOUR_TWO_FIVE: typePlaybookDef = typePlaybook; break;
                case TypeGameClass.THREE_THREE_FIVE: typePlaybookDef = typePlaybook; break;
            }
            // The id list can hold the same id more than once, since GetTeamPlaybook does not
            // deduplicate.
            List<ulong> listIdGame = GetTeamPlaybook(idTeam, typePlaybookAtt, typePlaybookDef, sqlHandler);
            if (listIdGame == null)
            {
                return null;
            }

            List<SqlFullGame> listGame = new List<SqlFullGame>();
            // Walks the games rather than the ids, so an id listed several times still adds its
            // game once; ids with no matching game are dropped.
            foreach (SqlFullGame game in dicGame.Data.Values)
            {
                if (listIdGame.Contains(game.Id) == true)
                {
                    listGame.Add(game);
                }
            }
            SqlGamePlanLight plan = new SqlGamePlanLight();
            plan.TypePlaybook = typePlaybook;
            // Same pair-by-pair percentage as GetClampPlaybook, including the inverted blitz
            // value, but counted over the team's own games.
            for (TypeGameClass typeGameClass = TypeGameClass.PASS; typeGameClass <= TypeGameClass.ZONE_BLITZ; typeGameClass = typeGameClass + 2)
            {
                byte value = 50;
                float count1 = listGame.Where(item => item.ListGameClass.Contains(typeGameClass)).Count();
                float count2 = listGame.Where(item => item.ListGameClass.Contains(typeGameClass + 1)).Count();
                if (count1 > 0 && count2 > 0)
                {
                    value = (byte)((count1 / (count1 + count2)) * 100);
                }
                switch (typeGameClass)
                {
                    case TypeGameClass.PASS: plan.PassRun = value; break;
                    case TypeGameClass.PASS_SHORT: plan.ShortLong = value; break;
                    case TypeGameClass.OFF_TACKLE: plan.TackleLine = value; break;
                    case TypeGameClass.DIRECT: plan.DirectFeint = value; break;
                    case TypeGameClass.HB: plan.HbFb = value; break;
                    case TypeGameClass.BLITZ_YES: plan.BlitzNoYes = (byte)(100 - value); break;
                    case TypeGameClass.ZONE: plan.ZoneMan = value; break;
                }
            }
            return plan;
            
        }

        /// <summary>
        /// 获取团队战术列表
        /// </summary>
        /// <param name="idTeam">团队ID</param>
        /// <param name="typePlaybookAtt">进攻战术</param>
        /// <param name="typePlaybookDef">防守战术</param>
        /// <param name="sqlHandler">Sql连接句柄</param>
        /// <returns>成功获取团队战术列表</returns>
        public List<ulong> GetTeamPlaybook(ulong idTeam, TypeGameClass typePlaybookAtt, TypeGameClass typePlaybookDef, SqlHandler sqlHandler)
        {
            // Filled from several sources in turn without deduplication; a game can appear in it
            // more than once.
            List<ulong> listIdGame = new List<ulong>();

            //获取团队自定义的战术
            if (typePlaybookAtt != TypeGameClass.Undefined)
            {
                SqlFilterTeamGame filter = new SqlFilterTeamGame()
                {
                    IdTeam = (uint)idTeam,
                    TypePlaybook = typePlaybookAtt
                };
                SqlDictionaryTeamGame dicTeamGame = SqlQuery.Select<SqlTableTeamGame, SqlDictionaryTeamGame>(filter, sqlHandler);
                // Team rows with a positive Operation add a game and rows with a negative one
                // remove it; rows with Operation 0 are ignored.
                List<SqlTeamGame> listTeamGameAdd = dicTeamGame.Data.Values.Where(item => item.Operation > 0).ToList();
                List<SqlTeamGame> listTeamGameDel = dicTeamGame.Data.Values.Where(item => item.Operation < 0).ToList();
                foreach(SqlTeamGame tg in listTeamGameAdd)
                {
                    listIdGame.Add(tg.IdGame);
                }
                
                // Adds each game in the attack playbook class unless the team has a removal row
                // for it; a team addition that is also in the class is listed twice.
                SqlDictionaryInfoGameClass dic = SqlQuery.Select<SqlTableInfoGameClass, SqlDictionaryInfoGameClass>(new SqlFilterInfoGameClass() { TypeGameClass = typePlaybookAtt }, sqlHandler);
                foreach (SqlInfoGameClass info in dic.DataList)
                {
                    if (listTeamGameDel.FirstOrDefault(item => item.IdGame == info.IdGame) == null)
                    {
                        listIdGame.Add(info.IdGame.Value);
                    }
                }
                
            }

            //获取团队自定义的防守
            if (typePlaybookDef != TypeGameClass.Undefined)
            {
                // Same steps as the attack branch, for the defense playbook; when both playbooks
                // are set, both branches add to the same list.
                SqlFilterTeamGame filter = new SqlFilterTeamGame()
                {
                    IdTeam = (uint)idTeam,
                    TypePlaybook = typePlaybookDef
                };
                SqlDictionaryTeamGame dicTeamGame = SqlQuery.Select<SqlTableTeamGame, SqlDictionaryTeamGame>(filter, sqlHandler);
                List<SqlTeamGame> listTeamGameAdd = dicTeamGame.Data.Values.Where(item => item.Operation > 0).ToList();
                List<SqlTeamGame> listTeamGameDel = dicTeamGame.Data.Values.Where(item => item.Operation < 0).ToList();
                foreach (SqlTeamGame tg in listTeamGameAdd)
                {
                    listIdGame.Add(tg.IdGame);
                }

                SqlDictionaryInfoGameClass dic = SqlQuery.Select<SqlTableInfoGameClass, SqlDictionaryInfoGameClass>(new SqlFilterInfoGameClass() { TypeGameClass = typePlaybookDef }, sqlHandler);
                foreach (SqlInfoGameClass info in dic.DataList)
                {
                    if (listTeamGameDel.FirstOrDefault(item => item.IdGame == info.IdGame) == null)
                    {
                        listIdGame.Add(info.IdGame.Value);
                    }
                }

            }

            // Runs only when neither side is set, for example when GetClampGamePlanLight gets a
            // type outside its switch.
            if (typePlaybookAtt == TypeGameClass.Undefined && typePlaybookDef == TypeGameClass.Undefined)
            {
                SqlDictionaryFullGame dicGame = SqlQuery.Select<SqlJoinGame, SqlDictionaryFullGame>(new SqlFilter(), sqlHandler);
                foreach (SqlFullGame game in dicGame.Data.Values)
                {
                    // With no playbook chosen, every game is taken except those in group 3, which
                    // are taken only when they carry BLITZ_NO.
                    if (game.IdGameTypeGroup != 3 || game.ListGameClass.Contains(TypeGameClass.BLITZ_NO))
                    {
                        listIdGame.Add(game.Id);
                    }
                }
            }

            // BLITZ_NO games are added whenever a playbook is chosen, including ones the team
            // removed.
            if ((typePlaybookAtt != TypeGameClass.Undefined || typePlaybookDef != TypeGameClass.Undefined))
            {
                SqlDictionaryInfoGameClass dic = SqlQuery.Select<SqlTableInfoGameClass, SqlDictionaryInfoGameClass>(new SqlFilterInfoGameClass() { TypeGameClass = TypeGameClass.BLITZ_NO }, sqlHandler);
                foreach (SqlInfoGameClass info in dic.DataList)
                {
                    listIdGame.Add(info.IdGame.Value);
                }
            }
            
            return listIdGame;
        }

        public SqlGamePlan GetClampGamePlan(ulong idTeam, TypeGamePlan typeGamePlan, SqlConnectionParameters sqlParameter)
        {
            // Loads the team's game-class rows for every playbook, filtered only by team, through
            // connection parameters instead of a handler.
            SqlDictionaryTeamGameClass dicInfo = SqlQuery.Select<SqlJoinTeamGameClass, SqlDictionaryTeamGameClass>(new SqlFilterTeamGame() { IdTeam = (uint)idTeam }, sqlParameter);

            SqlGamePlanOffensive planOffensive = new SqlGamePlanOffensive();
            SqlGamePlanDefensive planDefensive = new SqlGamePlanDefensive();

            // Offense covers the pairs from PASS to HB and defense the pairs from BLITZ_YES to
            // ZONE_BLITZ, stepping by 2 as in the other balance loops.
            TypeGameClass begin = TypeGameClass.Undefined;
            TypeGameClass end = TypeGameClass.Undefined;
            if (typeGamePlan == TypeGamePlan.OFFENSE)
            {
                begin = TypeGameClass.PASS;
                end = TypeGameClass.HB;
            }
            if (typeGamePlan == TypeGamePlan.DEFENSE)
            {
                begin = TypeGameClass.BLITZ_YES;
                end = TypeGameClass.ZONE_BLITZ;
            }
            
            // Any other plan type leaves begin and end at Undefined, so the loop runs once on
            // Undefined and the method returns null.
            for (TypeGameClass typeGameClass = begin; typeGameClass <= end; typeGameClass = typeGameClass + 2)
            {
                byte value = 50;
                // Counts joined rows whose class equals the first class of the pair; the second
                // count uses the next enum value.
                float count1 = dicInfo.DataList.Where(item => item.GameClass == typeGameClass).Count();
                float count2 = dicInfo.DataList.Where(item => item.GameClass == (typeGameClass + 1)).Count();
                if (count1 > 0 && count2 > 0)
                {
                    // With 1 row of the first class and 3 of the second, 1 / 4 * 100 gives 25.
                    value = (byte)((count1 / (count1 + count2)) * 100);
                }
                
                switch (typeGameClass)
                {
                    case TypeGameClass.PASS: planOffensive.PassVsRun= value; break;
                    case TypeGameClass.HBTE_BLOCK: planOffensive.BlockVSTrace= value; break;
                    case TypeGameClass.PASS_SHORT: planOffensive.ShortVsMiddleLong= value; break;
                    case TypeGameClass.OFF_TACKLE: planOffensive.TackleVsLine= value; break;
                    case TypeGameClass.DIRECT: planOffensive.DirectVsFeint = value; break;
                    case TypeGameClass.HB: planOffensive.RbVSFb = value; break;
                    // Inverted like the blitz pair in GetClampPlaybook: the stored value is 100
                    // minus the BLITZ_YES share.
                    case TypeGameClass.BLITZ_YES: planDefensive.WithoutBlitzVsWith = (byte)(100 - value); break;
                    case TypeGameClass.BLITZ_DB: planDefensive.DbBlitzVsLbBlitz = value; break;
                    case TypeGameClass.DL_GAP: planDefensive.DlGapCVsDlRush = value; break;
                    case TypeGameClass.ZONE: planDefensive.ZoneCoverVsManCover = value; break;
                    case TypeGameClass.MAN_BUMP: planDefensive.ManBumpVsManShader = value; break;
                    case TypeGameClass.ZONE_BLITZ: planDefensive.ZoneBlitzVsLbCover = value; break;
                }
            }
            // Both plan objects are filled inside the loop, but only the one for the requested
            // side is returned.
            if (typeGamePlan == TypeGamePlan.OFFENSE)
            {
                return planOffensive;
            }
            if (typeGamePlan == TypeGamePlan.DEFENSE)
            {
                return planDefensive;
            }
            return null;
        }
    }
}
