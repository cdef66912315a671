/*
 * Keeps a process-wide registry of asset types, each holding one or more type names, plus a
 * TypeConverter that turns a comma-and-space separated string into a registered type and a type
 * back into its first name. Every lookup goes through GetType over a list of names: the names are
 * hashed into one order-independent value, and the registry is searched for an entry with that
 * hash. A single name must already be registered, otherwise the Unknown entry is returned and an
 * error is logged. A list of several names creates and registers a combined entry the first time
 * it is seen. Equality, == and GetHashCode all rest on that same name hash, so two instances with
 * the same set of names compare equal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

using Char = System.Char;
using Convert = System.Convert;
using DateTime = System.DateTime;
using Decimal = System.Decimal;
using Exception = System.Exception;
using String = System.String;
using UInt64 = System.UInt64;
using Monitor = System.Threading.Monitor;
using ThreadPriority = System.Threading.ThreadPriority;


namespace GarleRen
{
	/// <summary>
	/// Converts between AssetType and String; any other source or destination type goes to the base
	/// class.
	/// </summary>
	public class AssetTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if ( sourceType == typeof(String) )
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			if ( value is String )
			{
				// Example: "Texture, TextureConfig" splits into two names and yields the combined
				// entry; the separator is exactly a comma plus a space, so "Texture,TextureConfig"
				// stays one name and resolves to Unknown.
				String [] sTypes = ((String)value).Split(new[] { ", " }, Int32.MaxValue, StringSplitOptions.RemoveEmptyEntries);
				return AssetType.GetType(sTypes);
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
		{
			if ( destinationType == typeof(String) )
			{
				// Only Name, the first of the names, is written, so a combined type is written as
				// its first name alone.
				String sTypes = ((AssetType)value).Name;
				return sTypes;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	// An asset type can be multiple types ambiguous (xml can't parse)
	[TypeConverter(typeof(AssetTypeConverter))]
	public class AssetType : MarshalByRefObjectInfinite, IComparable
	{
		/// <summary>
		/// Names of this type, where the first one is its Name; a seeded or registered type holds
		/// one name, a combined type several.
		/// </summary>
		private List<String> m_typeNames = new List<String>();

		/// <summary>
		/// Registry searched by every GetType call; seeded with sixteen single-name types, which
		/// the static properties below and the Unknown fallback rely on being present.
		/// </summary>
		static private ThreadSafeList<AssetType> s_registeredTypes  = new ThreadSafeList<AssetType> (new List<AssetType>
                                                                                                     {
                                                                                                             new AssetType("Dummy"),
                                                                                                             new AssetType("Texture"),
                                                                                                             new AssetType("SurfaceShader"),
                                                                                                             new AssetType("Mesh"),
                                                                                                             new AssetType("Prefab"),
                                                                                                             new AssetType("Animation"),
                                                                                                             new AssetType("AnimSet"),
                                                                                                             new AssetType("Material"),
                                                                                                             new AssetType("World"),
                                                                                                             new AssetType("TextureConfig"),
                                                                                                             new AssetType("RenderStep"),
                                                                                                             new AssetType("Sequence"),	
                                                                                                             new AssetType("Template"),
                                                                                                             new AssetType("CustomType"),
                                                                                                             new AssetType("Layer"),
                                                                                                             new AssetType("Unknown")
                                                                                                     });
		
		#region Constructors
		/// <summary>
		/// Constructors are private, so new instances come only from the seed list, RegisterType
		/// and the combined branch of GetType.
		/// </summary>
		private AssetType(String name)
		{
			m_typeNames.Add(name);
		}

		private AssetType(IEnumerable<String> names)
		{
			m_typeNames.AddRange(names);
		}


		#endregion Constructors

		/// <summary>
		/// Orders by Name only, so two combined types with the same first name compare as 0 even
		/// when == is false; anything that is not an AssetType, null included, sorts before this
		/// one.
		/// </summary>
		public int CompareTo(Object obj)
		{
			if ( ! (obj is AssetType) )
				return 1;

			return Name.CompareTo((obj as AssetType).Name);
		}

		#region GetType
		/// <summary>
		/// Uses only the Name of each type, so a combined type passed here contributes just its
		/// first name, unlike the overload below that copies all TypeNames.
		/// </summary>
		public static AssetType GetType(IEnumerable<AssetType> types)
		{
			List<String> sTypes = types.ToList().ConvertAll(o => o.Name);
			return GetType(sTypes);
		}

		/// <summary>
		/// Flattens every name of up to five types, skipping nulls; e.g. GetType(Texture,
		/// TextureConfig) returns one two-name entry, and passing that entry with Mesh yields a
		/// three-name entry.
		/// </summary>
		public static AssetType GetType(AssetType type1, AssetType type2 = null, AssetType type3 = null, AssetType type4 = null, AssetType type5 = null)
		{
			List<String> sTypeNames = new List<String>();
			if ( type1 != null )
				sTypeNames.AddRange(type1.TypeNames);
			if ( type2 != null )
				sTypeNames.AddRange(type2.TypeNames);
			if ( type3 != null )
				sTypeNames.AddRange(type3.TypeNames);
			if ( type4 != null )
				sTypeNames.AddRange(type4.TypeNames);
			if ( type5 != null )
				sTypeNames.AddRange(type5.TypeNames);

			return GetType(sTypeNames);
		}

		/// <summary>
		/// Example: {"Mesh"} hashes to "Mesh".GetHashCode() and finds the seeded Mesh; {"Foo"}
		/// finds nothing and, being a single name, returns Unknown with a logged error;
		/// {"Mesh","Prefab"} creates a combined entry the first time, and later calls with either
		/// order find that same entry.
		/// </summary>
		public static AssetType GetType(IEnumerable<String> sTypeNames)
		{ 
			Int32 iHash = GetStringListHash(sTypeNames);
			AssetType assetType = s_registeredTypes.FirstOrDefault(o => o.GetHashCode() == iHash, true);
			if ( assetType == null )
			{
				// An empty list has a count of 0, so it falls into the else branch and, when no
				// entry with hash 0 exists yet, registers an entry with no names and an empty
				// Name.
				if ( sTypeNames.ToList().Count == 1 )
				{
					assetType = Unknown;
					ErrorHandler.LogError("Unknown asset type : " + sTypeNames.ElementAt(0));
				}
				else
				{
					// Combined entries are added to the registry, so RegisteredTypes and All
					// include them afterwards.
					var kNewType = new AssetType(sTypeNames);
					s_registeredTypes.Add(kNewType, true);
					assetType = kNewType;				
				}
			}
			return assetType;
		}

		public static AssetType GetType(String sTypeName)
		{
			return GetType(new List<String> { sTypeName });
		}

		/// <summary>
		/// The duplicate check ignores letter case, while GetType matches on the hash of the exact
		/// strings, so registering "mesh" adds nothing and GetType("mesh") still does not match
		/// Mesh.
		/// </summary>
		public static void RegisterType(string sTypeName)
		{
			if ( ! s_registeredTypes.Exists(o => (o.Name.ToLower() == sTypeName.ToLower()), true) )
			{
				AssetType assetType = new AssetType(sTypeName);
				s_registeredTypes.Add(assetType, true);
			}
		}

		/// <summary>
		/// Copies the contents returned by Lock before calling Unlock, so callers enumerate a
		/// snapshot without holding the lock and later registrations do not change it.
		/// </summary>
		public static IEnumerable<AssetType> RegisteredTypes 
		{
			get 
			{
				List<AssetType> list = new List<AssetType>(s_registeredTypes.Lock());
				s_registeredTypes.Unlock();
				return list;
			}
		}
		
		#endregion

		#region Types
		/// <summary>
		/// Each property does a registry lookup on every call rather than caching the instance; all
		/// sixteen names are seeded, so none of them falls back to Unknown.
		/// </summary>
		public static AssetType Dummy { get { return GetType("Dummy"); } }
		public static AssetType Texture { get { return GetType("Texture"); } }
		public static AssetType SurfaceShader { get { return GetType("SurfaceShader"); } }
		public static AssetType Mesh { get { return GetType("Mesh"); } }
		public static AssetType Prefab { get { return GetType("Prefab"); } }
		public static AssetType Animation { get { return GetType("Animation"); } }
		public static AssetType AnimSet { get { return GetType("AnimSet"); } }
		public static AssetType Material { get { return GetType("Material"); } }
		public static AssetType World { get { return GetType("World"); } }
		public static AssetType TextureConfig { get { return GetType("TextureConfig"); } }
		public static AssetType RenderStep { get { return GetType("RenderStep"); } }
		public static AssetType Sequence { get { return GetType("Sequence"); } }
		public static AssetType Template { get { return GetType("Template"); } }
		public static AssetType CustomType { get { return GetType("CustomType"); } }
		public static AssetType Layer { get { return GetType("Layer"); } }
		public static AssetType Unknown { get { return GetType("Unknown"); } }
		#endregion

		#region TypesHash
		/// <summary>
		/// Each value is the name hash of a single-name type, which equals that name's
		/// String.GetHashCode, e.g. Texture_Hash is "Texture".GetHashCode().
		/// </summary>
		public static Int32 Dummy_Hash { get { return Dummy.GetHashCode(); } }
		public static Int32 Texture_Hash { get { return Texture.GetHashCode(); } }
		public static Int32 SurfaceShader_Hash { get { return SurfaceShader.GetHashCode(); } }
		public static Int32 Mesh_Hash { get { return Mesh.GetHashCode(); } }
		public static Int32 Prefab_Hash { get { return Prefab.GetHashCode(); } }
		public static Int32 Animation_Hash { get { return Animation.GetHashCode(); } }
		public static Int32 AnimSet_Hash { get { return AnimSet.GetHashCode(); } }
		public static Int32 Material_Hash { get { return Material.GetHashCode(); } }
		public static Int32 World_Hash { get { return World.GetHashCode(); } }
		public static Int32 TextureConfig_Hash { get { return TextureConfig.GetHashCode(); } }
		public static Int32 RenderStep_Hash { get { return RenderStep.GetHashCode(); } }
		public static Int32 Sequence_Hash { get { return Sequence.GetHashCode(); } }
		public static Int32 Template_Hash { get { return Template.GetHashCode(); } }
		public static Int32 CustomType_Hash { get { return CustomType.GetHashCode(); } }
		public static Int32 Layer_Hash { get { return Layer.GetHashCode(); } }
		public static Int32 Unknown_Hash { get { return Unknown.GetHashCode(); } }
		#endregion

		/// <summary>
		/// Empty only for an entry built from an empty name list.
		/// </summary>
		public String Name { get { return m_typeNames.Count>0?m_typeNames[0]:""; } }
		public IEnumerable<String> TypeNames { get { return m_typeNames; } }
		/// <summary>
		/// Splits a combined type back into single-name types; each name goes through GetType, so a
		/// name that is not registered becomes Unknown.
		/// </summary>
		public List<AssetType> Types { get { return m_typeNames.ConvertAll(o => GetType(o)); } }

		/// <summary>
		/// Combines the first name of every registered entry, Dummy and Unknown included, through
		/// the Name-based overload.
		/// </summary>
		public static AssetType All
		{
			get
			{ 
				return GetType(RegisteredTypes); 
			}
		}

		/// <summary>
		/// XORs the hashes of the sorted names, so order does not matter: {"A","B"} and {"B","A"}
		/// give the same value. A name appearing twice cancels itself, so {"Mesh","Mesh"} gives 0,
		/// like an empty list. A null list or a null name throws inside the try; the error is
		/// logged and 0 is returned, since nulls sort first.
		/// </summary>
		private static Int32 GetStringListHash(IEnumerable<String> strings)
		{ 
			Int32 iHash = 0;
			try
			{
				var arrStr = new List<String>(strings);
				arrStr.Sort();
				arrStr.ForEach(o => { iHash = iHash == 0 ? o.GetHashCode() : iHash ^ o.GetHashCode(); });
			}
			catch (Exception e)
			{
				ErrorHandler.LogError(e.ToString());
			}
			return iHash;
		}

		public static AssetType FromAssetTypeLegacy(AssetTypelLegacy legacyType)
		{
			// The legacy name holds the current one around "_Legacy", for example Texture_Legacy
			// gives the registered Texture.
			return GetType(legacyType.ToString().Replace("_Legacy", ""));
		}

        /// <summary>
        /// Widens a type to its group: Texture or TextureConfig to Texture+TextureConfig, World,
        /// Template or Layer to World+Template+Layer, Animation or AnimSet to Animation+AnimSet;
        /// any other type comes back unchanged. The comparisons use ==, so they match by name hash.
        /// </summary>
        public static AssetType GetSimilarTypesFromType(AssetType assetType)
        {
	        AssetType parsedType = assetType;
	        if ( assetType == AssetType.Texture || assetType == AssetType.TextureConfig )
		        parsedType = GetType(AssetType.Texture, AssetType.TextureConfig);
	        else if ( assetType == AssetType.World || assetType == AssetType.Template || assetType == AssetType.Layer )
		        parsedType =  GetType(AssetType.World, AssetType.Template, AssetType.Layer);
	        else if ( assetType == AssetType.Animation || assetType == AssetType.AnimSet )
		        parsedType =  GetType(AssetType.Animation, AssetType.AnimSet);
	        return parsedType;
        }


		#region Operators
		/// <summary>
		/// Computed from the names on every call and never stored; the names are only added in the
		/// constructors, so the value is stable for an instance.
		/// </summary>
		public override Int32 GetHashCode()
		{
			return GetStringListHash(TypeNames);
		}

		/// <summary>
		/// Delegates to ==, so equality means equal name hashes rather than the same instance.
		/// </summary>
		public override bool Equals(Object obj)
		{
			if ( obj == null )
				return false;
			AssetType kOther = obj as AssetType;
			if ( kOther == null )
				return false;
			return this == kOther;
		}
			
		/// <summary>
		/// Two entries built from the same names in any order are equal; null equals only null.
		/// </summary>
		public static bool operator == (AssetType kLeft, AssetType kRight)
		{
			// If both are null, or both are same instance, return true.
			if ( ReferenceEquals(kLeft, kRight) )
			{
				return true  ;
			}

			// If one is null, but not both, return false.
			if ( ((Object)kRight == null) || ((Object)kLeft == null) )
			{
				return false;
			}

			return kLeft.GetHashCode() == kRight.GetHashCode();
		}
			
		public static bool operator != (AssetType kLeft, AssetType kRight)
		{
			return !(kLeft == kRight);
		}
		#endregion Operators

		/// <summary>
		/// Same text as Name, so a combined type prints only its first name.
		/// </summary>
		public override String ToString()
		{
			return Name;
		}
	}
}
