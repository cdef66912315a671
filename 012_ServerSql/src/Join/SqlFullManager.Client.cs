using System;

namespace Server.Sql.Join
{
    /// <summary>
    /// What the client's character screens (CharacterResume, CharacterProfileView, CharacterProfileShopView)
    /// show of a manager beside what SqlManager holds: his picture, his team's town, colours and pictures,
    /// and the world's current season and day. TeamName and City are properties: the character
    /// list (CharactersProfile.xaml) binds them.
    /// </summary>
    public partial class SqlFullManager
    {
        public byte[] ImageData;
        public string TeamName { get; set; }
        public ulong IdImageTeam;
        public ulong IdImageTeamDefault;
        public byte[] TeamImageData;
        public string City { get; set; }
        public uint PrimaryColor;
        public uint SecondaryColor;
        public ushort CurrentSeason;
        public TypeDay? CurrentDay;
    }
}
