/*
 * Serializable SqlObject carrying a player type id, a number and a replacement player type id, all
 * nullable.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlInfoPlayerTypeReplace : SqlObject
    {
        public UInt32? IdPlayerType;
        public int? Number;
        public UInt32? IdPlayerTypeReplace;
    }
}
