/*
 * Standing table for one division: a division name and an observable list of lines, each built
 * from a championship record and its team.
 */
using Client.Utils;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Server.Sql.Object;

namespace Client.DataView
{
   public class StandingItemView : DataView
   {
      private String _divisionName;
      public String DivisionName { get { return this._divisionName; } set { this._divisionName = value; RaisePropertyChanged("DivisionName"); } }

      private ObservableCollection<StandingLine> _listStandingLine;
      public ObservableCollection<StandingLine> ListStandingLine { get { return this._listStandingLine; } set { this._listStandingLine = value; RaisePropertyChanged("ListStandingLine"); } }

      /// <summary>
      /// The list is created before anything else so Clear and Add can be called right away.
      /// </summary>
      public StandingItemView()
      {
         this.ListStandingLine = new ObservableCollection<StandingLine>();

         // In the designer, five identical sample rows are added so the grid has something to
         // show.
         if (DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
         {
            Add(new SqlChampionship { Victory = 1, Neutral = 1, Defeat = 1, PointWin = 1, PointLost = 1 }, new SqlTeam { City = "City1", Name = "Bulldozer" });
            Add(new SqlChampionship { Victory = 1, Neutral = 1, Defeat = 1, PointWin = 1, PointLost = 1 }, new SqlTeam { City = "City1", Name = "Bulldozer" });
            Add(new SqlChampionship { Victory = 1, Neutral = 1, Defeat = 1, PointWin = 1, PointLost = 1 }, new SqlTeam { City = "City1", Name = "Bulldozer" });
            Add(new SqlChampionship { Victory = 1, Neutral = 1, Defeat = 1, PointWin = 1, PointLost = 1 }, new SqlTeam { City = "City1", Name = "Bulldozer" });
            Add(new SqlChampionship { Victory = 1, Neutral = 1, Defeat = 1, PointWin = 1, PointLost = 1 }, new SqlTeam { City = "City1", Name = "Bulldozer" });
         }
      }

      /// <summary>
      /// Empties the rows in place, so a grid bound to the same collection sees the change.
      /// </summary>
      public void Clear()
      {
         ListStandingLine.Clear();
      }

      /// <summary>
      /// Each call wraps the record and team in a new StandingLine, which may start its own server
      /// requests.
      /// </summary>
      public void Add(SqlChampionship sqlChampionship, SqlTeam sqlTeam)
      {
         ListStandingLine.Add(new StandingLine(sqlChampionship, sqlTeam));
      }
   }
}
