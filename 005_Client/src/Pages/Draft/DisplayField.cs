using Server.Sql;
using Server.Sql.Object;

namespace Client.Pages.Draft
{
    /// <summary>
    /// A choice of the draft pages (a player type, a player or a team): its value and its name,
    /// as the training boxes' DisplayField holds them.
    /// </summary>
    public class DisplayField : TrainingBoxView.DisplayField
    {
        public DisplayField(Player_Type type)
            : base((ulong)type, type.ToString())
        {
        }

        public DisplayField(ulong value, string display)
            : base(value, display)
        {
        }

        public DisplayField(SqlPlayer player)
            : base(player)
        {
        }

        public DisplayField(SqlTeam team)
            : base(team.Id, team.Name)
        {
        }

        public void Update(SqlTeam team)
        {
            Value = team.Id;
            Display = team.Name;
        }
    }
}
