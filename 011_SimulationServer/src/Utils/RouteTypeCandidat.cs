/*
 * Serializable pairing of a name with a player type group identifier.
 */
using System;



namespace SimulationServer.Utils
{
  [Serializable]
  public class RouteTypeCandidat
  {
    public string Name { get; set; }
    public int idPlayerTypeGroup { get; set; }
  }
}
