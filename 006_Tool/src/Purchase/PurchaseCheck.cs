/*
 * Tells whether a manager has bought a given option by looking up one purchase row for that
 * character id and purchase type. The three public checks each fix a single type, and Instance
 * hands out one shared checker created on first use.
 */
namespace Tool.Purchase
{
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;

    public class PurchaseCheck
    {
        private static Tool.Purchase.PurchaseCheck _instance;

        /// <summary>
        /// Returns true when SelectUnique finds a row for the manager and type; a null result means
        /// no such purchase.
        /// </summary>
        private bool IsPurchaseOption(ulong idManager, TypePurchase typePurchase, SqlHandler connection)
        {
            return (SqlQuery.SelectUnique<SqlPurchase, SqlTablePurchase>(new SqlFilterPurchase
            {
                IdCharacter = new ulong?(idManager),
                TypePurchase = new TypePurchase?(typePurchase)
            }, connection) != null);
        }

        public bool IsRosterOption(ulong idManager, SqlHandler connection)
        {
            return this.IsPurchaseOption(idManager, TypePurchase.eRoster, connection);
        }

        public bool IsGamePlanOption(ulong idManager, SqlHandler connection)
        {
            return this.IsPurchaseOption(idManager, TypePurchase.eGamePlan, connection);
        }

        public bool IsPlaybookOption(ulong idManager, SqlHandler connection)
        {
            return this.IsPurchaseOption(idManager, TypePurchase.ePlayBook, connection);
        }

        /// <summary>
        /// Creates the checker on the first read and returns that same object afterwards.
        /// </summary>
        public static Tool.Purchase.PurchaseCheck Instance
        {
            get
            {
                if (Tool.Purchase.PurchaseCheck._instance == null)
                {
                    Tool.Purchase.PurchaseCheck._instance = new Tool.Purchase.PurchaseCheck();
                }
                return Tool.Purchase.PurchaseCheck._instance;
            }
        }
    }
}
