namespace Tool.Player
{
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Table;
    using Server.Sql.Object;
    using Server.Sql.Join;

    /// <summary>
    /// Association entre l'objet SqlPlayer et sa valeur calculée (exploitations spéciales)
    /// </summary>
    public class PlayerAverage
    {
        /// <summary>
        /// Fields are set by Average.GetPlayersAverage.
        /// </summary>
        public SqlPlayer sqlPlayer;
        public float average;
        /// <summary>
        /// Annual salary divided by average, or -1 when no contract join is present; higher means
        /// more paid per rating point.
        /// </summary>
        public float salaryRatio;
    }
}
