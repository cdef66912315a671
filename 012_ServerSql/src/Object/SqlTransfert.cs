/*
 * Serializable transfer record holding a player id, a team, a world and an offer flag, along with
 * several draft choices. ChoiceTurnPlayer is a single TransfertOption. The main draft player is a
 * Player_Type with its own id, and the optional draft player is a TransfertOption plus a
 * Player_Type and id. The main draft turn is a number, and the optional draft turn is a
 * TransfertOption plus a number. Every property wraps a private nullable field and calls the
 * inherited RaisePropertyChanged with its own name only when the new value differs. Nothing here
 * checks that the paired fields agree with each other.
 */
using System;
using System.Runtime.Serialization;
using Server.Sql.Tool.Stat;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlTransfert : SqlObject
    {

        #region Fields

        /// <summary>
        /// Backing fields, all nullable, so a freshly built record has every value null until a
        /// property is set.
        /// </summary>
        private System.Nullable<TransfertOption> ChoiceTurnPlayerField;
        private System.Nullable<Player_Type> DraftPlayerMainField;
        private System.Nullable<System.UInt64> DraftPlayerMainIdPlayerField;
        private System.Nullable<TransfertOption> DraftPlayerOptionField;
        private System.Nullable<Player_Type> DraftPlayerOptionValueField;
        private System.Nullable<System.UInt64> DraftPlayerOptionValueIdPlayerField;
        private System.Nullable<System.UInt32> DraftTurnMainField;
        private System.Nullable<TransfertOption> DraftTurnOptionField;
        private System.Nullable<System.UInt32> DraftTurnOptionValueField;
        private System.Nullable<System.UInt64> IdPlayerField;
        private System.Nullable<System.UInt32> IdTeamField;
        private System.Nullable<System.UInt64> IdWorldField;
        private System.Nullable<System.Boolean> IsOfferField;
        #endregion

        #region Properties
        /// <summary>
        /// A TransfertOption on its own, with no matching value property, unlike DraftPlayerOption
        /// and DraftTurnOption.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Nullable<TransfertOption> ChoiceTurnPlayer
        {
            get
            {
                return this.ChoiceTurnPlayerField;
            }
            set
            {
                // The comparison goes through Nullable Equals, so it is by value: re-assigning the
                // current value, or null over null, raises nothing.
                if ((this.ChoiceTurnPlayerField.Equals(value) != true))
                {
                    this.ChoiceTurnPlayerField = value;
                    this.RaisePropertyChanged("ChoiceTurnPlayer");
                }
            }
        }
        /// <summary>
        /// Player_Type half of the main draft player. Its id is held separately in
        /// DraftPlayerMainIdPlayer, and either can be set without the other.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Nullable<Player_Type> DraftPlayerMain
        {
            get
            {
                return this.DraftPlayerMainField;
            }
            set
            {
                if ((this.DraftPlayerMainField.Equals(value) != true))
                {
                    this.DraftPlayerMainField = value;
                    this.RaisePropertyChanged("DraftPlayerMain");
                }
            }
        }
        /// <summary>
        /// UInt64 id for the main draft player, stored apart from its Player_Type.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Nullable<System.UInt64> DraftPlayerMainIdPlayer
        {
            get
            {
                return this.DraftPlayerMainIdPlayerField;
            }
            set
            {
                if ((this.DraftPlayerMainIdPlayerField.Equals(value) != true))
                {
                    this.DraftPlayerMainIdPlayerField = value;
                    this.RaisePropertyChanged("DraftPlayerMainIdPlayer");
                }
            }
        }
        /// <summary>
        /// TransfertOption that accompanies DraftPlayerOptionValue and
        /// DraftPlayerOptionValueIdPlayer; setting it changes neither of them.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Nullable<TransfertOption> DraftPlayerOption
        {
            get
            {
                return this.DraftPlayerOptionField;
            }
            set
            {
                if ((this.DraftPlayerOptionField.Equals(value) != true))
                {
                    this.DraftPlayerOptionField = value;
                    this.RaisePropertyChanged("DraftPlayerOption");
                }
            }
        }
        /// <summary>
        /// Player_Type of the optional draft player, the same enum as DraftPlayerMain.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Nullable<Player_Type> DraftPlayerOptionValue
        {
            get
            {
                return this.DraftPlayerOptionValueField;
            }
            set
            {
                if ((this.DraftPlayerOptionValueField.Equals(value) != true))
                {
                    this.DraftPlayerOptionValueField = value;
                    this.RaisePropertyChanged("DraftPlayerOptionValue");
                }
            }
        }
        /// <summary>
        /// UInt64 id of the optional draft player.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Nullable<System.UInt64> DraftPlayerOptionValueIdPlayer
        {
            get
            {
                return this.DraftPlayerOptionValueIdPlayerField;
            }
            set
            {
                if ((this.DraftPlayerOptionValueIdPlayerField.Equals(value) != true))
                {
                    this.DraftPlayerOptionValueIdPlayerField = value;
                    this.RaisePropertyChanged("DraftPlayerOptionValueIdPlayer");
                }
            }
        }
        /// <summary>
        /// UInt32 turn number for the main draft turn.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Nullable<System.UInt32> DraftTurnMain
        {
            get
            {
                return this.DraftTurnMainField;
            }
            set
            {
                if ((this.DraftTurnMainField.Equals(value) != true))
                {
                    this.DraftTurnMainField = value;
                    this.RaisePropertyChanged("DraftTurnMain");
                }
            }
        }
        /// <summary>
        /// TransfertOption paired with DraftTurnOptionValue, mirroring how DraftPlayerOption pairs
        /// with a Player_Type.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Nullable<TransfertOption> DraftTurnOption
        {
            get
            {
                return this.DraftTurnOptionField;
            }
            set
            {
                if ((this.DraftTurnOptionField.Equals(value) != true))
                {
                    this.DraftTurnOptionField = value;
                    this.RaisePropertyChanged("DraftTurnOption");
                }
            }
        }
        /// <summary>
        /// UInt32 turn number for the optional draft turn, the same type as DraftTurnMain.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Nullable<System.UInt32> DraftTurnOptionValue
        {
            get
            {
                return this.DraftTurnOptionValueField;
            }
            set
            {
                if ((this.DraftTurnOptionValueField.Equals(value) != true))
                {
                    this.DraftTurnOptionValueField = value;
                    this.RaisePropertyChanged("DraftTurnOptionValue");
                }
            }
        }
        /// <summary>
        /// UInt64 player id of the record itself, separate from the two draft player ids.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Nullable<System.UInt64> IdPlayer
        {
            get
            {
                return this.IdPlayerField;
            }
            set
            {
                if ((this.IdPlayerField.Equals(value) != true))
                {
                    this.IdPlayerField = value;
                    this.RaisePropertyChanged("IdPlayer");
                }
            }
        }
        /// <summary>
        /// UInt32, narrower than the UInt64 team ids on SqlStatTeam and SqlStatAgrPlayer, so
        /// assigning from those needs an explicit cast.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Nullable<System.UInt32> IdTeam
        {
            get
            {
                return this.IdTeamField;
            }
            set
            {
                if ((this.IdTeamField.Equals(value) != true))
                {
                    this.IdTeamField = value;
                    this.RaisePropertyChanged("IdTeam");
                }
            }
        }
        /// <summary>
        /// UInt64 world id, the same type that SqlFilterInfoCurrent filters on.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Nullable<System.UInt64> IdWorld
        {
            get
            {
                return this.IdWorldField;
            }
            set
            {
                if ((this.IdWorldField.Equals(value) != true))
                {
                    this.IdWorldField = value;
                    this.RaisePropertyChanged("IdWorld");
                }
            }
        }
        [DataMember(IsRequired = true)]
        public System.Nullable<System.Boolean> IsOffer
        {
            get
            {
                return this.IsOfferField;
            }
            set
            {
                // Worked case: from null, assigning false notifies because a Nullable without a
                // value never equals a value. Assigning false again finds Equals true and skips
                // both the write and the notification.
                if ((this.IsOfferField.Equals(value) != true))
                {
                    this.IsOfferField = value;
                    this.RaisePropertyChanged("IsOffer");
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Chains to the base constructor only, so every field starts null.
        /// </summary>
        public SqlTransfert()
            : base()
        {
        }
        #endregion
    }
}
