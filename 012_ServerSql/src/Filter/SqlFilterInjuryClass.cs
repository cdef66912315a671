namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of SqlTableInjuryClass's select (TypeInjury joined to TableInjuryClass): the class of
    /// one injury type.
    /// </summary>
    [Serializable]
    public class SqlFilterInjuryClass : SqlFilter
    {
        public TypeInjury? TypeInjury;

        public override string GetFilter()
        {
            string query = Id != null ? " TableInjuryClass.ID = " + Id + " " : " 0 = 0 ";
            if (TypeInjury != null)
                query += " AND TypeInjury.ID = " + (byte)TypeInjury.Value + " ";
            return query;
        }
    }
}
