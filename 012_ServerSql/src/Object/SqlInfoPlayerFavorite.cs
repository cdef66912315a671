/*
 * Carries exactly the fields and JobString of SqlInfoPlayerOrder, adding nothing.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlInfoPlayerFavorite : SqlInfoPlayerOrder
    {
    }
}
