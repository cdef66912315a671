using System.Collections.Generic;
using Client.Utils;
using Server.Sql.Object;
using SLReplay;

namespace Client.DataView
{
    /// <summary>
    /// View model of MatchInteractif: the down the match waits on, and the match's score. The
    /// match sends each play's replay alone (Match.PlayFullMatch), so the score adds up the plays
    /// received since Init. The event texts name the players of the replay page's dictionary
    /// (ReplayView.GetPlayerDic), which Init fills with the match's two rosters.
    /// </summary>
    public class MatchInteractifView : DataView
    {
        private readonly uint[] _points = new uint[2];
        private readonly ReplayView _replayView = new ReplayView();
        private string _score;
        private string _situation;

        public string Score
        {
            get { return _score; }
            set { _score = value; RaisePropertyChanged("Score"); }
        }

        public string Situation
        {
            get { return _situation; }
            set { _situation = value; RaisePropertyChanged("Situation"); }
        }

        public void Init(SqlStatMatch match)
        {
            if (match != null)
                _replayView.GetPlayers(match.IdTeamLocal.Value, match.IdTeamVisitor.Value);
            _points[0] = 0;
            _points[1] = 0;
            Score = "";
            Situation = new LocalizedString("LOADING").LocalizedValue;
        }

        /// <summary>The match's message before a play: "down/yards to go/ball on", "Switch/ball on" or "HalfTime".</summary>
        public void ShowSituation(string message)
        {
            string[] parts = message.Split('/');
            if (parts[0].Equals("HalfTime"))
                Situation = new LocalizedString("HALF_TIME").LocalizedValue;
            else if (parts[0].Equals("Switch"))
                Situation = new LocalizedString("CHANGE_OF_POSSESSION").LocalizedValue + " " + parts[1];
            else
                Situation = new LocalizedString(parts[0] == "1" ? "1ST_&" : parts[0] == "2" ? "2ND_&" : parts[0] == "3" ? "3RD_&" : "4TH_&").LocalizedValue
                    + parts[1] + " - " + new LocalizedString("BALL_ON").LocalizedValue + " " + parts[2];
        }

        /// <summary>Adds a play's points to the score, and gives the texts of its actions.</summary>
        public List<string> AddPlay(MatchReplay play)
        {
            int count = play.GamesReplay.Count;
            _points[0] += play.GetTotalTeamScore(count, 0);
            _points[1] += play.GetTotalTeamScore(count, 1);
            Score = play.TeamName0 + " " + _points[0] + " - " + _points[1] + " " + play.TeamName1;
            List<string> texts = new List<string>();
            foreach (GameReplay game in play.GamesReplay)
            {
                foreach (ReplayAction action in game.Actions.GetContainer())
                {
                    string text = EventListConverter.Localize(action);
                    if (text.Length > 0)
                        texts.Add(text);
                }
            }
            return texts;
        }
    }
}
