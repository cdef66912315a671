using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Join {
	/// <summary>
	/// Interface permettant d'assurer les jointures automatiques avec les objets SQL
	/// </summary>
	public interface ISqlJoinPlayer {
		string GetTableName();
		string GetJoin(string tableName);
		string GetField();
		/// <summary>
		/// Unlike the draft interface, this one also exposes GetTableField.
		/// </summary>
		string GetTableField();

		/// <summary>
		/// i is passed by ref so the next join can continue reading from the column where this one
		/// stopped.
		/// </summary>
		SqlObject BindRecord(DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i);
	}
}
