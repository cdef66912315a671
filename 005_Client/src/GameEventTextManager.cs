/*
 * Keeps a static pool of GameEventText overlays taken from the Replay and MatchInteractif pages,
 * and hands out free ones to display event messages. Create must run for a page before
 * StartTextAnim can use that page's texts. Each call appends five more entries and none are ever
 * removed, so creating the same page twice puts its texts in the pool twice. Update walks the pool
 * and passes each in-use text that has a control to follow to UpdateGameEventText.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Client.Pages.UserMatch;
using Client.SpriteAnimation;
using Client.Utils;

namespace Client
{
    public static class GameEventTextManager
    {
        private static List<GameEventText> m_eventsList;

        static GameEventTextManager()
        {
            m_eventsList = new List<GameEventText>();
        }

        public static void Create(Replay r)
        {
            // IDs 0 to 4 follow the order the texts are added and are the same for both page
            // types, so once both pages are created each ID appears twice in the pool.
            r.m_GameEventText0.m_ID = 0;
            r.m_GameEventText1.m_ID = 1;
            r.m_GameEventText2.m_ID = 2;
            r.m_GameEventText3.m_ID = 3;
            r.m_GameEventText4.m_ID = 4;
            m_eventsList.Add(r.m_GameEventText0);
            m_eventsList.Add(r.m_GameEventText1);
            m_eventsList.Add(r.m_GameEventText2);
            m_eventsList.Add(r.m_GameEventText3);
            m_eventsList.Add(r.m_GameEventText4);
        }

        public static void Create(MatchInteractif r)
        {
            r.m_GameEventText0.m_ID = 0;
            r.m_GameEventText1.m_ID = 1;
            r.m_GameEventText2.m_ID = 2;
            r.m_GameEventText3.m_ID = 3;
            r.m_GameEventText4.m_ID = 4;
            m_eventsList.Add(r.m_GameEventText0);
            m_eventsList.Add(r.m_GameEventText1);
            m_eventsList.Add(r.m_GameEventText2);
            m_eventsList.Add(r.m_GameEventText3);
            m_eventsList.Add(r.m_GameEventText4);
        }

        public static void Reset()
        {
            // This only clears the flags. Texts stay in the pool and no animation is stopped here,
            // so a transition still running will later clear the flag again when it completes.
            foreach (GameEventText gameEventText in m_eventsList)
            {
                gameEventText.m_bIsInUse = false;
            }
        }

        public static void StartTextAnim(string text)
        {
            var textBlock = FindAvailableTextBlock();
            // When every text is busy or not visible, the message is dropped, not queued.
            if (textBlock != null)
            {
                textBlock.m_TextBlock.Text = text;
                textBlock.Show();
            }
        }

        public static void Update()
        {
            foreach (GameEventText e in m_eventsList)
            {
                if (e.m_bIsInUse && e.m_ControlToFollow != null)
                {
                    UpdateGameEventText(e);
                }
            }
        }

        
        #region private

        /// <summary>
        /// Returns the first free text in list order, so the earliest added are reused first, of
        /// the page shown: the pool holds the replay's texts and the interactive match's.
        /// </summary>
        private static GameEventText FindAvailableTextBlock()
        {
            foreach (GameEventText gameEventText in m_eventsList)
            {
                if (!gameEventText.m_bIsInUse && gameEventText.IsVisible)
                {
                    return gameEventText;
                }
            }
            return null;
        }

        private static void UpdateGameEventText(GameEventText ge)
        {
        }
        #endregion
    }
}
