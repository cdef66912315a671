/*
 * Pairs a nullable game id with a nullable game class.
 */
using System;
using Server.Sql.Object;

namespace Server.Sql.Object
{
    public class SqlInfoGameClass : SqlObject
    {
        public Nullable<UInt32> IdGame;
        public Nullable<TypeGameClass> TypeGameClass;
    }
}
