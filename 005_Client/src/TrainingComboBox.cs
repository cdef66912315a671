/*
 * Extends a ComboBox so callers can take over drop-down opening and closing through two events. If
 * preparing an item container throws, the element and item are queued instead of failing. When the
 * drop-down next opens and nobody handles OpenDropDown, preparation is retried for each queued
 * pair. The queue is emptied on every open and close. When a subscriber exists, queued pairs are
 * dropped without a retry.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace Client
{
    public class TrainingComboBox : ComboBox
    {
        public event EventHandler OpenDropDown;
        public event EventHandler CloseDropDown;

        /// <summary>
        /// Pairs a container element with its data item so the base preparation can be repeated
        /// later with the same arguments.
        /// </summary>
        private class ItemToPrepare
        {
            public DependencyObject Element;
            public object Item;
        }
        List<ItemToPrepare> itemsToPrepare;
        public TrainingComboBox()
        {
            itemsToPrepare = new List<ItemToPrepare>();
        }
        protected override void OnDropDownOpened(EventArgs e)
        {
            if (OpenDropDown != null)
            {
                OpenDropDown(this, e);
            }
            else if (itemsToPrepare != null && itemsToPrepare.Count > 0)
            {
                // Retries in the order the failures were queued; the retry is not wrapped in a
                // try, so a second failure propagates out of the handler.
                foreach (ItemToPrepare itemToPrepare in itemsToPrepare)
                {
                    base.PrepareContainerForItemOverride(itemToPrepare.Element, itemToPrepare.Item);
                }
            }
            // Cleared even after a retry, so each failed preparation gets at most one retry per
            // open.
            itemsToPrepare.Clear();
        }
        protected override void OnDropDownClosed(EventArgs e)
        {
            if (CloseDropDown != null)
            {
                CloseDropDown(this, e);
            }

            // Pairs queued while the list was open are dropped here and are not retried.
            itemsToPrepare.Clear();
        }
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            try
            {
                base.PrepareContainerForItemOverride(element, item);
            }
            catch (Exception)
            {
                // Swallows any exception type and defers the item until the drop-down next opens.
                itemsToPrepare.Add(new ItemToPrepare(){Element = element, Item = item});
            }            
        }
    }
}
