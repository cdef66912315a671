/*
 * Builds bindable lists of DisplayParameter pairs, each holding an enum value and its display
 * name. Most lists are filled by walking an enum's values from 1 upward; the league and playbook
 * lists are built by hand. Names come from Localization when it is initialized, or are otherwise
 * the raw enum names. The constructor subscribes to LanguageChange, and the handler renames the
 * listed collections in place through Translate.
 */
using System;
using System.Collections.ObjectModel;
using Server.Sql;
using LocalizationLib;
using Server.Sql.Object;


namespace Client.Utils
{
    /// <summary>
    /// Used to load all parameters enum as a list
    /// </summary>
    public class Parameters
    {
        /// <summary>
        /// Because Fill starts at 1, LeagueChoices holds only AdvancedPro; Empty is never listed.
        /// </summary>
        public enum LeagueChoice : int
        {
            Empty = 0,
            AdvancedPro = 1,
        }

        private static Parameters _instance = null;

        /// <summary>
        /// Created on the first read. The constructor is public, though, so other instances can
        /// exist, and each one subscribes to LanguageChange.
        /// </summary>
        public static Parameters Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new Parameters();
                return _instance;
            }
        }

        public ObservableCollection<DisplayParameter<TypeManager>> Managers { get; private set; }

        public ObservableCollection<DisplayParameter<TypeStadium>> Stadiums { get; private set; }

        public ObservableCollection<DisplayParameter<TypeLatitude>> Latitudes { get; private set; }

        public ObservableCollection<DisplayParameter<TypeTimezone>> TimesZones { get; private set; }

        public ObservableCollection<DisplayParameter<TypeLeague>> Leagues { get; private set; }

        public ObservableCollection<DisplayParameter<TypeMatch>> Matchs { get; private set; }

        public ObservableCollection<DisplayParameter<TypeDivision>> Divisions { get; private set; }

        public ObservableCollection<DisplayParameter<TypeGameClass>> ListTypePlaybookAtt { get; private set; }
        public ObservableCollection<DisplayParameter<TypeGameClass>> ListTypePlaybookDef { get; private set; }

        public ObservableCollection<DisplayParameter<LeagueChoice>> LeagueChoices { get; private set; }

        public Parameters()
        {
            Managers = new ObservableCollection<DisplayParameter<TypeManager>>();
            Fill(Managers);

            Stadiums = new ObservableCollection<DisplayParameter<TypeStadium>>();
            Fill(Stadiums);

            Latitudes = new ObservableCollection<DisplayParameter<TypeLatitude>>();
            Fill(Latitudes);

            TimesZones = new ObservableCollection<DisplayParameter<TypeTimezone>>();
            Fill(TimesZones);

            // Built by hand with three explicit localization keys instead of Fill.
            Leagues = new ObservableCollection<DisplayParameter<TypeLeague>>();
            Leagues.Add(new DisplayParameter<TypeLeague>((TypeLeague)(1), Localization.FormatString("PRO")));
            Leagues.Add(new DisplayParameter<TypeLeague>((TypeLeague)(2), Localization.FormatString("UNIVERSITY")));
            Leagues.Add(new DisplayParameter<TypeLeague>((TypeLeague)(3), Localization.FormatString("HIGH_SCHOOL")));

            Matchs = new ObservableCollection<DisplayParameter<TypeMatch>>();
            Fill(Matchs);

            Divisions = new ObservableCollection<DisplayParameter<TypeDivision>>();
            Fill(Divisions);

            LeagueChoices = new ObservableCollection<DisplayParameter<LeagueChoice>>();
            Fill(LeagueChoices);

            ListTypePlaybookAtt = new ObservableCollection<DisplayParameter<TypeGameClass>>();
            // The range is inclusive: values 30 to 37 give eight entries here, and 38 to 43 give
            // six below, each named from the value's enum name.
            for (TypeGameClass i = (TypeGameClass)(30); i <= (TypeGameClass)(37); i++)
                ListTypePlaybookAtt.Add(new DisplayParameter<TypeGameClass>(i, Localization.FormatString(i.ToString())));
            ListTypePlaybookDef = new ObservableCollection<DisplayParameter<TypeGameClass>>();
            for (TypeGameClass i = (TypeGameClass)(38); i <= (TypeGameClass)(43); i++)
                ListTypePlaybookDef.Add(new DisplayParameter<TypeGameClass>(i, Localization.FormatString(i.ToString())));


            // Subscribed last, after every list exists, so the handler never meets an unbuilt
            // collection.
            Localization.LanguageChange += Localization_LanguageChange;
        }


        private void Localization_LanguageChange(object sender, Localization.LanguageChangeEventArgs e)
        {
            Parameters.Translate<TypeManager>(Managers);
            Parameters.Translate<TypeStadium>(Stadiums);
            Parameters.Translate<TypeLatitude>(Latitudes);
            Parameters.Translate<TypeLeague>(Leagues);
            Parameters.Translate<TypeMatch>(Matchs);
            Parameters.Translate<TypeDivision>(Divisions);
            Parameters.Translate<LeagueChoice>(LeagueChoices);
            Parameters.Translate<TypeGameClass>(ListTypePlaybookAtt);
            Parameters.Translate<TypeGameClass>(ListTypePlaybookDef);
        }

        /// <summary>
        /// Renames each entry in place. For an enum type, the key is the value's enum name; for
        /// SqlObjective, it is the objective's Name. Any other type is left unchanged. A null list
        /// is skipped, and every path returns true.
        /// </summary>
        public static bool Translate<T>(ObservableCollection<DisplayParameter<T>> list)
        {
            if (list == null)
                return true;

            Type enumType = typeof(T);
            if (enumType.IsEnum)
            {
                foreach (DisplayParameter<T> dp in list)
                    dp.Name = Localization.FormatString(dp.Value.ToString());
                return true;
            }
            if (enumType == typeof(SqlObjective))
            {
                foreach (DisplayParameter<T> dp in list)
                {
                    // The cast goes through object because a generic DisplayParameter<T> cannot be
                    // converted to a concrete type directly; T is known to be SqlObjective here.
                    DisplayParameter<SqlObjective> objective = (object)dp as DisplayParameter<SqlObjective>;
                    dp.Name = Localization.FormatString(objective.Value.Name);
                }
                return true;
            }

            return true;
        }





        /// <summary>
        /// Adds one entry per enum value, counting up from 1 and stopping at the first integer with
        /// no defined value. With values 1, 2 and 4, only 1 and 2 are added. Enum.IsDefined is
        /// given an int, so the enum's underlying type must be int, or it throws ArgumentException.
        /// A type that is not an enum is rejected before the loop.
        /// </summary>
        public void Fill<T>(ObservableCollection<DisplayParameter<T>> collection)
        {
            Type enumType = typeof(T);
            if (enumType == null)
                throw new ArgumentException("Cannot load the type: " + enumType.ToString());
            if (!enumType.IsEnum)
                throw new ArgumentException(enumType.ToString() + "is not a Enum type ");

            // skip 0, in general used for undefined
            for (int i = 1; Enum.IsDefined(enumType, i); i++)
            {
                T value = (T)Enum.ToObject(enumType, i);
                // Without Localization, the raw enum name is used, and it stays until a later
                // LanguageChange renames the entry.
                if (Localization.IsInitialized)
                    collection.Add(new DisplayParameter<T>(value, Localization.FormatString(value.ToString())));
                else
                    collection.Add(new DisplayParameter<T>(value, value.ToString()));
            }
        }
    }
}
