/*
 * Implicit values make Man 1 and Zone 2, the reverse of Parameter_Protect.
 */
namespace SimulationServer.Enums
{
    public enum PassProtection
    {
        Undefined,
        Man,
        Zone
    }
}
