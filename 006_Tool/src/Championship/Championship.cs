/*
 * Builds the table of champions for one world, season and league from the database. It reads the
 * championship rows and the league's teams, then locates the final, which is the PLAY_OFF match of
 * week 20. It adds one entry per division, conference entries for the two finalists, and a Bowl
 * entry for the final's winner. A single shared instance is created on the first access to
 * Instance.
 */
using System;
using Server.Sql.Table;
using Server.Sql.Object;
using Server.Sql.Filter;
using Server.Sql;

namespace Tool.Championship
{
    public class Championship
    {
        static Championship _instance = null;
        public static Tool.Championship.Championship Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new Championship();

                return _instance;
            }
        }

        /// <summary>
        /// Returns null when the championship query fails, an empty dictionary when it returns no
        /// rows, and throws when no final is found.
        /// </summary>
        public DictionaryChampion GetChampions(uint idWorld, ushort season, TypeLeague typeLeague, SqlHandler sqlHandler)
        {
            DictionaryChampion dictionaryChampion = new DictionaryChampion();

            // Champions from world
            SqlDictionaryChampionship sqlDictionaryChampionship = SqlQuery.Select<SqlTableChampionship, SqlDictionaryChampionship>
                (new SqlFilterChampionship() { IdWorld = (ulong)idWorld, League = typeLeague, Season = (uint)season }, sqlHandler);

            // Team names and cities are looked up by team id in this result, so every championship
            // row's team must appear here.
            SqlDictionaryTeam sqlDictionaryTeam = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>
                (new SqlFilterTeam() { IdWorld = (ulong)idWorld, League = typeLeague }, sqlHandler);

            // Only the championship query's status is checked here, and it is checked after both
            // selects have already run.
            if (!sqlDictionaryChampionship.StatusInfoValue.Status)
                return null;

            // The final is the PLAY_OFF match of week 20. Its two teams become the conference
            // winners, and its winner takes the Bowl.
            SqlStatMatch sqlStatMatch = SqlQuery.SelectUnique<SqlStatMatch, SqlTableStatMatch>
                (new SqlFilterStatMatch() { IdWorld = (ulong)idWorld, TypeLeague = typeLeague, TypeMatch = TypeMatch.PLAY_OFF, Week = 20, Season = season }, sqlHandler);

            // This check comes before the row count check, so a missing final throws even when the
            // season has no championship rows.
            if (sqlStatMatch == null)
                throw new Exception((idWorld + " : Super Bowl not found : Season " + season + " League " + typeLeague).ToString ());

            ulong idTeamLocal = sqlStatMatch.IdTeamLocal.Value;
            ulong idTeamVisitor = sqlStatMatch.IdTeamVisitor.Value;
            
            if (sqlDictionaryChampionship.Data.Count > 0)
            {
                foreach (SqlChampionship sqlChampionship in sqlDictionaryChampionship.Data.Values)
                {
                    // The division number becomes the dictionary key, and the first row for each
                    // division wins. Later rows with the same division are skipped.
                    TypeChampion typeChampion = (TypeChampion)sqlChampionship.Division.Value;

                    if (!dictionaryChampion.ContainsKey(typeChampion))
                        dictionaryChampion.Add(typeChampion, new Champion()
                        {
                            IdTeam = sqlChampionship.IdTeam.Value,
                            TeamName = sqlDictionaryTeam.Data[sqlChampionship.IdTeam.Value].Name,
                            CityName = sqlDictionaryTeam.Data[sqlChampionship.IdTeam.Value].City,
                            NbDefeat = (int)sqlChampionship.Defeat.Value,
                            NbVictory = (int)sqlChampionship.Victory.Value,
                            NbNeutral = (int)sqlChampionship.Neutral.Value
                        });

                    // A finalist gets a second entry under its conference in addition to its
                    // division entry.
                    if (sqlChampionship.IdTeam == idTeamLocal || sqlChampionship.IdTeam == idTeamVisitor)
                        AddChampionConference(sqlChampionship, sqlDictionaryTeam, dictionaryChampion);
                }

                // The Bowl entry is attempted only when at least one row exists, so that the
                // winner's stats can be copied from an entry already added.
                AddChampionBloodBowl(sqlStatMatch.IdTeamWin.Value, dictionaryChampion);
            }

            return dictionaryChampion;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if both finalists map to the same conference
        /// key.
        /// </summary>
        void AddChampionConference(SqlChampionship sqlChampionship, SqlDictionaryTeam dicTeam, DictionaryChampion dictionaryChampion)
        {
            Champion champion = new Champion()
            {
                IdTeam = sqlChampionship.IdTeam.Value
            };
            champion.NbDefeat = (int)sqlChampionship.Defeat.Value;
            champion.NbNeutral = (int)sqlChampionship.Neutral.Value;
            champion.NbVictory = (int)sqlChampionship.Victory.Value;
            champion.TeamName = (dicTeam.Data[champion.IdTeam].Name);
            champion.CityName = (dicTeam.Data[champion.IdTeam].City);

            // For example, a row with Division 2 goes under ConferenceAssociation, and one with
            // Division 5 goes under ConferenceUnion.
            if ((int)sqlChampionship.Division.Value <= 3)
                dictionaryChampion.Add(TypeChampion.ConferenceAssociation, champion);
            else
                dictionaryChampion.Add(TypeChampion.ConferenceUnion, champion);
        }

        /// <summary>
        /// Copies the stats and names from the first entry whose team matches the winner. If no
        /// entry matches, no Bowl entry is added.
        /// </summary>
        void AddChampionBloodBowl(ulong IdTeamBowl, DictionaryChampion dictionaryChampion)
        {
            Champion championBowl = new Champion()
            {
                IdTeam = IdTeamBowl
            };

            foreach (TypeChampion typeChampion in dictionaryChampion.Keys)
            {
                Champion champion = dictionaryChampion[typeChampion];

                if (champion.IdTeam == championBowl.IdTeam)
                {
                    championBowl.NbDefeat = champion.NbDefeat;
                    championBowl.NbNeutral = champion.NbNeutral;
                    championBowl.NbVictory = champion.NbVictory;
                    championBowl.TeamName = champion.TeamName;
                    championBowl.CityName = champion.CityName;
                    // Adding to the dictionary invalidates the Keys enumeration, so the break that
                    // follows is required to avoid an InvalidOperationException on the next
                    // iteration.
                    dictionaryChampion.Add(TypeChampion.Bowl, championBowl);
                    break;
                }
            }
        }
    }
}
