/*
 * Serializable pairing of one GamePlayerActionDB with an ordered list of SilverRoute entries. The
 * constructor starts the list empty, and AddSilverRoute appends to its end.
 */
using System;
using System.Collections.Generic;
using Server.Sql.Filter;

namespace Server.Sql.Specific
{
    [Serializable]
    public class SilverAction
    {
        public GamePlayerActionDB gamePlayerActionDB;
        public List<SilverRoute> vectorRoute;
		
		public SilverAction(GamePlayerActionDB gamePlayerActionDB)
		{
			this.gamePlayerActionDB = gamePlayerActionDB;
			vectorRoute = new List<SilverRoute>();
		}

		public void AddSilverRoute(SilverRoute silverRoute)
		{
			vectorRoute.Add(silverRoute);
		}
    }

}
