/*
 * Plain data object of nullable fields recording a player's training result type, Value and
 * RegisValue, with null meaning unset.
 */
using System;

namespace Server.Sql.Object
{
    public class SqlTrainingResult:SqlObject
    {
        public System.UInt64? IdPlayer;
        public System.Nullable<TypeTrainingResult> TypeTrainingResult;
        public System.Nullable<float> Value;
        public System.Nullable<float> RegisValue;
    }
}
