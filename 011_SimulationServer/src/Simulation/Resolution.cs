/*
 * Resolution kinds with implicit values 0 to 5, so an unset field reads as Block.
 */
namespace SimulationServer.Simulation
{
    public enum Resolution
    {
        Block,
        RunBlock,
        Tackle,
        TackleDodge,
        TackleRaffut,
        TackleBreak
    }
}
