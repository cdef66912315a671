/*
 * Reads player type rows into SqlPlayerType. Each row holds the creation range of every stat and a
 * potential for six physical stats. Only the select side is built here: GetTableField lists 46
 * columns, and BindRecord reads the ID followed by exactly those columns, by position. The insert
 * and update builders are not overridden, so those come from SqlTable. Adding, removing or moving
 * a column means editing GetTableField and BindRecord the same way, since no column is matched by
 * name.
 */
using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps the Player_Type rows, the creation ranges and potentials of each player type, to
    /// SqlPlayerType. Read only. The columns come in the order SqlTablePlayerTypeWithGenerator
    /// reads them: for each stat its minimum, its maximum and, for six stats, its potential.
    /// </summary>
    public class SqlTablePlayerType : SqlTable
    {
        public SqlTablePlayerType() { }
        public SqlTablePlayerType(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }

        public override string GetTableName() { return "Player_Type"; }

        /// <summary>
        /// The column names, including Strenght and Potentiel, must match the Player_Type table
        /// exactly. The string is built in pieces, each after the first starting with a comma.
        /// </summary>
        public override string GetTableField()
        {
            // The 14 stats from Height to Kick have only a minimum and a maximum, 28 columns in
            // all.
            string query = "  Height_Creation_Min ";
            query += ", Height_Creation_Max ";
            query += ", Weight_Creation_Min ";
            query += ", Weight_Creation_Max ";
            query += ", Moral_Creation_Min ";
            query += ", Moral_Creation_Max ";
            query += ", Playmaker_Creation_Min ";
            query += ", Playmaker_Creation_Max ";
            query += ", Work_Ethic_Creation_Min ";
            query += ", Work_Ethic_Creation_Max ";
            query += ", Life_Style_Creation_Min ";
            query += ", Life_Style_Creation_Max ";
            query += ", Resistance_Creation_Min ";
            query += ", Resistance_Creation_Max ";
            query += ", Coordination_Creation_Min ";
            query += ", Coordination_Creation_Max ";
            query += ", Intelligence_Creation_Min ";
            query += ", Intelligence_Creation_Max ";
            query += ", Discipline_Creation_Min ";
            query += ", Discipline_Creation_Max ";
            query += ", Arm_Creation_Min ";
            query += ", Arm_Creation_Max ";
            query += ", Hand_Creation_Min ";
            query += ", Hand_Creation_Max ";
            query += ", Foot_Creation_Min ";
            query += ", Foot_Creation_Max ";
            query += ", Kick_Creation_Min ";
            query += ", Kick_Creation_Max ";
            // From Strenght on, each of the six stats has a third column, its potential, giving 18
            // more columns and 46 in total.
            query += ", Strenght_Creation_Min ";
            query += ", Strenght_Creation_Max ";
            query += ", Strenght_Potentiel ";
            query += ", Speed_Creation_Min ";
            query += ", Speed_Creation_Max ";
            query += ", Speed_Potentiel ";
            query += ", Acceleration_Creation_Min ";
            query += ", Acceleration_Creation_Max ";
            query += ", Acceleration_Potentiel ";
            query += ", Agility_Creation_Min ";
            query += ", Agility_Creation_Max ";
            query += ", Agility_Potentiel ";
            query += ", Jumping_Creation_Min ";
            query += ", Jumping_Creation_Max ";
            query += ", Jumping_Potentiel ";
            query += ", Stamina_Creation_Min ";
            query += ", Stamina_Creation_Max ";
            query += ", Stamina_Potentiel ";
            // The returned text begins with two spaces and ends with a space, like the other
            // tables' column lists.
            return query;
        }

        /// <summary>
        /// Reads by position. Index 0 is the ID, which GetTableField does not list, and each
        /// following index is the next column of GetTableField, so the reads here follow that list
        /// line for line.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlPlayerType sqlPlayerType = new SqlPlayerType();
            int i = 0;
            sqlPlayerType.Id = Convert.ToUInt64(dbDataRecord[i++]);
            // Height_Creation_Min is at index 1 and Kick_Creation_Max at index 28, after the 14
            // minimum and maximum pairs.
            sqlPlayerType.Height_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Height_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Weight_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Weight_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Moral_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Moral_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Playmaker_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Playmaker_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Work_Ethic_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Work_Ethic_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Life_Style_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Life_Style_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Resistance_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Resistance_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Coordination_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Coordination_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Intelligence_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Intelligence_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Discipline_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Discipline_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Arm_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Arm_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Hand_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Hand_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Foot_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Foot_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Kick_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Kick_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            // The triples start here: Strenght_Creation_Min is index 29, Strenght_Creation_Max is
            // 30 and Strenght_Potentiel is 31. Each later stat adds 3, so Speed starts at 32.
            sqlPlayerType.Strenght_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Strenght_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Strenght_Potentiel = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Speed_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Speed_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Speed_Potentiel = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Acceleration_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Acceleration_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Acceleration_Potentiel = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Agility_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Agility_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Agility_Potentiel = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Jumping_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Jumping_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Jumping_Potentiel = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Stamina_Creation_Min = Convert.ToInt32(dbDataRecord[i++]);
            sqlPlayerType.Stamina_Creation_Max = Convert.ToInt32(dbDataRecord[i++]);
            // Stamina_Potentiel is the last index, 46, matching the 46 listed columns plus the ID;
            // every value goes through Convert.ToInt32, which throws on DBNull.
            sqlPlayerType.Stamina_Potentiel = Convert.ToInt32(dbDataRecord[i++]);
            return sqlPlayerType;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryPlayerType(); }
    }
}
