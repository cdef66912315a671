/*
 * Draws circular coverage zones on a field and keeps a static catalog of known zones. InitZoneDic
 * fills the full catalog and splits it into near and deep subsets, and the three getters throw
 * until it has run. Each Zone instance caches one ellipse per zone and side, creating it on the
 * first DrawZone call and only toggling its visibility afterwards. HideAllZone hides every ellipse
 * drawn so far.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Client
{
    public partial class Zone : UserControl
    {
        /// <summary>
        /// Shared by all instances and null until InitZoneDic runs.
        /// </summary>
        private static Dictionary<int, ZoneDB> _zoneDictionary;
        private static Dictionary<int, ZoneDB> _zoneNearDictionary;
        private static Dictionary<int, ZoneDB> _zoneDeepDictionary;

        /// <summary>
        /// A single transparent brush serves as the fill of every ellipse this control creates.
        /// </summary>
        private Brush _fill = new SolidColorBrush(Colors.Transparent);
        /// <summary>
        /// Keyed by zone ID, negated for the mirrored side.
        /// </summary>
        Dictionary<int, Ellipse> _ellipseDic = new Dictionary<int, Ellipse>();

        public static Dictionary<int, ZoneDB> GetZoneDictionary()
        {
            if (_zoneDictionary == null)
            {
                throw new InvalidOperationException("_zoneDictionary not yet initialized");
            }
            return _zoneDictionary;
        }

        public static Dictionary<int, ZoneDB> GetZoneNearDictionary()
        {
            if (_zoneNearDictionary == null)
            {
                throw new InvalidOperationException("_zoneNearDictionary not yet initialized");
            }
            return _zoneNearDictionary;
        }

        public static Dictionary<int, ZoneDB> GetZoneDeepDictionary()
        {
            if (_zoneDeepDictionary == null)
            {
                throw new InvalidOperationException("_zoneDeepDictionary not yet initialized");
            }
            return _zoneDeepDictionary;
        }

        /// <summary>
        /// Permet d'initialiser le dictionnaire de zone une premiere fois
        /// Ne pas supprimer
        /// </summary>
        public static void InitZoneDic()
        {
            // Calling this again replaces all three dictionaries with new instances, so callers
            // holding an earlier dictionary keep the old one. The coordinates are in yards,
            // matching the conversion from yards in DrawZone.
            _zoneDictionary = new Dictionary<int, ZoneDB>();
            _zoneDictionary.Add(1, new ZoneDB(1, "Center", 0, -7, false, Zones_Type.Near));
            _zoneDictionary.Add(2, new ZoneDB(2, "In", 0, -2.5, false, Zones_Type.Near));
            _zoneDictionary.Add(3, new ZoneDB(3, "Hook", -14, -7, false, Zones_Type.Near));
            _zoneDictionary.Add(4, new ZoneDB(4, "Outside", -12.5, -2.5, false, Zones_Type.Near));
            _zoneDictionary.Add(5, new ZoneDB(5, "Slot", -18, -7, false, Zones_Type.Near));
            _zoneDictionary.Add(6, new ZoneDB(6, "DeepMiddle", 0, -20, false, Zones_Type.Deep));
            _zoneDictionary.Add(7, new ZoneDB(7, "DeepHalf", -14, -20, false, Zones_Type.Deep));
            _zoneDictionary.Add(8, new ZoneDB(8, "DeepOutside", -17, -20, false, Zones_Type.Deep));
            _zoneDictionary.Add(9, new ZoneDB(9, "DeepQuarterOutside", -20, -20, false, Zones_Type.Deep));
            _zoneDictionary.Add(10, new ZoneDB(10, "DeepQuarterInside", -7, -20, false, Zones_Type.Deep));
            _zoneDictionary.Add(11, new ZoneDB(11, "Curl", -6, -7, false, Zones_Type.Near));

            _zoneNearDictionary = new Dictionary<int, ZoneDB>();
            _zoneDeepDictionary = new Dictionary<int, ZoneDB>();

            // Zones 1 to 5 and 11 land in the near subset, and zones 6 to 10 land in the deep
            // subset. An entry of any other type would appear only in the full catalog.
            foreach (var item in _zoneDictionary)
            {
                if(item.Value.ZoneType == Zones_Type.Deep)
                    _zoneDeepDictionary.Add(item.Key, item.Value);
                if(item.Value.ZoneType == Zones_Type.Near)
                    _zoneNearDictionary.Add(item.Key, item.Value);
            }
        }

        public Zone()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cache toutes les zones affichées
        /// </summary>
        public void HideAllZone()
        {
            // Affects only ellipses already created, and DrawZone makes them visible again.
            foreach (Ellipse el in _ellipseDic.Values)
            {
                el.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Dessine la zone donnée
        /// </summary>
        /// <param name="zonedb">zone</param>
        /// <param name="abrush">couleur</param>
        public bool DrawZone(ZoneDB zonedb, Brush abrush, int _fieldPart, bool changeSide)
        {
            try
            {
                // Negating the ID gives each zone a separate cached ellipse per side. For example,
                // zone 3 drawn normally uses key 3 and drawn mirrored uses key -3.
                int id = zonedb.Id;
                if (changeSide)
                    id = -id;
                if (!_ellipseDic.ContainsKey(id))
                {
                    Ellipse ellipse = new Ellipse();
                    // The diameter is twice the cover size, so the configured size acts as a
                    // radius. It is converted from yards to meters and then to pixels.
                    ellipse.Height = PixelConverter.MeterToPixel(YardMeterConverter.YardToMeter(Constant.ZONE_COVER_SIZE_YARD * 2));
                    ellipse.Width = PixelConverter.MeterToPixel(YardMeterConverter.YardToMeter(Constant.ZONE_COVER_SIZE_YARD * 2));
                    LayoutRoot.Children.Add(ellipse);
                    double x = PixelConverter.MeterToPixel(YardMeterConverter.YardToMeter(zonedb.X));
                    double y = PixelConverter.MeterToPixel(YardMeterConverter.YardToMeter(zonedb.Y));
                    if (changeSide)
                        x = -x;
                    // Part 0 centres the ellipse on the point and flips Y, while part 1 flips X
                    // and keeps Y. For example, Hook (-14, -7) in part 0 without mirroring is
                    // centred at the pixel equivalent of (-14, 7) yards, and mirrored at (14, 7).
                    // Any other part value leaves the raw point as the top-left corner.
                    switch (_fieldPart)
                    {
                        case 0:
                            x -= ellipse.Width / 2;
                            y = -y - ellipse.Height / 2;
                            break;
                        case 1:
                            x = -x - ellipse.Width / 2;
                            y -= ellipse.Height / 2;
                            break;
                    }
                    ellipse.SetValue(Canvas.LeftProperty, x);
                    ellipse.SetValue(Canvas.TopProperty, y);
                    ellipse.Stroke = new SolidColorBrush(Colors.Black);
                    ellipse.Fill = _fill;

                    _ellipseDic.Add(id, ellipse);
                }
                else
                {
                    // An existing ellipse keeps its first position, stroke and fill; only its
                    // visibility changes.
                    _ellipseDic[id].Visibility = System.Windows.Visibility.Visible;
                }

                return true;
            }
            catch (Exception)
            {
                // Any exception during creation or lookup is reported as false instead of being
                // passed on to the caller.
                return false;
            }
        }

    }


}
