namespace DataBaseLite
{
    /// <summary>
    /// One row of the player summary's lists (PlayerSummary.xaml's StatTemplate and
    /// StatLogTemplate): a rating with its value, or a match of the stat log; Description is the
    /// row's tooltip.
    /// </summary>
    public class StatEntry
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Description { get; set; }
    }
}
