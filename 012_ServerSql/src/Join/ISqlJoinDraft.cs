using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Join {
	/// <summary>
	/// Interface permettant d'assurer les jointures automatiques avec les objets SQL
	/// </summary>
	public interface ISqlJoinDraft {
		/// <summary>
		/// This matches ISqlJoinPlayer, except that the bind target is typed as SqlDraftRoundJoin.
		/// </summary>
		string GetTableName();
		string GetJoin(string tableName);
		string GetField();
		/// <summary>
		/// i is passed by ref so the implementer can advance the column index past the fields it
		/// reads.
		/// </summary>
		SqlObject BindRecord(DbDataRecord dbDataRecord, SqlDraftRoundJoin sqlPlayer, ref int i);
	}
}
