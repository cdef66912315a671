/*
 * Generates a world's players, team rosters and the unsigned pools of college and university
 * players, and can also generate their faces. GenerateTeamPlayers builds one roster per team into
 * a single shared dictionary through GenerateRoster and gives out fame by rank within each player
 * type. MixPlayerSalaryTeam then hands the players back to the teams in a snake order of rising
 * salary. After that the players are numbered, inserted, read back, and given contracts and
 * per-team order rows. GenerateCollegePlayers and GenerateUniversityPlayers build rosters with
 * team 0 and send them through InsertPool. GeneratePlayerFaces works in a per-world copy of a
 * template folder and stores each face in a good-face or bad-face table, depending on whether its
 * bytes decode as an image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Sql.Object;
using System.Data;
using System.Data.SqlClient;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Table;
using Server.Tool;
using System.IO;
using ToolDB.Utils.Sql.Filter;
using ToolDB.Utils.Sql.Object;
using ToolDB.Utils.Sql.Table;
using FaceGenDLL;
using Tool;
using Tool.Player;

namespace ToolDB.Tools
{
    /// <summary>
    /// Classe permettant de gérer la génération des joueurs
    /// </summary>
    public class ToolPlayer
    {
        /// <summary>
        /// Composition des équipes professionnelles et universitaires
        /// </summary>
        static public readonly int[] TypeQuantities =
        {
            0,  // None
                3,  // PG
                4,  // SG
                1,  // SF
                6,  // PF
                3,  // C
                2,  // FLG
                4,  // CTR
                3,  // B1
                4,  // B2
                0,  // SCG
                5,  // SF
                4,  // PF
                3,  // WA
                5,  // Pivot
                2,  // LF
                2,  // BP
                1,  // BC
                1   // 3.5
        };
        /// <summary>
        /// Per-type counts indexed by the same Player_Type value as TypeQuantities; each entry is
        /// no greater than its TypeQuantities entry, so they total 28 against 53.
        /// </summary>
        static public readonly int[] TitularQuantities =
        {
            0,  // None
                1,  // PG
                2,  // SG
                1,  // SF
                2,  // PF
                1,  // C
                1,  // FLG
                2,  // CTR
                2,  // B1
                2,  // B2
                0,  // SCG
                2,  // SF
                3,  // PF
                3,  // WA
                2,  // Pivot
                1,  // LF
                1,  // BP
                1,  // BC
                1   // 3.5
        };
        /// <summary>
        /// Composition des équipes professionnelles et universitaires
        /// </summary>
        static public readonly int[] IATypeQuantities =
        {
            0,  // None
                3,  // PG
                5,  // SG
                1,  // SF
                6,  // PF
                3,  // C
                2,  // FLG
                4,  // CTR
                3,  // B1
                4,  // B2
                0,  // SCG
                4,  // SF
                4,  // PF
                3,  // WA
                5,  // Pivot
                2,  // LF
                2,  // BP
                1,  // BC
                1   // 3.5
        };
        /// <summary>
        /// Génération des joueurs
        /// </summary>
        /// <param name="nbRoster"></param>
        /// <param name="idTeam"></param>
        /// <param name="idWorld"></param>
        /// <param name="typeLeague"></param>
        /// <param name="sqlTeamUniDic"></param>
        /// <param name="sqlTeamHiSDic"></param>
        /// <param name="sqlPlayerDic"></param>
        /// <param name="playerTypeDic"></param>
        /// <param name="playerNameDic"></param>
        /// <param name="playerSurnameDic"></param>
        /// <param name="rand"></param>
        /// <param name="sqlHandler"></param>
        static private void GenerateRoster(
            int nbRoster, uint idTeam, ulong idWorld,
            TypeLeague typeLeague,
            SqlDictionaryTeam sqlTeamUniDic,
            SqlDictionaryTeam sqlTeamHiSDic,
            SqlDictionary<SqlPlayerAllField> sqlPlayerDic,
            SqlDictionaryPlayerTypeWithGenerator playerTypeDic,
            SqlDictionaryPlayerName playerNameDic,
            SqlDictionaryPlayerName playerSurnameDic,
            Random rand,
            SqlHandler sqlHandler)
        {
            // Each outer pass adds one full roster, at most 53 players, which is the sum of
            // TypeQuantities; the types run from QB up to the last index of TypeQuantities.
            for (int i = 0; i < nbRoster; i++)
                for (Player_Type iPlayerType = Player_Type.QB; (int)iPlayerType < TypeQuantities.Length; iPlayerType++)
                {
                    // Counts down from the type's quantity, so a quantity of 3 gives j = 2, 1, 0
                    // inside the body and a quantity of 0 skips the type.
                    for (int j = TypeQuantities[(int)iPlayerType]; j-- > 0; )
                    {
                        SqlPlayerAllField sqlPlayer = new SqlPlayerAllField();
                        sqlPlayer.IdWorld = idWorld;
                        sqlPlayer.TypeLeague = (TypeLeague)typeLeague;
                        sqlPlayer.IdPlayerType = (Player_Type)iPlayerType;
                        // Every generated player starts as non-titular.
                        sqlPlayer.Titular = 0;
                        // Set only for COLLEGE and only when a team dictionary is given; every
                        // call in this class passes null, so it stays 0.
                        sqlPlayer.IdTeamHighSchool = sqlTeamUniDic == null ? 0 : typeLeague == TypeLeague.COLLEGE ? (uint)sqlTeamUniDic.DataList[rand.Next(sqlTeamUniDic.DataList.Count)].Id : 0;
                        // Same rule for PRO; with the null argument this is 0 as well.
                        sqlPlayer.IdTeamUniversity = sqlTeamHiSDic == null ? 0 : typeLeague == TypeLeague.PRO ? (uint)sqlTeamHiSDic.DataList[rand.Next(sqlTeamHiSDic.DataList.Count)].Id : 0;
                        sqlPlayer.IdTeam = idTeam;
                        // Players built for a team are signed; pool rosters pass team 0 and stay
                        // unsigned.
                        sqlPlayer.Signed = idTeam != 0;
                        // Picks a random name from the Part 2 list; an empty list gives
                        // rand.Next(0) = 0, and indexing that list then fails.
                        sqlPlayer.Name = playerNameDic.DataList[rand.Next(playerNameDic.DataList.Count)].Name;
                        sqlPlayer.Surname = playerSurnameDic.DataList[rand.Next(playerSurnameDic.DataList.Count)].Name;
                        // The player type's own generator fills in the characteristics, so
                        // playerTypeDic must hold every type that has a nonzero quantity.
                        playerTypeDic.Data[(ulong)iPlayerType].CharacGen.Generate(sqlPlayer, rand, sqlHandler);
                        // Players outside COLLEGE get an evolution pass for their league; college
                        // players are instead set to Year 1.
                        if (typeLeague != TypeLeague.COLLEGE)
                            playerTypeDic.Data[(ulong)iPlayerType].CharacGen.ComputeEvolution(sqlPlayer, typeLeague, rand);
                        else
                            sqlPlayer.Year = 1;
                        // Ids follow the dictionary count, so they run 0, 1, 2… in creation order
                        // and carry on across calls that share the dictionary; MixPlayerSalaryTeam
                        // looks players up by this key.
                        sqlPlayer.Id = (ulong)sqlPlayerDic.Data.Count;
                        sqlPlayerDic.Add(sqlPlayer);
                    }
                }
        }
        /// <summary>
        /// Génère les joueurs d'une ligue pros
        /// </summary>
        /// <param name="idWorld"></param>
        /// <param name="typeLeague"></param>
        /// <returns></returns>
        static public bool GenerateTeamPlayers(ulong idWorld, TypeLeague typeLeague,uint Season, SqlHandler sqlHandler)
        {
            // Teams of this world in the target league; each one gets one roster below.
            SqlFilterTeam sqlFilterTeam = new SqlFilterTeam();
            sqlFilterTeam.IdWorld = idWorld;
            sqlFilterTeam.League = typeLeague;
            SqlDictionaryTeam sqlTeamNBADic = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(sqlFilterTeam, sqlHandler);
            // One Random serves the whole generation, including fame, the mix, jerseys and
            // contracts.
            Random rand = Tool.Rand.GetNewRandom();

            SqlFilterPlayerFace sqlFilterFace = new SqlFilterPlayerFace();
            sqlFilterFace.IdPlayerIsNull = true;
            SqlDictionaryPlayerFace playerFaceDic = SqlQuery.Select<SqlTablePlayerFaceLight, SqlDictionaryPlayerFace>(sqlFilterFace, sqlHandler);

            // One filter object serves both name lookups; only Part changes between the two
            // selects.
            SqlFilterPlayerName sqlFilterPlayerName = new SqlFilterPlayerName();
            SqlDictionaryPlayerTypeWithGenerator playerTypeDic = SqlQuery.Select<SqlTablePlayerTypeWithGenerator, SqlDictionaryPlayerTypeWithGenerator>(sqlHandler);

            // Part 2 supplies first names and Part 1 supplies surnames, matching how
            // GenerateRoster uses the two dictionaries.
            sqlFilterPlayerName.Part = 2;
            SqlDictionaryPlayerName playerNameDic = SqlQuery.Select<SqlTablePlayerName, SqlDictionaryPlayerName>(sqlFilterPlayerName, sqlHandler);
            sqlFilterPlayerName.Part = 1;
            SqlDictionaryPlayerName playerSurnameDic = SqlQuery.Select<SqlTablePlayerName, SqlDictionaryPlayerName>(sqlFilterPlayerName, sqlHandler);

            SqlFilterTeam sqlFilterUni = new SqlFilterTeam();
            sqlFilterUni.IdWorld = idWorld;
            sqlFilterUni.League = TypeLeague.HIGH_SCHOOL;
            SqlDictionaryTeam sqlTeamUniDic = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(sqlFilterUni, sqlHandler);

            sqlFilterUni.League = TypeLeague.PRO;
            SqlDictionaryTeam sqlTeamHiSDic = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(sqlFilterUni, sqlHandler);

            
           
            // Holds every team's players in memory until the single insert below, so the ranking
            // and the mix see the whole league at once.
            SqlDictionary<SqlPlayerAllField> sqlPlayerDic = new SqlDictionary<SqlPlayerAllField>();
            SqlDictionaryPlayerFace sqlDicSqlPlayerFace = new SqlDictionaryPlayerFace();
            SqlDictionaryContract sqlContractDic = new SqlDictionaryContract();
            SqlDictionaryInfoPlayerOrder infoDic = new SqlDictionaryInfoPlayerOrder();
            
            // Holds the fame value picked for the current player.
            int average;
            foreach (var sqlTeam in sqlTeamNBADic.DataList)
            {
                // Adds one roster to the shared dictionary, which also holds earlier teams' players.
                GenerateRoster(1, (uint)sqlTeam.Id, idWorld, typeLeague, null, null, sqlPlayerDic, playerTypeDic, playerNameDic, playerSurnameDic, rand, sqlHandler);

            }
            // For COLLEGE, the university pool is created and inserted first, and a failure aborts
            // before any team player is stored; the other leagues add nothing here.
            switch (typeLeague)
            {
                case TypeLeague.COLLEGE:
                    if (!GenerateUniversityPlayers(idWorld, sqlHandler).Status)
                        return false;
                    break;
                case TypeLeague.HIGH_SCHOOL:        
                    break;
                case TypeLeague.PRO:
                    break;
            }
            // Groups the in-memory players by type so that fame is ranked within a position rather
            // than across the league.
            var players = new PlayersAverage(sqlPlayerDic.DataList);
            for (Player_Type iPlayerType = Player_Type.QB; (int)iPlayerType < TypeQuantities.Length; iPlayerType++)
            {
                // Ascending by average, so index / count is the player's percentile within the
                // type.
                List<PlayerAverage> list = players.GetPlayers(iPlayerType).OrderBy(p => p.average).ToList();
                foreach (var player in list)
                {
                    // Brackets: below 50% gets fame 0, then 1–10, 11–25, 31–50, and from 95% up
                    // 51–99, since rand.Next excludes its upper bound; with 60 players of a type,
                    // index 29 (0.483) gets 0, index 30 (0.5) gets 1–10 and index 57 (0.95) gets
                    // 51–99.
                    if (1.0 * list.FindIndex(p => p == player) / list.Count < 0.5)
                        average = 0;
                    else if (1.0 * list.FindIndex(p => p == player) / list.Count < 0.7)
                        average = rand.Next(1, 11);
                    else if (1.0 * list.FindIndex(p => p == player) / list.Count < 0.85)
                        average = rand.Next(11, 26);
                    else if (1.0 * list.FindIndex(p => p == player) / list.Count < 0.95)
                        average = rand.Next(31, 51);
                    else
                        average = rand.Next(51, 100);

                    // Writes the fame onto the same object held in the dictionary, found by
                    // reference.
                    sqlPlayerDic.DataList.Find(p => p == player.sqlPlayer).Fame = (ushort)average;
                }
            }
            // Contracts for the mix are priced against Season-1, so Season is expected to be at
            // least 1 for the uint subtraction to stay in range.
            MixPlayerSalaryTeam(sqlTeamNBADic, sqlPlayerDic, typeLeague, playerTypeDic, rand, Season-1, sqlHandler);
            // Jerseys are numbered per team on the rosters as they stand after the mix; the shared
            // dictionary holds every team's players, hence the filter on IdTeam.
            foreach (var sqlTeam in sqlTeamNBADic.DataList)
            {
                // A fresh JerseyManager for each team, so numbering does not carry over between
                // teams.
                JerseyManager jm = new JerseyManager();
                
                var roster = sqlPlayerDic.DataList;
                // Only this team's players are passed; the last argument is null.
                jm.ComputeJerseyNumber(roster.Where(sqlPlayer => sqlPlayer.IdTeam == sqlTeam.Id).ToList(), sqlTeam.Id, rand, null);
            }
            // A failed insert returns false before any contract or order row exists.
            if (!SqlQuery.Insert<SqlTablePlayerAllField, SqlPlayerAllField>(sqlPlayerDic, sqlHandler).Status)
                return false;

            // Reads back every stored player of this world and league, not only the ones just
            // generated, so the contracts and order rows use the stored rows and their stored ids.
            SqlFilterPlayer sqlFilterPlayer = new SqlFilterPlayer();
            sqlFilterPlayer.IdWorld = (uint)idWorld;
            sqlFilterPlayer.League = typeLeague;
            sqlPlayerDic = SqlQuery.Select<SqlTablePlayerAllField, SqlDictionary<SqlPlayerAllField>>(sqlFilterPlayer, sqlHandler);
            // Rebuilds the per-type ranking from the reloaded objects, because the lookups below
            // compare by reference against those objects.
            players = new PlayersAverage(sqlPlayerDic.DataList);

            // Collects every reloaded player, unsigned ones included, for face generation.
            var playerList = new List<SqlPlayer>();

            // These contracts, again priced at Season-1, are the ones stored; the ones built
            // inside MixPlayerSalaryTeam only decide the team assignment.
            SqlDictionaryContract sqlContractPlayerDic = GetDicContract(sqlPlayerDic, typeLeague, playerTypeDic, rand, Season-1, sqlHandler);
            if (!SqlQuery.Insert<SqlTableContract, SqlContract>(sqlContractPlayerDic, sqlHandler).Status)
                return false;
            // Only players whose team is not 0 get an order row.
            foreach (var sqlPlayer in sqlPlayerDic.DataList)
            {
                playerList.Add(sqlPlayer);
                // A null IdTeam makes both tests true, because the lifted comparison null != 0 is
                // true.
                if ((sqlPlayer.IdTeam == null || sqlPlayer.IdTeam != 0))
                {
                    SqlInfoPlayerOrder sqlInfoPlayerOrder = new SqlInfoPlayerOrder();
                    // A null team stays null instead of becoming 0.
                    sqlInfoPlayerOrder.IdTeam = sqlPlayer.IdTeam == null ? (ulong?)null : (uint)sqlPlayer.IdTeam;
                    sqlInfoPlayerOrder.IdPlayer = sqlPlayer.Id;
                    sqlInfoPlayerOrder.IdPlayerType = (uint)sqlPlayer.IdPlayerType; ;
                    // A 1-based rank among teammates of the same position, in the
                    // descending-average order from PlayersAverage of the reloaded players.
                    sqlInfoPlayerOrder.Number = players.GetPlayers((Player_Type)sqlPlayer.IdPlayerType).Where(pa => pa.sqlPlayer.IdTeam == sqlPlayer.IdTeam).ToList().FindIndex(pa => pa.sqlPlayer == sqlPlayer)+1;
                    // Order row ids run from 0 in the order of the reloaded list.
                    sqlInfoPlayerOrder.Id = (ulong)infoDic.Data.Count;
                    infoDic.Add(sqlInfoPlayerOrder);
                }
            }
            // Order rows are inserted only after the contracts succeeded, so a failure here leaves
            // the players and contracts stored.
            if (!SqlQuery.Insert<SqlTableInfoPlayerOrder, SqlInfoPlayerOrder>(infoDic, sqlHandler).Status)
                return false;
            // The new players get their faces when the config asks for them (FaceGen=1).
            if (ShadowScheduler.Program.DoFaceGen)
                return GeneratePlayerFaces(playerList, sqlHandler);
            // Reached when face generation is off.
            return true;
        }

        /// <summary>
        /// Prices one contract for each player whose team is not 0 (a null team included),
        /// comparing the player with every player of the same type who has a team other than 0. For
        /// COLLEGE, HIGH_SCHOOL and PRO the comparison list is also cut to that league; any other
        /// league value keeps it uncut. Contract ids run from 0. Each player scans the whole list,
        /// so the work grows with the square of the player count.
        /// </summary>
        private static SqlDictionaryContract GetDicContract(SqlDictionary<SqlPlayerAllField> sqlPlayerDic, TypeLeague typeLeague, SqlDictionaryPlayerTypeWithGenerator playerTypeDic, Random rand, uint Season, SqlHandler sqlHandler)
        {
            SqlDictionaryContract sqlContractPlayerDic = new SqlDictionaryContract();

            foreach (var sqlPlayer in sqlPlayerDic.DataList)
            {

                // Unsigned pool players (team 0) get no contract.
                if ((sqlPlayer.IdTeam == null || sqlPlayer.IdTeam != 0))
                {
                    // The player itself is part of its own comparison list.
                    var list = sqlPlayerDic.DataList.Where(player => player.IdPlayerType == sqlPlayer.IdPlayerType && player.IdTeam != 0).ToList();
                    switch (typeLeague)
                    {
                        case TypeLeague.COLLEGE:
                            list = list.Where(player => player.TypeLeague == TypeLeague.COLLEGE).ToList();
                            break;
                        case TypeLeague.HIGH_SCHOOL:
                            list = list.Where(player => player.TypeLeague == TypeLeague.HIGH_SCHOOL).ToList();
                            break;
                        case TypeLeague.PRO:
                            list = list.Where(player => player.TypeLeague == TypeLeague.PRO).ToList();
                            break;
                    }
                    // The player type's generator prices the contract from the comparison list and
                    // the season.
                    var sqlContract = playerTypeDic.Data[(uint)sqlPlayer.IdPlayerType].CharacGen.ComputeContract(list, sqlPlayer, rand, Season, sqlHandler);

                    // Ids follow the contract dictionary's count, in player order.
                    sqlContract.Id = (uint)sqlContractPlayerDic.Data.Count;
                    sqlContractPlayerDic.Add(sqlContract);
                }
            }
            return sqlContractPlayerDic;

        }

        /// <summary>
        /// Gives out players again by salary so that payrolls even out: contracts are priced for
        /// the current rosters and sorted cheapest first. Teams then pick in a snake order by id,
        /// ascending in even rounds and descending in odd rounds. On each turn a team takes the
        /// cheapest remaining contract whose player type still has a free slot. With teams 1, 2 and
        /// 3 the order is 1,2,3,3,2,1,1,2,3…. Since the dictionary holds exactly one TypeQuantities
        /// roster per team, the free slots for each type equal the number of players of that type.
        /// </summary>
        static private void MixPlayerSalaryTeam(SqlDictionaryTeam dicTeam, SqlDictionary<SqlPlayerAllField> sqlPlayerDic, TypeLeague typeLeague, SqlDictionaryPlayerTypeWithGenerator playerTypeDic, Random rand, uint Season, SqlHandler sqlHandler)
        {
            SqlDictionaryContract dicContract = GetDicContract(sqlPlayerDic, typeLeague, playerTypeDic, rand, Season, sqlHandler);

            var listValue = dicContract.Data.Values.ToList();
            // Sorts by AnnualSalary cast to int, which needs a value on every contract.
            listValue.Sort((x, y) => ((int)x.AnnualSalary.Value).CompareTo((int)y.AnnualSalary.Value));

            var list = dicTeam.Data.Values.ToList();
            var list2 = dicTeam.Data.Values.ToList();

            // The two lists hold the same teams in opposite id order and serve the even and odd
            // rounds.
            list.Sort((x, y) => ((int)x.Id).CompareTo((int)y.Id));
            list2.Sort((x, y) => ((int)y.Id).CompareTo((int)x.Id));
            
            var maxPlayerType = new Dictionary<ulong, int[]>();

            foreach (var team in list)
            {
                // The clone gives each team its own slot counter; one shared array would let one
                // team's picks use up another team's slots.
                int[] t = (TypeQuantities.Clone() as int[]);
                maxPlayerType.Add(team.Id, t);
            }
            // Counts rounds; its parity chooses the direction.
            int nbList = 0;
            while (listValue.Count > 0)
            {
                List<SqlTeam> l = null;

                // nbList is incremented on every pass, so the direction flips each round.
                switch (nbList++ % 2)
                {
                    case 0:
                        l = list;
                        break;
                    case 1:
                        l = list2;
                        break;
                }
                // Each team takes at most one player per round.
                foreach (var team in l)
                {
                    var tab = maxPlayerType[team.Id];
                    for (int i = 0; i < listValue.Count; i++)
                    {
                        var _contract = listValue[i];
                        // The contract's IdPlayer is the dictionary key set in GenerateRoster.
                        var _player = sqlPlayerDic.Data[_contract.IdPlayer.Value];
                        // The team still has a free slot for this player's type.
                        if (tab[(int)_player.IdPlayerType] > 0)
                        {
                            tab[(int)_player.IdPlayerType]--;
                            // Removing the contract before the break keeps the index shift
                            // harmless, because the scan stops right away.
                            listValue.RemoveAt(i);
                            // Only IdTeam changes; Signed stays as GenerateRoster set it.
                            _player.IdTeam = (uint)team.Id;
                            break;
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Génère les joueurs universitaires
        /// </summary>
        /// <param name="idWorld"></param>
        static public StatusInfo GenerateCollegePlayers(ulong idWorld, SqlHandler sqlHandler)
        {
            // info
            StatusInfo info = new StatusInfo();
            // Génère les joueurs universitaires
            Random rand = Tool.Rand.GetNewRandom();

            SqlFilterPlayerFace sqlFilterFace = new SqlFilterPlayerFace();
            sqlFilterFace.IdPlayerIsNull = true;
            SqlDictionaryPlayerFace playerFaceDic = SqlQuery.Select<SqlTablePlayerFaceLight, SqlDictionaryPlayerFace>(sqlFilterFace, sqlHandler);

            SqlFilterPlayerName sqlFilterPlayerName = new SqlFilterPlayerName();
            sqlFilterPlayerName.Part = 2;
            SqlDictionaryPlayerName playerNameDic = SqlQuery.Select<SqlTablePlayerName, SqlDictionaryPlayerName>(sqlFilterPlayerName, sqlHandler);
            sqlFilterPlayerName.Part = 1;
            SqlDictionaryPlayerName playerSurnameDic = SqlQuery.Select<SqlTablePlayerName, SqlDictionaryPlayerName>(sqlFilterPlayerName, sqlHandler);
            SqlDictionaryPlayerTypeWithGenerator playerTypeDic = SqlQuery.Select<SqlTablePlayerTypeWithGenerator, SqlDictionaryPlayerTypeWithGenerator>(sqlHandler);


            // Players of 128 rosters, all with team 0, created through GenerateRoster's COLLEGE
            // branch: Year 1 and no evolution.
            SqlDictionary<SqlPlayerAllField> sqlPlayerDic = new SqlDictionary<SqlPlayerAllField>();
            SqlDictionaryPlayerFace sqlDicSqlPlayerFace = new SqlDictionaryPlayerFace();
            GenerateRoster(128, 0, idWorld, TypeLeague.COLLEGE, null, null, sqlPlayerDic, playerTypeDic, playerNameDic, playerSurnameDic, rand, sqlHandler);
            
            // InsertPool stores them and, when enabled, generates their faces.
            return InsertPool(sqlPlayerDic, idWorld, TypeLeague.COLLEGE, sqlHandler);
        }

        /// <summary>
        /// Génère les joueurs universitaires
        /// </summary>
        /// <param name="idWorld"></param>
        static public StatusInfo GenerateUniversityPlayers(ulong idWorld, SqlHandler sqlHandler)
        {
            // info
            StatusInfo info = new StatusInfo();
            // Génère les joueurs universitaires
            Random rand = Tool.Rand.GetNewRandom();

            SqlFilterPlayerFace sqlFilterFace = new SqlFilterPlayerFace();
            sqlFilterFace.IdPlayerIsNull = true;
            SqlDictionaryPlayerFace playerFaceDic = SqlQuery.Select<SqlTablePlayerFaceLight, SqlDictionaryPlayerFace>(sqlFilterFace, sqlHandler);

            SqlFilterPlayerName sqlFilterPlayerName = new SqlFilterPlayerName();
            sqlFilterPlayerName.Part = 2;
            SqlDictionaryPlayerName playerNameDic = SqlQuery.Select<SqlTablePlayerName, SqlDictionaryPlayerName>(sqlFilterPlayerName, sqlHandler);
            sqlFilterPlayerName.Part = 1;
            SqlDictionaryPlayerName playerSurnameDic = SqlQuery.Select<SqlTablePlayerName, SqlDictionaryPlayerName>(sqlFilterPlayerName, sqlHandler);
            SqlDictionaryPlayerTypeWithGenerator playerTypeDic = SqlQuery.Select<SqlTablePlayerTypeWithGenerator, SqlDictionaryPlayerTypeWithGenerator>(sqlHandler);


            // Starts empty, so the ids of this pool begin at 0.
            SqlDictionary<SqlPlayerAllField> sqlPlayerDic = new SqlDictionary<SqlPlayerAllField>();
            SqlDictionaryPlayerFace sqlDicSqlPlayerFace = new SqlDictionaryPlayerFace();
            // 16 unsigned university rosters, created with evolution: the pool EndSeasonUniversity
            // moves into the pro league's draft.
            GenerateRoster(16, 0, idWorld, TypeLeague.UNIVERSITY, null, null, sqlPlayerDic, playerTypeDic, playerNameDic, playerSurnameDic, rand, sqlHandler);
            
            // The UNIVERSITY league value must match the one given to GenerateRoster, because
            // InsertPool reads the pool back by league for the faces.
            return InsertPool(sqlPlayerDic, idWorld, TypeLeague.UNIVERSITY, sqlHandler);
        }

        /// <summary>
        /// Inserts a new unsigned pool; with FaceGen=1 its players get their faces, as
        /// GenerateTeamPlayers' players do. The league's unsigned players are the new pool: the
        /// season's end moved the one before out of the league.
        /// </summary>
        static private StatusInfo InsertPool(SqlDictionary<SqlPlayerAllField> sqlPlayerDic, ulong idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            // This status is returned as is whenever there is nothing more to do.
            StatusInfo status = SqlQuery.Insert<SqlTablePlayerAllField, SqlPlayerAllField>(sqlPlayerDic, sqlHandler);
            // An insert failure, or face generation being off, ends here with the insert status.
            if (!status.Status || !ShadowScheduler.Program.DoFaceGen)
                return status;
            SqlFilterPlayer sqlFilterPlayer = new SqlFilterPlayer { IdWorld = idWorld, League = typeLeague, IdTeam = 0 };
            // The faces need the stored ids, so the players are read back rather than taken from
            // the in-memory dictionary; on failure the players stay inserted and only the status
            // changes.
            if (!GeneratePlayerFaces(SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(sqlFilterPlayer, sqlHandler).DataList, sqlHandler))
                return new StatusInfo("ERROR_FACES");
            return status;
        }

        /// <summary>
        /// Génère les visages d'une liste de joueurs
        /// </summary>
        /// <param name="sqlPlayers"></param>
        /// <returns></returns>
        static public bool GeneratePlayerFaces(List<SqlPlayer> sqlPlayers, SqlHandler sqlHandler)
        {
            // Returns at once, without touching any folder, when there is no player; the paths
            // below read sqlPlayers[0].
            if (sqlPlayers.Count == 0) return true;

            // The base directory is three levels above the working directory, for example
            // C:\a\b\c\d gives C:\a.
            string directory = Directory.GetCurrentDirectory();
            var BaseDir = Directory.GetParent(directory);
            for (int i = 0; i < 2; ++i)
                BaseDir = Directory.GetParent(BaseDir.FullName);
            string srcDirPath = BaseDir.FullName + @"\FaceGeneration\InternalUtilities";
            // One working copy per world, named from the first player's world id, so every player
            // in the list is expected to share that world.
            string destDirPath = BaseDir.FullName + @"\FaceGeneration\InternalUtilities_World_" + sqlPlayers[0].IdWorld;


            DirectoryInfo directoryInfo = new DirectoryInfo(destDirPath);
            // Any copy left from an earlier run is removed before the copy is made.
            if (directoryInfo.Exists)
            {
                directoryInfo.Delete(true);
            }
            FileTools tools = new FileTools();
            // CopyFolder returns false when the source or destination path is unusable, and
            // generation stops before any face work.
            if (tools.CopyFolder(srcDirPath, destDirPath) == false)
            {
                // Le chemin de la source et/ou de destination est inexistant
                return false;
            }

            SqlPlayerFace sqlPlayerFace = null;

            

            // The face generator takes int ids, so each player id is cast to int.
            List<Int32> playerId = new List<int>(sqlPlayers.Count);
            int serviceId = 0;
            foreach (SqlPlayer sqlPlayer in sqlPlayers)
            {
                playerId.Add((int)sqlPlayer.Id);
                serviceId++;
            }

            // Clears the working copy, generates one face per id, then reads back the outputs,
            // which carry the player id they belong to.
            FaceGenerator.CleanDir(destDirPath);
            FaceGenerator.GenerateFaces(destDirPath, playerId);

            List<FaceGeneratorOutput> pic = FaceGenerator.GetFaces(destDirPath, playerId);

            SqlDictionaryPlayerFace playerFaceDic = new SqlDictionaryPlayerFace();
            SqlDictionaryPlayerFace badFaceDictionnary = new SqlDictionaryPlayerFace();
            foreach (var fgOut in pic)
            {
                sqlPlayerFace = new SqlPlayerFace();
                sqlPlayerFace.FaceImage = fgOut.m_image;
                sqlPlayerFace.FaceParameters = fgOut.m_fg;
                sqlPlayerFace.IdPlayer = fgOut.m_idPlayer;
                // A face counts as good only when its bytes decode as an image; a null image makes
                // the MemoryStream constructor throw and is caught the same way.
                try
                {
                    MemoryStream IOStream = new MemoryStream(sqlPlayerFace.FaceImage);
                    // The decoded image is only a check and is disposed at once.
                    System.Drawing.Image.FromStream(IOStream).Dispose();

                    // Good faces and bad faces each number their ids from 0 in their own
                    // dictionary.
                    sqlPlayerFace.Id = (uint)playerFaceDic.Data.Count;
                    playerFaceDic.Add(sqlPlayerFace);
                }
                catch (Exception)
                {
                    // A face that fails to decode is kept in a separate dictionary rather than
                    // dropped.
                    sqlPlayerFace.Id = (uint)badFaceDictionnary.Data.Count;
                    badFaceDictionnary.Add(sqlPlayerFace);
                }
            }
            //Insertion dans la base de données
            if (playerFaceDic.Data.Count > 0)
                if (!SqlQuery.Insert<SqlTablePlayerFace, SqlPlayerFace>(playerFaceDic, sqlHandler).Status)
                    return false;

            // Bad faces go to their own table, which keeps them apart from usable faces.
            if (badFaceDictionnary.Data.Count > 0)
                if (!SqlQuery.Insert<SqlTablePlayerBadFace, SqlPlayerFace>(badFaceDictionnary, sqlHandler).Status)
                    return false;

            // Reached only after both inserts succeeded or were skipped; the recursive delete is
            // guarded by the DirectoryInfo's Exists.
            if (directoryInfo.Exists)
            {
                directoryInfo.Delete(true);
            }
            return true;
        }
    }
}
