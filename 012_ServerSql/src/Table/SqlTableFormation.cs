/*
 * Maps SqlFormation objects to the "Formation" table. GetField and GetValue give matching column
 * and value lists in the same order: name as a quoted string, then the two enums as integers.
 * GetFieldValue builds assignments only for the parts that are set. BindRecord rebuilds a
 * SqlFormation from a record by column position.
 */
using Server.Sql.Object;
using System;

namespace Server.Sql.Table
{
 public class SqlTableFormation : SqlTable
 {
  public SqlTableFormation() { }
  public SqlTableFormation(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
  //-----------------------------------
  public override string GetTableName()
  {
   return "Formation";
  }
  //------------------------------------
  public override string GetField()
  {
   string field = "  CONSTANT";
   field += ", idGame_Type";
   field += ", idTypeBonusAssitant";
   field += " ";

   return field;
  }
  //-----------------------------------
  public override string GetTableField()
  {
   return GetField();
  }
  //------------------------------------
  private static string EscapeSql(string text)
  {
   // Doubles each single quote so the text stays inside its SQL literal, e.g. it's becomes it''s.
   return text == null ? null : text.Replace("'", "''");
  }
  //------------------------------------
  protected override string GetValue(SqlObject sqlObject)
  {
   SqlFormation sqlFormation = sqlObject as SqlFormation;

   string value = " '" + EscapeSql(sqlFormation.Name) + "'";
   // Both enums must hold a value here, because .Value on an empty nullable throws.
   value += ", " +((int)sqlFormation.TypeGame.Value);
   value += ", " +((int)sqlFormation.TypeBonusAssitant.Value);
   value += " ";

   return value;
  }
  //-------------------------------------
  protected override string GetFieldValue(SqlObject sqlObject)
  {
   SqlFormation sqlFormation = sqlObject as SqlFormation;

   // Each assignment starts with a comma, so an object with nothing set yields an empty string.
   string fieldvalue = "";

   // An unset (null) or empty Name is left out, so the stored name stays.
   if (!string.IsNullOrEmpty(sqlFormation.Name))
    fieldvalue += ", CONSTANT = '" + EscapeSql(sqlFormation.Name) + "'";

   if (sqlFormation.TypeGame.HasValue)
    fieldvalue += ", idGame_Type = " + ((int)sqlFormation.TypeGame.Value);
   if (sqlFormation.TypeBonusAssitant.HasValue)
    fieldvalue += ", idTypeBonusAssitant = " + ((int)sqlFormation.TypeBonusAssitant.Value);
   return fieldvalue;
  }
  //-------------------------------------
  public override SqlObject BindRecord(System.Data.Common.DbDataRecord dbDataRecord)
  {
   // Columns are read by position: 0 id, 1 name, 2 game type, 3 bonus type. The id passes through
   // Int32 first, so a negative id throws an OverflowException when converted to UInt64.
   SqlFormation sqlFormation = new SqlFormation()
   {
    Id = Convert.ToUInt64(Convert.ToInt32(dbDataRecord[0])),
    Name = (string)dbDataRecord[1],
    TypeGame = (TypeGame)Convert.ToInt32(dbDataRecord[2]),
    TypeBonusAssitant = (TypeBonusAssitant)Convert.ToInt32(dbDataRecord[3])
   };

   return sqlFormation;
  }
  //-------------------------------------
  public override Server.Sql.Object.SqlDictionary GetDictionary()
  {
   return new SqlDictionaryFormation();
  }
 }
}
