/*
 * Builds the WHERE text for match statistics from twelve optional criteria and sets their sort
 * order. GetFilter starts from the base SqlFilter text and appends one AND clause for each
 * criterion that has a value. Unset criteria add nothing, so a fresh filter returns the base text
 * unchanged. GetOrderBy supplies the ORDER BY text separately.
 */
using System;

namespace Server.Sql.Filter
{
    public class SqlFilterStatMatch : SqlFilter
    {
        public ulong? IdStatReplay;
        public TypeMatch? TypeMatch;
        public ulong? IdTeamWin;
        public ulong? IdWorld;
        public TypeLeague? TypeLeague;
        public uint? Season;
        public uint? Week;
        public ulong? IdTeam;
        public uint? ScoreLocal;
        public uint? ScoreVisitor;
        public TypeStatus? TypeStatus;
        public DateTime? DateEnd;

        public SqlFilterStatMatch()
            : base()
        {
            this.IdStatReplay = null;
            this.TypeMatch = null;
            this.IdTeamWin = null;
            this.IdWorld = null;
            this.TypeLeague = null;
            this.Season = null;
            this.Week = null;
            this.ScoreLocal = null;
            this.ScoreVisitor = null;
            this.TypeStatus = null;
            this.DateEnd = null;
        }
        
        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (this.IdStatReplay != null)
            {
                query += " AND IdStatReplay = " + this.IdStatReplay + " ";
            }

            if (this.TypeMatch != null)
            {
                // Enum criteria are cast to int, so the clause holds the numeric value stored in
                // the column rather than the enum name.
                query += " AND TypeMatch = " + (int)this.TypeMatch.Value + " ";
            }

            if (this.IdTeamWin != null)
            {
                query += " AND IdTeamWin = " + this.IdTeamWin + " ";
            }

            if (this.IdWorld != null)
            {
                query += " AND IdWorld = " + this.IdWorld + " ";
            }

            if (this.TypeLeague != null)
            {
                query += " AND TypeLeague = " + (int)this.TypeLeague.Value + " ";
            }

            if (this.Season != null)
            {
                query += " AND Season = " + this.Season + " ";
            }

            if (this.Week != null)
            {
                query += " AND Week = " + this.Week + " ";
            }

            if (this.IdTeam != null)
            {
                // IdTeam matches a team on either side of the match, and the parentheses keep the
                // OR from binding to the earlier AND clauses. Example: IdTeam = 5 adds " AND (
                // IdTeamLocal = 5 OR IdTeamVisitor = 5 )".
                query += " AND ( IdTeamLocal = " + this.IdTeam + " OR IdTeamVisitor = " + this.IdTeam + " )";
            }

            if (this.ScoreLocal != null)
            {
                query += " AND ScoreLocal = " + this.ScoreLocal + " ";
            }

            if (this.ScoreVisitor != null)
            {
                query += " AND ScoreVisitor = " + this.ScoreVisitor + " ";
            }

            if (this.TypeStatus != null)
            {
                query += " AND TypeStatus = " + (int)this.TypeStatus.Value + " ";
            }

            if (this.DateEnd != null)
            {
                // DateEnd is a strict upper bound, so only matches ending before it qualify. The
                // date is written in SqlConstant.DATETIME_FORMAT inside single quotes.
                query += " AND DateEnd <  '" + this.DateEnd.Value.ToString(SqlConstant.DATETIME_FORMAT) + "'";
            }

            return query;
        }

        public override string GetOrderBy()
        {
            // Sorts by newest season first, then by match type and week in ascending order within
            // each season.
            return " Season DESC, TypeMatch, Week ";
        }
    }
}
