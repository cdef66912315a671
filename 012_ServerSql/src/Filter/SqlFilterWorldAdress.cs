/*
 * Narrows a query by application server. Each nullable id that is set appends an AND clause to the
 * base filter's text, with the id written inside single quotes. Unset ids add nothing.
 */
namespace Server.Sql.Filter
{
   public class SqlFilterWorldAdress : SqlFilter
   {
      public uint? IdAppServer;
      public uint? IdAppServerOrigin;
     
      public SqlFilterWorldAdress() : base()
      {
         this.IdAppServer = null;
         this.IdAppServerOrigin = null;
      }

      public override string GetFilter()
      {
         string baseFilter = base.GetFilter();
         if(IdAppServer != null)
         {
            baseFilter += " AND IdAppServer = '" + IdAppServer + "' ";
         }
         if(IdAppServerOrigin != null)
         {
            baseFilter += " AND IdAppServerOrigin = '" + IdAppServerOrigin + "' ";
         }
         return baseFilter;
      }

      
   }
}
