/*
 * Maps draft round objects to TableDraftRound SQL text and back. GetField and GetValue give
 * matching column and value lists for a row. GetFieldValue gives "column = value" pairs for set
 * fields only, and GetTableField gives table-qualified names. BindRecord reads the ID and then the
 * six columns in GetTableField order, starting at a given index. It leaves the index after them,
 * which lets join subclasses continue reading further columns.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    public class SqlTableDraftRound : SqlTable
    {
        #region Constructor

        public SqlTableDraftRound()
        {
        }

        public SqlTableDraftRound(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        #endregion

        #region Inherited Method

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override string GetTableName()
        {
            return "TableDraftRound";
        }

        public override string GetField()
        {
            var strReturn = "  IdWorld";
            strReturn += ", Season";
            strReturn += ", TypeLeague";
            strReturn += ", Lap";
            strReturn += ", IdTeam";
            strReturn += ", IdPlayer";
            strReturn += " ";
            return strReturn;
        }

        /// <summary>
        /// The table prefix lets these names be used in queries that also select from other tables
        /// with the same column names.
        /// </summary>
        public override string GetTableField()
        {
            var strReturn = "  TableDraftRound.IdWorld";
            strReturn += ", TableDraftRound.Season";
            strReturn += ", TableDraftRound.TypeLeague";
            strReturn += ", TableDraftRound.Lap";
            strReturn += ", TableDraftRound.IdTeam";
            strReturn += ", TableDraftRound.IdPlayer";
            strReturn += " ";
            return strReturn;
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            // An argument that is not a draft round makes the as cast yield null, and the next
            // line throws. A null TypeLeague throws on Value, while other null fields except
            // IdPlayer print as empty text between commas.
            var sqlDraftRound = (sqlObject as SqlDraftRound);
            var strReturn = " " + sqlDraftRound.IdWorld;
            strReturn += ", " + sqlDraftRound.Season;
            strReturn += ", " + (int)sqlDraftRound.TypeLeague.Value;
            strReturn += ", " + sqlDraftRound.Lap;
            strReturn += ", " + sqlDraftRound.IdTeam;
            strReturn += ", " + (sqlDraftRound.IdPlayer.HasValue ? sqlDraftRound.IdPlayer.Value.ToString() : "NULL");

            strReturn += " ";
            return strReturn;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            // Each set field adds a ", name = value" pair. With IdWorld 3 and Lap 2 the result is
            // ", IdWorld = 3, Lap = 2 ", and with no fields set it is " ".
            var sqlDraftRound = (sqlObject as SqlDraftRound);
            var strReturn = "";
            if (sqlDraftRound.IdWorld != null)
            {
                strReturn += ", IdWorld = " + sqlDraftRound.IdWorld;
            }
            if (sqlDraftRound.Season != null)
            {
                strReturn += ", Season = " + sqlDraftRound.Season;
            }
            if (sqlDraftRound.TypeLeague != null)
            {
                strReturn += ", TypeLeague = " + (byte)sqlDraftRound.TypeLeague.Value;
            }
            if (sqlDraftRound.Lap != null)
            {
                strReturn += ", Lap = " + sqlDraftRound.Lap;
            }
            if (sqlDraftRound.IdTeam != null)
            {
                strReturn += ", IdTeam = " + sqlDraftRound.IdTeam;
            }
            if (sqlDraftRound.IdPlayer != null)
            {
                strReturn += ", IdPlayer = " + sqlDraftRound.IdPlayer;
            }

            strReturn += " ";
            return strReturn;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            var index = 0;
            return BindRecord(dbDataRecord, new SqlDraftRound(), ref index);
        }

        public virtual SqlObject BindRecord(DbDataRecord dbDataRecord, SqlDraftRound sqlDraftRound, ref int i)
        {
            sqlDraftRound.Id = Convert.ToUInt64(dbDataRecord[i++]);
            sqlDraftRound.IdWorld = Convert.ToUInt32(dbDataRecord[i++]);
            // Season is read through Convert.ToUInt16 and widened to uint, so a column value above
            // 65535 throws OverflowException.
            sqlDraftRound.Season = Convert.ToUInt16(dbDataRecord[i++]);
            sqlDraftRound.TypeLeague = (TypeLeague)Convert.ToByte(dbDataRecord[i++]);
            sqlDraftRound.Lap = Convert.ToUInt16(dbDataRecord[i++]);
            sqlDraftRound.IdTeam = Convert.ToUInt32(dbDataRecord[i++]);
            // The post-increment moves past the IdPlayer column before the null check, hence the
            // read at i - 1. A null column leaves IdPlayer unset, and i still advances.
            if (!dbDataRecord.IsDBNull(i++))
                sqlDraftRound.IdPlayer = Convert.ToUInt64(dbDataRecord[i - 1]);

            return sqlDraftRound;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryDraftRound();
        }

        #endregion
    }
}
