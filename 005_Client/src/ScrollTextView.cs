/*
 * Builds a rotating ticker of short texts: news titles, recent match scores, transfer-listed
 * players and four fixed advertisements, shown one at a time through the bindable ScrollText
 * property. Update clears the lists, adds the advertisements and shows one text right away, after
 * starting three server queries whose completion handlers append more entries to StringList as
 * they arrive. The match query is started only once the team dictionary has loaded, because its
 * handler needs that dictionary to turn team ids into names. NextText draws a random entry, moves
 * it from StringList to UsedStringList, and refills StringList from the used list once every entry
 * has been shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Client.DataView;
using Client.Utils;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;

namespace Client
{
    /// <summary>
    /// Correspond à la gestion du scroll text dans la tête GM
    /// </summary>
    public class ScrollTextView : DataView.DataView
    {
        #region Champs d'instance

        /// <summary>
        /// Dictionaire des équipes
        /// </summary>
        private SqlDictionaryTeam dicTeam;

        /// <summary>
        /// Liste des texte à afficher
        /// </summary>
        private List<object> StringList;

        /// <summary>
        /// Liste des text déjà afficher
        /// </summary>
        private List<object> UsedStringList;
        #endregion

        #region Paramêtre Concret
        /// <summary>
        /// Données n°1
        /// </summary>
        public string Data1 { get; set; }
        /// <summary>
        /// Données n°2
        /// </summary>
        public string Data2 { get; set; }
        /// <summary>
        /// Données n°3
        /// </summary>
        public string Data3 { get; set; }

        /// <summary>
        /// Backing field for ScrollText; it is null until something assigns the property.
        /// </summary>
        private string _scrollText;
        /// <summary>
        /// Texte à afficher dans le scroll text
        /// </summary>
        public string ScrollText
        {
            get { return _scrollText; }
            // Every assignment raises the change notification, even when the text is unchanged, so
            // a bound control always refreshes.
            set
            {
                _scrollText = value;
                RaisePropertyChanged("ScrollText");
            }
        }
        #endregion


        /// <summary>
        /// The constructor subscribes to these first instances; Update later swaps in a new
        /// SelectNews and CallbackTeam a new SelectStatMatch, each with its own subscription, while
        /// selectPlayerTransferable keeps this instance and its single subscription.
        /// </summary>
        private SelectNews selectNews = new SelectNews();
        private SelectStatMatch selectStatMatch = new SelectStatMatch();
        private SelectPlayerTransferable selectPlayerTransferable = new SelectPlayerTransferable();

        /// <summary>
        ///  Constructeur
        /// </summary>
        public ScrollTextView()
        {
            // In the designer no handlers are attached and no query can run, so a fixed sample
            // sentence is shown for the preview instead.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                selectNews.Completed += _SelectNewsCompleted;
                selectPlayerTransferable.Completed += _SelectPlayerTransferableCompleted;
            }
            else
            {
                ScrollText = "Premier coup d’œil pour prendre connaissance de la situation financière de l’équipe au plus vite";
            }

            // Registers this view on the shared Identifier so other code can reach the ticker, for
            // example to call Update, Reset or NextText.
            Identifier.Instance.ScrollTextView = this;
        }

        /// <summary>
        /// Permet la réinitialisations des listes
        /// </summary>
        public void Reset()
        {
            // With the lists set to null, NextText returns at once and leaves the empty text in
            // place until Update builds them again.
            StringList = null;
            UsedStringList = null;
            ScrollText = "";
        }

        /// <summary>
        ///  Permet la mise a jour
        /// </summary>
        public void Update()
        {
            // On the first day nothing is queried and the lists are left as they were, so a prior
            // Reset keeps the ticker empty.
            if (Identifier.Instance.Day != TypeDay.First)
            {
                // Création du filtre de news
                SqlFilterNews filterNews = new SqlFilterNews
                                               {
                                                   TypLeague = Identifier.Instance.TypeLeague,
                                                   IdWorld = Identifier.Instance.IdWorld,
                                                   Week = Identifier.Instance.Day == TypeDay.Monday ? TypeDay.D27 : Identifier.Instance.Day - 1
                                               };

                // Lancement de la requete
                LoadingManager.Instance.StartWaiting();
                // A fresh request object is created on each Update and must be subscribed again,
                // because the handler attached in the constructor belongs to the earlier instance.
                selectNews = new SelectNews();
                selectNews.Completed += _SelectNewsCompleted;
                selectNews.DoWork(filterNews, this);

                // Création du filtre des joueurs des transférables
                SqlFilterPlayerJoin filterPlayer = new SqlFilterPlayerJoin
                {
                    IdWorld = Identifier.Instance.IdWorld,
                    League = (TypeLeague)Identifier.Instance.TypeLeague,
                    IsTransfer = false
                };

                // Lancement de la requettes
                selectPlayerTransferable.DoWork(filterPlayer, this);


                // The stat match query is not launched here: it waits in CallbackTeam until the
                // team dictionary has been loaded.
                TeamCommon.Instance.GetDictionary(CallbackTeam);

                // Creating the lists after the queries are launched means entries from any earlier
                // Update are dropped, and the completion handlers append to these new lists.
                StringList = new List<object>();
                UsedStringList = new List<object>();

                AddAdvertisements();

                // The first text is drawn straight away from whatever the list holds now, which
                // includes at least the four advertisements.
                NextText();
            }
        }

        private void CallbackTeam(SqlDictionaryTeam sqlDictionaryTeam, object param)
        {
            // Kept in a field because SelectStatMatchCompleted reads it later to turn team ids
            // into names.
            dicTeam = sqlDictionaryTeam;

            SqlFilterStatMatch filterMatch = new SqlFilterStatMatch
            {
                IdWorld = Identifier.Instance.IdWorld,
                Season = Identifier.Instance.Season,
                TypeLeague = Identifier.Instance.TypeLeague,
                TypeStatus = TypeStatus.DONE
            };
            // The week asked for is derived from the current day: past EndMatchDay1, a day whose
            // value is 10 gives regular season week 10 - 1 - 7 = 2; past SATURDAY, a day of 8
            // gives pre-season week 8 - 1 - 5 = 2.
            if (Identifier.Instance.Day > TypeDay.EndMatchDay1)
            {
                filterMatch.TypeMatch = TypeMatch.REGULAR_SEASON;
                filterMatch.Week = (uint)Identifier.Instance.Day - 1 - 7;
            }
            else if (Identifier.Instance.Day > TypeDay.SATURDAY)
            {
                filterMatch.TypeMatch = TypeMatch.PRE_SEASON;
                filterMatch.Week = (uint)Identifier.Instance.Day - 1 - 5;
            }
            else
            {
                // At or before SATURDAY there is no finished match to show, so no query is made
                // and only news, transfers and advertisements appear.
                return;
            }

            selectStatMatch = new SelectStatMatch();
            selectStatMatch.Completed += SelectStatMatchCompleted;
            if (Identifier.Instance.IdWorld != 0)
            {
                // With a world id of 0 the handler is attached but no query is sent, so no score
                // lines are added.
                selectStatMatch.DoWork(filterMatch, this);
            }
        }

        private void SelectStatMatchCompleted(object sender, SelectStatMatchCompletedEventArgs e)
        {
            // On vérifie que c'est bien le bon
            if (e.UserState != this)
            {
                // Results whose UserState is not this instance are ignored.
                return;
            }

            if (e.Error == null && e.Result != null)
            {
                foreach (SqlStatMatch statMatch in e.Result.Data.Values)
                {
                    // Each line reads "Local - Visitor: scoreLocal - scoreVisitor" with names
                    // taken from the team dictionary; it is stored as a plain string, which
                    // NextText shows through its last branch.
                    string s = dicTeam.Data[statMatch.IdTeamLocal.Value].Name + " - " + dicTeam.Data[statMatch.IdTeamVisitor.Value].Name + ": " + statMatch.ScoreLocal + " - " + statMatch.ScoreVisitor;
                    StringList.Add(s);
                }
            }
        }

        private void _SelectNewsCompleted(object sender, SelectNewsCompletedEventArgs e)
        {
            if (e.Error == null && e.Result != null)
            {
                foreach (SqlNews news in e.Result.Data.Values)
                {
                    // The news payload is a slash-separated list whose fields sit at fixed
                    // positions that depend on the news type; for example with SIGNATURE and
                    // "X/a/b/c/d/e" the key is NEWS_SIGNATURE_TITLE_X, Data1 is "d" and Data2 is
                    // "e".
                    string[] data = news.Data.Split("/".ToCharArray());
                    string[] keys = null;
                    string[] properties = null;
                    // Default key built from the type name plus the first field; some cases below
                    // replace it, without that suffix or without the underscore before it.
                    string key = "NEWS_" + news.TypeNews + "_TITLE" + "_" + data[0];
                    switch (news.TypeNews)
                    {
                        case TypeNews.SIGNATURE:
                            // Data1 to Data3 are shared properties that are overwritten for each
                            // news item; each formatted string is given this view together with
                            // the names of the properties that fill its placeholders.
                            Data1 = data[4];
                            Data2 = data[5];
                            keys = new[] { "$PLAYER_NAME", "$TEAM_NAME" };
                            properties = new[] { "Data1", "Data2" };

                            break;
                        case TypeNews.INJURY:
                        case TypeNews.RESIGNATURE:
                        case TypeNews.PROBLEM:
                            Data1 = data[3];
                            Data2 = data[4];
                            keys = new[] { "$PLAYER_NAME", "$TEAM_NAME" };
                            properties = new[] { "Data1", "Data2" };
                            break;
                        case TypeNews.SUSPENSION:
                            Data1 = data[0];
                            Data2 = data[1];
                            keys = new[] { "$PLAYER_NAME", "$TEAM_NAME" };
                            properties = new[] { "Data1", "Data2" };
                            key = "NEWS_" + news.TypeNews + "_TITLE";
                            break;
                        case TypeNews.Recovered:
                        case TypeNews.DISMISSALL:
                        case TypeNews.Retired:
                        case TypeNews.TIMEOFF:
                        case TypeNews.TRANSFER:
                        case TypeNews.DRAFT_FIRST:
                            Data1 = data[2];
                            Data2 = data[3];
                            keys = new[] { "$PLAYER_NAME", "$TEAM_NAME" };
                            properties = new[] { "Data1", "Data2" };
                            break;
                        case TypeNews.TRANSFER_REFUSED:
                        case TypeNews.FINAL_INCOMING:
                            // These types are formatted with no placeholders, so the title key
                            // alone gives the text.
                            Data1 = "";
                            Data2 = "";
                            keys = new string[] { };
                            properties = new string[] { };
                            break;
                        case TypeNews.BadSponsor:
                        case TypeNews.PLAYOFF:
                        case TypeNews.FINAL:
                        case TypeNews.DRAFT:
                            Data1 = data[2];
                            Data2 = data[3];
                            keys = new[] { "$TEAM_NAME1", "$TEAM_NAME2" };
                            properties = new[] { "Data1", "Data2" };
                            break;
                        case TypeNews.Lock:
                        case TypeNews.Unlock:
                            // Only Data2 is set here, so Data1 keeps whatever value an earlier
                            // item left.
                            Data2 = data[2];
                            keys = new[] { "$TEAM_NAME" };
                            properties = new[] { "Data2" };
                            break;
                        case TypeNews.TRANSFER_CONFIRMED:
                            Data1 = data[2];
                            Data2 = data[3];
                            Data3 = data[4];
                            keys = new[] { "$PLAYER_NAME", "$NEW_TEAM_NAME", "$OLD_TEAM_NAME" };
                            properties = new[] { "Data1", "Data2", "Data3" };
                            break;
                        case TypeNews.Closebox:
                        case TypeNews.CONTRACT_OFFER:
                            Data1 = data[1];
                            keys = new[] { "$PLAYER_NAME" };
                            properties = new[] { "Data1" };
                            key = "NEWS_" + news.TypeNews + "_TITLE"+ data[0];
                            break;
                        case TypeNews.TRANSFER_OFFER:
                        case TypeNews.TRANSFER_CANCELLED:
                            Data1 = data[1];
                            Data2 = data[2];
                            keys = new[] { "$PLAYER_NAME", "$TEAM_NAME" };
                            properties = new[] { "Data1", "Data2" };
                            key = "NEWS_" + news.TypeNews + "_TITLE" + data[0];
                            break;
                        // Types not listed keep the default key and leave keys and properties
                        // null.
                        default:
                            break;
                    }

                    StringList.Add(new LocalizedFormatedString(key, keys, this, properties));
                }
            }
        }

        private void _SelectPlayerTransferableCompleted(object sender, SelectPlayerTransferableCompletedEventArgs e)
        {
            // Results from another requester or with an error are skipped; one formatted entry per
            // player is added under the same key.
            if (e.UserState == this && e.Error == null)
            {
                string[] keys = null;
                string[] properties = null;
                string baseKey = "SCROLL_TEXT_TRANSFER";

                foreach (SqlPlayerJoin player in e.Result.Data.Values)
                {
                    // Liaison avec les infos du joueur
                    SqlPlayerMore info = player.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlPlayerMore)) as SqlPlayerMore;

                    string teamName = string.Empty;

                    if (info != null)
                    {
                        // When no SqlPlayerMore is joined to the player, or it carries no team
                        // name, the team placeholder gets an empty string.
                        if (info.TeamName != null) teamName = info.TeamName;                        
                    }

                    Data1 = player.FullName;
                    // The player type id is put as text into the $POSTE placeholder.
                    Data2 = player.IdPlayerType.ToString();
                    Data3 = teamName;

                    keys = new[] { "$PLAYER_NAME", "$POSTE", "$TEAM_NAME" };
                    properties = new[] { "Data1", "Data2", "Data3" };

                    StringList.Add(new LocalizedFormatedString(baseKey, keys, this, properties));
                }
            }
        }

        private void AddAdvertisements()
        {
            // Four fixed localized entries make sure the ticker always has something to show, even
            // if every query returns nothing.
            StringList.Add(new LocalizedString("ADVERTISEMENT_CYANIDE", false));
            StringList.Add(new LocalizedString("ADVERTISEMENT_FOCUS", false));
            StringList.Add(new LocalizedString("ADVERTISEMENT_BLOODBOWL", false));
            StringList.Add(new LocalizedString("ADVERTISEMENT_CYANS", false));
        }

        public void NextText()
        {
            // Before Update, or after Reset, the lists are null and no text is chosen.
            if (StringList == null) return;

            // Si liste devient vide, on remet tout dedans
            if (StringList.Count == 0)
            {
                // Once every entry has been shown, the used entries are moved back so the cycle
                // starts over; with five entries, five calls show each once and the sixth refills
                // the list.
                foreach (var usedItem in UsedStringList)
                {
                    StringList.Add(usedItem);
                }

                UsedStringList.Clear();

                if (StringList.Count == 0)
                {
                    // Both lists are empty, so the current text stays on screen.
                    return;
                }
            }

            // On en chope un au hasard dans la liste
            var r = new Random();
            var randomIndex = r.Next(0, StringList.Count);
            var obj = StringList[randomIndex];

            // Entries are turned into text by their exact runtime type: formatted strings, plain
            // localized strings, and otherwise the raw string built from a match score.
            if (obj.GetType() == typeof(LocalizedFormatedString))
            {
                ScrollText = ((LocalizedFormatedString)obj).LocalizedValue;
            }
            else if (obj.GetType() == typeof(LocalizedString))
            {
                ScrollText = ((LocalizedString)obj).LocalizedValue;
            }
            else
            {
                ScrollText = obj as string;
            }

            // On le met dans la liste des éléments utilisés
            UsedStringList.Add(obj);

            // Et on le retire de la liste générale
            StringList.RemoveAt(randomIndex);
        }
    }
}
