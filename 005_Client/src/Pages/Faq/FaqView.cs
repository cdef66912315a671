/*
 * View model for the FAQ page, exposing a list of FaqDisplay entries with change notifications for
 * binding. In design mode it fills three blank entries. Otherwise it waits for the localization
 * LanguageChange event, rebuilds the list from the localized question IDs with each question's
 * answer ID, and sets IsInitialized. Init then hides entries that have no question text and
 * disables the button of entries that have a question but no answer text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LocalizationLib;
using Localization = LocalizationLib.Localization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Client.Utils;

namespace Client.Pages.Faq
{
    public class FaqView : Client.DataView.DataView
    {
        private bool _IsInitialized;
        private List<FaqDisplay> _FaqControls;

        public bool IsInitialized
        {
            get { return _IsInitialized; }
            set
            {
                _IsInitialized = value;
                RaisePropertyChanged("IsInitialized");
            }
        }

        public List<FaqDisplay> FaqControls
        {
            get { return _FaqControls; }
            set
            {
                _FaqControls = value;
                RaisePropertyChanged("FaqControls");
            }
        }

        public FaqView()
        {
            // The new DependencyObject is created only to query the designer flag.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                this.FaqControls = new List<FaqDisplay>()
                                { 
                                    new FaqDisplay(), 
                                    new FaqDisplay(), 
                                    new FaqDisplay() 
                                };
            }
            else
            {
                Localization.LanguageChange += Localization_LanguageChange;
            }
        }

        public void Init()
        {
            foreach (FaqDisplay display in _FaqControls)
            {
                // Because of the else-if, only an entry with a question but an empty answer gets
                // its button disabled; an entry with no question is just hidden. Init needs the
                // list built first, since a null list makes the foreach throw.
                if (display.AskedQuestion.LocalizedValue == "")
                {
                    display.Visibility = Visibility.Hidden;
                }
                else if (display.AnswerText.Text == "")
                {
                    display.button.IsEnabled = false;
                }
            }
        }

        private void Localization_LanguageChange(object sender, LocalizationLib.Localization.LanguageChangeEventArgs e)
        {
            // The whole list is replaced, not edited, so the setter raises FaqControls and
            // bindings re-read the new entries. An earlier Init's hiding and disabling does not
            // carry over to the new entries.
            FaqControls = Localization.GetFaqQuestionIds().Select(delegate(string id)
            {
                return new FaqDisplay() 
                                { 
                                    AskedQuestion = new LocalizedString(id, false)
                                    , Answer = new LocalizedString(Localization.GetFaqAnswerId(id), false)
                                };
            }).ToList();
            // Set only after the new list is in place, so anything reacting to IsInitialized
            // already sees the new entries.
            IsInitialized = true;
        }

        private void Localization_IsInitializedCallBack(object sender, EventArgs e)
        {
            FaqControls = Localization.GetFaqQuestionIds().Select(delegate(string id)
            {
                return new FaqDisplay()
                                {
                                    AskedQuestion = new LocalizedString(id, false)
                                };
            }).ToList();
        }

    }
}
