/*
 * Record of one extra action with four string fields: player profile, localized action id, action
 * type and value. It serializes as four length-prefixed strings in that order. GetStringVariables
 * turns the non-empty fields into a placeholder dictionary, which stays cached in _stringVariables
 * until Init, Release or SetDataFrom clears it. Init and Release perform the same reset.
 */
using System;
using System.Collections.Generic;
using CustomBinarySerializer;
using System.IO;

namespace SLReplay
{
    public class ComplementaryAction : SerializedObject, ICustomBinarySerializable
    {
        /// <summary>
        /// Built lazily on first call and kept until Init or Release, so other property changes
        /// are not reflected.
        /// </summary>
        private Dictionary<string, string> _stringVariables;    //used iff needed only at GetStringVariables()

        #region Properties
        public string PlayerProfile
        {
            get;
            set;
        }

        public string ActionLocalizedId
        {
            get;
            set;
        }

        public string ActionType
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }

        #endregion

        #region Ctor
        public ComplementaryAction()
        {
            PlayerProfile = string.Empty;
            ActionLocalizedId = string.Empty;
            ActionType = string.Empty;
            Value = string.Empty;
        }

        /// <summary>
        /// ActionType is set to empty here, so GetStringVariables leaves "$ActionType" out for
        /// actions built this way.
        /// </summary>
        public ComplementaryAction(string playerProfile, string actionLocalizedId, string value)
        {
            PlayerProfile = playerProfile;
            ActionLocalizedId = actionLocalizedId;
            Value = value;
            ActionType = string.Empty;
        }

        public ComplementaryAction(string playerProfile, string actionLocalizedId, string actionType, string value)
        {
            PlayerProfile = playerProfile;
            ActionLocalizedId = actionLocalizedId;
            Value = value;
            ActionType = actionType;
        }
        #endregion

        #region Methods

        public void Init()
        {
            _stringVariables = null;
            PlayerProfile = string.Empty;
            ActionLocalizedId = string.Empty;
            ActionType = string.Empty;
            Value = string.Empty;
        }

        public void Release()
        {
            _stringVariables = null;
            PlayerProfile = string.Empty;
            ActionLocalizedId = string.Empty;
            ActionType = string.Empty;
            Value = string.Empty;
        }
        #endregion

        #region Serializable
        /// <summary>
        /// Serialize the ComplementaryAction
        /// </summary>
        /// <param name="_Writer">Writer for stream</param>
        public void WriteDataTo(BinaryWriter _Writer)
        {
            // The field order must match SetDataFrom. BinaryWriter.Write throws
            // ArgumentNullException for a null string, so a null passed to a constructor makes
            // this call fail.
            _Writer.Write(PlayerProfile);
            _Writer.Write(ActionLocalizedId);
            _Writer.Write(ActionType);
            _Writer.Write(Value);
        }

        /// <summary>
        /// Deserialize the ComplementaryAction
        /// </summary>
        /// <param name="_Reader">Reader for stream</param>
        public void SetDataFrom(BinaryReader _Reader)
        {
            // Drops the dictionary built from the previous contents, so GetStringVariables
            // rebuilds it from the values read below.
            Release();

            PlayerProfile = _Reader.ReadString();
            ActionLocalizedId = _Reader.ReadString();
            ActionType = _Reader.ReadString();
            Value = _Reader.ReadString();
        }
        #endregion

        #region ToString
        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}, {3}", PlayerProfile, ActionLocalizedId, ActionType, Value);
        }

        /// <summary>
        /// Returns the same dictionary instance on every call after the first, so a caller that
        /// changes it changes the cache.
        /// </summary>
        public Dictionary<string, string> GetStringVariables()
        {
            if (_stringVariables == null)
            {
                _stringVariables = new Dictionary<string, string>();

                // A field equal to string.Empty is left out. A null field is not equal to
                // string.Empty, so it is added with a null value. Value is published under
                // "$Progression": Value "15" gives {"$Progression": "15"}.
                if (PlayerProfile != string.Empty)
                    _stringVariables.Add("$Player", PlayerProfile);
                if (ActionType != string.Empty)
                    _stringVariables.Add("$ActionType", ActionType);
                if (Value != string.Empty)
                    _stringVariables.Add("$Progression", Value);
            }

            return _stringVariables;
        }
        #endregion
    }
}
