/*
 * Base for view models. It carries a flag that pages switch on when they start loading, a
 * localization-request event that subclasses fire through RaiseLocalizationDemand, and a
 * design-time flag fixed at false.
 */
using System;
using Client.Utils;
using Client.Utils.Abstract;


namespace Client.DataView
{
    public class DataView : AbstractNotityPropertyChanged
    {
        public event LocalizationDemandEventHandler LocalizationDemand;

        #region IsDesignTime

        public bool IsDesignTime
        {
            get { return false; }
        }

        #endregion IsDesignTime
        #region AreRequestActivated

        private bool _isRequestActivated;

        public bool AreRequestActivated
        {
            set { _isRequestActivated = value; }
            get { return _isRequestActivated; }
        }

        #endregion AreRequestActivated

        #region Delegate

        public delegate void LocalizationDemandEventHandler(object sender, EventArgs e);

        #endregion Delegate

        /// <summary>
        /// Does nothing when no handler is attached; otherwise passes this view as sender with an
        /// empty EventArgs.
        /// </summary>
        protected void RaiseLocalizationDemand()
        {
            if (LocalizationDemand != null)
                LocalizationDemand(this, new EventArgs());
        }

    }
}
