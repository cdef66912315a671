/*
 * Runs the end-of-day upkeep for one world and league. It deletes news outside a window around the
 * day, ages injuries and suspensions and may hand out new suspensions, and raises manager
 * affinity. It also finishes pending scouting, expires purchases and releases teams, pays the
 * league budget and deletes old replays. EndDay calls the private steps in a fixed order through
 * the caller's SqlHandler, and each step returns false on its first failed query, after which
 * every later step is skipped. No method here calls commit or rollback, so undoing partial work is
 * left to whoever owns the handler's transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Server.Sql;
using Server.Sql.Join;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

using Tool.Purchase;

namespace ToolDB.Tools
{
    public class ToolDay
    {
        /// <summary>
        /// Returns true only when every step succeeded. When one step fails the result is false,
        /// and the steps before it have already written their changes through the handler.
        /// </summary>
        public static bool EndDay(ulong idWorld, TypeLeague typeLeague, TypeDay typeDay, ushort season, SqlHandler sqlHandler)
        {
            bool status = true;

            ///
            /// Delete Expired News
            ///
            if (status)
            {
                SqlLogger.Logger.LogInfo("   EndDayNews");
                status = EndDayNews(idWorld, typeLeague, typeDay, sqlHandler);
            }

            ///
            /// Recovery Injuried Players and erase ban games players
            ///
            if (status)
            {
                SqlLogger.Logger.LogInfo("   EndDayPlayer");
                status = EndDayPlayer(idWorld, typeLeague, typeDay, sqlHandler);
            }

            ///
            /// Recovery wound to managers
            ///
            if (status)
            {
                SqlLogger.Logger.LogInfo("   EndDayManager");
                status = EndDayManager(idWorld, typeLeague, sqlHandler);
            }

            ///
            /// Remove exploration status
            ///
            if (status)
            {
                SqlLogger.Logger.LogInfo("   EndDayScouts");
                status = EndDayScouts(idWorld, sqlHandler);
            }

            ///
            /// Renew Pay
            ///
            if (status)
            {
                SqlLogger.Logger.LogInfo("   EndDayPurchases");
                status = EndDayPurchases(idWorld, typeLeague, typeDay, season, sqlHandler);
            }

            ///
            /// Pay Budget
            ///
            if (status)
            {
                SqlLogger.Logger.LogInfo("   EndDayBudget");
                status = EndDayBudget(idWorld, typeLeague, sqlHandler);
            }

            ///
            /// Clean replays
            ///
            if (status)
            {
                SqlLogger.Logger.LogInfo("   EndDayReplay");
                status = EndDayReplay(idWorld, typeLeague, typeDay, season, sqlHandler);
            }

            return status;   
        }

        /// <summary>
        /// Deletes the news whose day lies outside a window around the given day: the two days
        /// before it and the next one, counted round the season (D27 is before Monday). Most days
        /// need two ranges, one before it and one after it.
        /// </summary>
        private static bool EndDayNews(ulong idWorld, TypeLeague typeLeague, TypeDay typeDay, SqlHandler sqlHandler)
        {
            // Only the day range is set on this filter, and each case below fills it in.
            SqlFilterNews sqlFilterNews = new SqlFilterNews();

            switch (typeDay)
            {
                // Deletes from two days ahead through EndOfSeason3 (day 25), so the given day, the
                // next one and the last two days of the season before it are kept.
                case TypeDay.Monday:
                    {
                        sqlFilterNews.FromDay = typeDay + 2;
                        sqlFilterNews.ToDay = TypeDay.EndOfSeason3;

                        break;
                    }

                // Deletes from two days ahead through EndOfSeason4 and stops there, so D27 and
                // Monday, the two days before Tuesday, are kept along with Tuesday and the next
                // day.
                case TypeDay.Tuesday:
                    {
                        sqlFilterNews.FromDay = typeDay + 2;
                        sqlFilterNews.ToDay = TypeDay.EndOfSeason4;

                        break;
                    }

                // Deletes from Monday through three days back, keeping the last two days
                // before the given day.
                case TypeDay.EndOfSeason4:
                    {
                        sqlFilterNews.FromDay = TypeDay.Monday;
                        sqlFilterNews.ToDay = typeDay - 3;

                        break;
                    }

                // Deletes Tuesday through three days back. Monday, the next day round the season,
                // lies before that range and is kept, along with the two days before D27.
                case TypeDay.D27:
                    {
                        sqlFilterNews.FromDay = TypeDay.Tuesday;
                        sqlFilterNews.ToDay = typeDay - 3;

                        break;
                    }

                // Deletes two ranges: first from Monday through three days back, then from
                // two days ahead through D27. If the first delete fails, the second never
                // runs.
                default:
                    {
                        // For a day d, this deletes Monday through d−3 and then d+2 through D27,
                        // so d−2, d−1, d and d+1 survive. The same filter object is reused, and
                        // the second range overwrites the first.
                        sqlFilterNews.FromDay = TypeDay.Monday;
                        sqlFilterNews.ToDay = typeDay - 3;

                        Server.Tool.StatusInfo result = Server.Sql.SqlQuery.Delete<SqlTableNews>(sqlFilterNews, sqlHandler);
                        if (!result.Status)
                        {
                            return false;
                        }

                        sqlFilterNews.FromDay = typeDay + 2;
                        sqlFilterNews.ToDay = TypeDay.D27;

                        break;
                    }
            }

            // Deletes the single range set by a named case, or the second range of the default
            // case.
            return Server.Sql.SqlQuery.Delete<SqlTableNews>(sqlFilterNews, sqlHandler).Status;
        }

        /// <summary>
        /// Walks every player of every team in the world and league, plus the players of team id 0.
        /// For each player it ages an existing injury, then either ages an existing suspension or
        /// rolls for a new one. Each change is written straight away, and the first failed query
        /// ends the method with false while the earlier writes stay in place.
        /// </summary>
        private static bool EndDayPlayer(ulong idWorld, TypeLeague typeLeague, TypeDay typeDay, SqlHandler sqlHandler)
        {
            SqlFilterTeam sqlFilterTeam = new SqlFilterTeam() 
            { 
                IdWorld = idWorld, 
                League = typeLeague 
            };

            SqlDictionaryTeam sqlDictionaryTeam = Server.Sql.SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(sqlFilterTeam, sqlHandler);
            if (!sqlDictionaryTeam.StatusInfoValue.Status)
            {
                return false;
            }
            // Adds a team built from 0 so the loop below also queries players whose team id is 0.
            // The new-suspension roll further down skips that key.
            sqlDictionaryTeam.Add(new SqlTeam(0));

            // One join query returns each player with its extra data, group, injury and suspension
            // rows. The null checks below treat a missing injury or suspension join as none.
            SqlTablePlayerJoin sqlTablePlayerJoin = new SqlTablePlayerJoin();
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerMore());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerGroup());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerInjury());
            sqlTablePlayerJoin.AddJoin(new SqlJoinPlayerSuspension());

            // One generator serves every roll made in this method.
            Random random = Tool.Rand.GetNewRandom();

            foreach (KeyValuePair<ulong, SqlTeam> teamIndex in sqlDictionaryTeam.Data)
            {
                SqlFilterPlayerJoin sqlFilterPlayerJoin = new SqlFilterPlayerJoin() 
                { 
                    IdTeam = (uint)teamIndex.Key 
                };

                // Players are fetched one team at a time, using the same join table and a new
                // filter per team.
                SqlDictionaryPlayerJoin sqlPlayerLoginDictionary = Server.Sql.SqlQuery.Select<SqlDictionaryPlayerJoin>((SqlTable)sqlTablePlayerJoin, sqlFilterPlayerJoin, sqlHandler);
                if (!sqlPlayerLoginDictionary.StatusInfoValue.Status)
                {
                    return false;
                }

                foreach (SqlPlayerJoin sqlPlayerLogin in sqlPlayerLoginDictionary.DataList)
                {
                    ///
                    /// Injuried player
                    ///
                    SqlPlayerInjury sqlPlayerInjury = sqlPlayerLogin.GetJoin<SqlPlayerInjury>();
                    if (sqlPlayerInjury != null)
                    {
                        ///
                        /// Plus Day Injury
                        ///
                        if (sqlPlayerInjury.IsSerious.Value && sqlPlayerInjury.TimeOff.Value)
                        {
                            // Only a serious injury with time off adds one to the player's
                            // WeekInjury, and the player row is written at once.
                            sqlPlayerLogin.WeekInjury = (byte?)(sqlPlayerLogin.WeekInjury + 1);
                            if (!Server.Sql.SqlQuery.Update<SqlTablePlayer>(sqlPlayerLogin, sqlHandler).Status)
	                        {
                                return false;
	                        }
                        }

                        ///
                        /// Recovery fitness
                        ///
                        float recoveryValue = sqlPlayerInjury.TimeOff.Value ? 1.0f : 0.5f;

                        // Recovery is 1.0 a day with time off and 0.5 without. It doubles when the
                        // owner of the player's team holds any injuries purchase, so time off plus
                        // a purchase gives 2.0, and no time off plus a purchase gives 1.0.
                        SqlFilterTeam sqlFilterTeamJoin = new SqlFilterTeam()
                        {
                            Id = sqlPlayerLogin.IdTeam
                        };

                        SqlDictionaryTeam sqlDictionaryTeamJoin = Server.Sql.SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(sqlFilterTeamJoin, sqlHandler);
                        if (!sqlDictionaryTeamJoin.StatusInfoValue.Status)
                        {
                            return false;
                        }

                        // A team id with no matching row leaves the recovery value undoubled.
                        if (sqlDictionaryTeamJoin.Data.Count > 0)
                        {
                            SqlFilterPurchase sqlFilterPurchase = new SqlFilterPurchase()
                            {
                                TypePurchase = TypePurchase.eInjuries,
                                IdCharacter = sqlDictionaryTeamJoin.Data.First().Value.IdOwner
                            };

                            SqlDictionaryPurchase sqlDictionaryPurchase = Server.Sql.SqlQuery.Select<SqlTablePurchase, SqlDictionaryPurchase>(sqlFilterPurchase, sqlHandler);
                            if (!sqlDictionaryPurchase.StatusInfoValue.Status)
                            {
                                return false;
                            }

                            if (sqlDictionaryPurchase.Data.Count > 0)
                            {
                                recoveryValue = recoveryValue * 2;
                            }
                        }

                        // Example: Duration 1.5 with recovery 0.5 becomes 1.0 and is updated,
                        // while with recovery 2.0 it becomes −0.5 and the injury row is deleted. A
                        // null Duration stays null, fails the test and takes the update branch.
                        sqlPlayerInjury.Duration -= recoveryValue;
                        if (sqlPlayerInjury.Duration <= 0 && sqlPlayerInjury.Duration != null)
                        {
                            if (!Server.Sql.SqlQuery.Delete<SqlTablePlayerInjury>(sqlPlayerInjury, sqlHandler).Status)
                            {
                                return false;
                            }
                        } 
                        else
                        {
                            ///
                            /// If no manager, player go to LifeList
                            ///
                            if (!sqlPlayerInjury.TimeOff.Value && 
                                sqlDictionaryTeam.Data[sqlPlayerLogin.IdTeam.Value].IdOwner == 0)
                            {
                                // An injured player without time off whose team has owner 0 is
                                // switched to time off and leaves the starters. The player row is
                                // then saved before the injury row.
                                sqlPlayerInjury.TimeOff = true;

                                Tool.Player.PlayerOp.LeaveTitular(sqlPlayerLogin, sqlHandler);

                                if (!Server.Sql.SqlQuery.Update<SqlTablePlayer>(sqlPlayerLogin, sqlHandler).Status)
                                {
                                    return false;
                                }
                            }

                            // A surviving injury is rewritten each day, carrying the reduced
                            // Duration and any new TimeOff value.
                            if (!Server.Sql.SqlQuery.Update<SqlTablePlayerInjury>(sqlPlayerInjury, sqlHandler).Status)
                            {
                                return false;
	                        }
                        }
                    }

                    ///
                    /// Suspended player
                    ///
                    SqlPlayerSuspension sqlPlayerSuspension = sqlPlayerLogin.GetJoin<SqlPlayerSuspension>();
                    if (sqlPlayerSuspension != null)
                    {
                        // A suspended player has WeekSuspension raised by one and Duration lowered
                        // by one. Once Duration reaches zero the suspension row is deleted;
                        // otherwise it is updated.
                        sqlPlayerLogin.WeekSuspension = (byte?)(sqlPlayerLogin.WeekSuspension + 1);
                        if (!Server.Sql.SqlQuery.Update<SqlTablePlayer>(sqlPlayerLogin, sqlHandler).Status)
                        {
                            return false;
                        }

                        sqlPlayerSuspension.Duration = (byte?)(sqlPlayerSuspension.Duration - 1);
                        if (sqlPlayerSuspension.Duration <= 0 && sqlPlayerSuspension.Duration != null)
                        {
                            if (!Server.Sql.SqlQuery.Delete<SqlTablePlayerSuspension>(sqlPlayerSuspension, sqlHandler).Status)
                            {
                                return false;
                            }
                        }
                        else if (!Server.Sql.SqlQuery.Update<SqlTablePlayerSuspension>(sqlPlayerSuspension, sqlHandler).Status)
	                    {
                            return false;
	                    }

                        // Skips the roll below, so a player suspended at the start of the day gets
                        // no new suspension, including one whose suspension ended just now. The
                        // injury block above still runs first for such a player.
                        continue;
                    }

                    ///
                    /// Theoric probability to get new suspension
                    ///
                    if (typeDay < TypeDay.D27 && 
                        teamIndex.Key != 0)
                    {
                        // Rolls happen only before D27 and for any team key but 0. Example:
                        // Life_Style 50 gives ((100−50)/100)² × 100000 = 25000, and a draw from 0
                        // to 9,999,999 at or below that hits about 0.25% of the time. Life_Style 0
                        // gives about 1%, and Life_Style 100 gives 0, which is still hit by a draw
                        // of 0.
                        double theoreticalProbabilityRange = Math.Pow((100f - sqlPlayerLogin.Life_Style.Value) / 100f, 2) * 100000;

                        if (random.Next(10000000) <= theoreticalProbabilityRange)
                        {
                            // A roll of 1 to 100 gives the length: 70% get 1 day, 20% get 2, 8%
                            // get 4, and 2% get the days left until D27.
                            int durationSufferingDay = random.Next(100) + 1;
                            // The last branch suspends the player until D27, for example three
                            // days when typeDay is three before D27. The count is cast to byte.
                            sqlPlayerSuspension = new SqlPlayerSuspension()
                            {
                                IdPlayer = sqlPlayerLogin.Id,
                                Duration = (byte)(durationSufferingDay <= 70 ? 1 :
                                                  durationSufferingDay <= 90 ? 2 :
                                                  durationSufferingDay <= 98 ? 4 :
                                                  TypeDay.D27 - typeDay)
                            };

                            ///
                            /// Add News
                            ///
                            if (!Tool.NewsInsertion.News.InsertNewsSuspension(sqlPlayerLogin, typeDay, sqlHandler).Status)
                            {
                                return false;
                            }

                            // The news is inserted before the suspension row, and then the player
                            // leaves the starters and is saved. A failure at any of these steps
                            // returns false, and the earlier writes are kept.
                            if (!Server.Sql.SqlQuery.Insert<SqlTablePlayerSuspension>(sqlPlayerSuspension, sqlHandler).Status)
                            {
                                return false;
                            }

                            Tool.Player.PlayerOp.LeaveTitular(sqlPlayerLogin, sqlHandler);

                            if (!Server.Sql.SqlQuery.Update<SqlTablePlayer>(sqlPlayerLogin, sqlHandler).Status)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Adds 5 to the Affinity of every manager in the world and league and writes each one back
        /// to the manager table. The first failed update stops the loop with false.
        /// </summary>
        private static bool EndDayManager(ulong idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            SqlFilterFullManager sqlFilterFullManager = new SqlFilterFullManager()
            {
                IdWorld = (uint)idWorld,
                TypeLeague = typeLeague
            };
            
            SqlDictionaryFullManager sqlFullManagerDictionary = Server.Sql.SqlQuery.Select<SqlTableFullManager, SqlDictionaryFullManager>(sqlFilterFullManager, sqlHandler);
            if (!sqlFullManagerDictionary.StatusInfoValue.Status)
            {
                return false;
            }

            foreach (SqlFullManager sqlFullManager in sqlFullManagerDictionary.DataList)
            {
                sqlFullManager.Affinity += 5;

                if (!Server.Sql.SqlQuery.Update<SqlTableManager>(sqlFullManager, sqlHandler).Status)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Turns every scout entry marked ScoutedNextWeek into Scouted. Teams are taken from the
        /// whole world with no league filter. Entries in any other state are left alone and are not
        /// written.
        /// </summary>
        private static bool EndDayScouts(ulong idWorld, SqlHandler sqlHandler)
        {
            SqlFilterTeam sqlFilterTeam = new SqlFilterTeam()
            {
                IdWorld = idWorld
            };

            SqlDictionaryTeam dictionaryTeam = Server.Sql.SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(sqlFilterTeam, sqlHandler);
            if (!dictionaryTeam.StatusInfoValue.Status)
            {
                return false;
            }

            foreach (KeyValuePair<ulong, SqlTeam> teamIndex in dictionaryTeam.Data)
            {
                SqlFilterTeamScout sqlFilterTeamSout = new SqlFilterTeamScout()
                {
                    IdTeam = (uint)teamIndex.Key
                };

                SqlDictionaryTeamScout dictionaryTeamScout = Server.Sql.SqlQuery.Select<SqlTableTeamScout, SqlDictionaryTeamScout>(sqlFilterTeamSout, sqlHandler);
                if (!dictionaryTeamScout.StatusInfoValue.Status)
                {
                    return false;
                }

                foreach (KeyValuePair<ulong, SqlTeamScout> scoutIndex in dictionaryTeamScout.Data)
                {
                    if (scoutIndex.Value.Scouted == Convert.ToUInt16(SqlTeamScout.ScoutState.ScoutedNextWeek))
                    {
                        scoutIndex.Value.Scouted = Convert.ToUInt16(SqlTeamScout.ScoutState.Scouted);

                        if (!Server.Sql.SqlQuery.Update<SqlTableTeamScout>(scoutIndex.Value, sqlHandler).Status)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Hands the release of the owner's team to PurchaseExpire.EraseManagerTeam and returns
        /// only its status flag.
        /// </summary>
        private static bool EndDayPurchasesReleaseTeam(ulong idWorld, ulong idOwner, SqlHandler sqlHandler)
        {
            return PurchaseExpire.Instance.EraseManagerTeam(idOwner, sqlHandler).Status;
        }

        /// <summary>
        /// Remove all purchases whose date expires.
        /// Managers without purchases or inactive for too long lose their team.
        /// </summary>
        private static bool EndDayPurchases(ulong idWorld, TypeLeague typeLeague, TypeDay typeDay, ushort season, SqlHandler sqlHandler)
        {
            SqlFilterPurchase sqlFilterPurchase = new SqlFilterPurchase();

            ///
            /// Afiliates
            ///
            if (typeLeague == TypeLeague.HIGH_SCHOOL)
            {
                // For the HIGH_SCHOOL league, selects the affiliate subscriptions that expire on
                // this day and season. Only the select's status affects the result: it returns
                // false if the select fails.
                sqlFilterPurchase.ExpirationDay = typeDay;
                sqlFilterPurchase.ExpirationSeason = season;
                sqlFilterPurchase.TypePurchase = TypePurchase.eAboLigueUni;

                SqlDictionaryPurchase dictionaryPurchaseContractAffiliate = Server.Sql.SqlQuery.Select<SqlTablePurchase, SqlDictionaryPurchase>(sqlFilterPurchase, sqlHandler);
                if (!dictionaryPurchaseContractAffiliate.StatusInfoValue.Status)
                {
                    return false;
                }
            }

            ///
            /// Delete
            /// Delete all buys whose time to say goodbye already
            ///
            sqlFilterPurchase = new SqlFilterPurchase();

            // The filter is rebuilt so the affiliate purchase type set above does not narrow this
            // delete.
            sqlFilterPurchase.ExpirationDay = typeDay;
            sqlFilterPurchase.ExpirationSeason = season;
            sqlFilterPurchase.EraseOldExpirations = true;
            sqlFilterPurchase.TypeLeague = typeLeague;

            if (!Server.Sql.SqlQuery.Delete<SqlTablePurchase>(sqlFilterPurchase, sqlHandler).Status)
            {
                return false;
            }

            ///
            /// Challenger
            /// Managers who not have more purchase lose their team
            ///
            if (typeLeague == TypeLeague.UNIVERSITY)
            {
                // Runs after the delete, so a UNIVERSITY manager whose last purchase expired today
                // already has none and loses the team on the same day. Managers are selected by
                // league only.
                SqlFilterFullManager sqlFilterFullManager = new SqlFilterFullManager()
                {
                    TypeLeague = typeLeague
                };

                SqlDictionaryFullManager dictionaryFullManager = Server.Sql.SqlQuery.Select<SqlTableFullManager, SqlDictionaryFullManager>(sqlFilterFullManager, sqlHandler);

                foreach (KeyValuePair<ulong, SqlFullManager> groyIndex in dictionaryFullManager.Data)
                {
                    SqlFullManager sqlManager = groyIndex.Value;

                    SqlFilterPurchase sqlFilterPurchase2 = new SqlFilterPurchase()
                    {
                        IdCharacter = sqlManager.Id
                    };

                    SqlDictionaryPurchase dictionaryPurchase = Server.Sql.SqlQuery.Select<SqlTablePurchase, SqlDictionaryPurchase>(sqlFilterPurchase2, sqlHandler);
                    // Any remaining purchase, of any type, lets the manager keep the team.
                    if (dictionaryPurchase.Data.Count == 0)
                    {                        
                        if (!EndDayPurchasesReleaseTeam(idWorld, sqlManager.Id, sqlHandler))
                        {
                            return false;
                        }
                    }                    
                }
            }

            ///
            /// Championship game
            /// If the managers has 336h of inactivity, you lost a team
            ///
            if (typeLeague == TypeLeague.PRO)
            {
                SqlFilterFullManager sqlFilterFullManager = new SqlFilterFullManager()
                {
                    TypeLeague = typeLeague
                };

                SqlDictionaryFullManager dictionaryFullManager = Server.Sql.SqlQuery.Select<SqlTableFullManager, SqlDictionaryFullManager>(sqlFilterFullManager, sqlHandler);

                foreach (KeyValuePair<ulong, SqlFullManager> groyIndex in dictionaryFullManager.Data)
                {
                    SqlFullManager sqlManager = groyIndex.Value;

                    // 336 hours is 14 days. A manager whose last connection was 14 days or more
                    // before now loses the team, while one absent for 335 hours keeps it.
                    double totalHourAbsence = (DateTime.Now - sqlManager.DateConnection.Value).TotalHours;
                    if (totalHourAbsence >= 336)
                    {
                        if (!EndDayPurchasesReleaseTeam(idWorld, sqlManager.Id, sqlHandler))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Delegates the league payment to Budget.PayLeague and returns its result unchanged.
        /// </summary>
        private static bool EndDayBudget(ulong idWorld, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            bool status = Tool.Money.Budget.Instance.PayLeague(idWorld, typeLeague, sqlHandler);

            return status;
        }

        /// <summary>
        /// Deletes the stored replays for one past week. It returns true with nothing done before
        /// the first match day (SATURDAY).
        /// </summary>
        private static bool EndDayReplay(ulong idWorld, TypeLeague typeLeague, TypeDay typeDay, ushort season, SqlHandler sqlHandler)
        {
            if (typeDay < TypeDay.SATURDAY)
            {
                return true;
            }

            // The query reads from the previous season. The default week is the day's offset past
            // the first match day (SATURDAY), minus one.
            SqlFilterStatMatch sqlFilterStatMatch = new SqlFilterStatMatch
            {
                IdWorld = idWorld,
                TypeLeague = typeLeague,
                Season = (uint)(season - 1),
                Week = (uint)typeDay - (uint)TypeDay.SATURDAY - 1
            };            

            // Before the play-offs (D24) the filter is limited to one match type. Before EndMatchDay1
            // (day 8) it is the pre-season, with the week measured from Friday.
            if (typeDay < TypeDay.D24)
            {
                // A pre-season day replaces the week with its offset from Friday, so a day two
                // after Friday reads week 2. From EndMatchDay1 up to the day before D24, the
                // default week stays and only regular-season matches are taken.
                if (typeDay < TypeDay.EndMatchDay1)
                {
                    sqlFilterStatMatch.Week = (uint)typeDay - (uint)TypeDay.Friday;
                    sqlFilterStatMatch.TypeMatch = TypeMatch.PRE_SEASON;
                }
                else
                {
                    sqlFilterStatMatch.TypeMatch = TypeMatch.REGULAR_SEASON;
                }
            }                                 

            // From D24 on, no match type is set, so the default week applies to every match type.
            // For example, a day three after SATURDAY reads week 3 − 1 = 2.
            SqlDictionaryStatMatch sqlDictionaryStatMatch = Server.Sql.SqlQuery.Select<SqlTableStatMatch, SqlDictionaryStatMatch>(sqlFilterStatMatch, sqlHandler);
            if (!sqlDictionaryStatMatch.StatusInfoValue.Status)
            {
                return false;
            }

            // Each match's replay is deleted through its IdStatReplay, while the match rows
            // themselves are kept. The first failed delete returns false.
            foreach (SqlStatMatch sqlStatMatch in sqlDictionaryStatMatch.Data.Values)
            {
                if (!Server.Sql.SqlQuery.Delete<SqlTableStatReplay>(new SqlFilter(sqlStatMatch.IdStatReplay), sqlHandler).Status)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
