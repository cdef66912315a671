using Server.Sql.Tool.Stat;

namespace Server.Sql.Object
{
    /// <summary>
    /// A team stat with its rank among the league's teams, beside the same stat and rank of the
    /// opponent it is compared with (the client's team sheets).
    /// </summary>
    public class PropertieDescriptorWithRank : PropertieDescriptor
    {
        public uint RankAsUint { get; set; }
        public uint OpponentRank { get; set; }
        public object OpponentValue { get; set; }
        public uint MaxRank { get; set; }

        public PropertieDescriptorWithRank(string name, object value, string rank) : base(name, value)
        {
            uint parsed;
            RankAsUint = uint.TryParse(rank, out parsed) ? parsed : 0;
        }
    }
}
