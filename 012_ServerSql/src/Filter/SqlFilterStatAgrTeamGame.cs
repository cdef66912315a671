/*
 * Extends the base filter with optional AND clauses on team, game and league. Any nullable field
 * left null adds nothing, and TypeLeague is compared by its numeric enum value.
 */
namespace Server.Sql.Filter
{
   public class SqlFilterStatAgrTeamGame : SqlFilter
   {
        public uint? IdTeam;
        public int? IdGame;
        public TypeLeague? TypeLeague;

      public override string GetFilter()
      {
         string query = base.GetFilter();

         if (IdTeam.HasValue)
         {
            query += " AND IdTeam = " + IdTeam + " "; 
         }

         if (IdGame.HasValue)
         {
            query += " AND IdGame = " + IdGame + " ";
         }

         if(this.TypeLeague.HasValue == true)
         {
            query += " AND TypeLeague = " + (int)this.TypeLeague + " ";
         }

         return query;
      }
   }
}
