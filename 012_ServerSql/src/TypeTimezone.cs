/*
 * Serializable timezone values, where GMT_M_12 is 1, GMT_0_0 is 13 and GMT_P_12 is 25.
 */
namespace Server.Sql {
    [System.Serializable]
    public enum TypeTimezone {
		Undefined,
		GMT_M_12,
		GMT_M_11,
		GMT_M_10,
		GMT_M_9,
		GMT_M_8,
		GMT_M_7,
		GMT_M_6,
		GMT_M_5,
		GMT_M_4,
		GMT_M_3,
		GMT_M_2,
		GMT_M_1,
		GMT_0_0,
		GMT_P_1,
		GMT_P_2,
		GMT_P_3,
		GMT_P_4,
		GMT_P_5,
		GMT_P_6,
		GMT_P_7,
		GMT_P_8,
		GMT_P_9,
		GMT_P_10,
		GMT_P_11,
		GMT_P_12
	}
}
