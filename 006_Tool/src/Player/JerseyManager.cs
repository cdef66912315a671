/*
 * Hands out jersey numbers from 1 to 99 by position, drawing at random among the numbers each
 * position may still use. InitDefaultJersey rebuilds two lookups on every ComputeJerseyNumber
 * call: the free numbers per position, and for each number the positions that share it.
 * ComputeJerseyNumber either takes the given players or loads a team's signed players from the
 * database, reserves numbers already worn, then gives each unnumbered player a free number, saving
 * it when a SqlHandler is present. A taken number is struck from every position sharing it, so no
 * two players in one call draw the same number.
 */
namespace Tool.Player
{
    using Server.Sql;
    using Server.Sql.Object;
    using Server.Sql.Filter;
    using Server.Sql.Table;
    using Server.Tool;
    using System.Collections.Generic;

    public class JerseyManager
    {
        /// <summary>
        /// Numbers still free per position; entries are removed as numbers are taken during one
        /// ComputeJerseyNumber call.
        /// </summary>
        Dictionary<Player_Type, List<byte>> _jobJersey;
        /// <summary>
        /// Reverse index from each number 1 to 99 to every position whose range holds it, used to
        /// strike a taken number from all those positions at once.
        /// </summary>
        Dictionary<byte, List<Player_Type>> _jerseyJob;

        /// <summary>
        /// Replaces both dictionaries, so nothing taken in an earlier call carries over.
        /// </summary>
        private void InitDefaultJersey()
        {
            _jobJersey = new Dictionary<Player_Type, List<byte>>();
            _jerseyJob = new Dictionary<byte, List<Player_Type>>();

            #region Personalized jersey numbers
            // Every number gets a list up front, so the range loops below can index _jerseyJob
            // without checking for the key.
            for (byte i = 1; i <= 99; ++i)
            {
                List<Player_Type> tmp = new List<Player_Type>();
                _jerseyJob.Add(i, tmp);
            }
            #endregion

            // Relies on QB and P being the lowest and highest enum values
            // with no gaps between; a type outside that span would get no list.
            for (Player_Type playerType = Player_Type.QB; playerType <= Player_Type.P; ++playerType)
            {
                List<byte> tmp = new List<byte>();
                // min2 = 1 and max2 = 0 make the second range empty for single-range positions; a
                // position absent from the switch keeps both ranges empty and has no free numbers.
                byte min = 1, max = 0, min2 = 1, max2 = 0;

                #region Personalized jersey numbers
                switch (playerType)
                {
                    case Player_Type.QB: // 1 to 19
                        {
                            min = 1;
                            max = 19;
                            break;
                        }
                    case Player_Type.HB: // 20 to 49
                        {
                            min = 20;
                            max = 49;
                            break;
                        }
                    case Player_Type.FB: // 20 to 49
                        {
                            min = 20;
                            max = 49;
                            break;
                        }
                    case Player_Type.WR: // 10 - 19 and 80-89
                        {
                            min = 10;
                            max = 19;

                            min2 = 80;
                            max2 = 89;
                            break;
                        }
                    case Player_Type.TE: // 80 to 89
                        {
                            min = 80;
                            max = 89;
                            break;
                        }
                    case Player_Type.C: // 50 to 59 and 69-79
                        {
                            min = 50;
                            max = 59;

                            min2 = 69;
                            max2 = 79;
                            break;
                        }
                    case Player_Type.G: // 60 - 79
                        {
                            min = 60;
                            max = 79;
                            break;
                        }
                    case Player_Type.T: // 60 - 79
                        {
                            min = 60;
                            max = 79;
                            break;
                        }
                    case Player_Type.DT: // 60 - 79 and 90-99
                        {
                            min = 60;
                            max = 79;

                            min2 = 90;
                            max2 = 99;
                            break;
                        }
                    case Player_Type.NT: // 60 - 79 and 90-99
                        {
                            min = 60;
                            max = 79;

                            min2 = 90;
                            max2 = 99;
                            break;
                        }
                    case Player_Type.DE: // 60 - 79 and 90-99
                        {
                            min = 60;
                            max = 79;

                            min2 = 90;
                            max2 = 99;
                            break;
                        }
                    case Player_Type.OLB: // 50 - 59 and 90-99
                        {
                            min = 50;
                            max = 59;

                            min2 = 90;
                            max2 = 99;
                            break;
                        }
                    case Player_Type.MLB: // 50 - 59 and 90-99
                        {
                            min = 50;
                            max = 59;

                            min2 = 90;
                            max2 = 99;
                            break;
                        }
                    case Player_Type.CB: // 20 - 49
                        {
                            min = 20;
                            max = 49;
                            break;
                        }
                    case Player_Type.FS: // 20 - 49
                        {
                            min = 20;
                            max = 49;
                            break;
                        }
                    case Player_Type.SS: // 20 - 49
                        {
                            min = 20;
                            max = 49;
                            break;
                        }
                    case Player_Type.K: // 1 to 19
                        {
                            min = 1;
                            max = 19;
                            break;
                        }
                    case Player_Type.P: // 1 to 19
                        {
                            min = 1;
                            max = 19;
                            break;
                        }
                }
                #endregion

                #region Add Jersey Number possible for a player type
                // Ranges shared by several types, such as 20 to 49 for HB and FB, put
                // the same number in several type lists.
                for (byte i = min; i <= max; ++i)
                {
                    tmp.Add(i);
                    _jerseyJob[i].Add(playerType);
                }

                // WR, for example, ends with 20 entries: 10 to 19, then 80 to 89.
                for (byte i = min2; i <= max2; ++i)
                {
                    tmp.Add(i);
                    _jerseyJob[i].Add(playerType);
                }
                #endregion

                _jobJersey.Add(playerType, tmp);
            }
        }

        /// <summary>
        /// Returns false when loading the team fails, when a player finds no free number in any
        /// position, or when a database update fails; players handled before a failure keep their
        /// new numbers. listPlayer may be null only when sqlHandler is given.
        /// </summary>
        public bool ComputeJerseyNumber<T>(List<T> listPlayer, ulong idTeam, System.Random rand, SqlHandler sqlHandler) where T : SqlPlayer
        {
            InitDefaultJersey();
            // With no list, the signed players of idTeam form the pool: players without a number
            // become the list to fill, and the rest only reserve their numbers.
            if (listPlayer == null && sqlHandler != null)
            {
                SqlDictionaryPlayer dicPlayer = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer() { IdTeam = idTeam, Signed = true }, sqlHandler);
                if (dicPlayer.StatusInfoValue.Status == false)
                {
                    return false;
                }
                listPlayer = new List<T>();
                foreach (SqlPlayer player in dicPlayer.Data.Values)
                {
                    T tmp = (T)player;
                    // Null and 0 both count as having no number.
                    if (tmp.Number == 0 || tmp.Number == null)
                    {
                        listPlayer.Add(tmp);
                    }
                    else
                    {
                        // A worn number must lie in 1 to 99, the keys of _jerseyJob; striking 25
                        // here removes it from HB, FB, CB, FS and SS alike.
                        foreach (Player_Type playerType in _jerseyJob[tmp.Number.Value])
                        {
                            _jobJersey[playerType].Remove(tmp.Number.Value);
                        }
                    }
                }
            }
            // When a list is passed in, numbers worn by players outside it are not reserved, so
            // the pools start full.
            foreach (T player in listPlayer)
            {
                SqlPlayer tmp = (SqlPlayer)player;
                List<byte> possibleJersey = _jobJersey[tmp.IdPlayerType.Value];
                if (possibleJersey.Count > 0)
                {
                    // rand.Next(n) returns 0 to n - 1, always a valid index into the non-empty
                    // list.
                    tmp.Number = possibleJersey[rand.Next(possibleJersey.Count)];
                }
                else
                {
                    // Fallback when the player's own position is exhausted: positions are tried in
                    // random order without repeats, so the player may get a number from another
                    // position's range.
                    List<Player_Type> lstPlayerType = new List<Player_Type>();
                    for (Player_Type playerType = Player_Type.QB; playerType <= Player_Type.P; ++playerType)
                    {
                        lstPlayerType.Add(playerType);
                    }
                    while (lstPlayerType.Count > 0)
                    {
                        Player_Type playerType = lstPlayerType[rand.Next(lstPlayerType.Count)];
                        lstPlayerType.Remove(playerType);
                        possibleJersey = _jobJersey[playerType];
                        if (possibleJersey.Count > 0)
                        {
                            tmp.Number = possibleJersey[rand.Next(possibleJersey.Count)];
                            break;
                        }
                    }
                    // Reached after every position was tried; a number still null or 0 means all
                    // pools were empty.
                    if (tmp.Number == null || tmp.Number == 0)
                    {
                        return false;
                    }
                }
                // Without a SqlHandler the numbers are set only on the objects.
                if (sqlHandler != null)
                {
                    StatusInfo status = SqlQuery.Update<SqlTablePlayer>(tmp, sqlHandler);
                    if (status.Status == false)
                    {
                        return false;
                    }
                }
                // Strikes the new number from every position sharing it, so later players in this
                // loop cannot draw it again.
                foreach (Player_Type playerType in _jerseyJob[tmp.Number.Value])
                {
                    _jobJersey[playerType].Remove(tmp.Number.Value);
                }
            }

            return true;
        }
    }
}
