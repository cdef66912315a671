namespace SimulationServer.Enums
{
    /// <summary>
    /// The worst depth-chart rank that still starts, by line: one center on offense, two
    /// tackles and two guards beside him.
    /// </summary>
    public enum PlayerGamePosition
    {
        OFFENSE = 1,
        DEFENSE = 2
    }
}
