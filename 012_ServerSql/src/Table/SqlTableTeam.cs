/*
 * Converts team records between SqlTeam objects and TableTeam SQL text. GetField names the 33 data
 * columns, and GetValue renders a full team as a value list in the same order. GetFieldValue
 * renders only the fields that are set, as "column = value" pairs. BindRecord reads a row back
 * into a SqlTeam; it expects the id first, then the same columns in GetField's order. These three
 * column lists must therefore change together. GetDictionary returns the container type for this
 * table's results.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{ 
      public class SqlTableTeam : SqlTable
    {
        public SqlTableTeam()
        {
        }

         public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

         public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Binds the table to a SqlHandler through SetSqlHandler; the parameterless constructor's
        /// body does not call it.
        /// </summary>
        public SqlTableTeam(SqlHandler sqlHandler)
        {
            this.SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "TableTeam";
        }

        public override string GetField()
        {
            // Order matters: GetValue emits its values and BindRecord reads its columns in this
            // same sequence. Adding or moving a column means updating all three together.
            string field = "  Name";
            field += ", City";
            field += ", TypeStadium";
            field += ", TypeLatitude";
            field += ", TypeLeague";
            field += ", ColorPrimary";
            field += ", ColorSecondary";
            field += ", ColorInterface";
            field += ", IdImageIcon";
            field += ", IdImageMotif";
            field += ", IdObjectiveHead";
            field += ", IdObjectiveDef";
            field += ", IdObjectiveAtt";
            field += ", IdGeneralManager";
            field += ", IdHeadCoach";
            field += ", IdAssistDef";
            field += ", IdAssistAtt";
            field += ", IdWorld";
            field += ", IdOwner";
            field += ", IdTypeBonusGM";
            field += ", IdTypeBonusHC";
            field += ", IdTypeBonusAssitant";
            field += ", StadiumName";
            field += ", IdTypeBonusGMDef";
            field += ", IdTypeBonusHCDef";
            field += ", IdTypeBonusAssitantDef";
            field += ", IdDefaultTeam";
            field += ", IdDefaultCity";
            field += ", PhilosophySeason";
            field += ", PhilosophyDay";
            field += ", TypePlaybookAtt";
            field += ", TypePlaybookDef";
            field += ", TypeCoach";
            field += " ";

            return field;
        }

        public override string GetTableField()
        {
            return this.GetField();
        }

        /// <summary>
        /// Doubles each occurrence of the given quote character so the text stays inside its
        /// literal; for example, O'Hare with "'" becomes O''Hare. Null is returned as null, and
        /// string concatenation then renders it as nothing.
        /// </summary>
        private static string EscapeQuote(string value, string quote)
        {
            return value == null ? null : value.Replace(quote, quote + quote);
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            // The cast throws InvalidCastException if any other SqlObject type is passed.
            SqlTeam team = (SqlTeam)sqlObject;
            // Name and City are wrapped in double quotes and escaped for that quote, while
            // StadiumName uses single quotes. Each literal must use the same character that is
            // passed to EscapeQuote. A null Name becomes the empty literal "".
            string value = "  \"" + EscapeQuote(team.Name, "\"") + "\"";
            value += ", \"" + EscapeQuote(team.City, "\"") + "\"";
            // Enum fields are read through .Value, so Stadium, Latitude, League, PhilosophyDay,
            // TypePlaybookAtt, TypePlaybookDef and TypeCoach must all be set, or this throws
            // InvalidOperationException. They are written as their int values.
            value += ", " + (int)team.Stadium.Value;
            value += ", " + (int)team.Latitude.Value;
            value += ", " + (int)team.League.Value;
            // The remaining fields are appended in their default string form, in GetField's column
            // order.
            value += ", " + team.ColorPrimary;
            value += ", " + team.ColorSecondary;
            value += ", " + team.ColorInterface;
            value += ", " + team.IdImageIcon;
            value += ", " + team.IdImageMotif;
            value += ", " + team.IdObjectiveHead;
            value += ", " + team.IdObjectiveDef;
            value += ", " + team.IdObjectiveAtt;
            value += ", " + team.IdGeneralManager;
            value += ", " + team.IdHeadCoach;
            value += ", " + team.IdAssistDef;
            value += ", " + team.IdAssistAtt;
            value += ", " + team.IdWorld;
            value += ", " + team.IdOwner;
            value += ", " + team.IdTypeBonusGM;
            value += ", " + team.IdTypeBonusHC;
            value += ", " + team.IdTypeBonusAssitant;
            value += ", '" + EscapeQuote(team.StadiumName, "'") + "'";
            value += ", " + team.IdTypeBonusGMDef;
            value += ", " + team.IdTypeBonusHCDef;
            value += ", " + team.IdTypeBonusAssitantDef;
            value += ", " + team.IdDefaultTeam;
            value += ", " + team.IdDefaultCity;
            value += ", " + team.PhilosophySeason;
            value += ", " + (int)team.PhilosophyDay.Value;
            value += ", " + (int)team.TypePlaybookAtt.Value;
            value += ", " + (int)team.TypePlaybookDef.Value;
            value += ", " + (int)team.TypeCoach.Value;
            value += " ";

            return value;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            // Every pair is prefixed with ", ", so a non-empty result starts with a comma; with
            // nothing set, the result is a single space. Example: with only Name = Bears and
            // IdWorld = 3 set, the result is ", Name = "Bears", IdWorld = 3 ".
            SqlTeam team = (SqlTeam)sqlObject;
            string field_value = "";
            if (team.Name != null)
            {
                field_value += ", Name = \"" + EscapeQuote(team.Name, "\"") + "\"";
            }
            if (team.City != null)
            {
                field_value += ", City = \"" + EscapeQuote(team.City, "\"") + "\"";
            }
            // Enum fields are skipped when null or when their int value is 0, so this method never
            // writes 0 to those columns. The && short-circuit keeps the cast from running on null.
            if (team.Stadium != null && (int)team.Stadium != 0)
            {
                field_value += ", TypeStadium = " + (int)team.Stadium.Value;
            }
            if (team.Latitude != null && (int)team.Latitude != 0)
            {
                field_value += ", TypeLatitude = " + (int)team.Latitude.Value;
            }
            if (team.League != null && (int)team.League != 0)
            {
                field_value += ", TypeLeague = " + (int)team.League.Value;
            }
            // Colors, objectives and ids such as IdGeneralManager and IdOwner are written whenever
            // they are non-null, including when they are 0.
            if (team.ColorPrimary != null)
            {
                field_value += ", ColorPrimary = " + team.ColorPrimary;
            }
            if (team.ColorSecondary != null)
            {
                field_value += ", ColorSecondary = " + team.ColorSecondary;
            }
            if (team.ColorInterface != null)
            {
                field_value += ", ColorInterface = " + team.ColorInterface;
            }
            // Image ids are also skipped at 0, like IdDefaultTeam and IdDefaultCity below, so
            // these pairs can never set those columns to 0.
            if (team.IdImageIcon != null && team.IdImageIcon != 0)
            {
                field_value += ", IdImageIcon = " + team.IdImageIcon;
            }
            if (team.IdImageMotif != null && team.IdImageMotif != 0)
            {
                field_value += ", IdImageMotif = " + team.IdImageMotif;
            }
            if (team.IdObjectiveHead != null)
            {
                field_value += ", IdObjectiveHead = " + team.IdObjectiveHead;
            }
            if (team.IdObjectiveDef != null)
            {
                field_value += ", IdObjectiveDef = " + team.IdObjectiveDef;
            }
            if (team.IdObjectiveAtt != null)
            {
                field_value += ", IdObjectiveAtt = " + team.IdObjectiveAtt;
            }
            if (team.IdGeneralManager != null)
            {
                field_value += ", IdGeneralManager = " + team.IdGeneralManager;
            }
            if (team.IdHeadCoach != null)
            {
                field_value += ", IdHeadCoach = " + team.IdHeadCoach;
            }
            if (team.IdAssistDef != null)
            {
                field_value += ", IdAssistDef = " + team.IdAssistDef;
            }
            if (team.IdAssistAtt != null)
            {
                field_value += ", IdAssistAtt = " + team.IdAssistAtt;
            }
            if (team.IdWorld != null)
            {
                field_value += ", IdWorld = " + team.IdWorld;
            }
            if (team.IdOwner != null)
            {
                field_value += ", IdOwner = " + team.IdOwner;
            }
            if (team.IdTypeBonusGM != null)
            {
                field_value += ", IdTypeBonusGM = " + team.IdTypeBonusGM;
            }
            if (team.IdTypeBonusHC != null)
            {
                field_value += ", IdTypeBonusHC = " + team.IdTypeBonusHC;
            }
            if (team.IdTypeBonusAssitant != null)
            {
                field_value += ", IdTypeBonusAssitant = " + team.IdTypeBonusAssitant;
            }
            // An empty StadiumName is treated like null and left out, so this method cannot blank
            // the stadium name.
            if (team.StadiumName != null && !team.StadiumName.Equals(""))
            {
                field_value += ", StadiumName = '" + EscapeQuote(team.StadiumName, "'") + "'";
            }
            if (team.IdTypeBonusGMDef != null)
            {
                field_value += ", IdTypeBonusGMDef = " + team.IdTypeBonusGMDef;
            }
            if (team.IdTypeBonusHCDef != null)
            {
                field_value += ", IdTypeBonusHCDef = " + team.IdTypeBonusHCDef;
            }
            if (team.IdTypeBonusAssitantDef != null)
            {
                field_value += ", IdTypeBonusAssitantDef = " + team.IdTypeBonusAssitantDef;
            }
            if (team.IdDefaultTeam != null && team.IdDefaultTeam != 0)
            {
                field_value += ", IdDefaultTeam = " + team.IdDefaultTeam;
            }
            if (team.IdDefaultCity != null && team.IdDefaultCity != 0)
            {
                field_value += ", IdDefaultCity = " + team.IdDefaultCity;
            }
            if (team.PhilosophySeason != null)
            {
                // PhilosophySeason is written through .Value and, unlike the enum fields, is kept
                // even when it is 0.
                field_value += ", PhilosophySeason = " + team.PhilosophySeason.Value; 
            }
            if (team.PhilosophyDay != null && (int)team.PhilosophyDay != 0)
            {
                field_value += ", PhilosophyDay = " + (int)team.PhilosophyDay.Value;
            }
            if (team.TypePlaybookAtt != null && (int)team.TypePlaybookAtt != 0)
            {
                field_value += ", TypePlaybookAtt = " + (int)team.TypePlaybookAtt.Value;
            }
            if (team.TypePlaybookDef != null && (int)team.TypePlaybookDef != 0)
            {
                field_value += ", TypePlaybookDef = " + (int)team.TypePlaybookDef.Value;
            }
            if (team.TypeCoach != null && (int)team.TypeCoach != 0)
            {
                field_value += ", TypeCoach = " + (int)team.TypeCoach.Value;
            }
            
            // The trailing space keeps the pair list separated from whatever text follows it.
            field_value += " ";

            return field_value;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Columns are read by position: the id at index 0, then the 33 GetField columns in
            // order, 34 in all. A DBNull in any column makes the Convert calls and string casts
            // throw InvalidCastException.
            SqlTeam team = new SqlTeam();

            int i = 0;
            team.Id = Convert.ToUInt32(dbDataRecord[i++]);
            team.Name = (string)dbDataRecord[i++];
            team.City = (string)dbDataRecord[i++];
            // Byte codes are cast straight to the enums with no range check, so an unknown code
            // yields an enum value that has no named member.
            team.Stadium = (TypeStadium)Convert.ToByte(dbDataRecord[i++]);
            team.Latitude = (TypeLatitude)Convert.ToByte(dbDataRecord[i++]);
            team.League = (TypeLeague)Convert.ToByte(dbDataRecord[i++]);
            team.ColorPrimary = Convert.ToUInt32(dbDataRecord[i++]);
            team.ColorSecondary = Convert.ToUInt32(dbDataRecord[i++]);
            team.ColorInterface = Convert.ToUInt32(dbDataRecord[i++]);
            team.IdImageIcon = Convert.ToUInt32(dbDataRecord[i++]);
            team.IdImageMotif = Convert.ToUInt32(dbDataRecord[i++]);
            // Objective ids are read as 16-bit values and bonus type ids as 8-bit values; stored
            // numbers outside those ranges make Convert throw OverflowException.
            team.IdObjectiveHead = Convert.ToUInt16(dbDataRecord[i++]);
            team.IdObjectiveDef = Convert.ToUInt16(dbDataRecord[i++]);
            team.IdObjectiveAtt = Convert.ToUInt16(dbDataRecord[i++]);
            team.IdGeneralManager = Convert.ToUInt32(dbDataRecord[i++]);
            team.IdHeadCoach = Convert.ToUInt32(dbDataRecord[i++]);
            team.IdAssistDef = Convert.ToUInt32(dbDataRecord[i++]);
            team.IdAssistAtt = Convert.ToUInt32(dbDataRecord[i++]);
            team.IdWorld = Convert.ToUInt32(dbDataRecord[i++]);
            team.IdOwner = Convert.ToUInt32(dbDataRecord[i++]);
            team.IdTypeBonusGM = Convert.ToByte(dbDataRecord[i++]);
            team.IdTypeBonusHC = Convert.ToByte(dbDataRecord[i++]);
            team.IdTypeBonusAssitant = Convert.ToByte(dbDataRecord[i++]);
            team.StadiumName = (string)dbDataRecord[i++];
            team.IdTypeBonusGMDef = Convert.ToByte(dbDataRecord[i++]);
            team.IdTypeBonusHCDef = Convert.ToByte(dbDataRecord[i++]);
            team.IdTypeBonusAssitantDef = Convert.ToByte(dbDataRecord[i++]);
            team.IdDefaultTeam = Convert.ToUInt32(dbDataRecord[i++]);
            team.IdDefaultCity = Convert.ToUInt32(dbDataRecord[i++]);
            team.PhilosophySeason = Convert.ToUInt16(dbDataRecord[i++]);
            team.PhilosophyDay = (TypeDay)Convert.ToByte(dbDataRecord[i++]);
            team.TypePlaybookAtt = (TypeGameClass)Convert.ToByte(dbDataRecord[i++]);
            team.TypePlaybookDef = (TypeGameClass)Convert.ToByte(dbDataRecord[i++]);
            team.TypeCoach = (TypeCoach)Convert.ToByte(dbDataRecord[i++]);
            
            return team;
        }

        public override SqlDictionary GetDictionary()
        {
            // Returns a new, empty SqlDictionaryTeam on each call.
            return new SqlDictionaryTeam();
        }
    }
}
