using System.Collections.Generic;

namespace SimulationServer.Simulation.Stats
{
    /// <summary>
    /// Allows to format stats as List<PlayerStat> to be inserted in the DB
    /// </summary>
    public interface IStatFormater
    {
        /// <summary>
        /// Returns one entry per player stat row to be written to the database.
        /// </summary>
        List<PlayerStat> FormatForDB();
    }
}
