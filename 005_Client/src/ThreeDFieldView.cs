/*
 * Holds the local team ID for binding and raises a change notification only when the value
 * actually changes.
 */
using System;
using Client.DataView;

namespace Client
{
    public class ThreeDFieldView : DataView.DataView
    {
        private UInt64 m_IdTeamLocal;
        public UInt64 IdTeamLocal
        {
            get => m_IdTeamLocal;
            set
            {
                if (m_IdTeamLocal != value)
                {
                    m_IdTeamLocal = value;
                    RaisePropertyChanged("IdTeamLocal");
                }
            }
        }
    }
}
