/*
 * Client is 0, and ClientTool, Server and None follow as 1, 2 and 3.
 */
namespace GarleRen
{
    public enum NetworkRole
    {
      Client  = 0,
      ClientTool,
      Server,
      None
    }
}
