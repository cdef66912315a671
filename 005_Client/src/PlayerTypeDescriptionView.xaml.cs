/*
 * Supplies a bindable model that describes one player position. Init turns a Player_Type into a
 * localized display name, a localized tooltip description and a plain abbreviation, and each
 * property setter calls RaisePropertyChanged so bound UI updates. In the designer the constructor
 * fills in halfback sample data. At runtime the three properties stay null until a caller runs
 * Init.
 */
using System.ComponentModel;
using System.Windows;
using Client.DataView;
using Client.Utils;
using Server.Sql;

namespace Client
{
    /// <summary>
    /// Inherits RaisePropertyChanged from DataView, which every property setter below relies on for
    /// change notification.
    /// </summary>
    public class PlayerTypeDescriptionView : Client.DataView.DataView
    {
        #region constructor
        public PlayerTypeDescriptionView()
        {
            // Shows HB sample data in the designer only; at runtime nothing is set until Init
            // is called.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                Init(Player_Type.HB);
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Picks the name key and the tooltip key for the given position, then always rewrites the
        /// abbreviation. A value with no matching case leaves TypeName and TypeDescription at
        /// whatever they held before, so Init(HB) followed by Init with an unlisted value shows the
        /// halfback text with the new abbreviation. Calling Init again on the same instance raises
        /// a notification for each property it assigns.
        /// </summary>
        public void Init(Player_Type playerType)
        {
            switch (playerType)
            {
                // Offensive positions use tooltip keys in the ATTAQUE group, defensive ones use
                // the DEFENSE group, and the kicker and punter use SPECIALTEAM; the name strings
                // are passed to LocalizedString as they stand.
                case Player_Type.C:
                    TypeName = new LocalizedString("Center");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_ATTAQUE_C");
                    break;
                case Player_Type.QB:
                    TypeName = new LocalizedString("Quaterback");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_ATTAQUE_QB");
                    break;
                case Player_Type.HB:
                    TypeName = new LocalizedString("Halfback");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_ATTAQUE_HB");
                    break;
                case Player_Type.WR:
                    TypeName = new LocalizedString("Wide Receiver");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_ATTAQUE_WR");
                    break;
                case Player_Type.FB:
                    TypeName = new LocalizedString("Fullback");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_ATTAQUE_FB");
                    break;
                case Player_Type.TE:
                    TypeName = new LocalizedString("Tight End");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_ATTAQUE_TE");
                    break;
                case Player_Type.G:
                    TypeName = new LocalizedString("Guard");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_ATTAQUE_G");
                    break;
                case Player_Type.T:
                    TypeName = new LocalizedString("Tackle_Position");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_ATTAQUE_T");
                    break;
                case Player_Type.DE:
                    TypeName = new LocalizedString("Defensive End");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_DEFENSE_DE");
                    break;
                case Player_Type.DT:
                    TypeName = new LocalizedString("Defensive Tackle");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_DEFENSE_DT");
                    break;
                case Player_Type.OLB:
                    TypeName = new LocalizedString("Outside Linebacker");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_DEFENSE_OLB");
                    break;
                case Player_Type.MLB:
                    TypeName = new LocalizedString("Middle Linebacker");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_DEFENSE_MLB");
                    break;
                case Player_Type.CB:
                    TypeName = new LocalizedString("Cornerback");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_DEFENSE_CB");
                    break;
                case Player_Type.SS:
                    TypeName = new LocalizedString("Strong Safety");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_DEFENSE_SS");
                    break;
                case Player_Type.FS:
                    TypeName = new LocalizedString("Free Safety");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_DEFENSE_FS");
                    break;
                case Player_Type.K:
                    TypeName = new LocalizedString("Kicker");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_SPECIALTEAM_K");
                    break;
                case Player_Type.P:
                    TypeName = new LocalizedString("Punter");
                    TypeDescription = new LocalizedString("TOOL_TIPS_INTERFACE_DEAPTHCHARTS_SPECIALTEAM_P");
                    break;
            }
            // The abbreviation is the enum member name in parentheses. For example,
            // Player_Type.HB becomes "(HB)", so it is not localized.
            TypeAbbreviation = "(" + playerType + ")";
        }
        #endregion
        #region private fields & properties
        /// <summary>
        /// Backing fields are written only through the setters, so each change raises a
        /// notification carrying the property's name; that string must match the property name or
        /// bindings will not refresh.
        /// </summary>
        LocalizedString _typeName;
        public LocalizedString TypeName
        {
            get { return _typeName; }
            // Notifies even when the new value equals the old one, since nothing is compared
            // before raising.
            set { _typeName = value; RaisePropertyChanged("TypeName"); }
        }

        LocalizedString _typeDescription;
        public LocalizedString TypeDescription
        {
            get { return _typeDescription; }
            set { _typeDescription = value; RaisePropertyChanged("TypeDescription"); }
        }

        string _typeAbbreviation;
        /// <summary>
        /// A plain string rather than a LocalizedString, because Init builds it from the enum name.
        /// </summary>
        public string TypeAbbreviation
        {
            get { return _typeAbbreviation; }
            set { _typeAbbreviation = value; RaisePropertyChanged("TypeAbbreviation"); }
        }
        #endregion
    }
}
