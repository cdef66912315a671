/*
 * One scoring event: team id and name, score type, description, quarter, optional time in seconds,
 * and a list of complementary actions. Serialization writes these in that order and packs the
 * presence of Second into the high bit of the quarter byte. ComplementaryActions joins the text of
 * the actions into a cached string. Init and Release reset every field the same way, clearing the
 * list and the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CustomBinarySerializer;
using System.IO;

namespace SLReplay
{
    public class QuarterScoringStat : SerializedObject, ICustomBinarySerializable
    {
        /// <summary>
        /// Caches the joined text of ComplementaryStatList. It is built once and is reset by Init
        /// and Release.
        /// </summary>
        public string _complementaryActions;

        #region Properties
        public UInt64 IdTeam
        {
            get;
            set;
        }

        public string TeamName
        {
            get;
            set;
        }

        public string ScoreType
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Only the low 7 bits survive serialization, since the high bit marks a stored Second, so
        /// quarters must be below 128.
        /// </summary>
        public Byte Quarter
        {
            get;
            set;
        }

        /// <summary>
        /// Score time in second
        /// </summary>
        public UInt16? Second
        {
            get;
            set;
        }

        public List<ComplementaryAction> ComplementaryStatList
        {
            get;
            set;
        }

        public string ComplementaryActions
        {
            get
            {
                // A null list skips the build and returns the current cache, which is null after
                // Init or Release. Example: two actions give "p1, a1, t1, v1, p2, a2, t2, v2", and
                // an empty list gives an empty string.
                if (ComplementaryStatList != null && _complementaryActions == null)
                {
                    _complementaryActions = string.Empty;
                    int count = 0;
                    foreach (ComplementaryAction complementaryAction in ComplementaryStatList)
                    {
                        count++;
                        _complementaryActions += complementaryAction.ToString();
                        // Add separator
                        if (count < ComplementaryStatList.Count)
                            _complementaryActions += ", ";
                    }
                }
                return _complementaryActions;
            }
        }
        #endregion

        #region Ctor
        public QuarterScoringStat()
        {
            IdTeam = 0;
            TeamName = string.Empty;
            ScoreType = string.Empty;
            Description = string.Empty;
            Quarter = 0;
            // Null means no score time, which is then left out of the serialized data.
            Second = null;
            ComplementaryStatList = new List<ComplementaryAction>();
        }
        #endregion

        #region Methods

        public void Init()
        {
            _complementaryActions = null;
            IdTeam = 0;
            TeamName = string.Empty;
            ScoreType = string.Empty;
            Description = string.Empty;
            Quarter = 0;
            Second = null;
            ComplementaryStatList.Clear();
        }

        public void Release()
        {
            _complementaryActions = null;
            IdTeam = 0;
            TeamName = string.Empty;
            ScoreType = string.Empty;
            Description = string.Empty;
            Quarter = 0;
            Second = null;
            ComplementaryStatList.Clear();
        }

        public override string ToString()
        {
            // Second is not part of this text. Reading ComplementaryActions here fills its cache.
            return string.Format("{0} : Q{1}, {2}, {3}, {4}", Description, Quarter, TeamName, ScoreType, ComplementaryActions);
        }

        #endregion

        #region Serializable

        /// <summary>
        /// Serialize the QuarterScoringStats
        /// </summary>
        /// <param name="_Writer">Writer for stream</param>
        public void WriteDataTo(BinaryWriter _Writer)
        {
            // The order here must match SetDataFrom exactly. Strings use the length-prefixed
            // BinaryWriter format. A set score time is marked by the quarter's high bit and follows
            // it, so stats written without it read as before.
            _Writer.Write(IdTeam);
            _Writer.Write(TeamName);
            _Writer.Write(ScoreType);
            _Writer.Write(Description);
            // Example: quarter 3 with Second 125 writes the byte 0x83 followed by the UInt16 125.
            // Quarter 3 without Second writes only 0x03.
            _Writer.Write(Second.HasValue ? (Byte)(Quarter | 0x80) : Quarter);
            if (Second.HasValue)
                _Writer.Write(Second.Value);
            Utils.WriteListTo(ComplementaryStatList, _Writer);
        }

        /// <summary>
        /// Deserialize the QuarterScoringStats
        /// </summary>
        /// <param name="_Reader">Reader for stream</param>   
        public void SetDataFrom(BinaryReader _Reader)
        {
            // Clears the list and the cache so the actions read below replace the previous ones.
            // It also sets Second to null, so Second stays null when the flag bit is clear.
            Release();

            IdTeam = _Reader.ReadUInt64();
            TeamName = _Reader.ReadString();
            ScoreType = _Reader.ReadString();
            Description = _Reader.ReadString();
            Quarter = _Reader.ReadByte();
            // The mask 0x7F strips the flag to recover the quarter, so 0x83 gives 3.
            if ((Quarter & 0x80) != 0)
            {
                Quarter = (Byte)(Quarter & 0x7F);
                Second = _Reader.ReadUInt16();
            }
            Utils.ReadListFrom(ComplementaryStatList, _Reader);
        }
        #endregion
    }
}
