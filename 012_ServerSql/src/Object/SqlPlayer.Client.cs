namespace Server.Sql.Object
{
    /// <summary>
    /// How the client's player lists show a player: the colour of his grade dot, whether his mental
    /// ratings may be shown and whether he is on the short list, and his name with his position.
    /// </summary>
    public partial class SqlPlayer
    {
        /// <summary>The dot's brush; kept as object so that the type loads where WPF does not run.</summary>
        public object Pastille { get; set; }
        public bool MentalKnown { get; set; }
        public bool IsInShortList { get; set; }

        public string FullName
        {
            get { return Name + " " + Surname; }
        }

        public string PlayerProfileAndType
        {
            get { return FullName + ", " + IdPlayerType; }
        }

        public string PlayerTypeAndProfile
        {
            get { return IdPlayerType + " " + FullName; }
        }

        /// <summary>A placeholder player the client's grids show before any is loaded.</summary>
        public static SqlPlayer CreateFake()
        {
            return new SqlPlayer { Name = "John", Surname = "Doe", IdPlayerType = Player_Type.QB };
        }

        public string PlayerProfileShort
        {
            get { return (string.IsNullOrEmpty(Name) ? "" : Name.Substring(0, 1) + ". ") + Surname; }
        }

        /// <summary>His experience (Year) as text, for the roster's EXP column; empty when unknown.</summary>
        public string StringExperience
        {
            get { return Year.ToString(); }
        }
    }
}
