/*
 * Moves player faces between SqlPlayerFace and SQL text: the player id plus two byte arrays,
 * written as x'...' blob literals through SqlTool.ByteArrayToString. Every qualified column name
 * is built from GetTableName, so SqlTablePlayerBadFace reuses all of it against its own table.
 * BindRecord delegates to the ref overload, which reads four columns from any start index.
 */
using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps SqlPlayerFace objects to TablePlayerFace: the player's id, the face picture and the
    /// face-generator parameters, both stored as blobs.
    /// </summary>
    public class SqlTablePlayerFace : SqlTable
    {
        public SqlTablePlayerFace()
        {
        }

        public SqlTablePlayerFace(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "TablePlayerFace";
        }

        public override string GetField()
        {
            return "  IdPlayer, FaceImage, FaceParameters ";
        }

        public override string GetTableField()
        {
            // SqlTablePlayerFaceLight overrides this to select IdPlayer alone.
            return "  " + GetTableName() + ".IdPlayer, " + GetTableName() + ".FaceImage, " + GetTableName() + ".FaceParameters ";
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlPlayerFace face = (SqlPlayerFace)sqlObject;
            // A missing player id is written as the NULL keyword; the blobs have no such check and
            // are always wrapped in x'...'.
            string values = " " + (face.IdPlayer.HasValue ? face.IdPlayer.ToString() : "NULL");
            values += ", x'" + SqlTool.ByteArrayToString(face.FaceImage) + "'";
            values += ", x'" + SqlTool.ByteArrayToString(face.FaceParameters) + "' ";
            return values;
        }

        /// <summary>
        /// Only non-null members add a piece, so a face with only FaceImage set gives ", FaceImage
        /// = x'...' ". The result ends with a space even when it is otherwise empty.
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlPlayerFace face = (SqlPlayerFace)sqlObject;
            string values = string.Empty;
            if (face.IdPlayer != null)
                values += ", IdPlayer = " + face.IdPlayer;
            if (face.FaceImage != null)
                values += ", FaceImage = x'" + SqlTool.ByteArrayToString(face.FaceImage) + "'";
            if (face.FaceParameters != null)
                values += ", FaceParameters = x'" + SqlTool.ByteArrayToString(face.FaceParameters) + "'";
            return values + " ";
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            int i = 0;
            // Starts at column 0, where the ID is.
            return BindRecord(dbDataRecord, new SqlPlayerFace(), ref i);
        }

        /// <summary>
        /// Reads the face from column i on (ID, IdPlayer, FaceImage, FaceParameters) and leaves i
        /// past it; a NULL player id or blob stays null.
        /// </summary>
        public SqlObject BindRecord(DbDataRecord dbDataRecord, SqlPlayerFace face, ref int i)
        {
            face.Id = Convert.ToUInt64(dbDataRecord[i++]);
            // IsDBNull and the read both use the same i, so i is moved on afterwards by a separate
            // i++.
            face.IdPlayer = dbDataRecord.IsDBNull(i) ? (ulong?)null : Convert.ToUInt64(dbDataRecord[i]);
            i++;
            face.FaceImage = dbDataRecord.IsDBNull(i) ? null : (byte[])dbDataRecord[i];
            i++;
            face.FaceParameters = dbDataRecord.IsDBNull(i) ? null : (byte[])dbDataRecord[i];
            i++;
            return face;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryPlayerFace();
        }
    }
}
