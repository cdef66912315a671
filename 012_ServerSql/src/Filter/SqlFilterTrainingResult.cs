/*
 * Produces WHERE and ORDER BY text for training results: the base filter plus one condition for
 * each field that has a value, sorted by player and then by result type.
 */
namespace Server.Sql.Filter
{
    /// <summary>
    /// Filtre sur les résultats/echec d'un entrainement
    /// </summary>
    public class SqlFilterTrainingResult : SqlFilter
    {
        public ulong? IdPlayer;
        public TypeTrainingResult? TypeTrainingResult;
        public float? Value;
        public uint? IdTeam;

        public SqlFilterTrainingResult()
            : base()
        {
            IdPlayer = null;
            TypeTrainingResult = null;
            Value = null;
        }

        /// <summary>
        /// Renvoi les critères de recherche formatés pour la requête SQL.
        /// </summary>
        /// <returns></returns>
        public override string GetFilter()
        {
            string sRequest = base.GetFilter();

            if (IdPlayer.HasValue)
                sRequest += " AND TableTrainingResult.IdPlayer = " + IdPlayer.Value + " ";

            if (TypeTrainingResult.HasValue)
                sRequest += " AND TableTrainingResult.TypeTrainingResult = " + (byte)this.TypeTrainingResult.Value + " ";

            if (Value.HasValue)
                sRequest += " AND TableTrainingResult.Value = " + Value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ";

            if (IdTeam.HasValue)
                sRequest += " AND TableTrainingResult.IdPlayer = TablePlayer.ID AND TablePlayer.IdTeam = " + IdTeam.Value + " ";

            return sRequest;
        }

        public override string GetOrderBy()
        {
            return " IdPlayer, TypeTrainingResult";
        }
    }
}
