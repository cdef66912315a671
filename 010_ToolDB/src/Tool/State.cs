namespace Tool.Enums
{
    /// <summary>
    /// A player's place in his team's roster, as stored in TablePlayer.Titular: 1 starts the
    /// match, 0 sits on the bench.
    /// </summary>
    public enum State : byte
    {
        Remplacent = 0,
        Starter = 1
    }
}
