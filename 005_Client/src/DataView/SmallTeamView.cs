/*
 * Holds the current champion for a small team card, the champion's record as text, and that team's
 * full data, which is fetched from the server whenever the champion changes.
 */
using System;
using Client.Utils;
using Server.Sql.Filter;
using Tool.Championship;
using DataBaseLite.Handler;

namespace Client.DataView
{
   public class SmallTeamView : DataView
   {
      /// <summary>
      /// Reset runs first so Champion is never null once the constructor has finished.
      /// </summary>
      public SmallTeamView()
      {
         this.Reset();
         // The empty card's text follows the language set after the view is built, and any later change.
         LocalizationLib.Localization.LanguageChange += (sender, e) => { if (this.Champion.IdTeam == 0) this.Reset(); };
      }

      private Champion _champion;
      public Champion Champion
      {
         get
         {
            return this._champion;
         }
         // Setting a champion raises its own change, then rebuilds the record text, then refreshes
         // Team, so the three stay in step.
         set
         {
            this._champion = value;
            this.RaisePropertyChanged("Champion");
            this.VictoryDefeat = FormatVictoryDefeat(value);
            this.UpdateTeam();
         }
      }

      private FullTeam _Team;
      public FullTeam Team
      {
         get
         {
            return this._Team;
         }
         set
         {
            this._Team = value;
            this.RaisePropertyChanged("Team");
         }
      }

      /// <summary>
      /// The placeholder uses team id 0, which UpdateTeam and the language handler both treat as no
      /// champion; the localized message goes in CityName and TeamName is left empty.
      /// </summary>
      public void Reset()
      {
         this.Champion = new Tool.Championship.Champion() { IdTeam = 0, TeamName = "", CityName = new LocalizedString("NO_CHAMPION_YET").LocalizedValue, NbVictory = 0, NbNeutral = 0, NbDefeat = 0 };
      }

      private String _victoryDefeat;
      public String VictoryDefeat { get { return this._victoryDefeat; } set { this._victoryDefeat = value; this.RaisePropertyChanged("VictoryDefeat"); } }

      /// <summary>
      /// Joins victories, draws and defeats with dashes, for example 3, 1 and 2 become "3-1-2".
      /// </summary>
      private String FormatVictoryDefeat(Champion champion)
      {
         return champion.NbVictory + "-" + champion.NbNeutral + "-" + champion.NbDefeat;
      }

      /// <summary>
      /// With no champion, Team is cleared at once; otherwise the full team is requested and Team
      /// is set later, in the callback.
      /// </summary>
      private void UpdateTeam()
      {
         if (Champion == null || Champion.IdTeam == 0)
         {
            Team = null;
            return;
         }
         ServerData.Instance.SelectFullTeam(Champion.IdTeam, this.UpdateTeamCallBack);
      }

      private void UpdateTeamCallBack(FullTeam team)
      {
         this.Team = team;
      }
   }
}
