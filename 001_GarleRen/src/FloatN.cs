using System;
using System.Linq;
using Newtonsoft.Json;

namespace GarleRen
{
    /// <summary>
    /// A parameter of N floats (a colour, an intensity, cascade splits). Two FloatN are equal when
    /// they hold the same values.
    /// </summary>
    public class FloatN : ICloneable
    {
        public float[] Values { get; set; }

        public FloatN() : this(new float[0]) { }

        public FloatN(params float[] _values)
        {
            Values = _values;
        }

        /// <summary>
        /// The first value, for one-float parameters.
        /// </summary>
        [JsonIgnore]
        public float X { get { return Values[0]; } }

        public object Clone()
        {
            return new FloatN((float[])Values.Clone());
        }

        public static bool operator ==(FloatN a, FloatN b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.Values.SequenceEqual(b.Values);
        }

        public static bool operator !=(FloatN a, FloatN b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == (obj as FloatN);
        }

        public override int GetHashCode()
        {
            return Values.Aggregate(17, (h, v) => h * 31 + v.GetHashCode());
        }
    }
}
