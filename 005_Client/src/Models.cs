/*
 * Plain data holders, each pairing an integer Id and a Name with an X/Y position stored as
 * doubles. The constructors only copy their arguments into public fields, so nothing is validated
 * or computed. MotionDB and ShiftDB have the same shape, while ZoneDB also carries a flip flag and
 * a Zones_Type value.
 */
using DataBaseLite;

namespace Client
{
    public class MotionDB
    {
        public int Id;
        public string Name;

        public double X;
        public double Y;
        public MotionDB(int id, string name, double x, double y)
        {
            Id = id;
            Name = name;
            X = x;
            Y = y;
        }
    }

    public class ShiftDB
    {
        public int Id;
        public string Name;

        public double X;
        public double Y;
        public ShiftDB(int id, string name, double x, double y)
        {
            Id = id;
            Name = name;
            X = x;
            Y = y;
        }
    }

    public class ZoneDB
    {
        public int Id;
        public string Name;

        public double X;
        public double Y;

        public bool IsFliped;

        public Zones_Type ZoneType;

        public ZoneDB(int id, string name, double x, double y, bool isFliped, Zones_Type  zoneType)
        {
            Id = id;
            Name = name;
            X = x;
            Y = y;
            IsFliped = isFliped;
            ZoneType = zoneType;
        }
    }
}
