/*
 * Binds player-type rows, whose columns describe a generator for each player attribute, into
 * SqlPlayerTypeWithGenerator objects. It also names the dictionary type that holds them. Binding
 * uses only column ordinals, so the select must return columns in exactly the order read here.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Tool;
using ToolDB.Utils.Sql.Object;

namespace ToolDB.Utils.Sql.Table
{
    public class SqlTablePlayerTypeWithGenerator : SqlTablePlayerType
    {
        /// <summary>
        /// Column 0 is the id. Columns 1 to 14 are seven pairs for AttributeGenerator and 15 to 28
        /// seven pairs for AttributePartialGenerator. Columns 29 to 46 are six triples for
        /// AttributePotentialGenerator, with 1f fixed as third argument. That makes 47 columns;
        /// e.g. StrenghtGen takes columns 29 and 30, then 1f, then column 31.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // CharacGen = { ... } has no new, so C# sets these members on the CharacGen object the
            // new instance already holds. LoyaltyGen is not read from the record: every row gets
            // the fixed 20f and 80f. Convert.ToInt32 throws InvalidCastException on DBNull, so
            // every column read must be non-null.
            return new SqlPlayerTypeWithGenerator
            {
                Id = Convert.ToUInt64(dbDataRecord[0]),

                CharacGen =
                    {
                        HeightGen = new AttributeGenerator(Convert.ToInt32(dbDataRecord[1]), Convert.ToInt32(dbDataRecord[2])),
                        WeightGen = new AttributeGenerator(Convert.ToInt32(dbDataRecord[3]), Convert.ToInt32(dbDataRecord[4])),
                        MoralGen = new AttributeGenerator(Convert.ToInt32(dbDataRecord[5]), Convert.ToInt32(dbDataRecord[6])),
                        PlaymakerGen = new AttributeGenerator(Convert.ToInt32(dbDataRecord[7]), Convert.ToInt32(dbDataRecord[8])),
                        WorkEthicGen = new AttributeGenerator(Convert.ToInt32(dbDataRecord[9]), Convert.ToInt32(dbDataRecord[10])),
                        LifeStyleGen = new AttributeGenerator(Convert.ToInt32(dbDataRecord[11]), Convert.ToInt32(dbDataRecord[12])),
                        ResistanceGen = new AttributeGenerator(Convert.ToInt32(dbDataRecord[13]), Convert.ToInt32(dbDataRecord[14])),
                        LoyaltyGen = new AttributeGenerator(20f, 80f),

                        CoordinationGen = new AttributePartialGenerator(Convert.ToInt32(dbDataRecord[15]), Convert.ToInt32(dbDataRecord[16])),
                        IntelligenceGen = new AttributePartialGenerator(Convert.ToInt32(dbDataRecord[17]), Convert.ToInt32(dbDataRecord[18])),
                        DisciplineGen = new AttributePartialGenerator(Convert.ToInt32(dbDataRecord[19]), Convert.ToInt32(dbDataRecord[20])),

                        ArmGen = new AttributePartialGenerator(Convert.ToInt32(dbDataRecord[21]), Convert.ToInt32(dbDataRecord[22])),
                        HandGen = new AttributePartialGenerator(Convert.ToInt32(dbDataRecord[23]), Convert.ToInt32(dbDataRecord[24])),
                        FootGen = new AttributePartialGenerator(Convert.ToInt32(dbDataRecord[25]), Convert.ToInt32(dbDataRecord[26])),
                        KickGen = new AttributePartialGenerator(Convert.ToInt32(dbDataRecord[27]), Convert.ToInt32(dbDataRecord[28])),

                        StrenghtGen = new AttributePotentialGenerator(Convert.ToInt32(dbDataRecord[29]), Convert.ToInt32(dbDataRecord[30]), 1f, Convert.ToInt32(dbDataRecord[31])),
                        SpeedGen = new AttributePotentialGenerator(Convert.ToInt32(dbDataRecord[32]), Convert.ToInt32(dbDataRecord[33]), 1f, Convert.ToInt32(dbDataRecord[34])),
                        AccelerationGen = new AttributePotentialGenerator(Convert.ToInt32(dbDataRecord[35]), Convert.ToInt32(dbDataRecord[36]), 1f, Convert.ToInt32(dbDataRecord[37])),
                        AgilityGen = new AttributePotentialGenerator(Convert.ToInt32(dbDataRecord[38]), Convert.ToInt32(dbDataRecord[39]), 1f, Convert.ToInt32(dbDataRecord[40])),
                        JumpingGen = new AttributePotentialGenerator(Convert.ToInt32(dbDataRecord[41]), Convert.ToInt32(dbDataRecord[42]), 1f, Convert.ToInt32(dbDataRecord[43])),
                        StaminaGen = new AttributePotentialGenerator(Convert.ToInt32(dbDataRecord[44]), Convert.ToInt32(dbDataRecord[45]), 1f, Convert.ToInt32(dbDataRecord[46]))
                    }
                ,
            };
        }

        /// <summary>
        /// Returns an empty SqlDictionaryPlayerTypeWithGenerator, the collection type paired with
        /// records bound by this table.
        /// </summary>
        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryPlayerTypeWithGenerator();
        }
    }
}
