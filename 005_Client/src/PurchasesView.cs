/*
 * Loads the account's purchases from the server into a bindable list of display rows.
 * LoadPurchases starts an asynchronous GetAllPurchase request. When it completes, the handler
 * rebuilds PurchaseList, turning each purchase into a row that carries the shop's localized
 * summary of its type.
 */
using System.Collections.ObjectModel;
using Client.Utils;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Object;

namespace Client
{
    /// <summary>One purchase as the table shows it (the grid reads properties, not fields).</summary>
    public class PurchaseRow
    {
        public string Purchase { get; set; }
        public uint IdCharacter { get; set; }
        public ushort ExpirationSeason { get; set; }
        public TypeDay ExpirationDay { get; set; }
    }

    /// <summary>The account's purchases, read through GetAllPurchase.</summary>
    public class PurchasesView : Client.DataView.DataView
    {
        /// <summary>
        /// The same collection instance serves for the view's lifetime, so bindings stay attached
        /// and only its contents change.
        /// </summary>
        public ObservableCollection<PurchaseRow> PurchaseList { get; private set; }

        public PurchasesView()
        {
            PurchaseList = new ObservableCollection<PurchaseRow>();
        }

        public void LoadPurchases()
        {
            GetAllPurchase get = new GetAllPurchase();
            get.Completed += (sender, e) =>
            {
                // The list is cleared before the error check, so a failed or empty answer leaves
                // the table empty rather than showing the previous load.
                PurchaseList.Clear();
                if (e.Error == null && e.Result != null)
                    foreach (SqlPurchase purchase in e.Result.Data.Values)
                        PurchaseList.Add(new PurchaseRow
                        {
                            Purchase = LocalizationLib.Localization.FormatString(Client.DataView.ShopView.Instance.GetPurchaseSummary(purchase.TypePurchase)),
                            IdCharacter = purchase.IdCharacter,
                            ExpirationSeason = purchase.ExpirationSeason,
                            ExpirationDay = purchase.ExpirationDay
                        });
            };
            get.DoWork((uint)Identifier.Instance.IdAccount, this);
        }
    }
}
