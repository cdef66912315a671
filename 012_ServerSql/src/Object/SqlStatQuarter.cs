/*
 * Serializable record linking a quarter to a match. The default constructor sets IdStatMatch to 0
 * and leaves IndexInMatch null; the other constructor fills both fields.
 */
namespace Server.Sql.Object
{
    using System;


    [Serializable]
    public class SqlStatQuarter : SqlObject
    {
        public UInt64? IdStatMatch;
        public byte? IndexInMatch;


        // Constructor
        public SqlStatQuarter()
        {
            this.IdStatMatch = 0;
            
        }
        public SqlStatQuarter(UInt64 idStatMatch, byte index)
        {
            this.IdStatMatch = idStatMatch;
            this.IndexInMatch = index;

        }
    }
}
