/*
 * Builds the WHERE-clause text for budget queries from two optional identifiers, adding one
 * TableBudget condition for each identifier that has a value.
 */
namespace Server.Sql.Filter
{
    public class SqlFilterBudget : SqlFilter
    {
        #region Champs
        public ulong? IdWorld;
        
        public uint? IdTeam;
        #endregion

        #region Constructeur
        public SqlFilterBudget()
            : base()
        {
            IdWorld = null;
            IdTeam = null;
        }
        #endregion

        #region SqlFilter
        public override string GetFilter()
        {
            // The always-true " 0 = 0 " seed lets every condition start with AND; with only
            // IdWorld = 3 the result is " 0 = 0  AND TableBudget.IdWorld = 3 ".
            string request = " 0 = 0 ";

            if (IdWorld.HasValue)
                request += " AND TableBudget.IdWorld = " + IdWorld + " ";

            if (IdTeam.HasValue)
                request += " AND TableBudget.IdTeam = " + IdTeam + " ";

            return request;
        }
        #endregion
    }
}
