/*
 * Foul kinds with implicit values; None is 0, so an unset Foul reads None.
 */
namespace SimulationServer.Enums
{
    public enum Foul
    {
        None,
        Holding,
        DelayOfGame,
        OffsideOffense,
        OffsideDefense,
        PersonalOffense,
        PersonalDefense,
        IllegalUseOfHands
    }
}
