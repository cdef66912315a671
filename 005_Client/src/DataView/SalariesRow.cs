using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>A row of the salaries page: a player and his contract's salary.</summary>
    public class SalariesRow
    {
        public SqlPlayer Player { get; set; }
        public uint Salary { get; set; }
        public string EndContract { get; set; }
    }
}
