/*
 * Holds the shop-related state of one character's profile panel: pro-league subscription status,
 * days left, the prices to modify the character or the team, and the boost tooltip text, each
 * raising a change notification when set. The constructor takes the shared ShopView instance,
 * subscribes to its GotPurchase event and builds the two price strings bound to this object's
 * price properties. CheckPurchase() asks the shop for the character's pro-league purchases, and
 * CheckPurchase(SqlFullManager) applies a manager record that is already loaded, refreshes both
 * prices and picks the boost texts for the league. CharacterId, and Manager for event-delivered
 * purchases, must be set before purchases arrive.
 */
using System;
using System.Linq;
using Client.DataView;
using Client.Utils;
using Server.Sql;
using System.ComponentModel;
using Server.Sql.Join;
using System.Windows;

namespace Client
{
    public class CharacterProfileShopView : DataView.DataView
    {

        /// <summary>
        /// Exposes the shared ShopView instance so bindings on this view can reach shop data.
        /// </summary>
        public Client.DataView.ShopView ShopData { get; private set; }

        /// <summary>
        /// Purchases are applied only when their IdCharacter equals this value, so it must be set
        /// before either CheckPurchase overload runs.
        /// </summary>
        public ulong CharacterId { get; set; }
        public uint WorldId { get; set; }
        /// <summary>
        /// Read only by the SqlPurchase handler for the current season and day, so it must be
        /// assigned before the shop raises GotPurchase.
        /// </summary>
        public Server.Sql.Join.SqlFullManager Manager { get; set; }

        private bool _isInProLeague = false;
        private uint _iDaysLeftInProLeague;

        private LocalizedFormatedString _sDaysLeftInProLeague;

        private LocalizedString _toolTipBoost = new LocalizedString("");

        private LocalizedFormatedString _sModifyManagerCost;
        private LocalizedFormatedString _sModifyTeamCost;

        private uint _TeamPrice = 0;
        private uint _CharacterPrice = 0;

        public bool IsInProLeague
        {
            get { return _isInProLeague; }
            set
            {
                _isInProLeague = value;
                RaisePropertyChanged("IsInProLeague");
            }
        }

        public uint DaysLeftInProLeague
        {
            get { return _iDaysLeftInProLeague; }
            set
            {
                _iDaysLeftInProLeague = value;

                RaisePropertyChanged("DaysLeftInProLeague");
            }
        }

        public LocalizedFormatedString SDaysLeftInProLeague
        {
            get { return _sDaysLeftInProLeague; }
            set
            {
                _sDaysLeftInProLeague = value;
                RaisePropertyChanged("SDaysLeftInProLeague");
            }
        }

        public LocalizedString ToolTipBoost
        {
            get { return _toolTipBoost; }
            set
            {
                _toolTipBoost = value;
                RaisePropertyChanged("ToolTipBoost");
            }
        }

        public LocalizedFormatedString SModifyManagerCost
        {
            get { return _sModifyManagerCost; }
            set
            {
                _sModifyManagerCost = value;
                RaisePropertyChanged("SModifyManagerCost");
            }
        }

        public LocalizedFormatedString SModifyTeamCost
        {
            get { return _sModifyTeamCost; }
            set
            {
                _sModifyTeamCost = value;
                RaisePropertyChanged("SModifyTeamCost");
            }
        }

        public uint TeamPrice
        {
            get { return _TeamPrice; }
            set
            {
                _TeamPrice = value;
                RaisePropertyChanged("TeamPrice");
            }
        }

        public uint CharacterPrice
        {
            get { return _CharacterPrice; }
            set
            {
                _CharacterPrice = value;
                RaisePropertyChanged("CharacterPrice");
            }
        }

        public CharacterProfileShopView()
        {
            ShopData = ShopView.Instance;

            // In the designer the view shows sample values (in league, 12 days) and returns before
            // subscribing to the shop or building the price strings.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                IsInProLeague = true;
                DaysLeftInProLeague = 12;
                return;
            }

            // The delegate's signature decides which of the two GotPurchase overloads is attached
            // to the shop event.
            ShopView.Instance.GotPurchase += new ShopView.CheckPurchaseEventHandler(GotPurchase);
            // Each string pairs a placeholder token with the name of a property on this object, so
            // setting CharacterPrice or TeamPrice later fills the token.
            SModifyManagerCost = new LocalizedFormatedString("MODIFY_CHARACTER", "$CHARACTER_PRICE", this, "CharacterPrice");
            SModifyTeamCost = new LocalizedFormatedString("MODIFY_TEAM", "$TEAM_PRICE", this, "TeamPrice");
        }

        /// <summary>
        /// Demande les achats en cours
        /// </summary>
        public void CheckPurchase()
        {
            // request all purchase of character
            ShopView.Instance.CheckPurchase(CharacterId, TypePurchase.eAboLiguePro, WorldId);

        }
        /// <summary>
        /// Traite les achats du personnage
        /// </summary>
        /// <param name="sqlFullManager"></param>
        public void CheckPurchase(Server.Sql.Join.SqlFullManager sqlFullManager)
        {
            // Applies the record's pro-league purchase first, so IsInProLeague and
            // DaysLeftInProLeague are current before the league texts that show the days are
            // built.
            GotPurchase(sqlFullManager);
            CharacterPrice = ShopView.Instance.GetPurchasePrice(Server.Sql.TypePurchase.eModifyCharacter);
            TeamPrice = ShopView.Instance.GetPurchasePrice(Server.Sql.TypePurchase.eModifyTeam);

            // Set only in the COLLEGE and PRO branches; for any other league the tooltip and the
            // days string keep their previous values.
            string loc = null;

            // ajoute la possibilité d'acheter un boost si on est en amateur ou en pro
            if (sqlFullManager.TypeLeague == TypeLeague.COLLEGE)
            {
                loc = "BUY_BOOST_AMATEUR";
                ToolTipBoost = new LocalizedString("TOOL_TIPS_MICROPAYEMENT_AMATEUR");
                // Binds the $DAYS token to DaysLeftInProLeague, so a later days update changes the
                // displayed text without rebuilding it.
                SDaysLeftInProLeague = new LocalizedFormatedString(loc, "$DAYS", this, "DaysLeftInProLeague");
            }
            else if (sqlFullManager.TypeLeague == TypeLeague.PRO)
            {
                loc = "BUY_BOOST_PRO";
                ToolTipBoost = new LocalizedString("TOOL_TIPS_MICROPAYEMENT_PRO");
                SDaysLeftInProLeague = new LocalizedFormatedString(loc, "$DAYS", this, "DaysLeftInProLeague");
            }

        }
        /// <summary>
        /// Methode appelée quand le serveur retourne des achats
        /// </summary>
        /// <param name="sqlFullManager">personnage traité</param>
        private void GotPurchase(SqlFullManager sqlFullManager)
        {
            // Acts only when the record carries a pro-league purchase that belongs to this view's
            // character.
            if ((sqlFullManager.PurchaseLeaguePro != null) && (sqlFullManager.PurchaseLeaguePro.IdCharacter == CharacterId))
            {
                if (sqlFullManager.PurchaseLeaguePro.TypePurchase == TypePurchase.eAboLiguePro)
                {
                    // IsInProLeague is only ever set to true here, so it is never cleared by a
                    // later record that has no subscription.
                    IsInProLeague = true;
                    // CurrentDay is nullable and read with .Value, so the record must carry a
                    // current day when a subscription is present.
                    uint dd = ShopView.Instance.GetDaysLeft(sqlFullManager.PurchaseLeaguePro, sqlFullManager.CurrentSeason, sqlFullManager.CurrentDay.Value);
                    dd = Math.Max(0, dd);
                    DaysLeftInProLeague = dd;

                }
            }

        }

        /// <summary>
        /// Méthode appelé quand le serveur retourne un achat
        /// </summary>
        /// <param name="purchase">SqlPurchase à traiter</param>
        private void GotPurchase(Server.Sql.Object.SqlPurchase purchase)
        {
            // Handles a single purchase pushed by the shop, using the season and day of the
            // Manager property rather than of the purchase itself.
            if (purchase != null)
            {
                // Both the character and the purchase type must match; purchases for other
                // characters or of other types are ignored.
                if ((purchase.IdCharacter == CharacterId) && (purchase.TypePurchase == TypePurchase.eAboLiguePro))
                {
                    IsInProLeague = true;
                    DaysLeftInProLeague = ShopView.Instance.GetDaysLeft(purchase, Manager.CurrentSeason, Manager.CurrentDay.Value);
                }
            }
        }

        public void OnBuyBoost()
        {
        }
    }
}
