/*
 * Holds the data a quarter panel binds to: its index, its list of game replays and a localized
 * title. Setting the index raises change notification and then picks the title key for that
 * quarter. The constructor first installs a formatted title tied to QuarterIndex, and this title
 * is replaced once an index is assigned. A language change re-raises the content list so that
 * bindings on it are evaluated again.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Client.DataView;
using LocalizationLib;
using SLReplay;
using Client.Utils;

namespace Client
{
    public class QuarterView : DataView.DataView
    {
        #region QuarterIndex

        /// <summary>
        /// Index du quart
        /// </summary>
        private int _QuarterIndex = 1;
        /// <summary>
        /// Defaults to 1, but the title switches to a per-quarter key only when this setter runs,
        /// not from the default.
        /// </summary>
        public int QuarterIndex
        {
            get { return _QuarterIndex; }
            set
            {
                // The field is updated before notifying and before ManageQuarterLabel, because
                // that method reads QuarterIndex.
                _QuarterIndex = value;
                RaisePropertyChanged("QuarterIndex");
                ManageQuarterLabel();
            }
        }
        #endregion

        #region QuarterContent

        /// <summary>
        /// Contenu du quart
        /// </summary>
        private List<GameReplay> _QuarterContent;
        public List<GameReplay> QuarterContent
        {
            get { return _QuarterContent; }
            set
            {
                _QuarterContent = value;
                RaisePropertyChanged("QuarterContent");
            }
        }
        #endregion

        #region Title

        private LocalizedString _Title;
        public LocalizedString Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                RaisePropertyChanged("Title");
            }
        }
        #endregion

        public QuarterView()
            : base()
        {
            // Formatted title built from the QUARTER_LABEL key, with this view's QuarterIndex
            // property as its source. It is kept until QuarterIndex is first assigned.
            Title = new LocalizedFormatedString("QUARTER_LABEL", "$Quarter", this, "QuarterIndex");
            // Design time only: fills the list with four references to one sample replay so the
            // designer has items to show.
            if (DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            {
                GameReplay GameReplayTest = new GameReplay(10, 1, 10, 5, "test", 3);
                GameReplayTest.AddPass(10, 10, 5);
                QuarterContent = new List<GameReplay>() { GameReplayTest, GameReplayTest, GameReplayTest, GameReplayTest };
            }

            // Keeps the content refreshed whenever the application's language changes.
            Localization.LanguageChange += Localization_LanguageChange;
        }
        private void Localization_LanguageChange(object sender, Localization.LanguageChangeEventArgs e)
        {
            UpdateInterface();
        }

        /// <summary>
        /// Met les labels à jour du quart
        /// </summary>
        private void ManageQuarterLabel()
        {
            // Indices 1 to 4 map to their own keys, while 0, negative values and anything above 4
            // all fall to EXTRA_TIME. Each branch compares IDs first, so setting an index that
            // maps to the current key creates no new title and raises no Title change. For
            // example, setting 5 and then 6 builds EXTRA_TIME only once.
            switch (QuarterIndex)
            {
                case 1:
                    if (Title.ID != "1ST_QUARTER")
                    {
                        Title = new LocalizedString("1ST_QUARTER");
                    }
                    break;
                case 2:
                    if (Title.ID != "2ND_QUARTER")
                    {
                        Title = new LocalizedString("2ND_QUARTER");
                    }
                    break;
                case 3:
                    if (Title.ID != "3RD_QUARTER")
                    {
                        Title = new LocalizedString("3RD_QUARTER");
                    }
                    break;
                case 4:
                    if (Title.ID != "4TH_QUARTER")
                    {
                        Title = new LocalizedString("4TH_QUARTER");
                    }
                    break;
                default:
                    if (Title.ID != "EXTRA_TIME")
                    {
                        Title = new LocalizedString("EXTRA_TIME");
                    }
                    break;
            }
        }
        /// <summary>
        /// Resets the property to null and then back to the same list, which raises two change
        /// notifications. Anything bound to it releases the list and binds it again, so its items
        /// are rebuilt with the current language.
        /// </summary>
        public void UpdateInterface()
        {
            List<GameReplay> tmp = QuarterContent;
            QuarterContent = null;
            QuarterContent = tmp;
        }
    }
}
