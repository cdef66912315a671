/*
 * Serializable phase of a playbook action, before or after the snap.
 */
namespace Server.Sql.Specific {
	[System.Serializable]
	public enum Playbook_Actions_Step {
		Undefined,
		PRE_SNAP,
		POST_SNAP
   }
}
