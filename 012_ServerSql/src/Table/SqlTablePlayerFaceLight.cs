using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// TablePlayerFace without its pictures: the id and the player of each face, for lists that
    /// only ask which faces are free.
    /// </summary>
    public class SqlTablePlayerFaceLight : SqlTablePlayerFace
    {
        public SqlTablePlayerFaceLight()
        {
        }

        public SqlTablePlayerFaceLight(SqlHandler sqlHandler) : base(sqlHandler)
        {
        }

        public override string GetTableField()
        {
            return "  " + GetTableName() + ".IdPlayer ";
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlPlayerFace face = new SqlPlayerFace();
            face.Id = Convert.ToUInt64(dbDataRecord[0]);
            face.IdPlayer = dbDataRecord.IsDBNull(1) ? (ulong?)null : Convert.ToUInt64(dbDataRecord[1]);
            return face;
        }
    }
}
