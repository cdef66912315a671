/*
 * Builds the WHERE fragment for game-class queries: the base filter's text, plus an AND clause on
 * the game class's numeric enum value when TypeGameClass is set.
 */
namespace Server.Sql.Filter
{
   public class SqlFilterInfoGameClass : SqlFilter
   {
      public TypeGameClass? TypeGameClass;

      public SqlFilterInfoGameClass()
         :base()
      {
         this.TypeGameClass = null;
      }

      public override string GetFilter()
      {
         string query = base.GetFilter();

         if (this.TypeGameClass != null)
         {
            query += " AND TypeGameClass = " + (int)this.TypeGameClass + " ";
         }
         return query;
      }
   }
}
