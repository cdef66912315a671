/*
 * Lets an object attach SqlObject joins and fetch one back by its type.
 */
using Server.Sql.Object;

namespace Server.Sql.Join {
	public interface IObjectJoin {
		void AddJoin(SqlObject obj);
		U GetJoin<U>() where U : SqlObject;
	}
}
