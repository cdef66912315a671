using Client.Utils;

namespace Client.DataView
{
    /// <summary>
    /// The shared tooltip texts the views expose for binding (BuyPack binds
    /// "MicroPayementPackTactic.LocalizedValue" and "MicroPayementGameplan.LocalizedValue").
    /// </summary>
    public class ToolTipView : DataView
    {
        private static ToolTipView _instance;
        public static ToolTipView Instance
        {
            get { return _instance ?? (_instance = new ToolTipView()); }
        }

        public LocalizedString MicroPayementPackTactic { get; private set; }
        public LocalizedString MicroPayementGameplan { get; private set; }

        public ToolTipView()
        {
            MicroPayementPackTactic = new LocalizedString("TOOLTIP_MICROPAYEMENT_PACKTACTIC");
            MicroPayementGameplan = new LocalizedString("TOOLTIP_MICROPAYEMENT_GAMEPLAN");
        }
    }
}
