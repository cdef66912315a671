/*
 * Writes and reads championship standings in TableChampionship. GetValue builds the value list of
 * an insert in the order GetField gives. GetFieldValue builds the assignments of an update from
 * the set members only. BindRecord reads a row back into a SqlChampionship with every member set.
 * The league is stored as its enum number and read back as a byte.
 */
using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps SqlChampionship objects to TableChampionship. A new standing starts with no result:
    /// unset results are written as 0. An update writes only the members that are set.
    /// </summary>
    public class SqlTableChampionship : SqlTable
    {
        public SqlTableChampionship()
        {
        }

        public SqlTableChampionship(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "TableChampionship";
        }

        public override string GetField()
        {
            // This column order must match both the order of the values in GetValue and the reads
            // in BindRecord after the id.
            return "  IdWorld, Season, TypeLeague, IdTeam, Division, Victory, Defeat, Neutral, PointWin, PointLost ";
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlChampionship championship = (SqlChampionship)sqlObject;
            string values = "  " + championship.IdWorld;
            values += ", " + championship.Season;
            // League.Value throws InvalidOperationException when League is null, so an insert
            // needs a league.
            values += ", " + (int)championship.League.Value;
            values += ", " + championship.IdTeam;
            values += ", " + championship.Division;
            // Unset results become 0, so a new standing starts with 0 wins, 0 defeats, 0 draws and
            // no points.
            values += ", " + (championship.Victory ?? 0);
            values += ", " + (championship.Defeat ?? 0);
            values += ", " + (championship.Neutral ?? 0);
            values += ", " + (championship.PointWin ?? 0);
            values += ", " + (championship.PointLost ?? 0) + " ";
            return values;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlChampionship championship = (SqlChampionship)sqlObject;
            // Each set member adds ", Column = value". For example, with only Victory 3 and
            // PointWin 21 set, the result is ", Victory = 3, PointWin = 21 ". With nothing set,
            // the result is a single space. Whenever any member is set, the string begins with ",
            // ".
            string values = string.Empty;
            if (championship.IdWorld != null)
                values += ", IdWorld = " + championship.IdWorld;
            if (championship.Season != null)
                values += ", Season = " + championship.Season;
            if (championship.League != null)
                values += ", TypeLeague = " + (int)championship.League.Value;
            if (championship.IdTeam != null)
                values += ", IdTeam = " + championship.IdTeam;
            if (championship.Division != null)
                values += ", Division = " + championship.Division;
            if (championship.Victory != null)
                values += ", Victory = " + championship.Victory;
            if (championship.Defeat != null)
                values += ", Defeat = " + championship.Defeat;
            if (championship.Neutral != null)
                values += ", Neutral = " + championship.Neutral;
            if (championship.PointWin != null)
                values += ", PointWin = " + championship.PointWin;
            if (championship.PointLost != null)
                values += ", PointLost = " + championship.PointLost;
            return values + " ";
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            int i = 0;
            SqlChampionship championship = new SqlChampionship();
            // The row id comes first, then the columns of GetField in their listed order.
            championship.Id = Convert.ToUInt64(dbDataRecord[i++]);
            championship.IdWorld = Convert.ToUInt64(dbDataRecord[i++]);
            championship.Season = Convert.ToUInt32(dbDataRecord[i++]);
            // The league is read as a byte and cast back to TypeLeague, the reverse of the int
            // that GetValue and GetFieldValue write.
            championship.League = (TypeLeague)Convert.ToByte(dbDataRecord[i++]);
            championship.IdTeam = Convert.ToUInt64(dbDataRecord[i++]);
            championship.Division = Convert.ToUInt32(dbDataRecord[i++]);
            championship.Victory = Convert.ToInt32(dbDataRecord[i++]);
            championship.Defeat = Convert.ToInt32(dbDataRecord[i++]);
            championship.Neutral = Convert.ToInt32(dbDataRecord[i++]);
            championship.PointWin = Convert.ToInt32(dbDataRecord[i++]);
            championship.PointLost = Convert.ToInt32(dbDataRecord[i++]);
            return championship;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryChampionship();
        }
    }
}
