/*
 * A bindable contract for the player, plus a flag that says whether the signing bonus is shown;
 * both raise property-changed notifications so bound controls update.
 */
using DataBaseLite;
using Client.Utils;
using Server.Sql.Object;
using System.ComponentModel;

namespace Client.DataView
{
   public class ContractView : DataView
   {
      private SqlContract _playerContract;
      public SqlContract PlayerContract
      {
         get
         {
            // In the designer a fixed sample contract is returned so the layout shows values; at
            // run time the stored field is returned, which stays null until something assigns it.
            if (DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            {
               return new SqlContract { StartSeason = 2000, EndSeason = 2008, AnnualSalary = 1000000, Guarantee = 500000, SigningBonus = 25000 };
            }
            return this._playerContract;
         }
         set
         {
            this._playerContract = value;
            this.RaisePropertyChanged("PlayerContract");
         }
      }

      private bool _IsSigningBonusShow;
      public bool IsSigningBonusShow
      {
         get
         {
            return this._IsSigningBonusShow;
         }
         set
         {
            this._IsSigningBonusShow = value;
            this.RaisePropertyChanged("IsSigningBonusShow");
         }
      }
   }
}
