/*
 * Runs the client's shop: it holds the account's cyan balance for binding, the price list, and one
 * purchase in progress that moves through a chain of asynchronous server requests. Buy records the
 * purchase and asks for the balance. GetAccountCyansCompleted checks the funds, then either asks
 * the server through CheckPurchase whether the item is already owned or answers at once; both
 * routes raise GotPurchase. ShopView_GotPurchase shows the confirmation popup, and
 * OnConfirmPurchase passes a Yes to the caller or to DoEffectivePurchase. PurchaseItemCompleted
 * then deducts the price and calls the caller's completion callback. The _type field is the shared
 * busy flag: failures, refusals, cancellation and completion set it back to eNoPurchase.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Client.PageControls;
using Client.Utils;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client.DataView 
{
    /// <summary>
    /// Used through the lazily created Instance, although the constructor is public. Each
    /// constructed object wires its own request handlers and loads its own price list.
    /// </summary>
    public class ShopView : Client.DataView.DataView
    {
        #region Attributes

        /// <summary>
        /// Balance as last read from the server, lowered locally after each successful purchase.
        /// </summary>
        private uint _money;
        /// <summary>
        /// Character the pending purchase applies to. It is null for purchases that belong to the
        /// whole account.
        /// </summary>
        private ulong? _characterID;
        /// <summary>
        /// World sent with the purchase. Buy always stores a value here, and OnConfirmPurchase
        /// reads it with .Value.
        /// </summary>
        private uint? _worldId;
        private LocalizedFormatedString _sMoneyLeft;
        private bool _hasMoreCharacterSlots;
        /// <summary>
        /// Type of the purchase in progress. Any value other than eNoPurchase makes Buy refuse a
        /// second purchase and makes an account refresh run the funds check.
        /// </summary>
        private TypePurchase _type = TypePurchase.eNoPurchase;
        /// <summary>
        /// Page that shows the not-enough-cyans box and the confirmation popup for the current
        /// purchase.
        /// </summary>
        private FootUsPage _page;
        /// <summary>
        /// Prices read by position in GetRequestedValue. It stays null until the settings request
        /// succeeds.
        /// </summary>
        private Dictionary<ulong, SqlPurchasePrice>.ValueCollection _pricesDic;

        #endregion
        #region Properties & events
        
        public uint Money
        {
            get
            {
                return _money;
            }
            // Each change builds a new MoneyLeft from the DISPLAY_MONEY_CYANS key, so bound text
            // showing the balance follows Money.
            set
            {
                _money = value; RaisePropertyChanged("Money");
                MoneyLeft = new LocalizedFormatedString("DISPLAY_MONEY_CYANS", new String[] { "$MONEY" }, this, new String[] { "Money" });
            }
        }

        public LocalizedFormatedString MoneyLeft
        {
            get { return _sMoneyLeft; }
            set { _sMoneyLeft = value; RaisePropertyChanged("MoneyLeft"); }
        }

        public bool HasMoreCharacterSlots
        {
            get { return _hasMoreCharacterSlots; }
            set { _hasMoreCharacterSlots = value; RaisePropertyChanged("HasMoreCharacterSlots"); }
        }

        public event ClickItemEventHandler Click;
        public event CheckPurchaseEventHandler GotPurchase;
        public event PurchaseConfirmedEventHandler PurchaseConfirmed;
        /// <summary>
        /// Callback for the current purchase, replaced by every Buy and cleared after it runs or on
        /// CancelPurchase.
        /// </summary>
        private event PurchaseCompletedEventHandler PurchaseCompleted;

        #endregion
        #region API

        private static ShopView _Instance;
        public static ShopView Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new ShopView();
                }
                return _Instance;
            }
        }

        private GetAccountCyans getAccountCyans = new GetAccountCyans();
        private GetPurchase getPurchase = new GetPurchase();
        private PurchaseItem purchaseItem = new PurchaseItem();
        private CreditSomeCyans creditSomeCyans = new CreditSomeCyans();
        private PopupConfirmPurchase _popupConfirm = new PopupConfirmPurchase();

        public ShopView()
        {
            // In the designer the view only shows a zero balance: no handlers are wired and no
            // server request is made.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                Money = 0;
                return;
            }
            getAccountCyans.Completed += GetAccountCyansCompleted;
            purchaseItem.Completed += PurchaseItemCompleted;
            creditSomeCyans.Completed += CreditSomeCyansCompleted;
            _popupConfirm.Visibility = System.Windows.Visibility.Collapsed;

            // The price list comes with the settings (TablePurchasePrice).
            GetSettingContainer settings = new GetSettingContainer();
            // Prices are stored only when the request succeeds. Until then GetRequestedValue
            // returns 0 for every type.
            settings.Completed += (sender, e) => { if (e.Error == null) SetDicPrice(e.Result.DicPrice); };
            settings.DoWork(this);
        }

        private void CreditSomeCyansCompleted(object sender, CreditSomeCyansCompletedEventArgs e)
        {
            UpdateMoney();
        }

        public void SetDicPrice(SqlDictionaryPurchasePrice dicPrice)
        {
            // On a failed status the server's message is shown and any previously stored price
            // list is kept.
            if (dicPrice.StatusInfoValue.Status)
                _pricesDic = dicPrice.Data.Values;
            else
                FootUsPage.CurrentPage.ShowMessageBox(dicPrice.StatusInfoValue.Message, true);
        }

        public void UpdateMoney()
        {
            // Nothing is requested while no account is identified (id 0).
            if (Identifier.Instance.IdAccount != 0)
            {
                SqlFilterAccount sqlFilter = new SqlFilterAccount();
                sqlFilter.Id = Identifier.Instance.IdAccount;

                LoadingManager.Instance.StartWaiting();
                // Clearing _type first makes the completion a plain balance refresh with no funds
                // check. It also drops any purchase that was pending.
                _type = TypePurchase.eNoPurchase;

                // A new request object each time, with this object's handler attached, so each
                // call has one Completed subscription.
                getAccountCyans = new GetAccountCyans();
                getAccountCyans.Completed += GetAccountCyansCompleted;
                getAccountCyans.DoWork(sqlFilter, this);

            }
        }

        public void Buy(TypePurchase type, FootUsPage page, PurchaseCompletedEventHandler purchaseCompleted)
        {
            // Account-wide purchase: no character, world 0, no confirmation hook.
            Buy(null, type, page, purchaseCompleted, null, 0);
        }

        public void Buy(ulong? characterID, TypePurchase type, FootUsPage page, PurchaseCompletedEventHandler purchaseCompleted, uint worldId)
        {
            Buy(characterID, type, page, purchaseCompleted, null, worldId);
        }

        public void Buy(ulong? characterID, TypePurchase type, FootUsPage page, PurchaseCompletedEventHandler purchaseCompleted)
        {
            Buy(characterID, type, page, purchaseCompleted, null, 0);
        }

        public void Buy(ulong? characterID, TypePurchase type, FootUsPage page, PurchaseCompletedEventHandler purchaseCompleted, PurchaseConfirmedEventHandler purchaseConfirmed)
        {
            Buy(characterID, type, page, purchaseCompleted, purchaseConfirmed, 0);
        }

        public void Buy(ulong? characterID, TypePurchase type, FootUsPage page, PurchaseCompletedEventHandler purchaseCompleted, PurchaseConfirmedEventHandler purchaseConfirmed, uint worldId)
        {
            // Only one purchase at a time; a second Buy is refused while _type is set.
            if (_type != TypePurchase.eNoPurchase)
            {
                FootUsPage.CurrentPage.ShowMessageBox("BUY_ERROR_ALREADY_BUYING", true);
                return;
            }
            _page = page;
            _type = type;
            _characterID = characterID;
            _worldId = worldId;
            SqlFilterAccount sqlFilter = new SqlFilterAccount();
            sqlFilter.Id = Identifier.Instance.IdAccount;

            LoadingManager.Instance.StartWaiting();
            // Both callbacks are replaced, not added to, so a handler left by an earlier Buy never
            // fires for this one.
            PurchaseCompleted = purchaseCompleted;
            PurchaseConfirmed = purchaseConfirmed;

            getAccountCyans = new GetAccountCyans();
            getAccountCyans.Completed += GetAccountCyansCompleted;
            getAccountCyans.DoWork(sqlFilter, this);

        }

        public void CheckPurchase(ulong? characterId, TypePurchase type)
        {
            CheckPurchase(characterId, type, 0);
        }

        public void CheckPurchase(ulong? characterId, TypePurchase type, uint? idWorld)
        {
            SqlFilterPurchase sqlFilter = new SqlFilterPurchase();
            sqlFilter.IdAccount = Identifier.Instance.IdAccount;
            sqlFilter.TypePurchase = type;
            sqlFilter.IdCharacter = characterId;
            // idWorld must not be null; the two-argument overload passes 0.
            sqlFilter.IdWorld = idWorld.Value;
            LoadingManager.Instance.StartWaiting();

            // A fresh request object with one Completed handler, as in UpdateMoney.
            getPurchase = new GetPurchase();
            getPurchase.Completed += GetPurchaseCompleted;
            getPurchase.DoWork(sqlFilter, this);
        }

        public uint GetDaysLeft(SqlPurchase purchase)
        {
            //Compute the number of days left before expiration
            int a = (purchase.ExpirationSeason - Identifier.Instance.Season);
            // Counts 27 days per season. Example: expiring in season 5 on day 10 while the current
            // date is season 4, day 20 gives 27*1 - 20 + 10 = 17. A past expiry gives a negative
            // sum, which is clamped to 0.
            int ret = 27 * a - (int)Identifier.Instance.Day + (int)purchase.ExpirationDay;
            return (uint)Math.Max(0, ret);
        }

        /// <summary>
        /// Same count as above, but against a given world's season and day instead of the
        /// identified one.
        /// </summary>
        public uint GetDaysLeft(SqlPurchase purchase, ushort _currentWorldSeason, TypeDay _currentWorldDay)
        {
            //Compute the number of days left before expiration
            int a = (purchase.ExpirationSeason - _currentWorldSeason);
            int ret = 27 * a - (int)_currentWorldDay + (int)purchase.ExpirationDay;
            return (uint)Math.Max(0, ret);
        }

        private void GetPurchaseCompleted(object sender, GetPurchaseCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    // A refused check also detaches ShopView_GotPurchase, so a later check does
                    // not reopen the confirmation popup.
                    if (!e.Result.StatusInfoValue.Status)
                    {
                        // A purchase waiting on this check ends here.
                        _type = TypePurchase.eNoPurchase;
                        GotPurchase -= ShopView_GotPurchase;
                        FootUsPage.CurrentPage.ShowMessageBox("ERROR_ACCESS_DENIED", true);
                        LoadingManager.Instance.StopWaiting();
                        return;
                    }
                    // The first record found means the item is already owned. An empty result
                    // raises GotPurchase with null, meaning not owned.
                    if (e.Result.Data.Values.Count > 0)
                    {
                        SqlPurchase purchase = e.Result.Data.Values.FirstOrDefault();
                        if (GotPurchase != null)
                        {
                            GotPurchase(purchase);
                        }

                    }
                    else
                    {
                        if (GotPurchase != null)
                        {
                            GotPurchase(null);
                        }
                    }
                }
                else
                {
                    // A communication error ends the pending purchase and detaches the popup
                    // handler, the same as a refused check.
                    _type = TypePurchase.eNoPurchase;
                    GotPurchase -= ShopView_GotPurchase;
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
                LoadingManager.Instance.StopWaiting();
            }
        }

        public uint GetPurchasePrice(TypePurchase typePurchase)
        {
            return GetRequestedValue(typePurchase);
        }

        public uint GetRequestedValue(TypePurchase typePurchase)
        {
            // eNoPurchase and a price list not yet loaded both price at 0.
            if (typePurchase == TypePurchase.eNoPurchase) return 0;
            if (_pricesDic == null) return 0;
            // Picks the price by position, at index type minus one, so the collection must list
            // prices in TypePurchase order starting from value 1. For example, a type with value 3
            // reads the third entry, index 2.
            SqlPurchasePrice price = _pricesDic.ElementAt((int)typePurchase - 1);

            return price.Price;
        }

        /// <summary>The localization key naming a purchase (the confirm box, the shop's items).</summary>
        public string GetPurchaseSummary(TypePurchase type)
        {
            switch (type)
            {
                case TypePurchase.eCharactersSlots:
                    return "PURCHASE_SLOTS_SUMMARY";
                case TypePurchase.eModifyCharacter:
                    return "PURCHASE_MODIFY_CHARAC_SUMMARY";
                case TypePurchase.eModifyTeam:
                    return "PURCHASE_MODIFY_TEAM_SUMMARY";
                case TypePurchase.ePackAboLiguePro:
                    return "PURCHASE_PROLEAGUE_PACK_SUMMARY";
                case TypePurchase.eGamePlan:
                    return "PURCHASE_GAMEPLAN_SUMMARY";
                case TypePurchase.ePlayBook:
                    return "PURCHASE_PLAYBOOK_SUMMARY";
                case TypePurchase.eTraining:
                    return "PURCHASE_TRAINING_SUMMARY";
                case TypePurchase.eScouts:
                    return "PURCHASE_SCOUTS_SUMMARY";
                case TypePurchase.eRoster:
                    return "PURCHASE_ROSTER_SUMMARY";
                case TypePurchase.eInjuries:
                    return "PURCHASE_INJURIES_SUMMARY";
                case TypePurchase.eAffinity:
                    return "PURCHASE_AFFINITY_SUMMARY";
                case TypePurchase.eTeamAffinity:
                    return "PURCHASE_TEAM_AFFINITY_SUMMARY";
                case TypePurchase.ePackTactic:
                    return "PURCHASE_PACK_TACTIC_SUMMARY";
                case TypePurchase.ePackEvolution:
                    return "PURCHASE_PACK_EVOLUTION_SUMMARY";
                case TypePurchase.ePackTitular:
                    return "PURCHASE_PACK_TITULAR_SUMMARY";
                case TypePurchase.eTrainingBoost:
                    return "PURCHASE_TRAINING_BOOST_SUMMARY";
                case TypePurchase.eTrainingAuto:
                    return "PURCHASE_TRAINING_AUTO_SUMMARY";
                case TypePurchase.eRosterCarac:
                    return "PURCHASE_ROSTER_CARAC_SUMMARY";
                case TypePurchase.eInfoLeague:
                    return "PURCHASE_INFO_LEAGUE_SUMMARY";
                case TypePurchase.eAboLigueUni:
                    return "PURCHASE_UNILEAGUE_PACK_SUMMARY";
                case TypePurchase.eMoney:
                    return "PURCHASE_MONEY";
                case TypePurchase.CreateTeam:
                    return "PURCHASE_CREATE_TEAM_SUMMARY";
                case TypePurchase.ScoutPack:
                    return "PURCHASE_SCOUT_PACK_SUMMARY";
                case TypePurchase.ShortListSlots:
                    return "PURCHASE_SHORTLIST_SLOTS_SUMMARY";
                case TypePurchase.BuySearchPlayerPack:
                    return "PURCHASE_SEARCH_PLAYER_PACK_SUMMARY";
                case TypePurchase.BuyRandomPack:
                    return "PURCHASE_RANDOM_PACK_SUMMARY";
            }

            // Reached by eNoPurchase and by any type without a case above.
            return "MISSING_LOCALIZED_TEXT";
        }

        /// <summary>
        /// Duration passed to the confirmation popup: 27 for the listed time-limited items and 0
        /// for one-off changes. Any type not listed, such as eNoPurchase, eInfoLeague or
        /// CreateTeam, also gets 0.
        /// </summary>
        private uint GetPurchaseDelay()
        {
            switch (_type)
            {
                case TypePurchase.eCharactersSlots:
                case TypePurchase.eModifyCharacter:
                case TypePurchase.eModifyTeam:
                case TypePurchase.eAffinity:
                case TypePurchase.eTeamAffinity:
                case TypePurchase.eMoney:
                    return 0;
                case TypePurchase.ePackAboLiguePro:
                case TypePurchase.ePackTactic:
                case TypePurchase.eGamePlan:
                case TypePurchase.ePlayBook:
                case TypePurchase.eTraining:
                case TypePurchase.eScouts:
                case TypePurchase.ePackEvolution:
                case TypePurchase.eRoster:
                case TypePurchase.eInjuries:
                case TypePurchase.ePackTitular:
                case TypePurchase.eTrainingBoost:
                case TypePurchase.eTrainingAuto:
                case TypePurchase.eRosterCarac:
                case TypePurchase.eAboLigueUni:
                case TypePurchase.ScoutPack:
                case TypePurchase.ShortListSlots:
                case TypePurchase.BuySearchPlayerPack:
                case TypePurchase.BuyRandomPack:
                    return 27;
            }

            return 0;
        }

        private void GetAccountCyansCompleted(object sender, GetAccountCyansCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    if (!e.Result.StatusInfoValue.Status)
                    {
                        _type = TypePurchase.eNoPurchase;
                        FootUsPage.CurrentPage.ShowMessageBox("ERROR_ACCESS_DENIED", true);
                        LoadingManager.Instance.StopWaiting();
                        return;
                    }
                    // With no account row the purchase is dropped without a message. The balance
                    // and slot flag keep their previous values.
                    if (e.Result.Data.Values.Count > 0)
                    {
                        SqlAccount account = e.Result.Data.Values.FirstOrDefault();
                        HasMoreCharacterSlots = account.ExtraSlot.Value;
                        // No balance on the account counts as none, so a purchase is refused below.
                        Money = account.Cyans ?? 0;
                        if (_type != TypePurchase.eNoPurchase)
                        {
                            // Example: a balance of 100 against a price of 150 shows the
                            // not-enough box and ends the purchase. A balance of 200 goes on to
                            // the ownership step.
                            uint requestedValue = GetRequestedValue(_type);
                            if (Money < requestedValue)
                            {
                                _page.ShowMessageBox(DialBox.Buttons.YesNo, "POPUP_NOT_ENOUGH_CYANS", OnReturnToShop, true);
                                _type = TypePurchase.eNoPurchase;
                            }
                            else
                            {
                                // Subscribed only here, and removed after one call or on a failed
                                // check, so the popup opens once per Buy.
                                GotPurchase += ShopView_GotPurchase;
                                // Purchases tied to a character go through CheckPurchase, except
                                // ModifyCharacter and ModifyTeam. All other purchases answer
                                // GotPurchase at once: only the character slot is owned already,
                                // when HasMoreCharacterSlots.
                                if (_characterID != null && _type != TypePurchase.eModifyCharacter && _type != TypePurchase.eModifyTeam)
                                {
                                    CheckPurchase(_characterID, _type, _worldId);
                                }
                                else
                                {
                                    if (HasMoreCharacterSlots && _type == TypePurchase.eCharactersSlots)
                                        GotPurchase(new SqlPurchase());
                                    else
                                        GotPurchase(null);
                                }
                            }
                        }
                    }
                    else
                    {
                        _type = TypePurchase.eNoPurchase;
                    }
                }
                else
                {
                    _type = TypePurchase.eNoPurchase;
                }
                // Runs on every path once this object's request completes. When CheckPurchase was
                // started above, that request calls StartWaiting and StopWaiting itself.
                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// Passes true to the popup when a purchase record arrived and false on null, along with
        /// the price, the duration and the summary key for _type.
        /// </summary>
        private void ShopView_GotPurchase(SqlPurchase purchase)
        {
            _popupConfirm.Visibility = System.Windows.Visibility.Visible;
            if (purchase == null)
            {
                _popupConfirm.Show(GetRequestedValue(_type), GetPurchaseDelay(), GetPurchaseSummary(_type), false, OnConfirmPurchase);
            }
            else
            {
                _popupConfirm.Show(GetRequestedValue(_type), GetPurchaseDelay(), GetPurchaseSummary(_type), true, OnConfirmPurchase);
            }

            _page.ShowDialBoxCustom(_popupConfirm, true);

            // Detaches itself so later GotPurchase events from other checks do not reopen the
            // popup.
            GotPurchase -= ShopView_GotPurchase;
        }

        private void OnConfirmPurchase(PopupConfirmPurchase.ConfirmResult r)
        {
            _popupConfirm.Visibility = System.Windows.Visibility.Collapsed;
            if (r == PopupConfirmPurchase.ConfirmResult.Yes)
            {
                // A caller that supplied PurchaseConfirmed takes over after Yes. _type stays set
                // so a later DoEffectivePurchase still knows what to buy.
                if (PurchaseConfirmed == null)
                {
                    DoEffectivePurchase((uint?)_characterID, _worldId.Value);
                }
                else
                {
                    PurchaseConfirmed();
                }
            }
            else
            {
                // A No ends the purchase; the dialog is closed on both answers.
                _type = TypePurchase.eNoPurchase;
            }
            _page.CancelDialbox();
        }


        public void DoEffectivePurchase(uint? characterID, uint worldId)
        {
            _characterID = characterID;
            // The confirmation hook is used once; clearing it makes the next Buy start without one
            // unless it passes its own.
            PurchaseConfirmed = null;

            SqlPurchase sqlPurchase = new SqlPurchase();
            sqlPurchase.IdAccount = (uint)Identifier.Instance.IdAccount;
            if (_characterID != null)
            {
                sqlPurchase.IdCharacter = characterID.Value;
            }
            sqlPurchase.TypePurchase = _type;
            // The identified world, when non-zero, takes the place of the argument. For example,
            // with IdWorld 3 and an argument of 7, world 3 is sent.
            if (Identifier.Instance.IdWorld != 0)
                worldId = Identifier.Instance.IdWorld;
            // Reuses the request object wired in the constructor. Its completion is
            // PurchaseItemCompleted.
            purchaseItem.DoWork(worldId, sqlPurchase, this);
        }

        /// <summary>
        /// Resets the purchase state and both callbacks, so Buy can start again and no stale
        /// handler fires.
        /// </summary>
        public void CancelPurchase()
        {
            _type = TypePurchase.eNoPurchase;
            _characterID = 0; 
            PurchaseConfirmed = null; 
            PurchaseCompleted = null;
        }

        /// <summary>
        /// Given as the callback of the not-enough-cyans box. It ends the purchase and raises Click
        /// with a "pageShop" item, so a listener can switch to the shop page.
        /// </summary>
        public void OnReturnToShop()
        {
            _type = TypePurchase.eNoPurchase;
            Identifier.Instance.NavigationHelperView.PageName = "pageShop";
            if (Click != null)
            {
                SubMenuItem subMenuItem = new SubMenuItem();
                subMenuItem.PageName = "pageShop";
                Click(subMenuItem, new SubMenuItem.ClickItemEventArgs(subMenuItem, "pageShop"));
            }
        }

        private void PurchaseItemCompleted(object sender, PurchaseItemCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    if(e.Result.Status)
                    {
                        // The price must be read before _type is reset below, because
                        // GetRequestedValue(eNoPurchase) returns 0. The balance is lowered locally
                        // instead of being read again, for example 500 - 120 = 380, and MoneyLeft
                        // follows.
                        uint price = GetRequestedValue(_type);
                        Money -= price;
                        _type = TypePurchase.eNoPurchase;
                        if (PurchaseCompleted != null)
                        {
                            PurchaseCompleted.Invoke();
                        }
                        // Cleared after it runs, so the callback fires once for this purchase.
                        PurchaseCompleted = null;
                    }
                    else
                    {
                        // A refused purchase shows the server's own message and leaves the balance
                        // unchanged.
                        _type = TypePurchase.eNoPurchase;
                        FootUsPage.CurrentPage.ShowMessageBox(e.Result.Message, true);
                    }
                }
                else
                {
                    _type = TypePurchase.eNoPurchase;
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
                LoadingManager.Instance.StopWaiting();
            }
        }
        #endregion

        #region Delegates

        public delegate void ClickItemEventHandler(object sender, SubMenuItem.ClickItemEventArgs e);
        /// <summary>
        /// Receives the owned purchase, or null when nothing is owned yet.
        /// </summary>
        public delegate void CheckPurchaseEventHandler(SqlPurchase purchase);

        public delegate void PurchaseCompletedEventHandler();
        public delegate void PurchaseConfirmedEventHandler();
        #endregion
    }
}
