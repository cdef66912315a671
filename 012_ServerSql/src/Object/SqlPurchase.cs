/*
 * Serializable purchase record. Its fields are non-nullable, so unset ones read as zero or the
 * enum's default.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlPurchase:SqlObject
    {
        public UInt32 IdAccount;
        public UInt32 IdCharacter;
        public TypePurchase TypePurchase;
        public UInt16 ExpirationSeason;
        public TypeDay ExpirationDay;
    }
}
