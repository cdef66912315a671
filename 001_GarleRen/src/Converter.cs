/*
 * Describes one asset converter: the platforms it serves, the asset type, the binary to run, its
 * command line and the output extension. Two converters count as equal when their four string
 * fields match; Platforms is ignored for equality and hashing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
namespace GarleRen
{
    public class Converter : MarshalByRefObjectInfinite
    {
        /// <summary>
        /// Platforms are serialized as enum names rather than numbers.
        /// </summary>
        [JsonProperty(ItemConverterType = typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public List<AssetPlatform> Platforms { get; set; }
        public string AssetType { get; set; }
        public string BinaryPath { get; set; }
        public string CommandLine { get; set; }
        public string OutputExtension { get; set; }

        public Converter()
        {
            this.Platforms = new List<AssetPlatform>();
        }

        public override int GetHashCode()
        {
            // XORs the same four fields that == compares, so equal converters hash alike; all four
            // must be non-null here.
            return this.BinaryPath.GetHashCode() ^ this.CommandLine.GetHashCode() ^ this.OutputExtension.GetHashCode() ^ this.AssetType.GetHashCode();
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            Converter k_Other = obj as Converter;
            if(k_Other == null)
            {
                return false;
            }

            // Delegates to == so Equals and the operator always agree.
            return this == k_Other;
        }

        public static bool operator ==(Converter kLeft, Converter kRight)
        {
            // Also returns true when both sides are null.
            if (Object.ReferenceEquals(kLeft, kRight))
            {
                return true;
            }

            // Casting to object avoids calling this operator recursively.
            if((object)kRight == null || (object)kLeft == null)
            {
                return false;
            }

            return kLeft.BinaryPath == kRight.BinaryPath && kLeft.CommandLine == kRight.CommandLine && kLeft.OutputExtension == kRight.OutputExtension && kLeft.AssetType == kRight.AssetType;
        }

        public static bool operator !=(Converter kLeft, Converter kRight)
        {
            return !(kLeft == kRight);
        }
    }
}
