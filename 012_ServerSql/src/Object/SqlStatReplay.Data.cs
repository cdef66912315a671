namespace Server.Sql.Object
{
    public partial class SqlStatReplay
    {
        /// <summary>
        /// The serialized match replay (SLReplay's MatchReplay.ToByteArray).
        /// </summary>
        public byte[] Data;
    }
}
