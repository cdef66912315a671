/*
 * Holds the primary and secondary colors of the two teams in a match replay. ComputeTeamsColors
 * fills one static TeamsColors from a ReplayView and returns it, so every call hands back the same
 * object, overwritten by the latest call. Local colors go in slot A and visitor colors in slot B;
 * the team whose id matches the replay's TeamID0 gets white as its primary and its own primary as
 * its secondary.
 */
using System;
using System.Windows.Media;

namespace Client.DataView
{
    public class TeamColors
    {
        public Color primary;
        public Color secondary;

        public TeamColors(Color p, Color s)
        {
            primary = p;
            secondary = s;
        }

        void Set(Color p, Color s)
        {
            primary = p;
            secondary = s;
        }
    }

    public class TeamsColors
    {
        public TeamColors m_teamAColors;
        public TeamColors m_teamBColors;

        public TeamsColors(TeamColors a, TeamColors b)
        {
            m_teamAColors = a;
            m_teamBColors = b;
        }

        /// <summary>
        /// The argument order is A primary, A secondary, B primary, B secondary, not the order of
        /// the assignments.
        /// </summary>
        public void Set(Color a, Color b, Color c, Color d)
        {
            m_teamAColors.primary = a;
            m_teamBColors.primary = c;
            m_teamAColors.secondary = b;
            m_teamBColors.secondary = d;
        }

        private static int ms_localToZeroOne { get; set; }
        private static int ms_awayToZeroOne { get; set; }

        /// <summary>
        /// Starts with fully transparent colors until ComputeTeamsColors first runs.
        /// </summary>
        private static TeamsColors ms_currentTeamsColors = new TeamsColors(new TeamColors(Color.FromArgb(0x00, 0x00, 0x00, 0x00), Color.FromArgb(0x00, 0x00, 0x00, 0x00)), new TeamColors(Color.FromArgb(0x00, 0x00, 0x00, 0x00), Color.FromArgb(0x00, 0x00, 0x00, 0x00)));

        public static TeamsColors ComputeTeamsColors(ReplayView View)
        {
            Server.Sql.Object.SqlStatMatch theMatchStat = View.SqlStatMatch;

            int LocalID = (int)theMatchStat.IdTeamLocal;
            int VisitorID = (int)theMatchStat.IdTeamVisitor;

            // This white has alpha 0, so it is fully transparent.
            Color White = Color.FromArgb(0x00, 0xff, 0xff, 0xff);

            //Team0

            if (LocalID == (int)View.MatchReplay.TeamID0)
            {
                Color colVisitorPrimary = Client.Utils.ImageManager.GetColor(View.TeamVisitor.sqlTeam.ColorPrimary);
                Color colVisitorSecondary = Client.Utils.ImageManager.GetColor(View.TeamVisitor.sqlTeam.ColorSecondary);

                Color colLocalPrimary = Client.Utils.ImageManager.GetColor(View.TeamLocal.sqlTeam.ColorPrimary);
                ms_currentTeamsColors.Set(White, colLocalPrimary, colVisitorPrimary, colVisitorSecondary);
            }
            else
            {
                Color colLocalPrimary = Client.Utils.ImageManager.GetColor(View.TeamLocal.sqlTeam.ColorPrimary);
                Color colLocalSecondary = Client.Utils.ImageManager.GetColor(View.TeamLocal.sqlTeam.ColorSecondary);

                Color colVisitorPrimary = Client.Utils.ImageManager.GetColor(View.TeamVisitor.sqlTeam.ColorPrimary);
                ms_currentTeamsColors.Set(colLocalPrimary, colLocalSecondary, White, colVisitorPrimary);
            }
            return ms_currentTeamsColors;
        }
    }
}
