using System;
using Server.Sql.Object;

namespace Server.Sql.Join
{
    /// <summary>
    /// What the character list reads of a manager: the league of its team and, in the pro
    /// leagues, the purchase that opened it.
    /// </summary>
    public partial class SqlFullManager
    {
        public TypeLeague TypeLeague;
        public SqlPurchase PurchaseLeaguePro;
    }
}
