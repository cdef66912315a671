namespace Server.Sql.Object
{
    public partial class SqlGamePlanCriteria
    {
        public SqlGamePlanCriteria()
        {
        }

        /// <summary>A criteria row named by its id only, as a delete takes it.</summary>
        public SqlGamePlanCriteria(ulong id)
        {
            Id = id;
        }
    }
}
