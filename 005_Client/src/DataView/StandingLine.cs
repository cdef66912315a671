/*
 * One row of a standings table: the championship record, the team and its display name, with the
 * full team data and manager name filled in later by server callbacks.
 */
using System;
using System.ComponentModel;
using Client.Utils.Abstract;
using DataBaseLite.Handler;
using Server.Sql.Object;
using Client.Utils;

namespace Client.DataView
{
   public class StandingLine : AbstractNotityPropertyChanged
   {
      public SqlChampionship SqlChampionship { get; set; }
      public string TeamName { get; set; }
      public SqlTeam Team { get; private set; }
      private FullTeam _FullTeam;

      public bool IsDesignTime
      {
         get
         {
            return true;
         }
      }

      public FullTeam FullTeam
      {
         get
         {
            return this._FullTeam;
         }
         set
         {
            this._FullTeam = value;
            this.RaisePropertyChanged("FullTeam");
         }
      }

      public String ManagerName
      {
         get
         {
            return this._ManagerName;
         }
         set
         {
            this._ManagerName = value;
            this.RaisePropertyChanged("ManagerName");
         }
      }
      
      /// <summary>
      /// Shown until a manager is loaded, and kept when the server returns no manager.
      /// </summary>
      private String _ManagerName = " -";

      /// <summary>
      /// TeamName joins city and name with a space, for example "City1 Bulldozer".
      /// </summary>
      public StandingLine(SqlChampionship sqlChampionship, SqlTeam sqlTeam)
      {
         SqlChampionship = sqlChampionship;
         Team = sqlTeam;
         TeamName = sqlTeam.City + " " + sqlTeam.Name;

         // Server requests are skipped in the designer; at run time both lookups are keyed on the
         // team id.
         if (!DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
         {
            ServerData.Instance.SelectFullTeam(sqlTeam.Id, UpdateFullteam);
            ServerData.Instance.SelectSqlManager(sqlTeam.Id, UpdateManagerName);
         }
      }
      
      private void UpdateFullteam(FullTeam team)
      {
         FullTeam = team;
      }

      /// <summary>
      /// A null manager leaves the current name unchanged.
      /// </summary>
      public void UpdateManagerName( SqlManager manager )
      {
         if (manager != null)
         {
            this.ManagerName = manager.Name;
         }
      }
   }
}
