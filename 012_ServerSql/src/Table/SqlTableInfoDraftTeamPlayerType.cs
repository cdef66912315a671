/*
 * Stores an ordered list of wanted player types for each team. GetValue, GetFieldValue and
 * BindRecord all map the object's Order property onto the Number column. After the leading ID,
 * they keep the column order IdTeam, TypePlayer, Number. This class overrides neither list-based
 * update builder, so those come from SqlTable.
 */
using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps InfoDraftTeamPlayerType, the player types a team wants in the draft in their order,
    /// to SqlInfoDraftTeamPlayerType. Order is stored in the Number column, as its filter reads it.
    /// </summary>
    public class SqlTableInfoDraftTeamPlayerType : SqlTable
    {
        public SqlTableInfoDraftTeamPlayerType() { }
        public SqlTableInfoDraftTeamPlayerType(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }

        public override string GetTableName() { return "InfoDraftTeamPlayerType"; }
        public override string GetField() { return "  IdTeam, TypePlayer, Number "; }
        public override string GetTableField() { return GetField(); }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlInfoDraftTeamPlayerType info = (SqlInfoDraftTeamPlayerType)sqlObject;
            string s = "  " + info.IdTeam;
            // TypePlayer must be set, since .Value throws on null; the enum is written as its int
            // value, while Order is written as it is.
            s += ", " + (int)info.TypePlayer.Value;
            s += ", " + info.Order + " ";
            return s;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlInfoDraftTeamPlayerType info = (SqlInfoDraftTeamPlayerType)sqlObject;
            string s = "";
            if (info.IdTeam.HasValue) s += ", IdTeam = " + info.IdTeam;
            if (info.TypePlayer.HasValue) s += ", TypePlayer = " + (int)info.TypePlayer.Value;
            // The property is Order but the column is Number, so SQL that filters or sorts on the
            // order must name Number.
            if (info.Order.HasValue) s += ", Number = " + info.Order;
            return s;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlInfoDraftTeamPlayerType info = new SqlInfoDraftTeamPlayerType();
            int i = 0;
            info.Id = Convert.ToUInt64(dbDataRecord[i++]);
            // IdTeam is read as UInt32 and Order as a byte, so a stored Number above 255 makes
            // Convert.ToByte throw OverflowException.
            info.IdTeam = Convert.ToUInt32(dbDataRecord[i++]);
            info.TypePlayer = (Player_Type)Convert.ToInt32(dbDataRecord[i++]);
            info.Order = Convert.ToByte(dbDataRecord[i++]);
            return info;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryInfoDraftTeamPlayerType(); }
    }
}
