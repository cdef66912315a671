/*
 * Holds the state of a character creation form as a bindable view: the chosen role, a name, a pool
 * of points and four characteristic scores, plus a localized label and help text for each
 * characteristic. Each label is looked up by characteristic slot and role in tables filled in the
 * constructor, then formatted through Localization. When the role or the language changes, change
 * notifications are raised for every such label so bound controls re-read them. Numeric setters
 * ignore values below a floor, and ToSqlManager copies the form into a new SqlManager record with
 * fixed values for the other fields.
 */
using System;
using System.Collections.Generic;
using Server.Sql;
using Client.Utils;
using LocalizationLib;
using Server.Sql.Object;
using System.Windows.Media;

namespace Client.DataView
{
    public class CharacterCreationView : DataView
    {
        /// <summary>
        /// Changing the role changes which table entries every label and explanation getter reads,
        /// so all nine of those properties are announced again; this list must stay in step with
        /// Localization_LanguageChange.
        /// </summary>
        public Server.Sql.TypeManager CharacterType {
            get{ return characterType; }
            set { characterType = value; 
                  RaisePropertyChanged("Char1Label");   RaisePropertyChanged("Char2Label");
                  RaisePropertyChanged("Char3Label");   RaisePropertyChanged("Char4Label");
                  RaisePropertyChanged("DescriptionLabel"); RaisePropertyChanged("Char1Explanation");
                  RaisePropertyChanged("Char2Explanation"); RaisePropertyChanged("Char3Explanation");
                  RaisePropertyChanged("Char4Explanation"); }
        }

        public string CharacterName {
            get { return characterName; }
            set { characterName = value; RaisePropertyChanged("CharacterName"); }
        }

        /// <summary>
        /// Reads the role's help key from descriptionLabels, which, unlike the per-slot tables,
        /// also has an entry for TypeManager.Undefined; before localization is initialized it
        /// yields an empty string.
        /// </summary>
        public string DescriptionLabel 
        {
            get
            {
                if (Localization.IsInitialized)
                    return Localization.FormatString(descriptionLabels[CharacterType]);
                return string.Empty;
            }
        }

        /// <summary>
        /// Starts as OWNER, a role present in every slot table, so the label getters resolve before
        /// any role is picked.
        /// </summary>
        private Server.Sql.TypeManager characterType = TypeManager.OWNER;
        private string characterName = string.Empty;
        /// <summary>
        /// Maps each role to the localization key of its overall description; filled once in the
        /// constructor.
        /// </summary>
        Dictionary<TypeManager, string> descriptionLabels;

        /// <summary>
        /// Pair of localization keys for one characteristic: the short name shown as a label and
        /// the longer help text; both are fixed once constructed.
        /// </summary>
        private class CharacLabels
        {
            public string NameID { get; private set; }
            public string ExplanationID { get; private set; }
            public CharacLabels(string nameId, string explanationId)
            {
                NameID = nameId;
                ExplanationID = explanationId;
            }
        }

        /// <summary>
        /// Number of characteristic slots; sizes _labels and matches the four properties Char1 to
        /// Char4.
        /// </summary>
        const int CharCount = 4;
        public CharacterCreationView()
        {
            // Init runs before the tables are filled, but field initializers have already set
            // MinCharac to 10 and left MinPoint at 0, so the defaults pass the setter checks. For
            // example, Char1 = 10 is stored because 10 >= 10.
            Init();
            // Each slot gets its own dictionary keyed by role; Add throws on a duplicate key, so
            // each role can be registered only once per slot.
            for (int i = 0; i < CharCount; ++i)
                _labels[i] = new Dictionary<TypeManager, CharacLabels>();

            // Both formatted strings receive this view and the property name Points along with
            // their format key.
            PointsLabel = new LocalizedFormatedString("$Points to dispatch between characteristics", "$Points", this, "Points");
            PointsLabelOnly = new LocalizedFormatedString("$Points", "$Points", this, "Points");

            _labels[0].Add(TypeManager.OWNER, new CharacLabels("Business", "HELP_OW_BUSINESS"));
            _labels[1].Add(TypeManager.OWNER, new CharacLabels("Tractation", "HELP_OW_TRACTATION"));
            _labels[2].Add(TypeManager.OWNER, new CharacLabels("Trainning", "HELP_OW_TRAINNING"));
            _labels[3].Add(TypeManager.OWNER, new CharacLabels("On the line", "HELP_OW_ON_THE_LINE"));

            _labels[0].Add(TypeManager.GENERAL_MANAGER, new CharacLabels("Leadership", "HELP_GM_LEADERSHIP"));
            _labels[1].Add(TypeManager.GENERAL_MANAGER, new CharacLabels("Negociation", "HELP_GM_NEGOCIATION"));
            _labels[2].Add(TypeManager.GENERAL_MANAGER, new CharacLabels("Gestion", "HELP_GM_GESTION"));
            _labels[3].Add(TypeManager.GENERAL_MANAGER, new CharacLabels("Marketing", "HELP_GM_MARKETING"));

            // Both assistant roles use the same four keys.
            _labels[0].Add(TypeManager.ASSIST_DEF, new CharacLabels("Presence", "HELP_AC_PRESENCE"));
            _labels[1].Add(TypeManager.ASSIST_DEF, new CharacLabels("Transmission", "HELP_AC_TRANSMISSION"));
            _labels[2].Add(TypeManager.ASSIST_DEF, new CharacLabels("Analysis", "HELP_AC_ANALYSE"));
            _labels[3].Add(TypeManager.ASSIST_DEF, new CharacLabels("Technician", "HELP_AC_TECHNICIEN"));

            _labels[0].Add(TypeManager.ASSIST_ATT, new CharacLabels("Presence", "HELP_AC_PRESENCE"));
            _labels[1].Add(TypeManager.ASSIST_ATT, new CharacLabels("Transmission", "HELP_AC_TRANSMISSION"));
            _labels[2].Add(TypeManager.ASSIST_ATT, new CharacLabels("Analysis", "HELP_AC_ANALYSE"));
            _labels[3].Add(TypeManager.ASSIST_ATT, new CharacLabels("Technician", "HELP_AC_TECHNICIEN"));

            _labels[0].Add(TypeManager.HEAD_COACH, new CharacLabels("Leadership", "HELP_HC_LEADERSHIP"));
            _labels[1].Add(TypeManager.HEAD_COACH, new CharacLabels("Self control", "HELP_HC_SELF_CONTROL"));
            _labels[2].Add(TypeManager.HEAD_COACH, new CharacLabels("Offensive", "HELP_HC_OFFENSIF"));
            _labels[3].Add(TypeManager.HEAD_COACH, new CharacLabels("Defensive", "HELP_HC_DEFENSIF"));

            // Undefined gets an entry here but none in the slot tables.
            descriptionLabels = new Dictionary<TypeManager, string>();
            descriptionLabels.Add(TypeManager.Undefined, "Undefined");
            descriptionLabels.Add(TypeManager.GENERAL_MANAGER, "HELP_GENERAL_MANAGER");
            descriptionLabels.Add(TypeManager.ASSIST_DEF, "HELP_ASSISTANT_DEFENSE");
            descriptionLabels.Add(TypeManager.ASSIST_ATT, "HELP_ASSISTANT_OFFENSE");
            descriptionLabels.Add(TypeManager.HEAD_COACH, "HELP_HEAD_COACH");
            descriptionLabels.Add(TypeManager.OWNER, "HELP_OWNER");

            // The handler re-announces the localized text when the language switches.
            Localization.LanguageChange += new Localization.LanguageChangeEventHandler(Localization_LanguageChange);
         }
        
        /// <summary>
        /// Indexed first by slot (0 to 3) and then by role; a role missing from a slot makes the
        /// indexer throw KeyNotFoundException. CharacterType must therefore be one of the five
        /// roles added in the constructor for the Char labels to resolve.
        /// </summary>
        Dictionary<TypeManager, CharacLabels>[] _labels = new Dictionary<TypeManager, CharacLabels>[CharCount];

        /// <summary>
        /// Every Char label and explanation getter follows the same pattern: pick the slot table,
        /// look up the current role and format the key through Localization. For example, with
        /// HEAD_COACH selected, this getter formats the key Leadership.
        /// </summary>
        public string Char1Label 
        {
            get { 
                if(Localization.IsInitialized)
                    return Localization.FormatString(_labels[0][CharacterType].NameID);
                return string.Empty; 
            }
        }
        public string Char1Explanation
        {
            get
            {
                if (Localization.IsInitialized)
                    return Localization.FormatString(_labels[0][CharacterType].ExplanationID);
                return string.Empty;
            }
        }
        public string Char2Label 
        {
            get
            {
                if (Localization.IsInitialized)
                    return Localization.FormatString(_labels[1][CharacterType].NameID);
                return string.Empty;
            }
        }
        public string Char2Explanation
        {
            get
            {
                if (Localization.IsInitialized)
                    return Localization.FormatString(_labels[1][CharacterType].ExplanationID);
                return _labels[1][CharacterType].ExplanationID;
            }
        }
        public string Char3Label 
        {
            get 
            {
                if(Localization.IsInitialized)
                   return Localization.FormatString( _labels[2][CharacterType].NameID);
                return _labels[2][CharacterType].NameID; 
            }
        }
        public string Char3Explanation
        {
            get
            {
                if (Localization.IsInitialized)
                    return Localization.FormatString(_labels[2][CharacterType].ExplanationID);
                return _labels[2][CharacterType].ExplanationID;
            }
        }
        public string Char4Label 
        { 
            get {
                if (Localization.IsInitialized)
                    return Localization.FormatString( _labels[3][CharacterType].NameID);
                    return string.Empty;  
            } 
        }
        public string Char4Explanation
        {
            get
            {
                if (Localization.IsInitialized)
                    return Localization.FormatString(_labels[3][CharacterType].ExplanationID);
                return _labels[3][CharacterType].ExplanationID;
            }
        }

        public LocalizedFormatedString PointsLabel { get; private set; }
        public LocalizedFormatedString PointsLabelOnly { get; private set; }

        /// <summary>
        /// Never assigned here, so it keeps the default 0 and Points rejects only negative values.
        /// </summary>
        int MinPoint;
        int _point;
        public int Points
        {
            get { return _point; }
            set
            {
                // Values below the floor are dropped silently: there is no exception and no
                // notification, and the old value stays.
                if (value >= MinPoint)
                {
                    _point = value;
                    RaisePropertyChanged("Points");
                }
            }
        }

        /// <summary>
        /// Shared floor for all four characteristics; writing 9 to any of them leaves the previous
        /// score in place.
        /// </summary>
        int MinCharac = 10;
        int _char1;
        public int Char1
        {
            get { return _char1; }
            set
            {
                if (value >= MinCharac)
                {
                    _char1 = value;
                    RaisePropertyChanged("Char1");
                }
            }
        }

        int _char2;
        public int Char2
        {
            get { return _char2; }
            set
            {
                if (value >= MinCharac)
                {
                    _char2 = value;
                    RaisePropertyChanged("Char2");
                }
            }
        }

        int _char3;
        public int Char3
        {
            get { return _char3; }
            set
            {
                if (value >= MinCharac)
                {
                    _char3 = value;
                    RaisePropertyChanged("Char3");
                }
            }
        }

        int _char4;
        public int Char4
        {
            get { return _char4; }
            set
            {
                if (value >= MinCharac)
                {
                    _char4 = value;
                    RaisePropertyChanged("Char4");
                }
            }
        }

        public byte[] ImageBuffer;

        /// <summary>
        /// Loaded once when the view is built; Init does not reset it.
        /// </summary>
        ImageSource _managerImage= ImageManager.GetGmImage();
        public ImageSource ManagerImage
        {
            get { return _managerImage; }
            set
            {
                _managerImage = value;
                RaisePropertyChanged("ManagerImage");
            }
        }

        /// <summary>
        /// Resets the form through the public setters so each change is announced to bindings; the
        /// role and manager image are left unchanged.
        /// </summary>
        public void Init()
        {
            CharacterName = string.Empty;
            Points = 40;
            Char1 = 10;
            Char2 = 10;
            Char3 = 10;
            Char4 = 10;
        }

        /// <summary>
        /// Raises the same property list as the CharacterType setter, so bound labels re-read their
        /// text in the new language.
        /// </summary>
        void Localization_LanguageChange(object sender, Localization.LanguageChangeEventArgs e)
        {
            RaisePropertyChanged("Char1Label"); RaisePropertyChanged("Char2Label");
            RaisePropertyChanged("Char3Label"); RaisePropertyChanged("Char4Label");
            RaisePropertyChanged("DescriptionLabel"); RaisePropertyChanged("Char1Explanation");
            RaisePropertyChanged("Char2Explanation"); RaisePropertyChanged("Char3Explanation");
            RaisePropertyChanged("Char4Explanation");
        }

        /// <summary>
        /// Builds a new record rather than updating an existing one. The four scores go to the
        /// characteristic columns in slot order, the creation date is the local current time,
        /// affinity is zero and every flag is false.
        /// </summary>
        public SqlManager ToSqlManager()
        {
            SqlManager m = new SqlManager();
            m.Name = CharacterName;
            m.Manager = CharacterType;
            m.DateCreation = DateTime.Now;
            m.CarBuLsLsPr = Char1;
            m.CarTtNgScTm = Char2;
            m.CarTgGeOfAn = Char3;
            m.CarOlMkDfTe = Char4;
            m.Affinity = 0;
            m.Roster = false;
            m.Titular = false;
            m.Training = false;
            m.Gameplan = false;
            m.Philosophy = false;
            return m;
        }
    }
}
