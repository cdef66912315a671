/*
 * Identifies a scene element by a kind plus a short list of uint indices whose layout is fixed by
 * the kind. Get accessors read positions from that layout, showing an error box and returning 0
 * when the kind does not match. Equality, hashing and ordering all use the kind and the full list,
 * so two instances with the same content act as the same key.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GarleRen.RPC
{
    public class RUserID : IComparable<RUserID>
    {
        /// <summary>
        /// Member order fixes the numbers GetHashCode and CompareTo use, with None at 0, Link at 1
        /// and Node at 2.
        /// </summary>
        public enum UserType
        {
            None ,
            Link ,
            Node ,
            Light ,
            Volume ,
            Gizmo ,
            Socket ,
            World ,
            Custom ,
            Bone ,
            Probe ,
            PostProcess ,
            Dummy ,
            Spline ,
            Camera,
        }        
        private Collection<uint> m_data = new Collection<uint>();
        public RUserID()
        {
            Type = UserType.None;
            Data = new Collection<uint>();
        }
        /// <summary>
        /// Unset trailing indices default to uint.MaxValue, which marks them as not supplied. Node
        /// and Bone hold [link, second], Socket holds [link, socket index, sub-link index], and
        /// every other kind holds only [first].
        /// </summary>
        public RUserID(UserType eType, uint uiFirst = 0, uint uiSecond = uint.MaxValue, uint uiThird = uint.MaxValue)
            :this()
        {
            Type = eType;
            Data.Add(uiFirst);
            switch (eType)
            {
                case UserType.Node:
                case UserType.Socket:
                case UserType.Bone:
                    Data.Add(uiSecond);
                    // The value is stored before this check, so the error box only reports it and
                    // construction still finishes.
                    if (uiSecond == uint.MaxValue)
                        ErrorHandler.DisplayErrorBox("RUserID with node type : Link, then Node, Node seems to be invalid");
                    if (eType == UserType.Socket)
                    {
                        Data.Add(uiThird);
                        if (uiThird == uint.MaxValue)
                            ErrorHandler.DisplayErrorBox("RUserID with Socket type : SocketIndex or SubLinkIndex seems to be invalid");
                    }
                    break;
                default:
                    if (uiSecond != uint.MaxValue || uiThird != uint.MaxValue)
                        ErrorHandler.DisplayErrorBox("RUserID without node type : Light, or Link, should not have a additionnal parameters");
                    break;
            }
        }

        /// <summary>
        /// Index 0 holds the link for all four kinds accepted here; any other kind shows the error
        /// box and gets 0.
        /// </summary>
        public uint GetLinkID()
        {
            if ((Type == UserType.Link) || (Type==UserType.Node ) || (Type == UserType.Socket) || (Type == UserType.Bone))
                return Data[0];
            ErrorHandler.DisplayErrorBox("Trying to access to LinkID but it's not a Link or Node");
            return 0;
        }
        public uint GetNodeID()
        {
            if (Type==UserType.Node)
                return Data[1];
            ErrorHandler.DisplayErrorBox("Trying to access to NodeId but it's not a Node");
            return 0;
        }
        public uint GetBoneID()
        {
            if (Type == UserType.Bone)
                return Data[1];
            ErrorHandler.DisplayErrorBox("Trying to access to BoneId but it's not a Node");
            return 0;
        }
        public uint GetSocketIndex()
        {
            if (Type == UserType.Socket)
                return Data[1];
            ErrorHandler.DisplayErrorBox("Trying to access to SocketIndex but it's not a Socket");
            return 0;
        }
        public uint GetSubLinkIndex()
        {
            if (Type == UserType.Socket)
                return Data[2];
            ErrorHandler.DisplayErrorBox("Trying to access to SubLinkIndex but it's not a Socket");
            return 0;
        }
        public uint GetLightID()
        {
            if (Type == UserType.Light)
                return Data[0];
            ErrorHandler.DisplayErrorBox("Trying to access to LightID but it's not a Light");
            return 0;
        }

        /// <summary>
        /// Serialized by name, so JSON carries "Socket" rather than its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public UserType Type { get;set; }

        public Collection<uint> Data 
        {
          get { return m_data; }
          set { m_data = value; }
        }

        /// <summary>
        /// Joins the kind and each index with underscores, e.g. a Socket built with 4, 1, 2 gives
        /// "Socket_4_1_2".
        /// </summary>
        public override string ToString()
        {
            string s = Type.ToString();
            foreach (var m in Data)
            {
                s+="_"+m.ToString();
            }
            return s;
        }


        #region operators/hashcode/equals

        /// <summary>
        /// Larger kinds sort first; for the same kind, a longer list or a larger value at the first
        /// differing position sorts first, and equal content returns 0 through the value-based ==.
        /// </summary>
        public int CompareTo(RUserID other)
        {
            if (other == null) return 1;
            if (other == this) return 0;
            if (other.Type < Type) return -1;
            if (other.Type == Type)
            {
                if (other.Data.Count < Data.Count) return -1;

                for (var i = 0; i < Data.Count; i++)
                {
                    if (other.Data[i] < Data[i]) return -1;
                    if (other.Data[i] != Data[i]) return 1;
                }
            }
            return 1;
        }

        public override int GetHashCode()
        {
            // Starts from the kind's number and ORs in each index, so a Node with 3 and 5 gives
            // 2|3|5 = 7; equal IDs always get equal hashes.
            int hashcode = (int)Type;
            foreach (var i in Data)
            {
                hashcode |= (int)i;
            }
            return hashcode;
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            RUserID kRhs = obj as RUserID;
            if (kRhs == null)
                return false;
            return this == kRhs;
        }
        public static bool operator ==(RUserID kLeft, RUserID kRight)
        {
            if (Object.ReferenceEquals(kLeft, kRight))                
                return true;
            if (((object)kRight == null) || ((object)kLeft == null))
                return false;

            // Same kind and same indices in the same order; the lists must also have the same
            // length.
            return (kLeft.Type == kRight.Type) && kLeft.Data.SequenceEqual(kRight.Data);

        }
        public static bool operator !=(RUserID kLeft, RUserID kRight)
        {
            return !(kLeft == kRight);
        }
        #endregion

    }
}
