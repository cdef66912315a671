/*
 * Loads per-language translation tables from an XML stream and retranslates a WPF element tree
 * into the selected language. Init fills the static Langs dictionary with one table per requested
 * language plus an extra "FS" table of per-ID flags, and refuses to run again once tables are
 * loaded. SetLanguage picks a table, walks the page through LocalizeTraversal and then raises
 * LanguageChange. Each element that gets translated keeps its string ID in an ObjectTag attached
 * through ObjectTagger, so later walks translate from that ID rather than from the text already on
 * screen. FormatString substitutes registered string variables into entries whose FS flag is "1".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

using System.IO;
using System.Xml.Linq;

namespace LocalizationLib
{
    public class LocalisationTag
    {
        /// <summary>
        /// LocalizeTraversal skips any element whose Tag is this string, and everything inside that
        /// element as well.
        /// </summary>
        public string NoLocalizationTag { get { return Localization.NoLocalization; } }
        public LocalisationTag()
        {
        }
    }

    public static class Localization
    {
        public class LanguageChangeEventArgs : EventArgs
        {
            public LanguageChangeEventArgs() { }
        }

        public delegate void LanguageChangeEventHandler(object sender, LanguageChangeEventArgs e);

        public static event LanguageChangeEventHandler LanguageChange;

        private static void RaiseLanguageChange()
        {
            // The handler is copied to a local before the null check, so a handler removed between
            // the check and the call cannot leave a null delegate to invoke. The sender is the
            // string "Localization", not an object.
            LanguageChangeEventHandler handler = LanguageChange; if (handler != null) handler("Localization", new LanguageChangeEventArgs());
        }


        /// <summary>
        /// Until Init sets this, FormatString returns its input unchanged.
        /// </summary>
        private static Boolean _isInitialized = false;

        public static Boolean IsInitialized
        {
            get { return _isInitialized; }
            private set { _isInitialized = value; }
        }

        private class OneLanguage
        {
            /// <summary>
            /// Maps a string ID to its text in one language, or to the ID's "FS" flag in the flag
            /// table.
            /// </summary>
            public Dictionary<string, string> Trads;
            public OneLanguage()
            {
                Trads = new Dictionary<string, string>();
            }
        }
        /// <summary>
        /// Filled on first use by GetFaqIds and GetFaqQuestionIds and never cleared, so later calls
        /// get the same list objects.
        /// </summary>
        private static List<string> m_FaqIds = null;
        private static List<string> m_FaqQuestionIds = null;

        /// <summary>
        /// Keyed by each language name and by "FS". Only Init fills it.
        /// </summary>
        private static Dictionary<string, OneLanguage> Langs = new Dictionary<string, OneLanguage>();
        /// <summary>
        /// Maps a variable name to its value. FormatString searches for the name literally inside
        /// the translated text.
        /// </summary>
        private static Dictionary<string, string> StringVariables = new Dictionary<string, string>();
        /// <summary>
        /// Until SetLanguage succeeds, lookups use the "FR" table, so that table must exist.
        /// </summary>
        private static string m_sLanguage = "FR";

        /// <summary>
        /// Separator written inside XML text. Init turns it into Environment.NewLine.
        /// </summary>
        public const string NewLine = "|";
        public const string NoLocalization = "NoLocalization";

        public static void Init(Stream _sXMLFileName, string[] _Languages)
        {
            // A null stream, a null or empty language list, or a call after tables were already
            // loaded all end in the else branch and throw the same "already loaded" message.
            if (_sXMLFileName != null && _Languages != null && Langs.Count == 0 && _Languages.Count() > 0)
            {
                try
                {
                    int nLanguagesCount = _Languages.Count();
                    XDocument xdoc = XDocument.Load(_sXMLFileName);
                    XElement root = xdoc.Element("Localized");
                    // With a root that has no child nodes, nothing is loaded, yet IsInitialized
                    // is still set true below.
                    if (root.Nodes().Count() > 0)
                    {
                        // Holds one table per requested language, indexed like _Languages, so
                        // position l in the loops below matches LocalizeTables[l].
                        OneLanguage[] LocalizeTables = new OneLanguage[nLanguagesCount];
                        int i;
                        for (i = 0; i < nLanguagesCount; i++)
                            LocalizeTables[i] = new OneLanguage();
                        OneLanguage LocalizeTableFS = new OneLanguage();

                        // Walks the L children in document order, starting at the first one. A
                        // repeated ID makes Dictionary.Add throw, and this is reported as "<ID>
                        // already added".
                        XElement xElement = root.Element("L");
                        while (xElement != null)
                        {
                            String sID = (string)xElement.Attribute("ID");
                            try
                            {
                                LocalizeTableFS.Trads.Add(sID, (string)xElement.Attribute("FS"));
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(sID + " already added");
                            }

                            for (int l = 0; l < _Languages.Count(); l++)
                            {
                                try
                                {
                                    String str = (string)xElement.Attribute(_Languages[l]);
                                    // A non-empty value gets each "|" turned into a newline plus
                                    // one trailing space: "Yes|No" becomes "Yes", newline, "No ".
                                    // An empty value is stored as it is, so TraductString returns
                                    // "" for it and the traversal leaves such elements untouched.
                                    if (str != string.Empty)
                                        LocalizeTables[l].Trads.Add(sID, str.Replace(NewLine, System.Environment.NewLine) + " ");
                                    else
                                        LocalizeTables[l].Trads.Add(sID, str);
                                }
                                catch (Exception ex)
                                {
                                    throw new Exception(sID + " already added");
                                }
                            }

                            // Only XComment nodes are skipped between entries. The loop ends when
                            // the current element, or the last comment after it, has no NextNode.
                            if (xElement.NextNode != null && xElement.NextNode.GetType() == typeof(XComment))
                            {
                                XComment c = (XComment)xElement.NextNode;
                                while (c.NextNode != null && c.NextNode.GetType() == typeof(XComment))
                                    c = (XComment)c.NextNode;
                                xElement = (XElement)c.NextNode;
                            }
                            else
                                xElement = (XElement)xElement.NextNode;
                        };

                        // Stores the "FS" attribute of each ID. FormatString applies variable
                        // substitution only when that value equals "1".
                        Langs.Add("FS", LocalizeTableFS);

                        for (int l = 0; l < _Languages.Count(); l++)
                        {
                            try
                            {
                                Langs.Add(_Languages[l], LocalizeTables[l]);
                            }
                            catch (Exception ex)
                            {
                                new Exception(_Languages[l] + " already added");
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Rethrows with the full ToString text of the original exception, including
                    // its type and stack, as the new message.
                    throw new Exception(e.ToString());
                }
            }
            else
            {
                throw new Exception("Online localization already loaded");

            };

            IsInitialized = true;
        }

        public static string Language()
        {
            return m_sLanguage;
        }

        /// <summary>
        /// Returns false without touching the page when the name is not a key of Langs. The flag
        /// table key "FS" is also accepted as a language.
        /// </summary>
        public static Boolean SetLanguage(string _sLanguage, FrameworkElement _pPage)
        {
            Boolean bValid = true;
            try
            {
                if (Langs.ContainsKey(_sLanguage))
                {
                    m_sLanguage = _sLanguage;
                    // m_sLanguage changes before the walk. If the walk throws, the new language
                    // stays selected and LanguageChange is not raised.
                    LocalizeTraversal(_pPage);
                }
                else
                    bValid = false;
            }
            catch (Exception e)
            {
                bValid = false;
                throw new Exception(e.ToString());
            }

            if (bValid)
                RaiseLanguageChange();
            return bValid;

        }

        public static void SetStringVariable(string sVariableName, string sValue)
        {
            try
            {
                // Adds the variable or overwrites its value. A null name makes ContainsKey throw,
                // and that exception is rethrown wrapped.
                if (StringVariables.ContainsKey(sVariableName))
                    StringVariables[sVariableName] = sValue;
                else
                    StringVariables.Add(sVariableName, sValue);
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }
        }

        public static string GetStringVariable(string sVariableName)
        {
            try
            {
                // A name that was never set yields an empty string.
                if (StringVariables.ContainsKey(sVariableName))
                    return StringVariables[sVariableName];
                return string.Empty;
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }
        }

        public static string FormatString(
            string _sValue)
        {
            // Uses the shared variables set through SetStringVariable.
            return FormatString(_sValue, StringVariables);
        }

        public static string FormatString(
            string _sValue,
            Dictionary<string, string> _dicStringVariables)
        {
            if (!IsInitialized)
                return _sValue;
            {
                string sStringFormated;
                try
                {
                    // An ID that is absent from the FS table comes back with a "__" prefix, so an
                    // unknown "BTN_OK" gives "__BTN_OK". Every language table receives every ID,
                    // so an ID found here also exists in the current table.
                    if (_sValue != null && Langs["FS"] != null && Langs["FS"].Trads.Keys.Contains(_sValue))
                    {
                        if (Langs["FS"].Trads[_sValue] == "1")
                        {
                            sStringFormated = Langs[m_sLanguage].Trads[_sValue];
                            // Longer names that share a prefix are replaced first. With variables
                            // "%N" = "A" and "%N2" = "B", the text "x %N2" becomes "x B";
                            // ascending order would replace "%N" first and give "x A2".
                            var sortedKeys = _dicStringVariables.Keys.OrderByDescending(k => k);
                            foreach (var key in sortedKeys)
                            {
                                sStringFormated = sStringFormated.Replace(key, _dicStringVariables[key]);
                            }
                            return sStringFormated;
                        }
                        else
                        {
                            // Entries not flagged "1" are returned as stored, even if they contain
                            // variable names.
                            return Langs[m_sLanguage].Trads[_sValue];
                        }
                    }
                    else
                        return "__" + _sValue;
                }
                catch (Exception e)
                {
                    throw new Exception(e.ToString());
                }
            }
        }

        public static string TraductString(string _sValue)
        {
            try
            {
                if (string.IsNullOrEmpty(_sValue))
                    return "";
                // The loop only returns a value from the current language's table, so in effect
                // this is a lookup in that table. Text with no entry there is returned unchanged.
                // Neither variable substitution nor the "__" prefix applies here.
                foreach (string sLanguage in Langs.Keys)
                {
                    if (Langs[sLanguage].Trads.Keys.Contains(_sValue))
                    {
                        if (sLanguage == m_sLanguage)
                        {
                            return Langs[sLanguage].Trads[_sValue];
                        }
                    }
                }
                return _sValue;
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }

        }

        public static string Localize(FrameworkElement _pElem)
        {
            return Localize(_pElem, "");
        }

        public static string Localize(FrameworkElement _pElem, string _sValue)
        {
            try
            {
                ObjectTag tag;
                // First visit: _sValue becomes the element's stored ID, and SetTagObject replaces
                // the element's Tag with its GUID key. A Tag that is not such a key also counts as
                // a first visit and is overwritten.
                if (_pElem.GetTagObject() == null)
                {
                    tag = new ObjectTag();
                    tag.LocalizedStringID = _sValue;
                    _pElem.SetTagObject(tag);

                    if (Langs[m_sLanguage].Trads.ContainsKey(_sValue))
                    {
                        return FormatString(_sValue);
                    }
                    else
                        return (_sValue);
                }
                else
                {
                    // Later visits ignore _sValue and use the stored ID. After a language change,
                    // the element is therefore translated from its ID, not from the text already
                    // shown.
                    ObjectTag o = _pElem.GetTagObject() as ObjectTag;
                    if (o != null)
                    {
                        // An ID missing from the current table is returned as it is, without the
                        // "__" marker that FormatString would add.
                        if (Langs[m_sLanguage].Trads.ContainsKey(o.LocalizedStringID))
                        {
                            return FormatString(o.LocalizedStringID);
                        }
                        else
                            return (o.LocalizedStringID);
                    }
                    else
                        throw (new Exception("Localization error : use only ObjectTag class as Tag - " + _pElem.GetTagObject().ToString()));
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }
        }
        
        public static string GetStringID(FrameworkElement _pElem)
        {
            try
            {
                // Returns "" for a null element or for one with no ObjectTag attached.
                if (_pElem != null)
                {
                    ObjectTag o = _pElem.GetTagObject() as ObjectTag;
                    if (o != null)
                    {
                        return o.LocalizedStringID;
                    }
                }
                return "";
            }
            catch (Exception e)
            {
                throw new Exception(e.ToString());
            }
        }

        /// <summary>
        /// Requires a loaded "FR" table whatever the current language is. Keeps every ID that
        /// contains "FAQ_" anywhere.
        /// </summary>
        public static List<string> GetFaqIds()
        {
            if (m_FaqIds == null)
            {
                m_FaqIds =
                    (from id in Langs["FR"].Trads.Keys
                     where id.Contains("FAQ_")
                     select id).ToList();
            }
            return m_FaqIds;
        }


        /// <summary>
        /// Narrows the cached FAQ list to IDs that contain "FAQ_Q_".
        /// </summary>
        public static List<string> GetFaqQuestionIds()
        {
            if (m_FaqQuestionIds == null)
            {
                m_FaqQuestionIds =
                    (from id in GetFaqIds()
                     where id.Contains("FAQ_Q_")
                     select id).ToList();

            }
            return m_FaqQuestionIds;
        }

        public static string GetFaqAnswerId(string faqQuestionId)
        {
            // Replaces the first six characters with "FAQ_A_", so "FAQ_Q_Login" gives
            // "FAQ_A_Login". An ID shorter than six characters makes Substring throw.
            return ("FAQ_A_" + faqQuestionId.Substring(6));
        }

        public static void LocalizeTraversal(FrameworkElement _pElem)
        {
            try
            {
                if (_pElem.Tag as string == NoLocalization)
                    return;

                // The first four tests compare exact types, so a subclass of TextBlock, ComboBox,
                // Border or DataGrid falls through to the Button test instead.
                if (_pElem.GetType() == typeof(TextBlock))
                {
                    TextBlock txtblock = _pElem as TextBlock;
                    string s = TraductString(txtblock.Text);
                    // TraductString returns "" only for empty text or an empty translation, so
                    // such TextBlocks keep their text. Any other text, translated or not, goes
                    // through Localize.
                    if (s != "")
                    {
                        txtblock.Text = Localize(txtblock, txtblock.Text);
                    }
                }
                else if (_pElem.GetType() == typeof(ComboBox))// not a Panel
                {
                    ComboBox cmb = (ComboBox)_pElem;
                    for (int i = 0; i < cmb.Items.Count; i++)
                    {
                        // Only items whose exact type is Canvas are visited. String items and
                        // other elements keep their content.
                        if (cmb.Items[i].GetType() == typeof(Canvas))
                        {
                            LocalizeTraversal((Canvas)cmb.Items[i]);
                        }
                    }
                }
                else if (_pElem.GetType() == typeof(Border))// not a Panel
                {
                    Border border = (Border)_pElem;
                    if (border.Child != null)
                        LocalizeTraversal((FrameworkElement)border.Child);
                }
                else if (_pElem.GetType() == typeof(DataGrid))
                {
                    LocalizeDataGridHeaders((DataGrid)_pElem);
                }
                else
                {
                    // Only string content is translated here. A Button whose content is a Panel is
                    // reached through the ContentControl check below.
                    Button btn = _pElem as Button;
                    if (btn != null)
                    {
                        String strContent = btn.Content as String;
                        if (strContent != null)
                            btn.Content = Localize(btn, strContent);
                    }
                }

                // all "Panels" or ContentControl.Content as Panel
                Panel panel = _pElem as Panel;
                // From here on the checks are independent of the chain above and of each other, so
                // one element can be visited through several of them. A ScrollViewer whose Content
                // is a Panel is walked twice, and both walks give the same text because Localize
                // reuses the stored IDs.
                if (panel == null)
                {
                    ContentControl cc = _pElem as ContentControl;
                    if (cc != null)
                        panel = cc.Content as Panel;
                }
                if (panel != null) // null if _pElem is not a Panel nor a ContentControl of Panel
                {
                    int UIElementCount = panel.Children.Count;
                    for (int i = 0; i < UIElementCount; i++)
                    {
                        FrameworkElement pElem = panel.Children[i] as FrameworkElement;
                        if (pElem != null)
                        {
                            LocalizeTraversal(pElem);
                        }
                    }
                }

                // TabControl allways
                TabControl t = _pElem as TabControl;
                if (t != null)
                {
                    foreach (var i in t.Items)
                    {
                        FrameworkElement pElem = i as FrameworkElement;
                        if (pElem != null)
                        {
                            LocalizeTraversal(pElem);
                        }

                        TabItem ti = i as TabItem;
                        if (ti != null)
                        {
                            // A TabItem is also a FrameworkElement, so its content has already
                            // been walked above. Here its string header is translated through its
                            // own stored ID.
                            String str = TraductString(ti.Header as String);
                            if (str != "")
                            {
                                ti.Header = Localize(ti, ti.Header as String);
                            }
                        }
                    }
                }


                // ScrollViewer only if its Content is a FrameworkElement
                ScrollViewer sv = _pElem as ScrollViewer;
                if (sv != null)
                {
                    FrameworkElement pElem = sv.Content as FrameworkElement;
                    if (pElem != null)
                    {
                        LocalizeTraversal(pElem);
                    }

                }

                // ListBox id.
                ListBox lb = _pElem as ListBox;
                if (lb != null)
                {
                    foreach (var i in lb.Items)
                    {
                        FrameworkElement pElem = i as FrameworkElement;
                        if (pElem != null)
                        {
                            LocalizeTraversal(pElem);
                        }
                    }
                }

                // CheckBox id.
                CheckBox chkBox = _pElem as CheckBox;
                if (chkBox != null)
                {
                    // CheckBox does not derive from Button, so its string content is handled here
                    // and not in the Button branch.
                    string str = TraductString(chkBox.Content as String);
                    if (str != "")
                    {
                        chkBox.Content = Localize(chkBox, chkBox.Content as String);
                    }
                }

                // UserControl id.
                UserControl uc = _pElem as UserControl;
                if (uc != null)
                {
                    // Reads ControlContentProperty from any UserControl, not only from
                    // LocalizedControl. Controls with no value return null and are skipped.
                    FrameworkElement pElem = uc.GetValue(LocalizedControl.ControlContentProperty) as FrameworkElement;
                    if (pElem != null)
                    {
                        LocalizeTraversal(pElem);
                    }
                }
            }
                catch (Exception e)
            {
                throw new Exception(e.ToString());
            }

        }

        private static void LocalizeDataGridHeaders(DataGrid pGrid)
        {
            int iIndex = 0;
            foreach (DataGridColumn pColumn in pGrid.Columns)
            {
                if (pColumn.Header != null)
                {
                    // The grid's Tag serves as the header cache. Any Tag other than null or a
                    // ListTag makes the cast below throw.
                    if (pGrid.Tag == null)
                        pGrid.Tag = new ListTag();

                    string strOriginalHeader = "";
                    ListTag localTag = (ListTag)pGrid.Tag;

                    // The first pass records each header's original text. Later passes translate
                    // from that recorded text, so a header first written "Name" is still looked up
                    // as "Name" after it has been shown translated. Only TraductString is used, so
                    // headers get no variable substitution.
                    if (iIndex < localTag.stringList.Count)
                        strOriginalHeader = localTag.stringList[iIndex];
                    else
                    {
                        strOriginalHeader = pColumn.Header.ToString();
                        localTag.stringList.Add(strOriginalHeader);
                    }

                    pColumn.Header = TraductString(strOriginalHeader);
                }
                iIndex++;
            }
        }
    }


}
