/*
 * SQL statement kinds, where SELECT is 0 and therefore the default.
 */
namespace Server.Sql {
	public enum TypeQuery {
		SELECT,
		INSERT,
		UPDATE,
		DELETE
	}
}
