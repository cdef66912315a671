/*
 * CAssetRef identifies an asset by file path, parameter string and asset type, and can carry raw
 * bytes and a read-only flag. Setting the path recomputes cached variants of it: lowercase,
 * without extension, file name and directory. The path, Param, DataType and Type setters each
 * recompute a cached hash code built from the lowercased path, the param and the type name.
 * Equality compares param exactly, path case-insensitively and type. Static helpers write and read
 * a text form "AssetRef:[{path},{param},{type}]" and build renamed copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using System.Text.RegularExpressions;

namespace GarleRen
{
	public class CAssetRef : MarshalByRefObjectInfinite, System.ICloneable
	{
        /// <summary>
        /// Cached result for GetHashCode, refreshed by UpdateHashCode whenever path, param or type
        /// changes.
        /// </summary>
        private int m_iHashCode;

        [JsonIgnore]
        public int HashCodeRef
        {
            get { return m_iHashCode; }
        }

        protected string m_FilePath = "";
        public string FilePath
        {
            get { return m_FilePath; }
			set
			{
                m_FilePath = Misc.FormatPath(value);
                // Derived fields are only recomputed for a non-empty path; otherwise they keep
                // their current values, which are empty strings in a new instance.
                if (!string.IsNullOrEmpty(m_FilePath))
                {
                    // For "textures/Rock.PNG" this gives the no-extension path "textures/Rock",
                    // the name with extension "Rock.PNG" and the name "Rock". The directory is
                    // "textures" before FormatPath, and the lowercase variants are of the form
                    // "textures/rock".
                    int iExtBegin = m_FilePath.LastIndexOf('.');
                    m_sFilePathNoExt = iExtBegin == -1 ? m_FilePath : m_FilePath.Substring(0, iExtBegin);
                    m_sFileNameWithExt = Path.GetFileName(m_FilePath);
                    m_sFileName = Path.GetFileNameWithoutExtension(m_FilePath);
                    m_sDirPath = Misc.FormatPath(Path.GetDirectoryName(m_FilePath));
                    m_sFilePathNoExtNoCase = m_sFilePathNoExt.ToLower();
                    m_sFileNameWithExtNoCase = m_sFileNameWithExt.ToLower();
                    m_sFilePathNoCase = m_FilePath.ToLower();
                    m_sFileNameNoCase = m_sFileName.ToLower();
                    m_sDirPathNoCase = m_sDirPath.ToLower();
                }
                // The hash includes FilePathNoCase, so it must be rebuilt after the cached fields
                // change.
                UpdateHashCode();
            }
        }

        protected string m_Param = "";
        public string Param
        {
            get { return m_Param; }
            set 
            { 
                // Null is stored as "", so Param is never null for equality or hashing.
                m_Param = value == null ? "" : value;
                // GUID is always derived from the param string with seed 0 each time Param is set.
                this.m_iGuid = Misc.GenerateIntIdFromString(Param, 0u);
                UpdateHashCode();
            }
        }
        
		protected AssetType m_dataType;
        /// <summary>
        /// The getter returns the type's name as a string for JSON. The setter accepts null, a type
        /// name string, a long, a legacy enum value or an AssetType. Any other value type leaves
        /// the current type unchanged but still rehashes.
        /// </summary>
        public object DataType
        {
            get { return m_dataType.ToString(); }
            set
            {
                if (value == null)
                {
                    m_dataType = AssetType.Unknown;
                }
                else
                {
                    Type t = value.GetType();
                    if(value is string)
                    {
                        // The type is resolved from its name by AssetType.GetType, which is also
                        // how FromParameterizable restores the type.
                        m_dataType = AssetType.GetType((string)value);
                    }
                    else if (value is long)
                    {
                        // Newtonsoft.Json reads untyped integers as long, which is how numeric
                        // legacy values reach this branch. Values that are not defined legacy
                        // values map to Unknown.
                        long? inLongVal = value as long?;
						AssetTypelLegacy inVal = (AssetTypelLegacy)inLongVal.Value;
                        if (!Enum.IsDefined(typeof(AssetTypelLegacy), inVal))
                        {
                            m_dataType = AssetType.Unknown;
                        }
                        else
                        {
                            m_dataType = AssetType.FromAssetTypeLegacy(inVal);
                        }
                    }
                    else if (value is AssetTypelLegacy)
                    {
                        AssetTypelLegacy? inVal = value as AssetTypelLegacy?;
                        m_dataType = AssetType.FromAssetTypeLegacy(inVal.Value);
                    }
                    else if(value is AssetType)
                    {
                        // A direct AssetType is stored as given, with no conversion.
                        m_dataType = value as AssetType;
                    }
                }
                UpdateHashCode();
            }
        }
        [JsonIgnore]
        public AssetType Type
        {
            get { return m_dataType; }
            // This sets the type directly, bypassing the conversions DataType performs.
            set { m_dataType = value; UpdateHashCode(); }
        }

        /// <summary>
        /// The bytes take no part in JSON, equality or the hash code.
        /// </summary>
        [JsonIgnore]
        public byte[] Data { get; set; }

		protected bool m_isReadOnly;
        [JsonIgnore]
		public bool IsReadOnly
        {
            get { return m_isReadOnly; }
        }
		
        private long m_iGuid;
        [JsonIgnore]
        public long GUID
        {
            get { return m_iGuid; }
        }

        [JsonIgnore]
        public string FileNameWithExt
        {
            get { return m_sFileNameWithExt; }
        }

        [JsonIgnore]
        public string FileNameWithExtNoCase
        {
            get { return m_sFileNameWithExtNoCase; }
        }

        [JsonIgnore]
        public string FileNameNoCase
        {
            get { return m_sFileNameNoCase; }
        }

        [JsonIgnore]
        public string FilePathNoCase
        {
            get { return m_sFilePathNoCase; }
        }

        [JsonIgnore]
        public string FilePathNoExt
        {
            get { return m_sFilePathNoExt; }
        }

        [JsonIgnore]
        public string FilePathNoExtNoCase
        {
            get { return m_sFilePathNoExtNoCase; }
        }

        [JsonIgnore]
        public string DirPathNoCase
        {
            get { return m_sDirPathNoCase; }
        }

        // cached below data
        private string m_sFileName = "";
        [JsonIgnore]
        public string FileName
        {
            get { return m_sFileName; }
        }

        private string m_sDirPath = "";
        [JsonIgnore]
        public string DirPath
        {
            get { return m_sDirPath; }
        }

        private string m_sFileNameWithExt = "";
        private string m_sFileNameWithExtNoCase = "";
        private string m_sFileNameNoCase = "";
        private string m_sFilePathNoCase = "";
        private string m_sDirPathNoCase = "";
        private string m_sFilePathNoExt = "";
        private string m_sFilePathNoExtNoCase = "";

		/// <summary>
		/// Path, param and type are assigned through their setters so the cached fields, GUID and
		/// hash are filled in. A new reference starts read-only.
		/// </summary>
		public CAssetRef(long _guid, string _path, string _params, AssetType _type)
		{
            FilePath = _path;
            Data = null;
            Param = _params;
			DataType = _type;
			m_isReadOnly = true;
		}
        public CAssetRef(string _path, string _params, AssetType _type) :
            this(0, _path, _params, _type)
		{
		}
        /// <summary>
        /// The copy gets its own clone of the byte array, so later writes to either array do not
        /// affect the other. The copy also takes on the source's read-only flag.
        /// </summary>
        public CAssetRef(CAssetRef _asset) :
            this(_asset.GUID, _asset.FilePath, _asset.Param, _asset.m_dataType)
        {
            Data = _asset.Data != null ? _asset.Data.Clone() as byte[] : null; 
			m_isReadOnly = _asset.IsReadOnly;
        }

        public CAssetRef() :
            this("", "", AssetType.Unknown)
		{
		}

		/// <summary>
		/// The method is virtual so derived types can return their own kind. The base version
		/// builds the copy with the copy constructor.
		/// </summary>
		public virtual object Clone()
		{
           return new CAssetRef(this);
		}

        public override int GetHashCode()
        {
            return m_iHashCode;
        }

        /// <summary>
        /// Any non-CAssetRef or null argument is unequal. Otherwise the comparison is left to the
        /// == operator.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null) return false;
            CAssetRef c = obj as CAssetRef;
            if (c == null) return false;
            return this == c;
        }

        public static bool operator ==(CAssetRef kLeft, CAssetRef kRight)
        {
            // This catches the case where both sides are null. The casts to object on the next
            // line stop this operator from calling itself.
            if (Object.ReferenceEquals(kLeft, kRight)) return true;
            if (kRight == (object)null || kLeft == (object)null) return false;

            // Param is compared case-sensitively while the path is compared lowercased, so
            // "A/x.png" equals "a/X.PNG" if param and type match.
            return kLeft.Param == kRight.Param &&
                    kLeft.FilePath.ToLower() == kRight.FilePath.ToLower() &&
                    kLeft.Type == kRight.Type;
        }

        public static bool operator !=(CAssetRef kLeft, CAssetRef kRight)
        {
            return !(kLeft == kRight);
        }

        private void UpdateHashCode()
        {
            // For example, the lowercased path "tex/rock.png", the param "lod1" and a type named
            // "Texture" are hashed as "tex/rock.pnglod1Texture".
            m_iHashCode = Misc.GenerateInt32IdFromString(FilePathNoCase + Param + (Type == null ? "" : Type.Name), 0u);
        }

        /// <summary>
        /// After construction, this is the only way to change the read-only flag.
        /// </summary>
        public void SetReadOnly(bool _val)
		{
			m_isReadOnly = _val;
		}

        /// <summary>
        /// A null reference yields "". Otherwise, path "a/b.png", param "x" and a type named
        /// Texture give "AssetRef:[{a/b.png},{x},{Texture}]".
        /// </summary>
        public static string GetParameterizable(CAssetRef kRef)
        {
            if (kRef == null)
                return "";

            string kOut = "AssetRef:[{";
            kOut += kRef.FilePath;
            kOut += "},{";
            kOut += kRef.Param;
            kOut += "},{";
            kOut += kRef.DataType.ToString();
            kOut += "}]";
            return kOut;
        }

        public static List<CAssetRef> FromParameterizable(string kIn)
        {
            List<CAssetRef> kOut = new List<CAssetRef>();

            // Input without the marker returns an empty list without running the regexes.
            if (kIn.Contains("AssetRef:"))
            {
                // Each match runs from "AssetRef:[" to the first following "]", so several
                // references can be found in one string.
                string sParameterizables = @"AssetRef:\[[^]]*\]";
                MatchCollection kParameterizables = Regex.Matches(kIn, sParameterizables);
                foreach (Match kMatch in kParameterizables)
                {
                    String sMatch = kMatch.Value;

                    string sPropertiesParser = @"{[^}]*}";
                    MatchCollection kParsedProperties = Regex.Matches(sMatch, sPropertiesParser);

                    // Matches that do not split into exactly three brace groups are skipped
                    // without error.
                    if (kParsedProperties.Count != 3)
                        continue;

                    CAssetRef kRes = new CAssetRef();
                    // Substring removes the enclosing braces, so "{a/b.png}" becomes "a/b.png".
                    kRes.FilePath = kParsedProperties[0].Value.Substring(1, kParsedProperties[0].Value.Length - 2);
                    kRes.Param = kParsedProperties[1].Value.Substring(1, kParsedProperties[1].Value.Length - 2);
                    // A string passed to DataType is resolved by type name, mirroring how
                    // GetParameterizable wrote it.
                    kRes.DataType = kParsedProperties[2].Value.Substring(1, kParsedProperties[2].Value.Length - 2);
                    kOut.Add(kRes);
                }
            }

            return kOut;
        }

        /// <summary>
        /// A null new name, directory or param keeps the old one. The extension and type are always
        /// kept, and Data is copied by Clone. For example, renaming "tex/rock.png" to "stone" gives
        /// the formatted "tex/" followed by "stone.png".
        /// </summary>
        public static CAssetRef FromAssetRef(CAssetRef assetRef, string _newName, string _newDir, string _newParams)
        {
            CAssetRef ret = (CAssetRef)assetRef.Clone();
            string oldPath = Misc.FormatPath(Path.GetDirectoryName(assetRef.FilePath) + "/");
            string oldName = Path.GetFileNameWithoutExtension(assetRef.FilePath);
            string oldParams = assetRef.Param;
            string oldExt = Path.GetExtension(assetRef.FilePath);
            // A slash is appended before formatting so that newPath can be joined directly with
            // the name.
            string newPath = _newDir == null ? oldPath : Misc.FormatPath(_newDir + '/');
            string newName = _newName == null ? oldName : _newName;
            string newParams = _newParams == null ? oldParams : _newParams;
            string newFilePath = newPath + newName + oldExt;
            ret.FilePath = newFilePath;
            ret.Param = newParams;
            return ret;
        }

    }
}
