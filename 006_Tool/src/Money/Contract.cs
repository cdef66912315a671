/*
 * Works out what a player asks for in a contract and writes contracts to the database.
 * GetContractDemand starts from the salary given by Salary.Instance and may raise it by the
 * player's rank among team-mates in last or current season stats. It then sets a signing bonus and
 * picks a length in seasons from cumulative percentage tables by age band, using the salary as the
 * random seed. The SaveContract overloads form a chain: connection parameters, then a handler that
 * checks the budget and owns the transaction, then team and budget loading, then the overload that
 * writes player, contract, news, transaction log and jersey numbers. RemoveContract deletes the
 * player's contract and clears his team in its own transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Tool.Stat;
using Server.Tool;
using Tool.NewsInsertion;

namespace Tool.Money
{
    #region Class

    /// <summary>
    /// Contract Class
    /// </summary>
    public class Contract
    {
        #region Constants

        /// <summary>
        /// Length of each duration row: index i is a contract of i seasons, so lengths 1 to 6 can
        /// be drawn and index 0 is the base of the running sum.
        /// </summary>
        private const int _MAX_DURATION = 7;

        #endregion

        #region Enumeration

        /// <summary>
        /// Player Age
        /// </summary>
        private enum PlayerAge
        {
            /// <summary>
            /// 0 - 1
            /// </summary>
            AGE_ROOKIE = 0,

            /// <summary>
            /// 2 - 4
            /// </summary>
            AGE_2_4 = 1,

            /// <summary>
            /// 5 - 6
            /// </summary>
            AGE_5_6 = 2,

            /// <summary>
            /// 7 - xx
            /// </summary>
            AGE_7_MORE = 3,
        }
        #endregion

        #region Static Variables

        /// <summary>
        /// Created on the first read of Instance and reused afterwards, so the constructor's tables
        /// are built once.
        /// </summary>
        private static Contract _instance;

        #endregion

        #region Instance Variables

        /// <summary>
        /// Cumulative percentages per age band: entry i is the sum of the raw percentages for
        /// lengths 1..i, and the last entry must equal 100.
        /// </summary>
        private Dictionary<PlayerAge, double[]> _percentDuration;

        #endregion

        #region Properties

        /// <summary>
        /// Singleton
        /// </summary>
        public static Contract Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new Contract();

                return _instance;
            }
        }
        #endregion

        #region Constructors

        private Contract()
        {
            // Raw chance, in percent, of each length per age band; index 0 is ignored because the
            // cumulative row starts at 0. For example, a rookie gets 3 seasons 40% of the time.
            var playerMaxDuration = new Dictionary<PlayerAge, double[]>
            {
                {PlayerAge.AGE_ROOKIE, new double[] {0, 05, 10, 40, 30, 10, 5}},
                {PlayerAge.AGE_2_4, new double[] {0, 10, 10, 30, 30, 10, 10}},
                {PlayerAge.AGE_5_6, new double[] {0, 15, 20, 25, 25, 10, 5}},
                {PlayerAge.AGE_7_MORE, new double[] {0, 25, 25, 25, 20, 5, 0}}
            };

            _percentDuration = new Dictionary<PlayerAge, double[]>();

            // Builds each running sum; the rookie row becomes {0, 5, 15, 55, 85, 95, 100}.
            foreach (PlayerAge playerAge in Enum.GetValues(typeof(PlayerAge)))
            {
                _percentDuration.Add(playerAge, new double[_MAX_DURATION]);

                _percentDuration[playerAge][0] = 0;
                for (int i = 1; i < _MAX_DURATION; i++)
                {
                    _percentDuration[playerAge][i] = _percentDuration[playerAge][i - 1] + playerMaxDuration[playerAge][i];
                }

                // A row that does not total 100 throws here, so an edited table fails on the first
                // access to Instance rather than during a draw.
                if (_percentDuration[playerAge][_MAX_DURATION - 1] != 100)
                    throw new Exception("Total percent duration for " + playerAge + " should be 100 but is currently " +
                                        _percentDuration[playerAge][_MAX_DURATION - 1]);
            }
        }

        #endregion

        #region Methods
        
        #region Public

        /// <summary>
        /// Get Contract Demand By Player
        /// </summary>
        /// <returns></returns>
        public SqlContract GetContractDemand<T>(List<T> sqlPlayerList, SqlPlayer sqlPlayerSource, uint season, ulong idTeam, SqlContract oldContract, SqlHandler sqlHandler) where T : SqlPlayer
        {
            var sqlContract = new SqlContract();

            // The base salary; the steps below can only raise it.
            sqlContract.AnnualSalary = Salary.Instance.GetSalary(sqlPlayerList, sqlPlayerSource, season, sqlHandler);

            var sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent
            {
                IdWorld = sqlPlayerSource.IdWorld
            }, sqlHandler);

            // The stats bonus applies only if the season is after 2014 or the day is not past
            // FINISH, the player is neither K nor None, and a team id is given.
            if ((season > 2014 || sqlInfoCurrent.Day <= TypeDay.FINISH) && 
                sqlPlayerSource.IdPlayerType != Player_Type.K && sqlPlayerSource.IdPlayerType != Player_Type.None && 
                idTeam != 0)
            {
                SqlStatAgrPlayer statPlayerSource;
                // Positions not listed in the switch keep FAKE and are looked up under that group.
                SqlStatGroup statGroup = SqlStatGroup.FAKE;

                switch (sqlPlayerSource.IdPlayerType)
                {
                    case Player_Type.DT:
                        statGroup = SqlStatGroup.SACK;
                        break;

                    case Player_Type.CB:
                    case Player_Type.SS:
                        statGroup = SqlStatGroup.INTERCEPTION;
                        break;

                    case Player_Type.WR:
                    case Player_Type.TE:
                        statGroup = SqlStatGroup.RECEIVING;
                        break;

                    case Player_Type.MLB:
                    case Player_Type.OLB:
                    case Player_Type.DE:
                        statGroup = SqlStatGroup.DEFENSE;
                        break;

                    case Player_Type.HB:
                    case Player_Type.FB:
                        statGroup = SqlStatGroup.RUSHING;
                        break;

                    case Player_Type.QB:
                        statGroup = SqlStatGroup.PASSING;
                        break;
                }

                uint seedSeason = season;

                // Before FINISH the current season is incomplete, so the previous season's stats
                // are used.
                if (sqlInfoCurrent.Day < TypeDay.FINISH)
                    seedSeason--;

                statPlayerSource = SqlQuery.SelectUnique<SqlStatAgrPlayer, SqlTableStatAgrPlayer>(new SqlFilterStatAgrPlayer
                {
                    IdPlayer = sqlPlayerSource.Id,
                    Season = seedSeason,
                    TypeMatch = TypeMatch.REGULAR_SEASON,
                    StatGroup = statGroup
                }, sqlHandler);

                // If the player has no stats row for that season and group, there is no raise.
                if (statPlayerSource != null)
                {
                    // All players of the given team in the same season, group and regular season,
                    // sorted so the best rank comes first.
                    List<SqlStatAgrPlayer> listStatPlayerSource = SqlQuery.Select<SqlDictionaryStatAgrPlayer>(new SqlTableStatAgrPlayer(), new SqlFilterStatAgrPlayer
                    {
                        Season = seedSeason,
                        TypeMatch = TypeMatch.REGULAR_SEASON,
                        StatGroup = statGroup,
                        IdTeam = idTeam
                    }, sqlHandler).DataList.OrderBy(sp => sp.Rank).ToList();

                    // rankIndex counts the team-mates ranked ahead of the player, so percentRank
                    // is the share ahead of him. For example, index 2 of 12 gives 0.167, which is
                    // in the top quarter. If no entry matches (index -1), percentRank is set to 1
                    // and no raise is given.
                    int rankIndex = listStatPlayerSource.FindIndex(sp => sp.Rank >= statPlayerSource.Rank);
                    float percentRank = (float)rankIndex / listStatPlayerSource.Count;

                    if (rankIndex == -1)
                        percentRank = 1;

                    uint amountIncrease = 0;

                    // Raise tiers: under 0.25 gives 20%, under 0.50 gives 10%, under 0.75 gives
                    // 5%, and the rest get nothing. Each raise is capped at 1,500,000. For
                    // example, 2,000,000 in the top quarter gains 400,000, while 10,000,000 gains
                    // 1,500,000 rather than 2,000,000.
                    if (percentRank < 0.25)
                        amountIncrease = (uint)Math.Min(sqlContract.AnnualSalary.Value * 20 / 100, 1500000);

                    else if (percentRank < 0.50)
                        amountIncrease = (uint)Math.Min(sqlContract.AnnualSalary.Value * 10 / 100, 1500000);

                    else if (percentRank < 0.75)
                        amountIncrease = (uint)Math.Min(sqlContract.AnnualSalary.Value * 05 / 100, 1500000);

                    sqlContract.AnnualSalary = sqlContract.AnnualSalary + amountIncrease;
                }
            }

            // While an existing contract still runs past this season, the demand never falls below
            // its salary.
            if (oldContract != null && oldContract.EndSeason > season)
                sqlContract.AnnualSalary = Math.Max(sqlContract.AnnualSalary.Value, oldContract.AnnualSalary.Value);

            // A signed player with no team asks for a 20% bonus and an unsigned player asks for
            // 10%. For example, a salary of 1,000,000 gives 200,000 or 100,000. A signed player
            // who is already on a team gets no bonus.
            if (sqlPlayerSource.IdTeam == 0 || sqlPlayerSource.Signed == false)
                sqlContract.SigningBonus = sqlPlayerSource.Signed == true
                    ? (uint)(sqlContract.AnnualSalary * 0.2)
                    : (uint)(sqlContract.AnnualSalary * 0.1);
            else
                sqlContract.SigningBonus = 0;

            sqlContract.StartSeason = season;
            // The length is seeded with the salary, so the same salary and age band always give
            // the same length.
            sqlContract.EndSeason = sqlContract.StartSeason + (uint)GetContractDuration(sqlPlayerSource, (int)sqlContract.AnnualSalary);

            return sqlContract;
        }

        /// <summary>
        /// Get Contract Duration
        /// </summary>
        /// <param name="sqlPlayerSource"></param>
        /// <param name="seed"></param>
        /// <returns></returns>
        private int GetContractDuration(SqlPlayer sqlPlayerSource, int seed)
        {
            var playerAge = PlayerAge.AGE_ROOKIE;

            // Years 0–1, 2–4 and 5–6 map to the first three bands; any other value falls to
            // AGE_7_MORE.
            switch (sqlPlayerSource.Year)
            {
                case 0:
                case 1:
                    playerAge = PlayerAge.AGE_ROOKIE;
                    break;

                case 2:
                case 3:
                case 4:
                    playerAge = PlayerAge.AGE_2_4;
                    break;

                case 5:
                case 6:
                    playerAge = PlayerAge.AGE_5_6;
                    break;

                default:
                    playerAge = PlayerAge.AGE_7_MORE;
                    break;
            }

            // A Random seeded with the caller's seed makes the draw repeatable; Next(100) yields 0
            // to 99.
            var r = new Random(seed);
            int randomPercent = r.Next(100);

            // Picks the i where cumulative[i-1] ≤ draw < cumulative[i]. For example, a rookie draw
            // of 20 lands in 15 ≤ 20 < 55, giving 3 seasons. Because every row ends at 100, every
            // draw from 0 to 99 matches some i.
            for (int i = 1; i < _MAX_DURATION; i++)
            {
                if (_percentDuration[playerAge][i - 1] <= randomPercent && randomPercent < _percentDuration[playerAge][i])
                {
                    // University and high-school players are capped at 5 minus their Year, with a
                    // floor of 0. For example, Year 3 with a draw of 4 returns 2.
                    if (sqlPlayerSource.TypeLeague == TypeLeague.UNIVERSITY ||
                        sqlPlayerSource.TypeLeague == TypeLeague.HIGH_SCHOOL)
                        return Math.Max(0, Math.Min(i, 5 - sqlPlayerSource.Year.Value));

                    return i;
                }
            }

            throw new Exception("Unable to find duration for " + playerAge + " with value " + randomPercent);
        }

        /// <summary>
        /// Remove Contract
        /// </summary>
        /// <param name="sqlPlayerSource"></param>
        /// <param name="sqlConnectionParameters"></param>
        /// <returns></returns>
        public StatusInfo RemoveContract(SqlPlayer sqlPlayerSource, SqlConnectionParameters sqlConnectionParameters)
        {
            // Opens its own connection and transaction, so the caller's handler is not involved.
            var sqlHandler = new SqlHandler(sqlConnectionParameters);

            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            var sqlTableContract = new SqlTableContract(sqlHandler);
            var sqlTablePlayer = new SqlTablePlayer(sqlHandler);

            var result = new StatusInfo();

            // Each step runs only while Status is still true, so a failed delete skips the player
            // update.
            if (result.Status)
                result.Status = sqlTableContract.Delete(new SqlFilterContract
                {
                    IdPlayer = sqlPlayerSource.Id
                });

            if (result.Status)
            {
                // Setting the team to 0 on the passed object also changes the caller's instance,
                // whether or not the update succeeds.
                sqlPlayerSource.IdTeam = 0;
                result.Status = sqlTablePlayer.Update(sqlPlayerSource);
            }

            if (result.Status)
                sqlHandler.CommitTransaction();

            else
                sqlHandler.RollbackTransaction();

            // The connection is closed on both the commit path and the rollback path; the error
            // message is set afterwards.
            sqlHandler.TerminateConnection();

            if (!result.Status)
                result.Message = "ERROR_FIRE_PLAYER";

            return result;
        }

        /// <summary>
        /// Save Contract
        /// </summary>
        /// <param name="sqlPlayerSource"></param>
        /// <param name="sqlContract"></param>
        /// <param name="sqlConnectionParameters"></param>
        /// <returns></returns>
        public StatusInfo SaveContract(SqlPlayer sqlPlayerSource, SqlContract sqlContract, SqlConnectionParameters sqlConnectionParameters)
        {
            // Only opens and closes the connection; the transaction is started by the handler
            // overload it calls.
            var sqlHandler = new SqlHandler(sqlConnectionParameters);

            sqlHandler.OpenConnection();

            var result = SaveContract(sqlPlayerSource, sqlContract, sqlHandler);

            sqlHandler.TerminateConnection();

            return result;
        }

        /// <summary>
        /// Save Contract
        /// </summary>
        /// <param name="sqlPlayerSource"></param>
        /// <param name="sqlContract"></param>
        /// <param name="sqlHandler"></param>
        /// <returns></returns>
        public StatusInfo SaveContract(SqlPlayer sqlPlayerSource, SqlContract sqlContract, SqlHandler sqlHandler)
        {
            // The world's current record supplies the day for the budget check and later the
            // season, date and granularity.
            var sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilterInfoCurrent
            {
                IdWorld = sqlPlayerSource.IdWorld
            }, sqlHandler);

            // A missing world record is logged and returned as a data error before anything is
            // written.
            if (sqlInfoCurrent == null)
            {
                FrontPageLogger.WriteError("SaveContract : No World Id " + sqlPlayerSource.IdWorld, FrontPageLogger.TypeLog.ERROR_DATA);
                return new StatusInfo(Res.GetString("ERROR_DATA"));
            } 
            
            // The budget is checked before the transaction starts, so a refusal writes nothing.
            if (!Budget.Instance.IsEnoughBudget((ulong)sqlContract.IdTeam.Value, sqlContract, (int)sqlInfoCurrent.Day.Value, sqlHandler))
                return new StatusInfo(ErrorMessage.GetString("BUDGET_TOO_LOW"));

            // Every write from the lower overloads goes into this one transaction, and it is
            // committed or rolled back on the final Status.
            sqlHandler.StartTransaction();

            var result = SaveContract(sqlPlayerSource, sqlContract, sqlInfoCurrent, sqlHandler);

            if (result.Status)
                sqlHandler.CommitTransaction();
            else
                sqlHandler.RollbackTransaction();

            return result;
        }

        /// <summary>
        /// Save Contract
        /// </summary>
        /// <param name="sqlPlayerSource"></param>
        /// <param name="sqlContract"></param>
        /// <param name="infoCurrent"></param>
        /// <param name="sqlHandler"></param>
        /// <returns></returns>
        public StatusInfo SaveContract(SqlPlayer sqlPlayerSource, SqlContract sqlContract, SqlInfoCurrent infoCurrent, SqlHandler sqlHandler)
        {
            // The team and budget are loaded by the contract's team id; the budget is needed only
            // when a re-signing bonus is charged.
            var sqlTeam = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new SqlFilterTeam { Id = (ulong?)sqlContract.IdTeam }, sqlHandler);

            var sqlBudget = SqlQuery.SelectUnique<SqlBudget, SqlTableBudget>(new SqlFilterBudget
            {
                IdTeam = sqlContract.IdTeam
            }, sqlHandler);

            return SaveContract(sqlTeam, sqlBudget, sqlPlayerSource, sqlContract, infoCurrent, sqlHandler);
        }

        /// <summary>
        /// Save Contract
        /// </summary>
        /// <param name="sqlTeam"></param>
        /// <param name="sqlBudget"></param>
        /// <param name="sqlPlayerSource"></param>
        /// <param name="sqlContract"></param>
        /// <param name="infoCurrent"></param>
        /// <param name="sqlHandler"></param>
        /// <returns></returns>
        public StatusInfo SaveContract(SqlTeam sqlTeam, SqlBudget sqlBudget, SqlPlayer sqlPlayerSource, SqlContract sqlContract, SqlInfoCurrent infoCurrent, SqlHandler sqlHandler)
        {
            var result = new StatusInfo();

            // A player with no team or who is unsigned takes the signing path. Otherwise a
            // contract flagged as an offer takes the offer path, and any other contract is only
            // stored.
            if (sqlPlayerSource.IdTeam == 0 || sqlPlayerSource.Signed == false)
            {
                #region Signature

                // Here Signed is true, so the team id is 0: this is a re-signing. Existing
                // contracts of the player are deleted first, so the lookup further down finds none
                // for this player.
                if (sqlPlayerSource.Signed == true)
                {
                    // Resignature : Pas de contracte pour les joueurs achetés (ou n'ayant jamais eu de contrat)
                    if (result.Status)
                        result = SqlQuery.Delete<SqlTableContract>(new SqlFilterContract { IdPlayer = sqlPlayerSource.Id }, sqlHandler);

                    // Impact Bonus
                    if (result.Status)
                        result = Budget.Instance.ImpactBonusOnTeam(sqlBudget, sqlContract, sqlHandler);

                    //News
                    News.InsertNewsResignature(sqlContract, sqlHandler);

                    // Transaction Log
                    var sqlTransaction = new SqlTransaction
                    {
                        IdWorld = (uint)infoCurrent.IdWorld.Value,
                        IdTeam = sqlContract.IdTeam,
                        IdPlayer = sqlContract.IdPlayer,
                        TypeTransaction = (ushort)TypeTransaction.RESIGNATURE,
                        Season = (ushort)infoCurrent.Season.Value,
                        Day = (ushort?)(int?)infoCurrent.Day,
                        ContractLength = (ushort)(sqlContract.EndSeason - infoCurrent.Season + 1).Value
                    };

                    // The logged length counts the start season, so season 5 to end season 8 is
                    // logged as 4.
                    Transactions.Transaction.InsertTransaction(sqlTransaction, sqlHandler);
                }

                #endregion

                #region Transfert

                else
                {
                    // Marking the player as signed and resetting his number to 0 makes the jersey
                    // step below give him a new number.
                    sqlPlayerSource.Signed = true;
                    sqlPlayerSource.Number = 0;

                    if (result.Status)
                        result = SqlQuery.Update<SqlTablePlayer>(sqlPlayerSource, sqlHandler);

                    // News
                    News.InsertNewsSignature(sqlContract, sqlHandler);

                    // Transaction Log
                    var sqlTransaction = new SqlTransaction
                    {
                        IdWorld = (uint)infoCurrent.IdWorld.Value,
                        IdTeam = sqlContract.IdTeam,
                        IdPlayer = sqlContract.IdPlayer,
                        TypeTransaction = (ushort)TypeTransaction.TRANSFERIN,
                        Season = (ushort)infoCurrent.Season.Value,
                        Day = (ushort?)(int?)infoCurrent.Day,
                        ContractLength = (ushort)(sqlContract.EndSeason - infoCurrent.Season + 1).Value
                    };

                    Transactions.Transaction.InsertTransaction(sqlTransaction, sqlHandler);
                }

                #endregion

                // Signature Date
                sqlContract.DateLimit = infoCurrent.Date;
            }
            else if (sqlContract.IsOffer == true)
            {
                #region Offre Contract
                
                // Only a new offer (Id 0) gets a deadline, set to 12 times Granularity seconds
                // after the current date; an offer being updated keeps its deadline. For example,
                // a Granularity of 3600 gives 43,200 seconds.
                if(sqlContract.Id == 0)
                    sqlContract.DateLimit = infoCurrent.Date.Value.AddSeconds(12 * infoCurrent.Granularity.Value);

                if (result.Status)
                    News.InsertNewsContractOffer(sqlContract, sqlHandler);

                #endregion
            }

            var sqlOldContractFilter = new SqlFilterContract
            {
                IdPlayer = sqlContract.IdPlayer,
                IdTeam = (ulong?)sqlContract.IdTeam
            };

            // Looks up a contract for the same player and team so that it is updated in place
            // rather than duplicated.
            var sqlOldContract = SqlQuery.SelectUnique<SqlContract, SqlTableContract>(sqlOldContractFilter, sqlHandler);

            if (sqlContract.Id != 0 || sqlOldContract != null)
            {
                // A contract without an id takes the id of the stored one, so the update targets
                // that row.
                if (sqlContract.Id == 0)
                    sqlContract.Id = sqlOldContract.Id;

                if (result.Status)
                    result = SqlQuery.Update<SqlTableContract>(sqlContract, sqlHandler);

                // The update path reports the contract id in the result; the insert path returns
                // whatever Insert reports.
                result.Id = sqlContract.Id;
            }
            else
            {
                if (result.Status)
                    result = SqlQuery.Insert<SqlTableContract>(sqlContract, sqlHandler);
            }

            // After a successful write, jersey numbers are computed for the player's team with a
            // fresh random source whenever the player has a team or his number is 0.
            if (result.Status)
            {
                //attribution d'un numero de maillot pour tous les joueurs ayant signé pour ce club
                if (sqlPlayerSource.IdTeam != 0 || sqlPlayerSource.Number == 0)
                {
                    var jersey = new Player.JerseyManager();
                    jersey.ComputeJerseyNumber<SqlPlayer>(null, sqlPlayerSource.IdTeam.Value, Rand.GetNewRandom(),sqlHandler);
                }
            }

            return result;
        }
        #endregion
        #endregion
    }
    #endregion
}
