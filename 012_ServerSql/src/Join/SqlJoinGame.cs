/*
 * Loads games together with their game type, formation and game classes from one four-table join,
 * and rewrites a game's class rows. GetSelectQuery emits columns in the exact order that
 * BindRecord reads them by index. BuildSqlDictionary binds each row, merges rows that share a game
 * id into one SqlFullGame, derives its attack or defense type and its formation list, and collects
 * every row's game class. GetUpdateQuery turns a SqlFullGame's ListGameClass back into a delete
 * followed by one insert per class.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using MySql.Data.MySqlClient;
using Server.Sql.FullObject;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Join
{
   public class SqlJoinGame : SqlTable
   {
      #region Constructors
      public SqlJoinGame()
         : base()
      {
      }

      /// <summary>
      /// Sets the handler right after base construction, so this instance needs no separate
      /// SetSqlHandler call before running queries.
      /// </summary>
      public SqlJoinGame(SqlHandler sqlHandler) : base()
      {
         this.SetSqlHandler(sqlHandler);
      }
      #endregion

      #region SqlTable implementation
      /// <summary>
      /// Names InfoGameClass as this adapter's table, which is also the only table GetUpdateQuery
      /// writes to.
      /// </summary>
      public override string GetTableName()
      {
         return "InfoGameClass";
      }

      public override string GetField()
      {
         throw new NotImplementedException();
      }

      public override string GetTableField()
      {
         return GetField();
      }

      protected override string GetValue(SqlObject sqlObject)
      {
         throw new NotImplementedException();
      }

      protected override string GetFieldValue(SqlObject sqlObject)
      {
         throw new NotImplementedException();
      }

      public override List<String> GetUpdateField(SqlObject sqlObject)
      {
         throw new NotImplementedException();
      }

      public override List<string> GetUpdateValue(SqlObject sqlObject)
      {
         throw new NotImplementedException();
      }

      /// <summary>
      /// Flat holder for one joined row, with one field per selected column; Id is inherited from
      /// SqlObject and receives Game.ID. It lives only between BindRecord and BuildSqlDictionary.
      /// </summary>
      private class SqlFullGameBind : SqlObject
      {
         public string Name;
         public TypeGameClass TypeGameClass;

         public UInt64 IdGameTypeGroup;
         public UInt64 IdGameType;
         public UInt64 IdFormation;

         public string FormationName;
         public string GameTypeName;

         public bool FormationFast;
         public bool FormationHandy;
         public bool FormationElusive;
         public bool FormationVersatil;
         public bool FormationNormal;
         public bool FormationWeight;
         public bool FormationStrong;
         public bool FormationPower;
         public bool FormationPrevent;
         public bool FormationCover;
         public int ReceiverCount;
      }

      /// <summary>
      /// Reads the 19 columns strictly by position, so LocalIdx must advance in the same order as
      /// the SELECT list in GetSelectQuery: group, type id, type constant, formation id, formation
      /// constant, game id, game name, game class, ten formation flags, then receiver count. Adding
      /// or reordering a column in one place without the other shifts every later field.
      /// </summary>
      public override SqlObject BindRecord(DbDataRecord dbDataRecord)
      {
         SqlFullGameBind o = new SqlFullGameBind();
         int LocalIdx = 0;

         o.IdGameTypeGroup = (UInt64)Convert.ToInt32(dbDataRecord[LocalIdx++]);
         o.IdGameType = (UInt64)Convert.ToInt32(dbDataRecord[LocalIdx++]);
         o.GameTypeName = (string)dbDataRecord[LocalIdx++];
         o.IdFormation = (UInt64)Convert.ToInt32(dbDataRecord[LocalIdx++]);
         o.FormationName = (string)dbDataRecord[LocalIdx++];
         o.Id = Convert.ToUInt32(dbDataRecord[LocalIdx++]);
         o.Name = (string)dbDataRecord[LocalIdx++];

         // The class column goes through Convert.ToByte, so a stored value outside 0 to 255 throws
         // OverflowException.
         o.TypeGameClass = (TypeGameClass)Convert.ToByte(dbDataRecord[LocalIdx++]);

         o.FormationFast = Convert.ToBoolean(dbDataRecord[LocalIdx++]);
         o.FormationHandy = Convert.ToBoolean(dbDataRecord[LocalIdx++]);
         o.FormationElusive = Convert.ToBoolean(dbDataRecord[LocalIdx++]);
         o.FormationVersatil = Convert.ToBoolean(dbDataRecord[LocalIdx++]);
         o.FormationNormal = Convert.ToBoolean(dbDataRecord[LocalIdx++]);
         o.FormationWeight = Convert.ToBoolean(dbDataRecord[LocalIdx++]);
         o.FormationStrong = Convert.ToBoolean(dbDataRecord[LocalIdx++]);
         o.FormationPower = Convert.ToBoolean(dbDataRecord[LocalIdx++]);
         o.FormationPrevent = Convert.ToBoolean(dbDataRecord[LocalIdx++]);
         o.FormationCover = Convert.ToBoolean(dbDataRecord[LocalIdx++]);

         o.ReceiverCount = Convert.ToInt32(dbDataRecord[LocalIdx++]);
         return o;
      }

      /// <summary>
      /// Each joined row is one pair of game and game class, so a game with three classes arrives
      /// as three rows. The first row creates the SqlFullGame and the later rows only add their
      /// class. Example: rows (Id 7, class A) and (Id 7, class B) give one entry whose
      /// ListGameClass is [A, B].
      /// </summary>
      protected override void BuildSqlDictionary(SqlDictionary sqlDictionary, System.Data.Common.DbDataReader reader)
      {
         // The cast throws InvalidCastException unless the caller passes the kind of dictionary
         // that GetDictionary creates.
         SqlDictionaryFullGame dico = (SqlDictionaryFullGame)sqlDictionary;
       
         foreach (DbDataRecord record in reader)
         {
            SqlFullGameBind o = (SqlFullGameBind)BindRecord(record);
            SqlFullGame fullGame = null;
            // Game-level fields are taken from the first row of each game only; for later rows
            // with the same Id, every value except the class is ignored.
            if (dico.Data.ContainsKey(o.Id) == true)
            {
               fullGame = dico.Data[o.Id];
            }
            else
            {
               fullGame = new SqlFullGame();
               fullGame.Id = o.Id;
               fullGame.Name = o.Name;

               fullGame.IdGameTypeGroup = o.IdGameTypeGroup;
               fullGame.IdGameType = o.IdGameType;
               fullGame.IdFormation = o.IdFormation;
               fullGame.NameFormation = o.FormationName;
               fullGame.ReceiverCount = o.ReceiverCount;

               fullGame.ListGameClass = new List<TypeGameClass>();

               // Group ids 1 and 2 set attack or defense directly, and group 3 is resolved by the
               // Game_Type constant name. Any other group, or a group-3 name not listed, leaves
               // TypeGameGeneral and TypeGameSpecific as SqlFullGame initialises them.
               switch(o.IdGameTypeGroup)
               {
                  case 1:
                     fullGame.TypeGameGeneral = TypeGameGeneral.ATTACK;
                     fullGame.TypeGameSpecific = TypeGameSpecific.NORMAL;
                     break;
                  case 2:
                     fullGame.TypeGameGeneral = TypeGameGeneral.DEFENSE;
                     fullGame.TypeGameSpecific = TypeGameSpecific.NORMAL;
                     break;
                  case 3:
                     switch (o.GameTypeName)
                     {
                        case "KICK_OFF":
                           fullGame.TypeGameGeneral = TypeGameGeneral.ATTACK;
                           fullGame.TypeGameSpecific = TypeGameSpecific.KICK_OFF;
                           break;
                        case "KICK_OFF_RETURN":
                           fullGame.TypeGameGeneral = TypeGameGeneral.DEFENSE;
                           fullGame.TypeGameSpecific = TypeGameSpecific.KICK_OFF;
                           break;
                        case "PUNT":
                           fullGame.TypeGameGeneral = TypeGameGeneral.ATTACK;
                           fullGame.TypeGameSpecific = TypeGameSpecific.PUNT;
                           break;
                        case "PUNT_RETURN":
                           fullGame.TypeGameGeneral = TypeGameGeneral.DEFENSE;
                           fullGame.TypeGameSpecific = TypeGameSpecific.PUNT;
                           break;
                        case "FIELD_GOAL":
                           fullGame.TypeGameGeneral = TypeGameGeneral.ATTACK;
                           fullGame.TypeGameSpecific = TypeGameSpecific.FIELD_GOAL;
                           break;
                        case "FIELD_GOAL_BLOCK":
                           fullGame.TypeGameGeneral = TypeGameGeneral.DEFENSE;
                           fullGame.TypeGameSpecific = TypeGameSpecific.FIELD_GOAL;
                           break;
                     }
                     break;
               }

               // Formations are appended in fixed column order, fast through cover. For example,
               // with the fast and cover flags set the list is [FORMATION_FAST, FORMATION_COVER];
               // a type with no flag set gets an empty list.
               fullGame.ListFormation = new List<TypeFormation>();


               if (o.FormationFast)
               {
                  fullGame.ListFormation.Add(TypeFormation.FORMATION_FAST);
               }
               if (o.FormationHandy)
               {
                  fullGame.ListFormation.Add(TypeFormation.FORMATION_HANDY);
               }
               if (o.FormationElusive)
               {
                  fullGame.ListFormation.Add(TypeFormation.FORMATION_ELUSIVE);
               }
               if (o.FormationVersatil)
               {
                  fullGame.ListFormation.Add(TypeFormation.FORMATION_VERSATIL);
               }
               if (o.FormationNormal)
               {
                  fullGame.ListFormation.Add(TypeFormation.FORMATION_NORMAL);
               }
               if (o.FormationWeight)
               {
                  fullGame.ListFormation.Add(TypeFormation.FORMATION_WEIGHT);
               }
               if (o.FormationStrong)
               {
                  fullGame.ListFormation.Add(TypeFormation.FORMATION_STRONG);
               }
               if (o.FormationPower)
               {
                  fullGame.ListFormation.Add(TypeFormation.FORMATION_POWER);
               }
               if (o.FormationPrevent)
               {
                  fullGame.ListFormation.Add(TypeFormation.FORMATION_PREVENT);
               }
               if (o.FormationCover)
               {
                  fullGame.ListFormation.Add(TypeFormation.FORMATION_COVER);
               }

               // The object is stored before this row's class is appended below, and it still
               // receives that class because the dictionary holds the same reference.
               dico.Add(fullGame);

            }

            // Runs for every row, new or merged, so duplicate class rows for a game show up as
            // repeated entries.
            fullGame.ListGameClass.Add(o.TypeGameClass);
         }

         sqlDictionary = dico;
      }

      /// <summary>
      /// Supplies the dictionary type that BuildSqlDictionary casts to.
      /// </summary>
      public override SqlDictionary GetDictionary()
      {
         return new SqlDictionaryFullGame();
      }

      /// <summary>
      /// The WHERE clause joins the four tables. The filter text is appended after AND, so
      /// sqlFilter must not be null and its GetFilter must yield a condition that can follow AND.
      /// </summary>
      protected override string GetSelectQuery(SqlFilter sqlFilter)
      {
         string query = "SELECT Game_Type.idGame_Type_Group ,Game_Type.ID ,Game_Type.CONSTANT ,Formation.ID ,Formation.CONSTANT ,Game.ID ,Game.Name ,InfoGameClass.TypeGameClass ,Game_Type.FormationFast ,Game_Type.FormationHandy ,Game_Type.FormationElusive ,Game_Type.FormationVersatil ,Game_Type.FormationNormal ,Game_Type.FormationWeight ,Game_Type.FormationStrong ,Game_Type.FormationPower ,Game_Type.FormationPrevent ,Game_Type.FormationCover ,Formation.ReceiverCount FROM " +
                        " Game_Type ,Formation ,Game ,InfoGameClass " + 
                        " WHERE Game.ID = InfoGameClass.IdGame " + 
                        " AND Game_Type.ID = Formation.idGame_Type " +
                        " AND Formation.ID = Game.idFormation ";
         query += " AND " + sqlFilter.GetFilter() + " ";
         query += " ;";

         return query;

      }
      protected override string GetInsertQuery(SqlObject sqlObject)
      {
         throw new NotImplementedException();
      }

      /// <summary>
      /// An update replaces a game's class rows with one string: a DELETE of all InfoGameClass rows
      /// for the game, then one INSERT per ListGameClass entry. Example: Id 7 with classes of
      /// values 2 and 5 gives DELETE ... IdGame = 7; then INSERT ... VALUES ('7','2'); and INSERT
      /// ... VALUES ('7','5');. An empty list leaves only the DELETE, which removes every class of
      /// that game.
      /// </summary>
      protected override string GetUpdateQuery(SqlObject sqlObject)
      {
         SqlFullGame fullGame = (SqlFullGame)sqlObject;
         string query = "DELETE FROM InfoGameClass WHERE IdGame = " + fullGame.Id + ";";

         foreach(TypeGameClass gameClass in fullGame.ListGameClass)
         {
            query += " INSERT INTO InfoGameClass ( IdGame, TypeGameClass ) ";
            query += " VALUES ( '" + fullGame.Id + "' , '" + (int)gameClass + "' ) ;"; 
         }

         return query;
      }

      protected override string GetDeleteQuery(SqlObject sqlObject)
      {
         throw new NotImplementedException();
      }
      #endregion
   }
}
