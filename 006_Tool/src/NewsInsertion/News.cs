/*
 * Builds news rows for game events such as injuries, suspensions, dismissals, transfers, contract
 * offers and signatures, and writes them to the news table through SqlQuery. Most public methods
 * load the player by id, joined with team details when the text needs a team name, and read the
 * world's current info row so its Day becomes the news week. Each fills an SqlNews with world,
 * league, player, team and news type, then builds Data as slash-separated fields, often led by
 * numbers drawn from a Random seeded with the clock's millisecond. InitStatResignAndTransfert
 * appends a shared reason segment for transfer and re-signature news. Offer rows are removed
 * later: a signature deletes the contract offer row, and a confirmed or cancelled transfer deletes
 * the transfer offer rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server.Sql;
using Server.Sql.FullObject;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Join;
using Server.Sql.Table;
using Server.Tool;


namespace Tool.NewsInsertion
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state beyond the database reached
    /// through the SqlHandler or SqlConnectionParameters passed in.
    /// </summary>
    public class News
    {
        /// <summary>
        /// Writes a TIMEOFF row for an injured player, loading the player and team names by the
        /// injury's player id. Data comes out as "a/b/Surname, Name/TeamCity
        /// TeamName/TypeInjury/Duration", where a and b are variant numbers from 1 to 3. Returns
        /// the StatusInfo of the insert.
        /// </summary>
        public static StatusInfo InsertNewsTimeOff(SqlPlayerInjury sqlPlayerInjury,
                                                   SqlHandler sqlHandler)
        {
            StatusInfo result = null;

            SqlFilterPlayerJoin sqlFilterPlayerJoin = new SqlFilterPlayerJoin() { Id = sqlPlayerInjury.IdPlayer };
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            // DataList[0] assumes the id matched a player; an empty result throws here before
            // anything is written.
            SqlPlayerJoin sqlPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlHandler).DataList[0];
            SqlPlayerMore sqlPlayerMore = sqlPlayer.GetJoin<SqlPlayerMore>();
            SqlFilterInfoCurrent sqlFilterInfoCurrent = new SqlFilterInfoCurrent() { IdWorld = sqlPlayer.IdWorld };
            // The Day of the current info row becomes the news Week, so the news is dated to the
            // world's current day.
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterInfoCurrent, sqlHandler);

            DateTime time = DateTime.Now;
            // The seed is the millisecond part of the clock, 0 to 999, so two Random objects
            // created in the same millisecond produce the same numbers.
            Random random = new Random(time.Millisecond);

            // IdWorld.Value throws if the player has no world, while a null team id stays null
            // instead of being cast. Random.Next(1, 4) excludes its upper bound, so the first
            // field is 1, 2 or 3.
            SqlNews sqlNews = new SqlNews()
            {
                IdWorld = (uint)sqlPlayer.IdWorld.Value,
                TypeLeague = sqlPlayer.TypeLeague,
                IdPlayer = sqlPlayerInjury.IdPlayer,
                IdTeam = sqlPlayer.IdTeam == null ? (ulong?)null : (ulong)sqlPlayer.IdTeam,
                TypeNews = TypeNews.TIMEOFF,
                Week = sqlInfoCurrent.Day,
                Data = random.Next(1, 4).ToString()
            };

            // The second variant number is again 1 to 3; with a=2 and b=1, Data starts "2/1/".
            sqlNews.Data += "/" + random.Next(1, 4).ToString();
            sqlNews.Data += "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
            sqlNews.Data += "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
            sqlNews.Data += "/" + sqlPlayerInjury.TypeInjury;
            sqlNews.Data += "/" + sqlPlayerInjury.Duration;

            result = SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);

            return result;
        }

        /// <summary>
        /// Writes a SUSPENSION row for a player the caller has already loaded; the join must
        /// include SqlPlayerMore or reading the team name throws. No current info row is read: the
        /// week is the given day plus one, so the news lands on the following day. Data is
        /// "Surname, Name/TeamCity TeamName", with no variant number.
        /// </summary>
        public static StatusInfo InsertNewsSuspension(SqlPlayerJoin sqlPlayer,
                                                      TypeDay day,
                                                      SqlHandler sqlHandler)
        {
            StatusInfo result = null;

            SqlPlayerMore sqlPlayerMore = sqlPlayer.GetJoin<SqlPlayerMore>();

            SqlNews sqlNews = new SqlNews()
            {
                IdPlayer = sqlPlayer.Id,
                IdTeam = sqlPlayer.IdTeam == null ? (ulong?)null : (ulong)sqlPlayer.IdTeam,
                IdWorld = (uint)sqlPlayer.IdWorld.Value,
                TypeNews = TypeNews.SUSPENSION,
                TypeLeague = sqlPlayer.TypeLeague,
                Week = (TypeDay)(day + 1),
                Data = sqlPlayer.Surname + ", " + sqlPlayer.Name
            };

            sqlNews.Data += "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;

            result = SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);

            return result;
        }

        /// <summary>
        /// Writes a DISMISSALL row and picks a reason for the player's release. The checks run in a
        /// fixed order and the first that holds wins: a suspension gives LIFE_STYLE, a contract
        /// among the team's five highest salaries gives SALARY, an injury gives INJURY, a
        /// first-year player gives ROOKIE, and otherwise stat rows choose a position group token.
        /// Each branch yields "v/REASON/Surname, Name/TeamCity TeamName/x/y/z", with v from 1 to 7
        /// and x, y, z empty when the reason has no values. Returns the StatusInfo of the insert.
        /// </summary>
        public static StatusInfo InsertNewsDismissall(ulong IdPlayer,
                                                      SqlHandler sqlHandler)
        {
            StatusInfo result = null;

            SqlFilterPlayerJoin sqlFilterPlayerJoin = new SqlFilterPlayerJoin() { Id = IdPlayer };
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerGroup());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerInjury());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerSuspension());
            // The injury, suspension and contract joins are read below through GetJoin, and the
            // code treats a null result as the player having no such row.
            sqlTablePlayerJoin.AddJoin(new SqlJoinContract(true));
            SqlPlayerJoin sqlPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlHandler).DataList[0];
            SqlPlayerMore sqlPlayerMore = sqlPlayer.GetJoin<SqlPlayerMore>();
            SqlContract sqlContract = sqlPlayer.GetJoin<SqlContract>();
            SqlFilterInfoCurrent sqlFilterInfoCurrent = new SqlFilterInfoCurrent() { IdWorld = sqlPlayer.IdWorld };
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterInfoCurrent, sqlHandler);

            // Lists the team's contracts that are not offers; these are the ones ranked by salary
            // below.
            SqlFilterContract sqlFilterContract = new SqlFilterContract() { IdTeam = sqlPlayer.IdTeam == null ? (ulong?)null : (ulong)sqlPlayer.IdTeam, IsOffer = false };
            SqlDictionaryContract sqlDictionaryContract = SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(sqlFilterContract, sqlHandler);
            // Rank is the zero-based place of the player's contract in that list sorted by
            // AnnualSalary, highest first. With salaries 900, 700 and 500 and the player's at 500,
            // the rank is 2, below 5, so SALARY is chosen. FindIndex gives -1 if the contract is
            // not in the list, which also counts as below 5. Without a contract, the rank is the
            // number of listed contracts.
            int rank = sqlContract == null ? sqlDictionaryContract.DataList.Count : sqlDictionaryContract.DataList.OrderByDescending(contract => contract.AnnualSalary).ToList().FindIndex(contract => contract.Id == sqlContract.Id);


            DateTime time = DateTime.Now;
            // Same millisecond seeding as the other methods; the first Data field is a variant
            // from 1 to 7.
            Random random = new Random(time.Millisecond);

            SqlNews sqlNews = new SqlNews()
            {
                IdWorld = (uint)sqlPlayer.IdWorld.Value,
                TypeLeague = sqlPlayer.TypeLeague,
                IdPlayer = sqlPlayer.Id,
                IdTeam = sqlPlayer.IdTeam == null ? (ulong?)null : (ulong)sqlPlayer.IdTeam,
                TypeNews = TypeNews.DISMISSALL,
                Week = sqlInfoCurrent.Day,
                Data = random.Next(1, 8).ToString()
            };

            // Suspension is tested before salary, injury and rookie status, so a suspended player
            // always gets LIFE_STYLE whatever his salary or injuries.
            if (sqlPlayer.GetJoin<SqlPlayerSuspension>() != null)
            {
                sqlNews.Data += "/LIFE_STYLE";
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                // Three empty fields keep the seven-field layout, since this reason carries no
                // values.
                sqlNews.Data += "/" + "/" + "/";
            }
            else if (rank < 5)
            {
                sqlNews.Data += "/SALARY";
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                // The salary is the only value for this reason; the two slashes after it leave the
                // last two fields empty.
                sqlNews.Data += "/" + sqlContract.AnnualSalary;
                sqlNews.Data += "/" + "/";
            }
            else if (sqlPlayer.GetJoin<SqlPlayerInjury>() != null)
            {
                sqlNews.Data += "/INJURY";
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                sqlNews.Data += "/" + "/" + "/";
            }
            else if (sqlPlayer.Year == 1)
            {
                sqlNews.Data += "/ROOKIE";
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                sqlNews.Data += "/" + "/" + "/";
            }
            else
            {
                // IdTeam.Value throws if the player has no team, so this branch needs a player
                // bound to a team.
                SqlFilterStatPlayerToTeamAndMatch sqlFilterStatPlayerToTeamAndMatch = new SqlFilterStatPlayerToTeamAndMatch() { IdTeam = (ulong)sqlPlayer.IdTeam.Value, IdPlayer = sqlPlayer.Id };
                SqlDictionaryStatPlayerToTeamAndMatch sqlStatPlayerToTeams = SqlQuery.Select<SqlJoinStatPlayerToTeamAndMatch, SqlDictionaryStatPlayerToTeamAndMatch>(sqlFilterStatPlayerToTeamAndMatch, sqlHandler);
                // A player with no stat rows for this team gets NOSTATS and three empty value
                // fields.
                if (sqlStatPlayerToTeams.Data.Values.Count == 0)
                {
                    sqlNews.Data += "/NOSTATS";
                    sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                    sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                    sqlNews.Data += "/" + "/" + "/";
                }
                else
                {
                    // Only the punter case updates bestValue and bestSeason; for the other groups
                    // both are written as 0.
                    float bestValue = 0;
                    float currentValue = 0;
                    ushort bestSeason = 0;
                    // The first and last seasons cover every stat row of the player with this
                    // team, whatever the stat type, and bound the punter's season loop.
                    ushort firstSeason = sqlStatPlayerToTeams.Data.Values.Min(stat => stat.Season);
                    ushort currentSeason = sqlStatPlayerToTeams.Data.Values.Max(stat => stat.Season);

                    // A group matched by no case appends no reason, name or team, though the three
                    // value fields are still added after the switch.
                    switch (sqlPlayer.TypePlayerGroup)
                    {
                        case TypePlayerGroup.QB:
                        case TypePlayerGroup.HB:
                        case TypePlayerGroup.WR:
                        case TypePlayerGroup.TE:
                            sqlNews.Data += "/OFFENSE";
                            sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                            sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                            // The offense value is the summed Value of the two yardage stat types
                            // in the world's current season.
                            currentValue = sqlStatPlayerToTeams.Data.Values.Where(stat => stat.Season == sqlInfoCurrent.Season
                                && (stat.StatType == TypeStat.RECEPT_YDS_RUN
                                || stat.StatType == TypeStat.RECEPT_YDS_TOT)
                            ).Sum(stat => stat.Value);
                            break;
                        case TypePlayerGroup.OL:
                            {
                                sqlNews.Data += "/OL";
                                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                                sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                                // Keeps only current-season rows of the four blocking and sack
                                // types.
                                IEnumerable<SqlStatPlayerToTeamAndMatch> stats = sqlStatPlayerToTeams.Data.Values.Where(stat => stat.Season == sqlInfoCurrent.Season
                                    && (stat.StatType == TypeStat.SACK_ALLOWED
                                    || stat.StatType == TypeStat.BLOCK_P_MISS
                                    || stat.StatType == TypeStat.SACK
                                    || stat.StatType == TypeStat.BLOCK_P_OK)
                                );
                                // The percentage is good outcomes (BLOCK_P_OK plus SACK rows) over
                                // all kept rows, times 100, so 8 of 10 rows gives 80. With no kept
                                // rows, the float division 0/0 yields NaN, and that is what gets
                                // written.
                                float numerator = stats.Count(stat => stat.StatType == TypeStat.BLOCK_P_OK || stat.StatType == TypeStat.SACK);
                                currentValue = numerator / stats.Count() * 100;
                            }
                            break;
                        case TypePlayerGroup.P:
                            {
                                sqlNews.Data += "/P";
                                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                                sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                                // Punts from every season are kept, unlike the other groups,
                                // because this case ranks seasons.
                                IEnumerable<SqlStatPlayerToTeamAndMatch> stats = sqlStatPlayerToTeams.Data.Values.Where(stat => stat.StatType == TypeStat.PUNT);
                                for (ushort season = firstSeason; season <= currentSeason; season++)
                                {
                                    // Average punt value for one season: punts of 40 and 45
                                    // average 42.5. A season with no punts divides 0 by 0 and
                                    // gives NaN, which fails the >= test below and is never chosen
                                    // as best.
                                    float preValue = stats.Where(stat => stat.Season == season).Sum(stat => stat.Value);
                                    float average = preValue / stats.Count(stat => stat.Season == season);
                                    // currentValue takes the average of the last season that has
                                    // any stat row, which need not be the world's current season
                                    // used by the other groups.
                                    if (currentSeason == season)
                                    {
                                        currentValue = average;
                                    }
                                    // The >= lets the later of two equal seasons win.
                                    if (average >= bestValue)
                                    {
                                        bestValue = average;
                                        bestSeason = season;
                                    }

                                }
                            }
                            break;
                        case TypePlayerGroup.K:
                            {
                                sqlNews.Data += "/K";
                                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                                sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                                // The kicker value counts SCORE_FG rows in the current season
                                // rather than summing their Value.
                                currentValue = sqlStatPlayerToTeams.Data.Values.Count(stat => stat.StatType == TypeStat.SCORE_FG && stat.Season == sqlInfoCurrent.Season);
                            }
                            break;
                        case TypePlayerGroup.DL:
                        case TypePlayerGroup.LB:
                        case TypePlayerGroup.DB:
                            sqlNews.Data += "/DEFENSE";
                            sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                            sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                            // The defense value counts INTERCEPTION rows in the current season.
                            currentValue = sqlStatPlayerToTeams.Data.Values.Count(stat => stat.StatType == TypeStat.INTERCEPTION && stat.Season == sqlInfoCurrent.Season);
                            break;
                    }

                    // Floats are turned into text with the current culture's number format when
                    // concatenated, so the decimal separator can differ between machines.
                    sqlNews.Data += "/" + currentValue;
                    sqlNews.Data += "/" + bestValue;
                    sqlNews.Data += "/" + bestSeason;
                }
            }


            // The row is written even when some fields are empty; the insert status is returned.
            result = SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);

            return result;
        }


        /// <summary>
        /// Writes a TRANSFER row: a variant number from 1 to 5, then the reason segment from
        /// InitStatResignAndTransfert, so Data reads "v/REASON/Surname, Name/TeamCity
        /// TeamName/x/y". The insert result is not returned.
        /// </summary>
        public static void InsertNewsTransfer(SqlTransfert sqlTransfer,
                                              SqlHandler sqlHandler)
        {
            SqlFilterPlayerJoin sqlFilterPlayerJoin = new SqlFilterPlayerJoin() { Id = sqlTransfer.IdPlayer };
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerGroup());
            // The group join is needed because InitStatResignAndTransfert switches on
            // TypePlayerGroup.
            SqlPlayerJoin sqlPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlHandler).DataList[0];
            SqlPlayerMore sqlPlayerMore = sqlPlayer.GetJoin<SqlPlayerMore>();
            SqlFilterInfoCurrent sqlFilterInfoCurrent = new SqlFilterInfoCurrent() { IdWorld = sqlPlayer.IdWorld };
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterInfoCurrent, sqlHandler);

            SqlNews sqlNews = new SqlNews()
            {
                IdWorld = (uint)sqlPlayer.IdWorld.Value,
                TypeLeague = sqlPlayer.TypeLeague,
                IdPlayer = sqlTransfer.IdPlayer,
                IdTeam = sqlPlayer.IdTeam == null ? (ulong?)null : (ulong)sqlPlayer.IdTeam,
                TypeNews = TypeNews.TRANSFER,
                Week = sqlInfoCurrent.Day
            };

            DateTime time = DateTime.Now;
            Random random = new Random(time.Millisecond);

            // Data is not set in the initializer; in C#, concatenating a null string acts like
            // concatenating an empty one.
            sqlNews.Data += random.Next(1, 6).ToString();

            // Passes the news object so the helper appends to its Data directly; the helper reads
            // the player's team id for its stat query unless the injury or veteran branch is
            // taken.
            InitStatResignAndTransfert(sqlPlayer, sqlPlayerMore, sqlNews, sqlHandler);

            SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);
        }

        /// <summary>
        /// Writes a TRANSFER_REFUSED row through SqlConnectionParameters instead of an SqlHandler;
        /// the SqlHandler overload below does the same. The team comes from the transfer, not the
        /// player, and the player is loaded without joins because only world and league are read.
        /// </summary>
        public static void InsertNewsTransferDeclined(SqlTransfert sqlTransfer,
                                                      SqlConnectionParameters sqlConnectionParameters)
        {
            SqlFilterPlayerJoin sqlFilterPlayerJoin = new SqlFilterPlayerJoin() { Id = sqlTransfer.IdPlayer };
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            // DataList[0] throws when no player matches the transfer's player id.
            SqlPlayerJoin sqlPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlConnectionParameters).DataList[0];
            SqlFilterInfoCurrent sqlFilterInfoCurrent = new SqlFilterInfoCurrent() { IdWorld = sqlPlayer.IdWorld };
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterInfoCurrent, sqlConnectionParameters);

            SqlNews sqlNews = new SqlNews()
            {
                IdWorld = (uint)sqlPlayer.IdWorld.Value,
                TypeLeague = sqlPlayer.TypeLeague,
                IdPlayer = sqlTransfer.IdPlayer,
                IdTeam = sqlTransfer.IdTeam == null ? (ulong?)null : (ulong)sqlTransfer.IdTeam,
                TypeNews = TypeNews.TRANSFER_REFUSED,
                Week = sqlInfoCurrent.Day
            };

            // Data is never filled here, so a null becomes an empty string and the row is stored
            // with empty text.
            sqlNews.Data = sqlNews.Data ?? "";


            SqlQuery.Insert<SqlTableNews>(sqlNews, sqlConnectionParameters);
        }

        /// <summary>
        /// Builds the same TRANSFER_REFUSED row as the overload above, using an SqlHandler.
        /// </summary>
        public static void InsertNewsTransferDeclined(SqlTransfert sqlTransfer,
                                              SqlHandler sqlHandler)
        {

            SqlFilterPlayerJoin sqlFilterPlayerJoin = new SqlFilterPlayerJoin() { Id = sqlTransfer.IdPlayer };
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            SqlPlayerJoin sqlPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlHandler).DataList[0];
            SqlFilterInfoCurrent sqlFilterInfoCurrent = new SqlFilterInfoCurrent() { IdWorld = sqlPlayer.IdWorld };
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterInfoCurrent, sqlHandler);

            SqlNews sqlNews = new SqlNews()
            {
                IdWorld = (uint)sqlPlayer.IdWorld.Value,
                TypeLeague = sqlPlayer.TypeLeague,
                IdPlayer = sqlTransfer.IdPlayer,
                IdTeam = sqlTransfer.IdTeam == null ? (ulong?)null : (ulong)sqlTransfer.IdTeam,
                TypeNews = TypeNews.TRANSFER_REFUSED,
                Week = sqlInfoCurrent.Day
            };

            sqlNews.Data = sqlNews.Data ?? "";


            SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);
        }

        /// <summary>
        /// Turns every pending TRANSFER_OFFER row of the player into a TRANSFER_CANCELLED row
        /// addressed to the team on that offer row, then deletes the offers. Data is "/Surname,
        /// Name/TeamCity TeamName", and its leading slash leaves the first field empty. If the
        /// player has no offer rows, the batch has no rows.
        /// </summary>
        public static void InsertNewsTransferCancelled(SqlTransfert sqlTransfer,
                                              SqlConnectionParameters sqlConnectionParameters)
        {
            SqlFilterPlayerJoin sqlFilterPlayerJoin = new SqlFilterPlayerJoin() { Id = sqlTransfer.IdPlayer };
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            SqlPlayerJoin sqlPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlConnectionParameters).DataList[0];
            SqlPlayerMore sqlPlayerMore = sqlPlayer.GetJoin<SqlPlayerMore>();
            SqlFilterInfoCurrent sqlFilterInfoCurrent = new SqlFilterInfoCurrent() { IdWorld = sqlPlayer.IdWorld };
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterInfoCurrent, sqlConnectionParameters);

            SqlFilterNews sqlFilterNews = new SqlFilterNews() { IdPlayer = sqlTransfer.IdPlayer, TypeNews = TypeNews.TRANSFER_OFFER };
            // Reads the offers with the same filter the delete below uses.
            SqlDictionaryNews sqlDictionaryNews = SqlQuery.Select<SqlTableNews, SqlDictionaryNews>(sqlFilterNews, sqlConnectionParameters);
            SqlDictionaryNews sqlDictionaryNewsInsert = new SqlDictionaryNews();

            foreach (SqlNews news in sqlDictionaryNews.DataList)
            {
                // IdTeam comes from each offer row, so each team on an offer row gets its own
                // cancellation. This includes the "_RECEIVED" row InsertNewsTransferOffer writes
                // for the player's own team.
                SqlNews sqlNews = new SqlNews()
                {
                    IdWorld = (uint)sqlPlayer.IdWorld.Value,
                    TypeLeague = sqlPlayer.TypeLeague,
                    IdTeam = news.IdTeam == null ? (ulong?)null : (ulong)news.IdTeam,
                    IdPlayer = sqlTransfer.IdPlayer,
                    TypeNews = TypeNews.TRANSFER_CANCELLED,
                    Week = sqlInfoCurrent.Day,
                    Data = "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name
                };

                sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                // Ids run 0, 1, 2 by the number of rows already added, so each row in the batch
                // has a distinct Id.
                sqlNews.Id = (ulong)sqlDictionaryNewsInsert.Data.Count;
                sqlDictionaryNewsInsert.Add(sqlNews);
            }

            // The new rows are typed TRANSFER_CANCELLED, so the delete that follows, filtered on
            // TRANSFER_OFFER, leaves them in place.
            SqlQuery.Insert<SqlTableNews, SqlNews>(sqlDictionaryNewsInsert, sqlConnectionParameters);
            SqlQuery.Delete<SqlTableNews>(sqlFilterNews, sqlConnectionParameters);
        }

        /// <summary>
        /// Writes a RESIGNATURE row: "v/w/REASON/Surname, Name/TeamCity
        /// TeamName/x/y/length/salary/guarantee/draftSeason/draftLap". v runs from 1 to 7, and w
        /// from 1 to 4 for a drafted player or 2 to 4 otherwise. The reason and its two value
        /// fields come from InitStatResignAndTransfert.
        /// </summary>
        public static void InsertNewsResignature(SqlContract sqlContract,
                                                 SqlHandler sqlHandler)
        {
            SqlFilterPlayerJoin sqlFilterPlayerJoin = new SqlFilterPlayerJoin() { Id = sqlContract.IdPlayer };
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerGroup());
            SqlPlayerJoin sqlPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlHandler).DataList[0];
            SqlPlayerMore sqlPlayerMore = sqlPlayer.GetJoin<SqlPlayerMore>();
            SqlFilterInfoCurrent sqlFilterInfoCurrent = new SqlFilterInfoCurrent() { IdWorld = sqlPlayer.IdWorld };
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterInfoCurrent, sqlHandler);
            // FirstOrDefault gives null when the player has no draft round row, and the draft
            // fields are then left empty.
            SqlDraftRound sqlDraftRound = SqlQuery.Select<SqlTableDraftRound, SqlDictionaryDraftRound>(new SqlFilterDraftRound() { IdPlayer = sqlPlayer.Id }, sqlHandler).DataList.FirstOrDefault();

            SqlNews sqlNews = new SqlNews()
            {
                IdWorld = (uint)sqlPlayer.IdWorld.Value,
                TypeLeague = sqlPlayer.TypeLeague,
                IdPlayer = sqlContract.IdPlayer,
                IdTeam = sqlPlayer.IdTeam == null ? (ulong?)null : (ulong)sqlPlayer.IdTeam,
                TypeNews = TypeNews.RESIGNATURE,
                Week = sqlInfoCurrent.Day
            };

            DateTime time = DateTime.Now;
            Random random = new Random(time.Millisecond);

            sqlNews.Data += random.Next(1, 8).ToString();
            // For a player with no draft round row, Next(2, 5) keeps the variant off 1.
            sqlNews.Data = sqlNews.Data + "/" + random.Next(sqlDraftRound == null ? 2 : 1, 5).ToString();
            InitStatResignAndTransfert(sqlPlayer, sqlPlayerMore, sqlNews, sqlHandler);
            // Length counts both end seasons: start 3 and end 5 gives 3. Both seasons need values
            // or .Value throws.
            sqlNews.Data += "/" + (sqlContract.EndSeason.Value - sqlContract.StartSeason.Value + 1);
            sqlNews.Data += "/" + sqlContract.AnnualSalary;
            sqlNews.Data += "/" + sqlContract.Guarantee;
            // An empty string for an undrafted player keeps the same field count.
            sqlNews.Data += "/" + (sqlDraftRound == null ? string.Empty : sqlDraftRound.Season.ToString());
            sqlNews.Data += "/" + (sqlDraftRound == null ? string.Empty : sqlDraftRound.Lap.ToString());

            SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);
        }



        /// <summary>
        /// Appends the shared reason segment "/REASON/Surname, Name/TeamCity TeamName/x/y" to a
        /// transfer or re-signature news. Injury history is tested first, then veteran status, then
        /// stats across all seasons with this team; each branch leaves exactly two value fields.
        /// Unlike the dismissal text, the stat branch writes the best season before the best value.
        /// </summary>
        private static void InitStatResignAndTransfert(SqlPlayerJoin sqlPlayer, SqlPlayerMore sqlPlayerMore, SqlNews sqlNews, SqlHandler sqlHandler)
        {
            // The divider is the player's years plus 8 in the UNIVERSITY league, plus 4 in PRO,
            // and plus nothing in other leagues. A PRO player in year 3 gets 7, so 28 injury weeks
            // give 4, above 2, and INJURY is chosen, while 14 weeks give 2 and do not.
            int divider = sqlPlayer.Year.Value + (sqlNews.TypeLeague == TypeLeague.UNIVERSITY
                                        ? 8
                                        : sqlNews.TypeLeague == TypeLeague.PRO ? 4 : 0);
            if ((sqlPlayer.WeekInjury / divider) > 2)
            {
                sqlNews.Data += "/INJURY";
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                // Year and WeekInjury are the two value fields for this reason.
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Year;
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.WeekInjury;
            }
            else if (sqlPlayer.Year >= 8)
            {
                sqlNews.Data += "/VETERAN";
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Year;
                sqlNews.Data = sqlNews.Data + "/";
            }
            else
            {
                // IdTeam.Value throws if the player has no team.
                SqlFilterStatPlayerToTeamAndMatch sqlFilterStatPlayerToTeamAndMatch = new SqlFilterStatPlayerToTeamAndMatch() { IdTeam = (ulong)sqlPlayer.IdTeam.Value, IdPlayer = sqlPlayer.Id };
                SqlDictionaryStatPlayerToTeamAndMatch sqlStatPlayerToTeams = SqlQuery.Select<SqlJoinStatPlayerToTeamAndMatch, SqlDictionaryStatPlayerToTeamAndMatch>(sqlFilterStatPlayerToTeamAndMatch, sqlHandler);
                if (sqlStatPlayerToTeams.Data.Values.Count == 0)
                {
                    sqlNews.Data += "/NOSTATS";
                    sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                    sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                    // NOSTATS gets two empty value fields.
                    sqlNews.Data += "/" + "/";
                }
                else
                {

                    // Every group here ranks seasons from the first to the last season with any
                    // stat row, keeping the best value and its season.
                    ushort bestSeason = 0;
                    float bestValue = 0;
                    float sum = 0;
                    ushort firstSeason = sqlStatPlayerToTeams.Data.Values.Min(stat => stat.Season);
                    ushort currentSeason = sqlStatPlayerToTeams.Data.Values.Max(stat => stat.Season);

                    switch (sqlPlayer.TypePlayerGroup)
                    {
                        case TypePlayerGroup.QB:
                        case TypePlayerGroup.HB:
                        case TypePlayerGroup.WR:
                        case TypePlayerGroup.TE:
                            sqlNews.Data += "/OFFENSE";
                            sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                            sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                            // Both yardage types are kept for all seasons and summed per season in
                            // the loop.
                            var stats1 = sqlStatPlayerToTeams.Data.Values.Where(stat => stat.StatType == TypeStat.RECEPT_YDS_RUN
                                || stat.StatType == TypeStat.RECEPT_YDS_TOT
                                );
                            for (ushort season = firstSeason; season <= currentSeason; season++)
                            {
                                float preValue = stats1.Where(stat => stat.Season == season).Sum(stat => stat.Value);
                                // Because bestValue starts at 0 and the test is >=, the later of
                                // equal seasons wins, and a season summing to 0 can still be
                                // chosen.
                                if (preValue >= bestValue)
                                {
                                    bestValue = preValue;
                                    bestSeason = season;
                                }

                            }
                            break;
                        case TypePlayerGroup.OL:
                            {
                                sqlNews.Data += "/OL";
                                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                                sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                                IEnumerable<SqlStatPlayerToTeamAndMatch> stats = sqlStatPlayerToTeams.Data.Values.Where(stat => stat.StatType == TypeStat.SACK_ALLOWED
                                    || stat.StatType == TypeStat.BLOCK_P_MISS
                                    || stat.StatType == TypeStat.SACK
                                    || stat.StatType == TypeStat.BLOCK_P_OK
                                );
                                for (ushort season = firstSeason; season <= currentSeason; season++)
                                {
                                    // Per-season block percentage is good outcomes over all four
                                    // kinds of rows, times 100. A season with none of these rows
                                    // gives 0/0, or NaN, which fails >= and is skipped.
                                    float numerator = stats.Where(stat => stat.Season == season && (stat.StatType == TypeStat.BLOCK_P_OK || stat.StatType == TypeStat.SACK)).Count();
                                    float numerator2 = stats.Where(stat => stat.Season == season).Count();
                                    sum = numerator / numerator2 * 100;
                                    if (sum >= bestValue)
                                    {
                                        bestValue = sum;
                                        bestSeason = season;
                                    }
                                }
                            }
                            break;
                        case TypePlayerGroup.P:
                            {
                                sqlNews.Data += "/P";
                                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                                sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                                IEnumerable<SqlStatPlayerToTeamAndMatch> stats = sqlStatPlayerToTeams.Data.Values.Where(stat => stat.StatType == TypeStat.PUNT);
                                for (ushort season = firstSeason; season <= currentSeason; season++)
                                {
                                    float preValue = stats.Where(stat => stat.Season == season).Sum(stat => stat.Value);
                                    // Average punt value for the season; seasons without punts
                                    // give NaN and are skipped by the test below.
                                    sum = preValue / stats.Where(stat => stat.Season == season).Count();
                                    if (sum >= bestValue)
                                    {
                                        bestValue = sum;
                                        bestSeason = season;
                                    }

                                }
                            }
                            break;
                        case TypePlayerGroup.K:
                            sqlNews.Data += "/K";
                            sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                            sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                            // The kicker value per season is the number of SCORE_FG rows.
                            var stats31 = sqlStatPlayerToTeams.Data.Values.Where(stat => stat.StatType == TypeStat.SCORE_FG);
                            for (ushort season = firstSeason; season <= currentSeason; season++)
                            {
                                sum = stats31.Where(stat => stat.Season == season).Count();
                                if (sum >= bestValue)
                                {
                                    bestValue = sum;
                                    bestSeason = season;
                                }

                            }
                            break;
                        case TypePlayerGroup.DL:
                        case TypePlayerGroup.LB:
                        case TypePlayerGroup.DB:
                            sqlNews.Data += "/DEFENSE";
                            sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                            sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                            // The defense value per season is the number of INTERCEPTION rows.
                            var stats321 = sqlStatPlayerToTeams.Data.Values.Where(stat => stat.StatType == TypeStat.INTERCEPTION);
                            for (ushort season = firstSeason; season <= currentSeason; season++)
                            {
                                sum = stats321.Where(stat => stat.Season == season).Count();
                                if (sum >= bestValue)
                                {
                                    bestValue = sum;
                                    bestSeason = season;
                                }

                            }
                            break;
                    }
                    // The season is written before the value; if every season gave NaN, both stay
                    // 0.
                    sqlNews.Data = sqlNews.Data + "/" + bestSeason;
                    sqlNews.Data = sqlNews.Data + "/" + bestValue;

                }
            }
        }

        /// <summary>
        /// Writes a TRANSFER_CONFIRMED row after deleting every TRANSFER_OFFER row of the player.
        /// Data is "v/w/Surname,
        /// Name/TransferTeam/PlayerTeam/pick/option/PICKTOKEN/player/player2/PLAYERTOKEN", where
        /// the transfer's team is read from the team table and the player's team from the joined
        /// player details. v runs from 1 to 7 and w from 1 to 5. The picks segment and the players
        /// segment each always have three fields, with an EMPTY token when nothing was included.
        /// </summary>
        public static void InsertNewsTransferConfirmed(SqlTransfert sqlTransfer, SqlHandler sqlHandler)
        {
            SqlFilterPlayerJoin sqlFilterPlayerJoin;
            SqlTablePlayerJoin sqlTablePlayerJoin;
            SqlPlayerJoin sqlPlayer;
            SqlPlayerMore sqlPlayerMore;
            SqlFilterInfoCurrent sqlFilterInfoCurrent;
            SqlInfoCurrent sqlInfoCurrent;
            SqlFilterNews sqlFilterNews;
            SqlFilterTeam sqlFilterTeam;
            SqlTeam sqlTeam;

            sqlFilterPlayerJoin = new SqlFilterPlayerJoin() { Id = sqlTransfer.IdPlayer };
            sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerGroup());
            sqlPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlHandler).DataList[0];
            sqlPlayerMore = sqlPlayer.GetJoin<SqlPlayerMore>();
            sqlFilterInfoCurrent = new SqlFilterInfoCurrent() { IdWorld = sqlPlayer.IdWorld };
            sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterInfoCurrent, sqlHandler);


            sqlFilterNews = new SqlFilterNews() { IdPlayer = sqlTransfer.IdPlayer, TypeNews = TypeNews.TRANSFER_OFFER };
            // All offer rows for the player are removed, not only the one from this transfer's
            // team.
            SqlQuery.Delete<SqlTableNews>(sqlFilterNews, sqlHandler);
            sqlFilterTeam = new SqlFilterTeam() { Id = sqlTransfer.IdTeam == null ? (ulong?)null : (ulong)sqlTransfer.IdTeam };
            // DataList[0] requires the transfer's team to exist.
            sqlTeam = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(sqlFilterTeam, sqlHandler).DataList[0];

            SqlNews sqlNews = new SqlNews()
            {
                IdWorld = (uint)sqlPlayer.IdWorld.Value,
                TypeLeague = sqlPlayer.TypeLeague,
                IdPlayer = sqlTransfer.IdPlayer,
                IdTeam = sqlPlayer.IdTeam == null ? (ulong?)null : (ulong)sqlPlayer.IdTeam,
                TypeNews = TypeNews.TRANSFER_CONFIRMED,
                Week = sqlInfoCurrent.Day
            };


            DateTime time = DateTime.Now;
            Random random = new Random(time.Millisecond);

            sqlNews.Data += random.Next(1, 8).ToString();
            sqlNews.Data = sqlNews.Data + "/" + random.Next(1, 6).ToString();

            sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
            sqlNews.Data = sqlNews.Data + "/" + sqlTeam.City + " " + sqlTeam.Name;
            sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
            // A zero DraftTurnMain means no pick. One pick gives
            // "/pick//NEWS_TRANSFER_CONFIRMED_TOUR" and two give
            // "/pick/option/NEWS_TRANSFER_CONFIRMED_TOURS"; the option is read only when a main
            // pick exists.
            if (sqlTransfer.DraftTurnMain != 0)
            {
                sqlNews.Data += "/" + sqlTransfer.DraftTurnMain;
                if (sqlTransfer.DraftTurnOptionValue != 0)
                {
                    sqlNews.Data += "/" + sqlTransfer.DraftTurnOptionValue;
                    sqlNews.Data += "/NEWS_TRANSFER_CONFIRMED_TOURS";
                }
                else
                {
                    sqlNews.Data += "//NEWS_TRANSFER_CONFIRMED_TOUR";
                }
            }
            else
            {
                sqlNews.Data += "///EMPTY";
            }

            // A player id of 0 means no player. The same joined table is reused to load each named
            // player, and the reassigned variables only supply names, because every other news
            // field is already set.
            if (sqlTransfer.DraftPlayerMainIdPlayer != 0)
            {
                SqlFilterPlayerJoin sqlFilterPlayerOptionsJoin = new SqlFilterPlayerJoin() { Id = sqlTransfer.DraftPlayerMainIdPlayer };

                // DataList[0] throws if the id matches no player.
                sqlPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerOptionsJoin, sqlHandler).DataList[0];
                sqlPlayerMore = sqlPlayer.GetJoin<SqlPlayerMore>();

                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;

                if (sqlTransfer.DraftPlayerOptionValueIdPlayer != 0)
                {
                    SqlFilterPlayerJoin sqlFilterPlayerValueJoin = new SqlFilterPlayerJoin() { Id = sqlTransfer.DraftPlayerOptionValueIdPlayer };
                    sqlPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerValueJoin, sqlHandler).DataList[0];
                    sqlPlayerMore = sqlPlayer.GetJoin<SqlPlayerMore>();
                    sqlNews.Data += "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                    sqlNews.Data += "/NEWS_TRANSFER_CONFIRMED_PLAYERS";
                }
                else
                {
                    sqlNews.Data += "//NEWS_TRANSFER_CONFIRMED_PLAYER";
                }

            }
            else
            {
                sqlNews.Data += "///EMPTY";
            }

            SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);
        }



        /// <summary>
        /// Create the news line.
        /// Extention that add a news when a contract is signed(the unique contract for a player on a team), also when someone signs a contract.
        /// Template :
        /// - TypeLeague : type of the league of the player,
        /// - idPlayer : player concerned by the news,
        /// - Week : week the news will be displayed,
        /// </summary>
        /// <param name="sqlContract"> contract that has been signed</param>
        public static bool InsertNewsSignature(SqlContract sqlContract, SqlHandler sqlHandler)
        {
            // Data is "v/ROOKIE_r or VETERAN/t/GROUP/Surname, Name/TeamCity
            // TeamName/yards/length/salary/guarantee", with v from 1 to 7, r 1 or 2 and t from 1
            // to 3. Only offense groups fill the yards field; the others leave it empty. Returns
            // the insert's Status after removing the player's CONTRACT_OFFER row.
            SqlFilterPlayerJoin sqlFilterPlayerJoin = new SqlFilterPlayerJoin() { Id = sqlContract.IdPlayer };
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerGroup());

            SqlPlayerJoin sqlPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlHandler).DataList[0];
            SqlPlayerMore sqlPlayerMore = sqlPlayer.GetJoin<SqlPlayerMore>();
            SqlFilterInfoCurrent sqlFilterInfoCurrent = new SqlFilterInfoCurrent() { IdWorld = sqlPlayer.IdWorld };
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterInfoCurrent, sqlHandler);

            SqlNews sqlNews = new SqlNews()
            {
                IdWorld = (uint)sqlPlayer.IdWorld.Value,
                TypeLeague = sqlPlayer.TypeLeague,
                IdPlayer = sqlContract.IdPlayer,
                IdTeam = sqlPlayer.IdTeam == null ? (ulong?)null : (ulong)sqlPlayer.IdTeam,
                TypeNews = TypeNews.SIGNATURE,
                Week = sqlInfoCurrent.Day
            };

            DateTime time = DateTime.Now;
            Random random = new Random(time.Millisecond);

            sqlNews.Data += random.Next(1, 8).ToString();
            // Year 1 gives ROOKIE_1 or ROOKIE_2; any other year, including an unset one, gives
            // VETERAN.
            sqlNews.Data = sqlNews.Data + "/" + (sqlPlayer.Year == 1 ? "ROOKIE_" + random.Next(1, 3) : "VETERAN");
            sqlNews.Data = sqlNews.Data + "/" + random.Next(1, 4);

            bool needStat = false;

            // P and K share SPECIAL_TEAM; a group matched by no case adds no group token.
            switch (sqlPlayer.TypePlayerGroup)
            {
                case TypePlayerGroup.QB:
                case TypePlayerGroup.HB:
                case TypePlayerGroup.WR:
                case TypePlayerGroup.TE:
                    sqlNews.Data += "/OFFENSE";
                    needStat = true;
                    break;
                case TypePlayerGroup.OL:
                    sqlNews.Data += "/OL";
                    break;
                case TypePlayerGroup.P:
                case TypePlayerGroup.K:
                    sqlNews.Data += "/SPECIAL_TEAM";
                    break;
                case TypePlayerGroup.LB:
                    sqlNews.Data += "/LB";
                    break;
                case TypePlayerGroup.DL:
                    sqlNews.Data += "/DL";
                    break;
                case TypePlayerGroup.DB:
                    sqlNews.Data += "/DB";
                    break;
            }

            if (needStat == true)
            {
                // Stats are read for the previous season (Season - 1) and filtered by the team id
                // and the player's own id. The team id is read with .Value.
                SqlFilterStatPlayerToTeamAndMatch sqlFilterStatPlayerToTeamAndMatch = new SqlFilterStatPlayerToTeamAndMatch() { IdTeam = (ulong)sqlPlayer.IdTeam.Value, IdPlayer = sqlPlayer.Id };
                SqlDictionaryStatPlayerToTeamAndMatch sqlStatPlayerToTeams = SqlQuery.Select<SqlJoinStatPlayerToTeamAndMatch, SqlDictionaryStatPlayerToTeamAndMatch>(sqlFilterStatPlayerToTeamAndMatch, sqlHandler);
                // An offense player with no stat rows for the team gets "_NOSTATS" attached to the
                // token, as "/OFFENSE_NOSTATS", and an empty yards field.
                if (sqlStatPlayerToTeams.Data.Values.Count != 0)
                {
                    // A sum over no rows is 0, so a player with stats but none last season shows 0
                    // yards.
                    var stats = sqlStatPlayerToTeams.Data.Values.Where(stat => stat.Season == (sqlInfoCurrent.Season - 1)
                                  && (stat.StatType == TypeStat.RECEPT_YDS_RUN
                                  || stat.StatType == TypeStat.RECEPT_YDS_TOT));
                    sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                    sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                    sqlNews.Data += "/" + stats.Sum(stat => stat.Value);

                }
                else
                {
                    sqlNews.Data += "_NOSTATS";
                    sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                    sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                    sqlNews.Data += "/";
                }
            }
            else
            {
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
                // The empty yards field keeps this layout the same as the offense branches.
                sqlNews.Data += "/";
            }

            // Length counts both end seasons, so start 2 and end 4 gives 3 seasons.
            sqlNews.Data = sqlNews.Data + "/" + (sqlContract.EndSeason.Value - sqlContract.StartSeason.Value + 1);
            sqlNews.Data = sqlNews.Data + "/" + sqlContract.AnnualSalary;
            sqlNews.Data = sqlNews.Data + "/" + sqlContract.Guarantee;

            SqlFilterNews sqlFilterNews = new SqlFilterNews(){IdPlayer = sqlContract.IdPlayer, TypeNews = TypeNews.CONTRACT_OFFER};
       
            // Looks up the player's pending contract offer row; if one exists, it is deleted
            // before the signature is stored.
            SqlNews sqlNewsOffer = SqlQuery.SelectUnique<SqlNews, SqlTableNews>(sqlFilterNews, sqlHandler);

            if (sqlNewsOffer != null)
            {
                SqlQuery.Delete<SqlTableNews>(sqlNewsOffer, sqlHandler);
            }

            // The insert's Status is the method's result; the outcome of the offer deletion is not
            // checked.
            return SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler).Status;

        }

        /// <summary>
        /// Create the news line.
        /// Extention that add a news when a player is injured.
        /// </summary>
        /// <param name="sqlPlayer">Player concerned by the injury</param>
        /// <param name="sqlPlayerMore">Team informations of the player</param>
        /// <param name="sqlPlayerInjury">Injury informations</param>
        public static void InsertNewsInjury(SqlPlayer sqlPlayer,
                                                   SqlPlayerMore sqlPlayerMore,
                                                   SqlPlayerInjury sqlPlayerInjury,
                                                   SqlHandler sqlHandler)
        {

            // Only the current info row is read here; player and team details come from the
            // caller.
            SqlFilterInfoCurrent sqlFilterInfoCurrent = new SqlFilterInfoCurrent() { IdWorld = sqlPlayer.IdWorld };
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterInfoCurrent, sqlHandler);

            DateTime time = DateTime.Now;
            Random random = new Random(time.Millisecond);

            SqlNews sqlNews = new SqlNews()
            {
                IdWorld = (uint)sqlPlayer.IdWorld.Value,
                TypeLeague = sqlPlayer.TypeLeague,
                IdPlayer = sqlPlayer.Id,
                IdTeam = sqlPlayer.IdTeam == null ? (ulong?)null : (ulong)sqlPlayer.IdTeam,
                TypeNews = TypeNews.INJURY,
                Week = sqlInfoCurrent.Day
            };

            // Data is "v/SERIOUS/r/Surname, Name/TeamCity TeamName/TypeInjury/Duration", with v
            // from 1 to 5 and r 1 or 2.
            sqlNews.Data = random.Next(1, 6).ToString();
            // IsSerious.Value throws when unset. A non-serious injury writes "NOT_" and a serious
            // one leaves the field empty, as in "3/NOT_/2/...".
            sqlNews.Data += "/" + (sqlPlayerInjury.IsSerious.Value == false ? "NOT_" : "");
            sqlNews.Data = sqlNews.Data + "/" + random.Next(1, 3);
            sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
            sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;
            sqlNews.Data = sqlNews.Data + "/" + sqlPlayerInjury.TypeInjury;
            sqlNews.Data = sqlNews.Data + "/" + sqlPlayerInjury.Duration;

            SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);
        }

        /// <summary>
        /// Create the news line.
        /// Extention that add a news when a contract is offered to a player.
        /// </summary>
        /// <param name="sqlContract">Contract that has been offered</param>
        public static void InsertNewsContractOffer(SqlContract sqlContract,
                                                          SqlHandler sqlHandler)
        {

            // The player is read without joins, since only name, world and league are used.
            SqlFilterPlayerJoin sqlFilterPlayerJoin = new SqlFilterPlayerJoin() { Id = sqlContract.IdPlayer };
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();

            SqlPlayerJoin sqlPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlHandler).DataList[0];
            SqlFilterInfoCurrent sqlFilterInfoCurrent = new SqlFilterInfoCurrent() { IdWorld = sqlPlayer.IdWorld };
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterInfoCurrent, sqlHandler);

            SqlFilterNews sqlFilterNews = new SqlFilterNews() { IdPlayer = sqlContract.IdPlayer, TypeNews = TypeNews.CONTRACT_OFFER };
            // Any earlier CONTRACT_OFFER row for the player is read before the new offer is
            // inserted, so the new row is not found here.
            SqlNews sqlNewsDismissall = SqlQuery.SelectUnique<SqlNews, SqlTableNews>(sqlFilterNews, sqlHandler);

            SqlNews sqlNews = new SqlNews()
            {
                IdWorld = (uint)sqlPlayer.IdWorld.Value,
                TypeLeague = sqlPlayer.TypeLeague,
                IdPlayer = sqlContract.IdPlayer,
                IdTeam = sqlContract.IdTeam == null ? (ulong?)null : (ulong)sqlContract.IdTeam,
                TypeNews = TypeNews.CONTRACT_OFFER,
                Week = sqlInfoCurrent.Day
            };

            // The leading slash leaves the first field empty; the offering team comes from the
            // contract.
            sqlNews.Data = "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;

            SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);

            // When an earlier offer existed, it is deleted and a second row goes to the team on
            // that earlier row, reusing this object with the "_CONTRE" token, while the new offer
            // row stays.
            if (sqlNewsDismissall != null)
            {
                SqlQuery.Delete<SqlTableNews>(sqlNewsDismissall, sqlHandler);
                // The object was already inserted, so changing it now affects only the second
                // insert.
                sqlNews.IdTeam = sqlNewsDismissall.IdTeam;
                sqlNews.Data = "_CONTRE";
                sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
                SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);
            }

        }

        /// <summary>
        /// Create the news line.
        /// Extention that add a news when a team ask a player to join it.
        /// </summary>
        /// <param name="sqlTransfer">Transfer that has been offered to a player</param>
        public static void InsertNewsTransferOffer(SqlTransfert sqlTransfer,
                                                          SqlHandler sqlHandler)
        {

            // Writes two TRANSFER_OFFER rows. One goes to the offering team, "/Surname,
            // Name/PlayerTeamCity PlayerTeamName", and one to the player's current team,
            // "_RECEIVED/Surname, Name/OfferingCity OfferingName". The same object is inserted
            // twice, with its team and Data changed in between.
            SqlFilterPlayerJoin sqlFilterPlayerJoin = new SqlFilterPlayerJoin() { Id = sqlTransfer.IdPlayer };
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            SqlPlayerJoin sqlPlayer = SqlQuery.Select<SqlDictionaryPlayerJoin>(sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlHandler).DataList[0];
            SqlPlayerMore sqlPlayerMore = sqlPlayer.GetJoin<SqlPlayerMore>();
            SqlFilterTeam sqlFilterTeam = new SqlFilterTeam() { Id = sqlTransfer.IdTeam == null ? (ulong?)null : (ulong)sqlTransfer.IdTeam };
            // The offering team is read by the transfer's team id, for the text of the second row.
            SqlTeam sqlTeam = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(sqlFilterTeam, sqlHandler);
            SqlFilterInfoCurrent sqlFilterInfoCurrent = new SqlFilterInfoCurrent() { IdWorld = sqlPlayer.IdWorld };
            SqlInfoCurrent sqlInfoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(sqlFilterInfoCurrent, sqlHandler);

            SqlNews sqlNews = new SqlNews()
            {
                IdWorld = (uint)sqlPlayer.IdWorld.Value,
                TypeLeague = sqlPlayer.TypeLeague,
                IdPlayer = sqlTransfer.IdPlayer,
                IdTeam = sqlTransfer.IdTeam == null ? (ulong?)null : (ulong)sqlTransfer.IdTeam,
                TypeNews = TypeNews.TRANSFER_OFFER,
                Week = sqlInfoCurrent.Day
            };

            sqlNews.Data = "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
            sqlNews.Data = sqlNews.Data + "/" + sqlPlayerMore.TeamCity + " " + sqlPlayerMore.TeamName;

            SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);

            // The second row goes to the player's own team and keeps the TRANSFER_OFFER type, so
            // the cancellation and confirmation methods, which delete by player and that type,
            // remove it as well.
            sqlNews.IdTeam = (ulong?)sqlPlayer.IdTeam;
            sqlNews.Data = "_RECEIVED";
            sqlNews.Data = sqlNews.Data + "/" + sqlPlayer.Surname + ", " + sqlPlayer.Name;
            sqlNews.Data = sqlNews.Data + "/" + sqlTeam.City + " " + sqlTeam.Name;

            SqlQuery.Insert<SqlTableNews>(sqlNews, sqlHandler);
        }

    }
}
