namespace Client
{
    /// <summary>Sizes the playbook and zone drawings use.</summary>
    public static class Constant
    {
        /// <summary>The radius a zone cover holds, as the simulation's DistanceZoneCover (5 yards).</summary>
        public const float ZONE_COVER_SIZE_YARD = 5f;
        /// <summary>The line of scrimmage's height on the playbook field, as a fraction of it.</summary>
        public const double FIELD_HEIGHT_CENTER = 0.5;
    }
}
