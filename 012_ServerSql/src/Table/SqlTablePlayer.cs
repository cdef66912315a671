/*
 * Maps players to and from the TablePlayer table. It builds SQL text from a SqlPlayer and reads a
 * SqlPlayer back from a data record. An insert writes every column, using GetField for the names
 * and GetValue for the values, and the two must list the same columns in the same order. An update
 * writes only the columns that are set, either as the two parallel lists from GetUpdateField and
 * GetUpdateValue or as one assignment string from GetFieldValue. BindRecord reads the other way
 * and expects Id first, then the columns in GetField order.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using Server.Sql.Object;

#endregion

namespace Server.Sql.Table
{
    /// <summary>
    /// The same 43 columns appear in seven places below: GetUpdateField, GetUpdateValue, GetField,
    /// GetTableField, GetValue, GetFieldValue and BindRecord. To add, remove or move a column,
    /// change every one of these at the same position. If they fall out of step, names and values
    /// pair up wrongly or a record is read into the wrong properties.
    /// </summary>
    public class SqlTablePlayer : SqlTable
    {
        /// <summary>
        /// Creates a table with no handler; only the constructor that takes a SqlHandler calls
        /// SetSqlHandler.
        /// </summary>
        public SqlTablePlayer()
        {
        }

        /// <summary>
        /// Doubles every double quote so the text can sit inside a double-quoted literal: O"Neil
        /// becomes O""Neil, and the callers then wrap it as "O""Neil". Null stays null, and string
        /// concatenation writes null as nothing, so a null name gives the empty literal "".
        /// </summary>
        private static string EscapeText(string value)
        {
            return value == null ? null : value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Writes a float with a dot as decimal separator whatever the server locale. Null gives
        /// 0, so an insert of an unset number still lists a value.
        /// </summary>
        protected static string FormatFloat(float? value)
        {
            // For example, 72.5f is written as 72.5 here, where a culture with a decimal comma
            // would give 72,5.
            return value == null ? "0" : value.Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the names of only the columns that are set, always in column order. Its tests
        /// and order match GetUpdateValue one for one, so entry k here names the column whose
        /// literal is entry k there. For a player with only Name and Speed set, the result is "
        /// Name ", " Speed ".
        /// </summary>
        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            // The cast throws InvalidCastException if another kind of SqlObject is passed; every
            // method here that takes a SqlObject uses the same cast.
            SqlPlayer sqlPlayer = (SqlPlayer) sqlObject;

            // Starts empty, so a player with nothing set (and Position 0) gives an empty list.
            List<string> fields = new List<string>();

            if (sqlPlayer.Surname != null)
            {
                fields.Add(" Surname ");
            }

            if (sqlPlayer.Name != null)
            {
                fields.Add(" Name ");
            }

            if (sqlPlayer.IdWorld != null)
            {
                fields.Add(" IdWorld ");
            }

            if (sqlPlayer.TypeLeague != null)
            {
                fields.Add(" TypeLeague ");
            }

            if (sqlPlayer.IdTeam != null)
            {
                fields.Add(" IdTeam ");
            }

            if (sqlPlayer.IdTeamPrevious != null)
            {
                fields.Add(" IdTeamPrevious ");
            }

            if (sqlPlayer.IdPlayerType != null)
            {
                fields.Add(" IdPlayerType ");
            }

            if (sqlPlayer.Titular != null)
            {
                fields.Add(" Titular ");
            }

            if (sqlPlayer.IdTeamHighSchool != null)
            {
                fields.Add(" IdTeamHighSchool ");
            }

            if (sqlPlayer.IdTeamUniversity != null)
            {
                fields.Add(" IdTeamUniversity ");
            }

            if (sqlPlayer.Signed != null)
            {
                fields.Add(" Signed ");
            }

            if (sqlPlayer.Number != null)
            {
                fields.Add(" Number ");
            }

            if (sqlPlayer.Year != null)
            {
                fields.Add(" Year ");
            }

            if (sqlPlayer.Height != null)
            {
                fields.Add(" Height ");
            }

            if (sqlPlayer.Weight != null)
            {
                fields.Add(" Weight ");
            }

            if (sqlPlayer.Strenght != null)
            {
                fields.Add(" Strenght ");
            }

            if (sqlPlayer.Speed != null)
            {
                fields.Add(" Speed ");
            }

            if (sqlPlayer.Acceleration != null)
            {
                fields.Add(" Acceleration ");
            }

            if (sqlPlayer.Agility != null)
            {
                fields.Add(" Agility ");
            }

            if (sqlPlayer.Jumping != null)
            {
                fields.Add(" Jumping ");
            }

            if (sqlPlayer.Stamina != null)
            {
                fields.Add(" Stamina ");
            }

            if (sqlPlayer.Resistance != null)
            {
                fields.Add(" Resistance ");
            }

            if (sqlPlayer.Coordination != null)
            {
                fields.Add(" Coordination ");
            }

            if (sqlPlayer.Intelligence != null)
            {
                fields.Add(" Intelligence ");
            }

            if (sqlPlayer.Discipline != null)
            {
                fields.Add(" Discipline ");
            }

            if (sqlPlayer.Moral != null)
            {
                fields.Add(" Moral ");
            }

            if (sqlPlayer.Playmaker != null)
            {
                fields.Add(" Playmaker ");
            }

            if (sqlPlayer.Work_Ethic != null)
            {
                fields.Add(" Work_Ethic ");
            }

            if (sqlPlayer.Life_Style != null)
            {
                fields.Add(" Life_Style ");
            }

            if (sqlPlayer.Arm != null)
            {
                fields.Add(" Arm ");
            }

            if (sqlPlayer.Hand != null)
            {
                fields.Add(" Hand ");
            }

            if (sqlPlayer.Foot != null)
            {
                fields.Add(" Foot ");
            }

            if (sqlPlayer.Kick != null)
            {
                fields.Add(" Kick ");
            }

            if (sqlPlayer.Fame != null)
            {
                fields.Add(" Fame ");
            }

            if (sqlPlayer.Loyalty != null)
            {
                fields.Add(" Loyalty ");
            }

            if (sqlPlayer.Affinity != null)
            {
                fields.Add(" Affinity ");
            }

            if (sqlPlayer.AffinityOld != null)
            {
                fields.Add(" AffinityOld ");
            }

            if (sqlPlayer.RefuseToPlay != null)
            {
                fields.Add(" RefuseToPlay ");
            }

            if (sqlPlayer.WeekInjury != null)
            {
                fields.Add(" WeekInjury ");
            }

            if (sqlPlayer.WeekSuspension != null)
            {
                fields.Add(" WeekSuspension ");
            }

            // Position is tested against 0 rather than null, so an update never writes a position
            // of 0. GetUpdateValue and GetFieldValue use the same test, which keeps all three in
            // step.
            if (sqlPlayer.Position != 0)
            {
                fields.Add(" Position ");
            }

            if (sqlPlayer.IdSkillOne != null)
            {
                fields.Add(" IdSkillOne ");
            }

            if (sqlPlayer.IdSkillTwo != null)
            {
                fields.Add(" IdSkillTwo ");
            }

            return fields;
        }

        /// <summary>
        /// Returns one SQL literal for each set column, under the same tests and in the same order
        /// as GetUpdateField, so the two lists pair by index. With Name Ann and Speed 3.5 set, it
        /// returns the quoted text "Ann" (with a leading space) and then 3.5.
        /// </summary>
        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            SqlPlayer sqlPlayer = (SqlPlayer) sqlObject;

            // Starts empty; for a player with nothing set the list stays empty, matching the empty
            // name list.
            List<string> values = new List<string>();

            if (sqlPlayer.Surname != null)
            {
                // Only the two text columns are quoted and escaped; every other value below is a
                // bare number.
                values.Add(" \"" + EscapeText(sqlPlayer.Surname) + "\"");
            }

            if (sqlPlayer.Name != null)
            {
                values.Add(" \"" + EscapeText(sqlPlayer.Name) + "\"");
            }

            if (sqlPlayer.IdWorld != null)
            {
                values.Add(sqlPlayer.IdWorld.ToString());
            }

            if (sqlPlayer.TypeLeague != null)
            {
                // The enum is cast to byte first so that its number is written and not its member
                // name; BindRecord casts the byte back to the enum.
                values.Add(((byte) sqlPlayer.TypeLeague).ToString());
            }

            if (sqlPlayer.IdTeam != null)
            {
                values.Add(sqlPlayer.IdTeam.ToString());
            }

            if (sqlPlayer.IdTeamPrevious != null)
            {
                values.Add(sqlPlayer.IdTeamPrevious.ToString());
            }

            if (sqlPlayer.IdPlayerType != null)
            {
                values.Add(((byte) sqlPlayer.IdPlayerType).ToString());
            }

            if (sqlPlayer.Titular != null)
            {
                values.Add(sqlPlayer.Titular.ToString());
            }

            if (sqlPlayer.IdTeamHighSchool != null)
            {
                values.Add(sqlPlayer.IdTeamHighSchool.ToString());
            }

            if (sqlPlayer.IdTeamUniversity != null)
            {
                values.Add(sqlPlayer.IdTeamUniversity.ToString());
            }

            if (sqlPlayer.Signed != null)
            {
                // Convert.ToInt32 turns true into 1 and false into 0; BindRecord reads the value
                // back with Convert.ToBoolean.
                values.Add(Convert.ToInt32(sqlPlayer.Signed).ToString());
            }

            if (sqlPlayer.Number != null)
            {
                values.Add(sqlPlayer.Number.ToString());
            }

            if (sqlPlayer.Year != null)
            {
                values.Add(sqlPlayer.Year.ToString());
            }

            if (sqlPlayer.Height != null)
            {
                // The value was just checked, so FormatFloat's null fallback of 0 never applies in
                // this method.
                values.Add(FormatFloat(sqlPlayer.Height));
            }

            if (sqlPlayer.Weight != null)
            {
                values.Add(FormatFloat(sqlPlayer.Weight));
            }

            if (sqlPlayer.Strenght != null)
            {
                values.Add(FormatFloat(sqlPlayer.Strenght));
            }

            if (sqlPlayer.Speed != null)
            {
                values.Add(FormatFloat(sqlPlayer.Speed));
            }

            if (sqlPlayer.Acceleration != null)
            {
                values.Add(FormatFloat(sqlPlayer.Acceleration));
            }

            if (sqlPlayer.Agility != null)
            {
                values.Add(FormatFloat(sqlPlayer.Agility));
            }

            if (sqlPlayer.Jumping != null)
            {
                values.Add(FormatFloat(sqlPlayer.Jumping));
            }

            if (sqlPlayer.Stamina != null)
            {
                values.Add(FormatFloat(sqlPlayer.Stamina));
            }

            if (sqlPlayer.Resistance != null)
            {
                values.Add(FormatFloat(sqlPlayer.Resistance));
            }

            if (sqlPlayer.Coordination != null)
            {
                values.Add(FormatFloat(sqlPlayer.Coordination));
            }

            if (sqlPlayer.Intelligence != null)
            {
                values.Add(FormatFloat(sqlPlayer.Intelligence));
            }

            if (sqlPlayer.Discipline != null)
            {
                values.Add(FormatFloat(sqlPlayer.Discipline));
            }

            if (sqlPlayer.Moral != null)
            {
                values.Add(FormatFloat(sqlPlayer.Moral));
            }

            if (sqlPlayer.Playmaker != null)
            {
                values.Add(FormatFloat(sqlPlayer.Playmaker));
            }

            if (sqlPlayer.Work_Ethic != null)
            {
                values.Add(FormatFloat(sqlPlayer.Work_Ethic));
            }

            if (sqlPlayer.Life_Style != null)
            {
                values.Add(FormatFloat(sqlPlayer.Life_Style));
            }

            if (sqlPlayer.Arm != null)
            {
                values.Add(FormatFloat(sqlPlayer.Arm));
            }

            if (sqlPlayer.Hand != null)
            {
                values.Add(FormatFloat(sqlPlayer.Hand));
            }

            if (sqlPlayer.Foot != null)
            {
                values.Add(FormatFloat(sqlPlayer.Foot));
            }

            if (sqlPlayer.Kick != null)
            {
                values.Add(FormatFloat(sqlPlayer.Kick));
            }

            if (sqlPlayer.Fame != null)
            {
                // Fame and the columns after it are whole numbers and are written with plain
                // ToString.
                values.Add(sqlPlayer.Fame.ToString());
            }

            if (sqlPlayer.Loyalty != null)
            {
                values.Add(sqlPlayer.Loyalty.ToString());
            }

            if (sqlPlayer.Affinity != null)
            {
                values.Add(sqlPlayer.Affinity.ToString());
            }

            if (sqlPlayer.AffinityOld != null)
            {
                values.Add(sqlPlayer.AffinityOld.ToString());
            }

            if (sqlPlayer.RefuseToPlay != null)
            {
                // Written as 1 or 0, the same as Signed.
                values.Add(Convert.ToInt32(sqlPlayer.RefuseToPlay).ToString());
            }

            if (sqlPlayer.WeekInjury != null)
            {
                values.Add(sqlPlayer.WeekInjury.ToString());
            }

            if (sqlPlayer.WeekSuspension != null)
            {
                values.Add(sqlPlayer.WeekSuspension.ToString());
            }

            if (sqlPlayer.Position != 0)
            {
                values.Add(sqlPlayer.Position.ToString());
            }

            if (sqlPlayer.IdSkillOne != null)
            {
                values.Add(sqlPlayer.IdSkillOne.ToString());
            }

            if (sqlPlayer.IdSkillTwo != null)
            {
                values.Add(sqlPlayer.IdSkillTwo.ToString());
            }

            return values;
        }

        /// <summary>
        /// Passes the handler to the base class through SetSqlHandler, so a table built this way
        /// has it from the start.
        /// </summary>
        public SqlTablePlayer(SqlHandler sqlHandler)
        {
            this.SetSqlHandler(sqlHandler);
        }

        /// <summary>
        /// This name must match the TablePlayer. prefix typed into GetTableField, because that
        /// method writes the name itself and does not call this one.
        /// </summary>
        public override string GetTableName()
        {
            return "TablePlayer";
        }

        /// <summary>
        /// Lists the 43 insert columns, joined by commas, with spaces at both ends so the text can
        /// sit between other SQL words. Id is not in the list; only BindRecord reads it, at index
        /// 0. This order is the order in which GetValue writes values and, after Id, the order in
        /// which BindRecord reads them.
        /// </summary>
        public override string GetField()
        {
            string fields = "  Surname ";
            fields += ", Name ";
            fields += ", IdWorld ";
            fields += ", TypeLeague ";
            fields += ", IdTeam ";
            fields += ", IdTeamPrevious ";
            fields += ", IdPlayerType ";
            fields += ", Titular ";
            fields += ", IdTeamHighSchool ";
            fields += ", IdTeamUniversity ";
            fields += ", Signed ";
            fields += ", Number ";
            fields += ", Year ";
            fields += ", Height ";
            fields += ", Weight ";
            fields += ", Strenght ";
            fields += ", Speed ";
            fields += ", Acceleration ";
            fields += ", Agility ";
            fields += ", Jumping ";
            fields += ", Stamina ";
            fields += ", Resistance ";
            fields += ", Coordination ";
            fields += ", Intelligence ";
            fields += ", Discipline ";
            fields += ", Moral ";
            fields += ", Playmaker ";
            fields += ", Work_Ethic ";
            fields += ", Life_Style ";
            fields += ", Arm ";
            fields += ", Hand ";
            fields += ", Foot ";
            fields += ", Kick ";
            fields += ", Fame ";
            fields += ", Loyalty ";
            fields += ", Affinity ";
            fields += ", AffinityOld ";
            fields += ", RefuseToPlay ";
            fields += ", WeekInjury ";
            fields += ", WeekSuspension ";
            fields += ", Position ";
            fields += ", IdSkillOne ";
            fields += ", IdSkillTwo ";
            fields += " ";
            return fields;
        }

        /// <summary>
        /// Lists the same 43 columns in the same order as GetField, each prefixed with the table
        /// name so no name is ambiguous in a query that joins other tables with matching columns.
        /// Id is not listed, so a query that reads with BindRecord must select Id before these
        /// columns.
        /// </summary>
        public override string GetTableField()
        {
            string fields = "  TablePlayer.Surname ";
            fields += ", TablePlayer.Name ";
            fields += ", TablePlayer.IdWorld ";
            fields += ", TablePlayer.TypeLeague ";
            fields += ", TablePlayer.IdTeam ";
            fields += ", TablePlayer.IdTeamPrevious ";
            fields += ", TablePlayer.IdPlayerType ";
            fields += ", TablePlayer.Titular ";
            fields += ", TablePlayer.IdTeamHighSchool ";
            fields += ", TablePlayer.IdTeamUniversity ";
            fields += ", TablePlayer.Signed ";
            fields += ", TablePlayer.Number ";
            fields += ", TablePlayer.Year ";
            fields += ", TablePlayer.Height ";
            fields += ", TablePlayer.Weight ";
            fields += ", TablePlayer.Strenght ";
            fields += ", TablePlayer.Speed ";
            fields += ", TablePlayer.Acceleration ";
            fields += ", TablePlayer.Agility ";
            fields += ", TablePlayer.Jumping ";
            fields += ", TablePlayer.Stamina ";
            fields += ", TablePlayer.Resistance ";
            fields += ", TablePlayer.Coordination ";
            fields += ", TablePlayer.Intelligence ";
            fields += ", TablePlayer.Discipline ";
            fields += ", TablePlayer.Moral ";
            fields += ", TablePlayer.Playmaker ";
            fields += ", TablePlayer.Work_Ethic ";
            fields += ", TablePlayer.Life_Style ";
            fields += ", TablePlayer.Arm ";
            fields += ", TablePlayer.Hand ";
            fields += ", TablePlayer.Foot ";
            fields += ", TablePlayer.Kick ";
            fields += ", TablePlayer.Fame ";
            fields += ", TablePlayer.Loyalty ";
            fields += ", TablePlayer.Affinity ";
            fields += ", TablePlayer.AffinityOld ";
            fields += ", TablePlayer.RefuseToPlay ";
            fields += ", TablePlayer.WeekInjury ";
            fields += ", TablePlayer.WeekSuspension ";
            fields += ", TablePlayer.Position ";
            fields += ", TablePlayer.IdSkillOne ";
            fields += ", TablePlayer.IdSkillTwo ";
            fields += " ";
            return fields;
        }

        /// <summary>
        /// Builds the VALUES list for an insert, in the same order as GetField. Every column is
        /// written, including unset ones; a null nullable number is written as 0 (a null TypeLeague
        /// or IdPlayerType still throws at its cast).
        /// </summary>
        protected override string GetValue(SqlObject sqlObject)
        {
            // As in GetField, the 43 values are joined by commas and have spaces at both ends.
            SqlPlayer sqlPlayer = (SqlPlayer) sqlObject;

            // A null Surname or Name is not replaced by 0. EscapeText returns null, concatenation
            // writes nothing, and the column gets the empty literal "".
            string values = " \"" + EscapeText(sqlPlayer.Surname) + "\"";
            values += ",\"" + EscapeText(sqlPlayer.Name) + "\"";
            values += ", " + (sqlPlayer.IdWorld ?? 0);
            values += ", " + (byte) sqlPlayer.TypeLeague;
            values += ", " + (sqlPlayer.IdTeam ?? 0);
            values += ", " + (sqlPlayer.IdTeamPrevious ?? 0);
            values += ", " + (byte) sqlPlayer.IdPlayerType;
            values += ", " + (sqlPlayer.Titular ?? 0);
            values += ", " + (sqlPlayer.IdTeamHighSchool ?? 0);
            values += ", " + (sqlPlayer.IdTeamUniversity ?? 0);
            // Convert.ToInt32 on a boxed bool gives 1 or 0, and on a null Signed it gives 0, so an
            // unset flag is inserted as false.
            values += ", " + Convert.ToInt32(sqlPlayer.Signed);
            values += ", " + (sqlPlayer.Number ?? 0);
            values += ", " + (sqlPlayer.Year ?? 0);
            values += ", " + FormatFloat(sqlPlayer.Height);
            values += ", " + FormatFloat(sqlPlayer.Weight);
            values += ", " + FormatFloat(sqlPlayer.Strenght);
            values += ", " + FormatFloat(sqlPlayer.Speed);
            values += ", " + FormatFloat(sqlPlayer.Acceleration);
            values += ", " + FormatFloat(sqlPlayer.Agility);
            values += ", " + FormatFloat(sqlPlayer.Jumping);
            values += ", " + FormatFloat(sqlPlayer.Stamina);
            values += ", " + FormatFloat(sqlPlayer.Resistance);
            values += ", " + FormatFloat(sqlPlayer.Coordination);
            values += ", " + FormatFloat(sqlPlayer.Intelligence);
            values += ", " + FormatFloat(sqlPlayer.Discipline);
            values += ", " + FormatFloat(sqlPlayer.Moral);
            values += ", " + FormatFloat(sqlPlayer.Playmaker);
            values += ", " + FormatFloat(sqlPlayer.Work_Ethic);
            values += ", " + FormatFloat(sqlPlayer.Life_Style);
            values += ", " + FormatFloat(sqlPlayer.Arm);
            values += ", " + FormatFloat(sqlPlayer.Hand);
            values += ", " + FormatFloat(sqlPlayer.Foot);
            values += ", " + FormatFloat(sqlPlayer.Kick);
            values += ", " + (sqlPlayer.Fame ?? 0);
            values += ", " + (sqlPlayer.Loyalty ?? 0);
            values += ", " + (sqlPlayer.Affinity ?? 0);
            values += ", " + (sqlPlayer.AffinityOld ?? 0);
            // The same rule as Signed: a null RefuseToPlay is inserted as 0.
            values += ", " + Convert.ToInt32(sqlPlayer.RefuseToPlay);
            values += ", " + (sqlPlayer.WeekInjury ?? 0);
            values += ", " + (sqlPlayer.WeekSuspension ?? 0);
            // Position has no ?? fallback and is written as it is, so an insert writes a position
            // of 0 even though updates skip it.
            values += ", " + sqlPlayer.Position;
            values += ", " + (sqlPlayer.IdSkillOne ?? 0);
            values += ", " + (sqlPlayer.IdSkillTwo ?? 0);
            values += " ";
            return values;
        }

        /// <summary>
        /// Builds the SET text for an update from only the columns that are set, each written as ",
        /// Column = value". Every piece starts with a comma, so the result starts with a comma
        /// whenever any column is set. With nothing set, the result is a single space. For example,
        /// Name Ann and Speed 3.5 give , Name = "Ann", Speed = 3.5 followed by a space.
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlPlayer sqlPlayer = (SqlPlayer) sqlObject;

            string values = string.Empty;

            if (sqlPlayer.Surname != null)
            {
                values += ", Surname = \"" + EscapeText(sqlPlayer.Surname) + "\"";
            }

            if (sqlPlayer.Name != null)
            {
                values += ", Name = \"" + EscapeText(sqlPlayer.Name) + "\"";
            }

            if (sqlPlayer.IdWorld != null)
            {
                // When a nullable has a value, concatenation writes its number; the null test
                // above keeps unset columns out of the text entirely.
                values += ", IdWorld = " + sqlPlayer.IdWorld;
            }

            if (sqlPlayer.TypeLeague != null)
            {
                // As in GetUpdateValue, the enum goes in as its byte number so that BindRecord can
                // cast it back.
                values += ", TypeLeague = " + (byte) sqlPlayer.TypeLeague;
            }

            if (sqlPlayer.IdTeam != null)
            {
                values += ", IdTeam = " + sqlPlayer.IdTeam;
            }

            if (sqlPlayer.IdTeamPrevious != null)
            {
                values += ", IdTeamPrevious = " + sqlPlayer.IdTeamPrevious;
            }

            if (sqlPlayer.IdPlayerType != null)
            {
                values += ", IdPlayerType = " + (byte) sqlPlayer.IdPlayerType;
            }

            if (sqlPlayer.Titular != null)
            {
                values += ", Titular = " + sqlPlayer.Titular;
            }

            if (sqlPlayer.IdTeamHighSchool != null)
            {
                values += ", IdTeamHighSchool = " + sqlPlayer.IdTeamHighSchool;
            }

            if (sqlPlayer.IdTeamUniversity != null)
            {
                values += ", IdTeamUniversity = " + sqlPlayer.IdTeamUniversity;
            }

            if (sqlPlayer.Signed != null)
            {
                // Written as 1 or 0, so the column holds the same form that an insert writes.
                values += ", Signed = " + Convert.ToInt32(sqlPlayer.Signed);
            }

            if (sqlPlayer.Number != null)
            {
                values += ", Number = " + sqlPlayer.Number;
            }

            if (sqlPlayer.Year != null)
            {
                values += ", Year = " + sqlPlayer.Year;
            }

            if (sqlPlayer.Height != null)
            {
                values += ", Height = " + FormatFloat(sqlPlayer.Height);
            }

            if (sqlPlayer.Weight != null)
            {
                values += ", Weight = " + FormatFloat(sqlPlayer.Weight);
            }

            if (sqlPlayer.Strenght != null)
            {
                values += ", Strenght = " + FormatFloat(sqlPlayer.Strenght);
            }

            if (sqlPlayer.Speed != null)
            {
                values += ", Speed = " + FormatFloat(sqlPlayer.Speed);
            }

            if (sqlPlayer.Acceleration != null)
            {
                values += ", Acceleration = " + FormatFloat(sqlPlayer.Acceleration);
            }

            if (sqlPlayer.Agility != null)
            {
                values += ", Agility = " + FormatFloat(sqlPlayer.Agility);
            }

            if (sqlPlayer.Jumping != null)
            {
                values += ", Jumping = " + FormatFloat(sqlPlayer.Jumping);
            }

            if (sqlPlayer.Stamina != null)
            {
                values += ", Stamina = " + FormatFloat(sqlPlayer.Stamina);
            }

            if (sqlPlayer.Resistance != null)
            {
                values += ", Resistance = " + FormatFloat(sqlPlayer.Resistance);
            }

            if (sqlPlayer.Coordination != null)
            {
                values += ", Coordination = " + FormatFloat(sqlPlayer.Coordination);
            }

            if (sqlPlayer.Intelligence != null)
            {
                values += ", Intelligence = " + FormatFloat(sqlPlayer.Intelligence);
            }

            if (sqlPlayer.Discipline != null)
            {
                values += ", Discipline = " + FormatFloat(sqlPlayer.Discipline);
            }

            if (sqlPlayer.Moral != null)
            {
                values += ", Moral = " + FormatFloat(sqlPlayer.Moral);
            }

            if (sqlPlayer.Playmaker != null)
            {
                values += ", Playmaker = " + FormatFloat(sqlPlayer.Playmaker);
            }

            if (sqlPlayer.Work_Ethic != null)
            {
                values += ", Work_Ethic = " + FormatFloat(sqlPlayer.Work_Ethic);
            }

            if (sqlPlayer.Life_Style != null)
            {
                values += ", Life_Style = " + FormatFloat(sqlPlayer.Life_Style);
            }

            if (sqlPlayer.Arm != null)
            {
                values += ", Arm = " + FormatFloat(sqlPlayer.Arm);
            }

            if (sqlPlayer.Hand != null)
            {
                values += ", Hand = " + FormatFloat(sqlPlayer.Hand);
            }

            if (sqlPlayer.Foot != null)
            {
                values += ", Foot = " + FormatFloat(sqlPlayer.Foot);
            }

            if (sqlPlayer.Kick != null)
            {
                values += ", Kick = " + FormatFloat(sqlPlayer.Kick);
            }

            if (sqlPlayer.Fame != null)
            {
                values += ", Fame = " + sqlPlayer.Fame;
            }

            if (sqlPlayer.Loyalty != null)
            {
                values += ", Loyalty = " + sqlPlayer.Loyalty;
            }

            if (sqlPlayer.Affinity != null)
            {
                values += ", Affinity = " + sqlPlayer.Affinity;
            }

            if (sqlPlayer.AffinityOld != null)
            {
                values += ", AffinityOld = " + sqlPlayer.AffinityOld;
            }

            if (sqlPlayer.RefuseToPlay != null)
            {
                values += ", RefuseToPlay = " + Convert.ToInt32(sqlPlayer.RefuseToPlay);
            }

            if (sqlPlayer.WeekInjury != null)
            {
                values += ", WeekInjury = " + sqlPlayer.WeekInjury;
            }

            if (sqlPlayer.WeekSuspension != null)
            {
                values += ", WeekSuspension = " + sqlPlayer.WeekSuspension;
            }

            // Uses the same 0 test as GetUpdateField, so this string and the two update lists
            // leave out the same columns.
            if (sqlPlayer.Position != 0)
            {
                values += ", Position = " + sqlPlayer.Position;
            }

            if (sqlPlayer.IdSkillOne != null)
            {
                values += ", IdSkillOne = " + sqlPlayer.IdSkillOne;
            }

            if (sqlPlayer.IdSkillTwo != null)
            {
                values += ", IdSkillTwo = " + sqlPlayer.IdSkillTwo;
            }

            // The trailing space is added even when no column is set, so the result is never the
            // empty string.
            values += " ";
            return values;
        }

        /// <summary>
        /// Reads a new player starting at column 0, so the row must begin with Id and then follow
        /// the GetField columns. The index left after the read is thrown away.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            int i = 0;
            return this.BindRecord(dbDataRecord, new SqlPlayer(), ref i);
        }

        /// <summary>
        /// Fills the given player from consecutive columns starting at i, adding one to i per
        /// column. It reads Id plus the 43 GetField columns, so i grows by 44: a caller that starts
        /// at 0 ends at 44. Because i is passed by ref, a caller can read any later columns from
        /// where this method stops.
        /// </summary>
        public virtual SqlObject BindRecord(DbDataRecord dbDataRecord, SqlPlayer sqlPlayer, ref int i)
        {
            // Id is read first; it is the one column that the inserts and updates here never
            // write.
            sqlPlayer.Id = Convert.ToUInt64(dbDataRecord[i++]);
            // The direct string cast throws on DBNull, and so do the Convert calls below, so every
            // column read must hold a value in the row.
            sqlPlayer.Surname = (String) dbDataRecord[i++];
            sqlPlayer.Name = (String) dbDataRecord[i++];
            sqlPlayer.IdWorld = Convert.ToUInt32(dbDataRecord[i++]);
            // The byte is cast to the enum without checking that it names a defined member.
            sqlPlayer.TypeLeague = (TypeLeague) Convert.ToByte(dbDataRecord[i++]);
            sqlPlayer.IdTeam = Convert.ToUInt32(dbDataRecord[i++]);
            sqlPlayer.IdTeamPrevious = Convert.ToUInt32(dbDataRecord[i++]);
            sqlPlayer.IdPlayerType = (Player_Type) Convert.ToByte(dbDataRecord[i++]);
            sqlPlayer.Titular = Convert.ToByte(dbDataRecord[i++]);
            sqlPlayer.IdTeamHighSchool = Convert.ToUInt32(dbDataRecord[i++]);
            sqlPlayer.IdTeamUniversity = Convert.ToUInt32(dbDataRecord[i++]);
            // Convert.ToBoolean makes any nonzero number true, which matches the 1 and 0 written
            // on the way in.
            sqlPlayer.Signed = Convert.ToBoolean(dbDataRecord[i++]);
            // Convert.ToByte throws OverflowException for values outside 0 to 255, so every
            // byte-sized column must hold a value in that range.
            sqlPlayer.Number = Convert.ToByte(dbDataRecord[i++]);
            sqlPlayer.Year = Convert.ToByte(dbDataRecord[i++]);
            // Convert.ToSingle takes whatever numeric type the provider returns for these columns
            // and narrows it to float.
            sqlPlayer.Height = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Weight = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Strenght = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Speed = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Acceleration = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Agility = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Jumping = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Stamina = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Resistance = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Coordination = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Intelligence = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Discipline = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Moral = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Playmaker = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Work_Ethic = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Life_Style = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Arm = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Hand = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Foot = Convert.ToSingle(dbDataRecord[i++]);
            sqlPlayer.Kick = Convert.ToSingle(dbDataRecord[i++]);
            // Fame is read as a 16-bit unsigned value, so a stored number above 65535 throws
            // OverflowException.
            sqlPlayer.Fame = Convert.ToUInt16(dbDataRecord[i++]);
            sqlPlayer.Loyalty = Convert.ToByte(dbDataRecord[i++]);
            sqlPlayer.Affinity = Convert.ToByte(dbDataRecord[i++]);
            sqlPlayer.AffinityOld = Convert.ToByte(dbDataRecord[i++]);
            sqlPlayer.RefuseToPlay = Convert.ToBoolean(dbDataRecord[i++]);
            sqlPlayer.WeekInjury = Convert.ToByte(dbDataRecord[i++]);
            sqlPlayer.WeekSuspension = Convert.ToByte(dbDataRecord[i++]);
            // Position is read as a 64-bit integer, and a stored 0 comes back as 0, the value that
            // updates skip.
            sqlPlayer.Position = Convert.ToInt64(dbDataRecord[i++]);
            sqlPlayer.IdSkillOne = Convert.ToUInt64(dbDataRecord[i++]);
            sqlPlayer.IdSkillTwo = Convert.ToUInt64(dbDataRecord[i++]);
            return sqlPlayer;
        }

        /// <summary>
        /// Returns a new SqlDictionaryPlayer on every call; nothing is kept between calls.
        /// </summary>
        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryPlayer();
        }
    }
}
