/*
 * Converts match statistics to and from rows of the StatMatch table. GetField lists 28 columns,
 * and GetValue renders the insert values in exactly that order. Adding or moving a column
 * therefore means changing both, together with BindRecord, which reads the Id first and then the
 * same 28 columns by position. GetFieldValue builds assignments for only the properties that are
 * set, so an update can touch part of a row. Enum properties go to the database as integer codes
 * and come back through a byte conversion.
 */
namespace Server.Sql.Table
{
    using System;
    using System.Data.Common;

    using Server.Sql.Filter;
    using Server.Sql.Object;

    public class SqlTableStatMatch : SqlTable
    {
        #region Constructor

        public SqlTableStatMatch() : base()
        {
        }

        /// <summary>
        /// Attaches the handler that runs this table's queries; the parameterless constructor does
        /// not set one.
        /// </summary>
        public SqlTableStatMatch(SqlHandler sqlHandler) : base()
        {
            this.SetSqlHandler(sqlHandler);
        }
        #endregion Constructor

        #region SqlTable

        public override String GetTableName()
        {
            return "StatMatch";
        }

        /// <summary>
        /// The list excludes the Id, which BindRecord still expects at position 0 of a selected
        /// row.
        /// </summary>
        public override string GetField()
        {
            string strField = "  IdTeamLocal ";
            strField += ", IdTeamVisitor ";
            strField += ", IdStatReplay ";
            strField += ", TypeMatch ";
            strField += ", IdTeamWin ";
            strField += ", IdWorld ";
            strField += ", TypeLeague ";
            strField += ", Season ";
            strField += ", Week ";
            strField += ", ScoreLocal ";
            strField += ", ScoreVisitor ";
            strField += ", TypeStatus";
            strField += ", DateEnd";
            strField += ", Seed";
            strField += ", ScoreVisitorQ1";
            strField += ", ScoreVisitorQ2";
            strField += ", ScoreVisitorQ3";
            strField += ", ScoreVisitorQ4";
            strField += ", ScoreVisitorOT";
            strField += ", ScoreLocalQ1";
            strField += ", ScoreLocalQ2";
            strField += ", ScoreLocalQ3";
            strField += ", ScoreLocalQ4";
            strField += ", ScoreLocalOT";
            strField += ", PossessionLocal";
            strField += ", PossessionVisitor";
            strField += ", TimeMatch";
            strField += ", TimeAggreg";
            
            strField += " ";
            return strField;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            // The direct cast throws InvalidCastException if the object is not a SqlStatMatch.
            SqlStatMatch sqlStatMatch = (SqlStatMatch)sqlObject;
            String strValues = "  " + sqlStatMatch.IdTeamLocal;
            strValues += ", " + sqlStatMatch.IdTeamVisitor;
            strValues += ", " + sqlStatMatch.IdStatReplay;
            // TypeMatch, TypeLeague and TypeStatus are cast to int so their numeric codes are
            // written, not their names.
            strValues += ", " + (int)sqlStatMatch.TypeMatch;
            strValues += ", " + sqlStatMatch.IdTeamWin;
            strValues += ", " + sqlStatMatch.IdWorld;
            strValues += ", " + (int)sqlStatMatch.TypeLeague;
            strValues += ", " + sqlStatMatch.Season;
            strValues += ", " + sqlStatMatch.Week;
            strValues += ", " + sqlStatMatch.ScoreLocal;
            strValues += ", " + sqlStatMatch.ScoreVisitor;
            strValues += ", " + (int)sqlStatMatch.TypeStatus;
            // DateEnd.Value throws InvalidOperationException when DateEnd is null, so an insert
            // requires DateEnd to be set. It is formatted with SqlConstant.DATETIME_FORMAT and
            // quoted, and it is the only text value in the list.
            strValues += ", '" + sqlStatMatch.DateEnd.Value.ToString(SqlConstant.DATETIME_FORMAT) + "'";
            strValues += ", " + sqlStatMatch.Seed;
            // Per-period scores go visitor Q1 to OT first, then local Q1 to OT, matching the
            // GetField order.
            strValues += ", " + sqlStatMatch.ScoreVisitorQ1;
            strValues += ", " + sqlStatMatch.ScoreVisitorQ2;
            strValues += ", " + sqlStatMatch.ScoreVisitorQ3;
            strValues += ", " + sqlStatMatch.ScoreVisitorQ4;
            strValues += ", " + sqlStatMatch.ScoreVisitorOT;
            strValues += ", " + sqlStatMatch.ScoreLocalQ1;
            strValues += ", " + sqlStatMatch.ScoreLocalQ2;
            strValues += ", " + sqlStatMatch.ScoreLocalQ3;
            strValues += ", " + sqlStatMatch.ScoreLocalQ4;
            strValues += ", " + sqlStatMatch.ScoreLocalOT;
            // Possession values are read back through ToUInt16, so the stored range is 0 to 65535.
            strValues += ", " + sqlStatMatch.PossessionLocal;
            strValues += ", " + sqlStatMatch.PossessionVisitor;
            strValues += ", " + sqlStatMatch.TimeMatch;
            strValues += ", " + sqlStatMatch.TimeAggreg;
            strValues += " ";
            return strValues;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            // Only set properties produce an assignment, each starting with a comma; a match with
            // only ScoreLocal 3 and ScoreVisitor 1 set yields ", ScoreLocal  = 3, ScoreVisitor  =
            // 1 ".
            SqlStatMatch sqlStatMatch = (SqlStatMatch)sqlObject;
            String strFieldValues = "";
            // Team and replay ids are included only when assigned, so an update can change scores
            // without touching the teams.
            if (sqlStatMatch.IdTeamLocal != null)
            {
                strFieldValues += ", IdTeamLocal    = " + sqlStatMatch.IdTeamLocal;
            }
            if (sqlStatMatch.IdTeamVisitor != null)
            {
                strFieldValues += ", IdTeamVisitor  = " + sqlStatMatch.IdTeamVisitor;
            }
            if (sqlStatMatch.IdStatReplay != null)
            {
                strFieldValues += ", IdStatReplay  = " + sqlStatMatch.IdStatReplay;
            }
            // Enums are tested for null and written as their integer code, as in GetValue.
            if (sqlStatMatch.TypeMatch != null)
            {
                strFieldValues += ", TypeMatch  = " + (int)sqlStatMatch.TypeMatch;
            }
            if (sqlStatMatch.IdTeamWin != null)
            {
                strFieldValues += ", IdTeamWin  = " + sqlStatMatch.IdTeamWin;
            }
            if (sqlStatMatch.IdWorld != null)
            {
                strFieldValues += ", IdWorld = " + sqlStatMatch.IdWorld;
            }
            if (sqlStatMatch.TypeLeague != null)
            {
                strFieldValues += ", TypeLeague  = " + (int)sqlStatMatch.TypeLeague;
            }
            if (sqlStatMatch.Season != null)
            {
                strFieldValues += ", Season  = " + sqlStatMatch.Season;
            }
            if (sqlStatMatch.Week != null)
            {
                strFieldValues += ", Week  = " + sqlStatMatch.Week;
            }
            if (sqlStatMatch.ScoreLocal != null)
            {
                strFieldValues += ", ScoreLocal  = " + sqlStatMatch.ScoreLocal;
            }
            if (sqlStatMatch.ScoreVisitor != null)
            {
                strFieldValues += ", ScoreVisitor  = " + sqlStatMatch.ScoreVisitor;
            }
            if (sqlStatMatch.TypeStatus != null)
            {
                strFieldValues += ", TypeStatus  = " + (int)sqlStatMatch.TypeStatus;
            }
            // DateEnd uses the same format and quoting as the insert, so both paths store the same
            // text for a given instant.
            if (sqlStatMatch.DateEnd != null)
            {
                strFieldValues += ", DateEnd = '" + sqlStatMatch.DateEnd.Value.ToString(SqlConstant.DATETIME_FORMAT) + "'";
            }
            // BindRecord reads Seed through ToUInt16, so the stored column must hold values from 0
            // to 65535.
            if (sqlStatMatch.Seed != null)
            {
                strFieldValues += ", Seed  = " + sqlStatMatch.Seed;
            }
            if (sqlStatMatch.ScoreVisitorQ1 != null)
            {
                strFieldValues += ", ScoreVisitorQ1  = " + sqlStatMatch.ScoreVisitorQ1;
            }
            if (sqlStatMatch.ScoreVisitorQ2 != null)
            {
                strFieldValues += ", ScoreVisitorQ2  = " + sqlStatMatch.ScoreVisitorQ2;
            }
            if (sqlStatMatch.ScoreVisitorQ3 != null)
            {
                strFieldValues += ", ScoreVisitorQ3  = " + sqlStatMatch.ScoreVisitorQ3;
            }
            if (sqlStatMatch.ScoreVisitorQ4 != null)
            {
                strFieldValues += ", ScoreVisitorQ4  = " + sqlStatMatch.ScoreVisitorQ4;
            }
            if (sqlStatMatch.ScoreVisitorOT != null)
            {
                strFieldValues += ", ScoreVisitorOT  = " + sqlStatMatch.ScoreVisitorOT;
            }
            if (sqlStatMatch.ScoreLocalQ1 != null)
            {
                strFieldValues += ", ScoreLocalQ1  = " + sqlStatMatch.ScoreLocalQ1;
            }
            if (sqlStatMatch.ScoreLocalQ2 != null)
            {
                strFieldValues += ", ScoreLocalQ2  = " + sqlStatMatch.ScoreLocalQ2;
            }
            if (sqlStatMatch.ScoreLocalQ3 != null)
            {
                strFieldValues += ", ScoreLocalQ3  = " + sqlStatMatch.ScoreLocalQ3;
            }
            if (sqlStatMatch.ScoreLocalQ4 != null)
            {
                strFieldValues += ", ScoreLocalQ4  = " + sqlStatMatch.ScoreLocalQ4;
            }
            if (sqlStatMatch.ScoreLocalOT != null)
            {
                strFieldValues += ", ScoreLocalOT  = " + sqlStatMatch.ScoreLocalOT;
            }
            if (sqlStatMatch.PossessionLocal != null)
            {
                strFieldValues += ", PossessionLocal  = " + sqlStatMatch.PossessionLocal;
            }
            if (sqlStatMatch.PossessionVisitor != null)
            {
                strFieldValues += ", PossessionVisitor  = " + sqlStatMatch.PossessionVisitor;
            }
            // TimeMatch is read back through ToUInt16, giving 0 to 65535, while TimeAggreg is read
            // through ToByte, giving 0 to 255.
            if (sqlStatMatch.TimeMatch != null)
            {
                strFieldValues += ", TimeMatch  = " + sqlStatMatch.TimeMatch;
            }
            if (sqlStatMatch.TimeAggreg != null)
            {
                strFieldValues += ", TimeAggreg  = " + sqlStatMatch.TimeAggreg;
            }
            // With no property set, the result is a single space.
            strFieldValues += " ";
            return strFieldValues;
        }

        /// <summary>
        /// Each column goes through a Convert call sized to its stored width and is then widened to
        /// the property type. Convert throws OverflowException when a value does not fit, for
        /// example a quarter score of 300 in ToByte. It throws InvalidCastException on a DBNull
        /// column, so every column read here must be non-null.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {

            // index advances once per column, so the initializer's property order must match the
            // row's column order: Id at 0, IdTeamLocal at 1, and so on through TimeAggreg at 28.
            int index = 0;
            // IdTeamLocal, IdTeamVisitor, IdTeamWin and IdWorld are read as 32-bit values and
            // widened to UInt64, while Id and IdStatReplay are read at full 64-bit width.
            return new SqlStatMatch()
            {
                Id = Convert.ToUInt64(dbDataRecord[index++]),
                IdTeamLocal = (UInt64)Convert.ToUInt32(dbDataRecord[index++]),
                IdTeamVisitor = (UInt64)Convert.ToUInt32(dbDataRecord[index++]),
                IdStatReplay = Convert.ToUInt64(dbDataRecord[index++]),
                TypeMatch = (TypeMatch)Convert.ToByte(dbDataRecord[index++]),
                IdTeamWin = (UInt64)Convert.ToUInt32(dbDataRecord[index++]),
                IdWorld = (UInt64)Convert.ToUInt32(dbDataRecord[index++]),
                TypeLeague = (TypeLeague)Convert.ToByte(dbDataRecord[index++]),
                Season = (UInt32)Convert.ToUInt16(dbDataRecord[index++]),
                Week = (UInt32)Convert.ToByte(dbDataRecord[index++]),
                ScoreLocal = (UInt32)Convert.ToByte(dbDataRecord[index++]),
                ScoreVisitor = (UInt32)Convert.ToByte(dbDataRecord[index++]),
                TypeStatus = (TypeStatus)Convert.ToByte(dbDataRecord[index++]),
                DateEnd = (DateTime)Convert.ToDateTime(dbDataRecord[index++]),
                Seed = (UInt32)Convert.ToUInt16(dbDataRecord[index++]),
                ScoreVisitorQ1 = (UInt32)Convert.ToByte(dbDataRecord[index++]),
                ScoreVisitorQ2 = (UInt32)Convert.ToByte(dbDataRecord[index++]),
                ScoreVisitorQ3 = (UInt32)Convert.ToByte(dbDataRecord[index++]),
                ScoreVisitorQ4 = (UInt32)Convert.ToByte(dbDataRecord[index++]),
                ScoreVisitorOT = (UInt32)Convert.ToByte(dbDataRecord[index++]),
                ScoreLocalQ1 = (UInt32)Convert.ToByte(dbDataRecord[index++]),
                ScoreLocalQ2 = (UInt32)Convert.ToByte(dbDataRecord[index++]),
                ScoreLocalQ3 = (UInt32)Convert.ToByte(dbDataRecord[index++]),
                ScoreLocalQ4 = (UInt32)Convert.ToByte(dbDataRecord[index++]),
                ScoreLocalOT = (UInt32)Convert.ToByte(dbDataRecord[index++]),
                PossessionLocal = (UInt32)Convert.ToUInt16(dbDataRecord[index++]),
                PossessionVisitor = (UInt32)Convert.ToUInt16(dbDataRecord[index++]),
                TimeMatch = (UInt32)Convert.ToUInt16(dbDataRecord[index++]),
                TimeAggreg = (UInt32)Convert.ToByte(dbDataRecord[index++]),
            };
        }

        public override SqlDictionary GetDictionary()
        {
            // Returns a new SqlDictionaryStatMatch on each call.
            return new SqlDictionaryStatMatch();
        }
        #endregion SqlTable
    }
}
