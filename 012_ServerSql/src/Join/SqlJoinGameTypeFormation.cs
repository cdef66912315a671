/*
 * Reads game types together with their formations and groups them into one
 * SqlDictionaryInfoGameType. GetSelectQuery joins Game_Type to Formation and can limit the result
 * to one game type group. BindRecord turns each result row into a private four-field row object.
 * BuildSqlDictionary walks the reader: it creates a game type entry the first time an id appears
 * and adds each row's formation under it. GetDictionary supplies the container type that
 * BuildSqlDictionary casts to.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Join
{
    public class SqlJoinGameTypeFormation : SqlTable
    {
         public SqlJoinGameTypeFormation()
        {
        }

         public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

         public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        #region Public Methods

        public SqlJoinGameTypeFormation(SqlHandler sqlHandler)
        {
            this.SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "SqlJoinGameTypeFormation";
        }

        public override string GetField()
        {
            throw new NotImplementedException();
        }

        public override string GetTableField()
        {
            return this.GetField();
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Holds one flattened result row: a game type paired with one of its formations. A game
        /// type with three formations therefore arrives as three rows.
        /// </summary>
        class SqlInfoGameTypeBind : SqlObject
        {
            public ulong IdGameType;
            public string NameGameType;
            public ulong IdFormation;
            public string NameFormation;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlInfoGameTypeBind sqlInfoGameTypeBind = new SqlInfoGameTypeBind();

            int i = 0;
            // Columns are read by position in the SELECT order. Ids go through Int32 before
            // UInt64, so a negative id throws OverflowException instead of wrapping.
            sqlInfoGameTypeBind.IdGameType = Convert.ToUInt64(Convert.ToInt32(dbDataRecord[i++]));
            sqlInfoGameTypeBind.NameGameType = (string)dbDataRecord[i++];
            sqlInfoGameTypeBind.IdFormation = Convert.ToUInt64(Convert.ToInt32(dbDataRecord[i++]));
            sqlInfoGameTypeBind.NameFormation = (string)dbDataRecord[i++];

            return sqlInfoGameTypeBind; 
        }

        protected override void BuildSqlDictionary(SqlDictionary sqlDictionary, DbDataReader reader)
        {
            // The cast requires the dictionary type produced by GetDictionary; any other
            // SqlDictionary subtype throws InvalidCastException.
            SqlDictionaryInfoGameType sqlDictionaryInfoGameType = (SqlDictionaryInfoGameType)sqlDictionary;

            foreach (DbDataRecord dbDataRecord in reader)
            {
                SqlInfoGameTypeBind sqlInfoGameTypeBind = (SqlInfoGameTypeBind)this.BindRecord(dbDataRecord);

                SqlInfoGameType sqlInfoGameType = null;
                // Rows are grouped by game type id. The first row for an id creates the entry with
                // an empty formation map, and later rows reuse that entry. Example: rows (1,10),
                // (1,11) and (2,12) give two game types, the first holding formations 10 and 11.
                if (sqlDictionaryInfoGameType.Data.ContainsKey(sqlInfoGameTypeBind.IdGameType))
                {
                    sqlInfoGameType = sqlDictionaryInfoGameType.Data[sqlInfoGameTypeBind.IdGameType];
                }
                else
                {
                    sqlInfoGameType = new SqlInfoGameType();
                    sqlInfoGameType.Id = sqlInfoGameTypeBind.IdGameType;
                    sqlInfoGameType.Name = sqlInfoGameTypeBind.NameGameType;
                    sqlInfoGameType.DicFormation = new Dictionary<ulong, SqlInfoFormation>();
                    sqlDictionaryInfoGameType.Add(sqlInfoGameType);
                }

                SqlInfoFormation sqlInfoFormation = new SqlInfoFormation();
                sqlInfoFormation.Id = sqlInfoGameTypeBind.IdFormation;
                sqlInfoFormation.Name = sqlInfoGameTypeBind.NameFormation;
                sqlInfoFormation.IdGameType = sqlInfoGameTypeBind.IdGameType;

                // Dictionary.Add throws ArgumentException if the same formation id appears twice
                // under one game type.
                sqlInfoGameType.DicFormation.Add(sqlInfoFormation.Id, sqlInfoFormation);
            }

            sqlDictionary = sqlDictionaryInfoGameType;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryInfoGameType();
        }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            // This is a comma join filtered in WHERE, so game types that have no formation are not
            // returned.
            string query = "SELECT "
                    + "Game_Type.ID "
                    + ",Game_Type.CONSTANT "
                    + ",Formation.ID "
                    + ",Formation.CONSTANT "
                    + "FROM "
                    + " Game_Type "
                    + ",Formation "
                    + " WHERE "
                    + " Game_Type.ID = Formation.idGame_Type ";

            // With no filter or no Id, formations of every game type group are read. Otherwise
            // only the group whose idGame_Type_Group equals the filter's Id is read.
            if (sqlFilter != null && sqlFilter.Id != null)
            {
                query += " AND Game_Type.idGame_Type_Group = " + sqlFilter.Id + " ";
            }

            query += " ;";

            return query;
        }

        protected override string GetInsertQuery(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        protected override string GetUpdateQuery(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        protected override string GetDeleteQuery(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
