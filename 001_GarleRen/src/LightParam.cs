/*
 * Holds the settings of one light as observable properties, each with a static default getter, a
 * backing field and a setter that raises PropertyChanged with snapshots of the old and new values.
 * The constructor either fills every property from those default getters, or leaves the FloatN
 * values empty while still applying the boolean and type defaults. Subscribers to PropertyChanged
 * see each real change, but not repeated sets of an equal value. Clone copies the declared public
 * properties by reflection into a fresh instance, deep-copying only the values that implement
 * ICloneable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GarleRen
{
	/** @brief Paramètres contenant les données nécessaire à définir une lumière.
	* Sert de base pour les objets de type lumière, à savoir les OmniLight, SpotLight et DirectionalLight.
	* On y retrouve certaines données de référence de l'API concernant les lumières ainsi que ses données internes.
	*/
	public class LightParam :  INotifyPropertyChanged, ICloneable
	{
		#region INotifyPropertyChanged Interface
		// Declare the event.
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	
		/** @brief Fonction à appeler lorsqu'une propriété interne change dans la classe.
		* Permet aux classes abonnée de tenir leur données à jour.
		*/
		protected virtual void OnPropertyChanged(string propertyName, object oldValue, object newValue)
		{
			// With no subscriber the call does nothing; subscribers receive
			// PropertyChangedOldNewEventArgs rather than plain PropertyChangedEventArgs, so they
			// can cast the argument to read both values.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedOldNewEventArgs(propertyName, oldValue, newValue));
		}
		#endregion

		
		/// <summary>
		/// Parameter-less constructor for serialization
		/// </summary>
		public LightParam()
		: this(false)
		{
		}

		/// <summary>
		/// Initialised here, before any constructor body runs, so the LightType assignment in the
		/// constructor finds the same value and raises no event.
		/// </summary>
		private ELightType m_Type = GetDefaultLightType();
		/** @brief Constructeur par défaut pour les paramètres de lumières.
		* Spécifiez un paramètre à vrai pour initialiser les propriétés de la classe avec leurs valeurs par défaut,
		* sinon elle ne seront pas initialisée.
		*/
		public LightParam (bool bInit = false)
		{
			// Both branches set every property, so no FloatN is left null; false gives empty
			// FloatN objects for all numeric values, while true gives default contents such as the
			// three-component white Color.
			if (bInit)
			{
				Enable = GetDefaultEnable();
				CastShadow = GetDefaultCastShadow();
				Color = GetDefaultColor();
				Intensity = GetDefaultIntensity();
				OutterAngle = GetDefaultOutterAngle();
				Bias = GetDefaultBias();
				LightType = GetDefaultLightType();
				
				CascadeShadowRange = GetDefaultCascadeShadowRange();
				CascadeSplits = GetDefaultCascadeSplits();
				DisplacementActive = GetDefaultDisplacementActive();
				RadiusRange = GetDefaultRadiusRange();

				IntensityVariationActive = GetDefaultIntensityVariationActive();
				IntensityRange = GetDefaultIntensityRange();
				Period = GetDefaultPeriod();

			}
			else
			{
				// Booleans and the light type keep their defaults even when initialisation is not
				// requested, since they have no empty state.
				Enable = GetDefaultEnable();
				CastShadow = GetDefaultCastShadow();
				Color = new FloatN();
				Intensity = new FloatN();
				OutterAngle = new FloatN();
				Bias = new FloatN();
				CascadeShadowRange = new FloatN();
				CascadeSplits = new FloatN();
				LightType = GetDefaultLightType();
				DisplacementActive = GetDefaultDisplacementActive();
				RadiusRange = new FloatN();

				IntensityVariationActive = GetDefaultIntensityVariationActive();
				IntensityRange = new FloatN();
				Period = new FloatN();
			}
		}

		
		public object Clone()
		{
			// DeclaredOnly restricts the list to properties declared on the runtime type itself,
			// not inherited ones.
			System.Reflection.PropertyInfo[] pInfos = this.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public);
			// Starts from empty FloatN values that each copied property then replaces through its
			// setter; those setters raise events only on the clone, which has no subscribers yet.
			LightParam clone = new LightParam();
			foreach( System.Reflection.PropertyInfo pinfo in pInfos )
			{
				object value = pinfo.GetValue(this, null);
				object vClone = value;
				// FloatN values are duplicated here, while values that do not implement ICloneable
				// are assigned as they are: booleans and the enum are copied by value, but both
				// objects end up holding the same List<Guid> instance for Path.
				if ( vClone is ICloneable)
					vClone = (vClone as ICloneable).Clone();
				System.Reflection.PropertyInfo pi = clone.GetType().GetProperty(pinfo.Name);
				pi.SetValue(clone, vClone, null);
			}
			return clone;
		}
		
		private static bool GetDefaultCastShadow()
		{
			return false;
		}
		private bool m_bCastShadow;
		public bool CastShadow
		{
			get { return m_bCastShadow; }
			set { 
				// The setter only fires on a real change, so the old value is always the opposite
				// of the new one; setting true over false raises ("CastShadow", false, true).
				if (m_bCastShadow != value)
				{
					m_bCastShadow = value;
					OnPropertyChanged("CastShadow", !m_bCastShadow, m_bCastShadow); 
				}
			}
		}

		private static bool GetDefaultEnable()
		{
			return true;
		}
		private bool m_bEnable;
		public bool Enable
		{
			get { return m_bEnable; }
			set { 
				if (m_bEnable != value)
				{
					m_bEnable = value;
					OnPropertyChanged("Enable", !m_bEnable, m_bEnable); 
				}
			}
		}

		private static FloatN GetDefaultColor()
		{
			return new FloatN(new float[] { 1.0f, 1.0f, 1.0f });
		}
		private FloatN m_Color;
		public FloatN Color
		{
			get
			{
				return m_Color;
			}
			set
			{
				// Comparison uses FloatN's != operator, so assigning an equal value leaves both
				// the field and the subscribers untouched.
				if (m_Color != value)
				{
					// The old value is cloned before the field is replaced, so listeners get a
					// snapshot that later edits to the stored object cannot alter; null is passed
					// when no colour was stored yet.
					var oldValue = (m_Color!=null)?(m_Color.Clone() as FloatN):null;
					m_Color = value;
					// The new value is cloned too, so a subscriber holding the event argument does
					// not share the object stored in the property.
					OnPropertyChanged("Color", oldValue, m_Color.Clone()); 
				}
			}
		}

		private static FloatN GetDefaultIntensity()
		{
			return new FloatN(new float[] { 1.0f });
		}
		private FloatN m_Intensity;
		public FloatN Intensity
		{
			get
			{
				return m_Intensity;
			}
			set
			{
				if (m_Intensity != value)
				{
					var oldValue = (m_Intensity != null) ? (m_Intensity.Clone() as FloatN) : null;
					m_Intensity = value;
					OnPropertyChanged("Intensity", oldValue, m_Intensity.Clone()); 
				}
			}
		}

		private static FloatN GetDefaultOutterAngle()
		{
			return new FloatN(new float[] { 45.0f });
		}
		private FloatN m_OutterAngle;
		public FloatN OutterAngle
		{
			get
			{
				return m_OutterAngle;
			}
			set
			{
				if (m_OutterAngle != value )
				{
					var oldValue = (m_OutterAngle != null) ? (m_OutterAngle.Clone() as FloatN) : null;
					m_OutterAngle = value;
					OnPropertyChanged("OutterAngle", oldValue, m_OutterAngle.Clone()); 
				}
			}
		}

		private static FloatN GetDefaultBias()
		{
			return new FloatN(new float[] { 0.00002f });
		}
		private FloatN m_Bias;
		public FloatN Bias
		{
			get
			{
				return m_Bias;
			}
			set
			{
				if (m_Bias != value)
				{
					var oldValue = (m_Bias != null) ? (m_Bias.Clone() as FloatN) : null;
					m_Bias = value;
					OnPropertyChanged("Bias", oldValue, m_Bias.Clone()); 
				}
			}
		}

		private static FloatN GetDefaultCascadeShadowRange()
		{
			return new FloatN(new float[] { 200.0f });
		}
		private FloatN m_CascadeShadowRange;
		public FloatN CascadeShadowRange
		{
			get
			{
				return m_CascadeShadowRange;
			}
			set
			{
				if (m_CascadeShadowRange != value)
				{
					var oldValue = (m_CascadeShadowRange != null) ? (m_CascadeShadowRange.Clone() as FloatN) : null;
					m_CascadeShadowRange = value;
					OnPropertyChanged("CascadeShadowRange", oldValue, m_CascadeShadowRange.Clone()); 
				}
			}
		}

		private static FloatN GetDefaultCascadeSplits()
		{
			// Four components, each larger than the one before, the last equal to 1.0.
			return new FloatN(new float[] { 0.1f, 0.3f, 0.6f, 1.0f });
		}
		private FloatN m_CascadeSplits;
		public FloatN CascadeSplits
		{
			get
			{
				return m_CascadeSplits;
			}
			set
			{
				if (m_CascadeSplits != value)
				{
					var oldValue = (m_CascadeSplits != null) ? (m_CascadeSplits.Clone() as FloatN) : null;
					m_CascadeSplits = value;
					OnPropertyChanged("CascadeSplits", oldValue, m_CascadeSplits.Clone()); 
				}
			}
		}

		//--------------------------------------------------
		/// <summary>
		/// Attention si tu modifie le type de LightParam en csharp tu dois aussi la modifier dans le C++ (Taltevia.Controller.cpp -> load_node)
		/// </summary>
		public enum ELightType
		{
			/// <summary>
			/// Explicit numbers keep each member's integer value fixed even if members are
			/// reordered or added.
			/// </summary>
			Omni=0,
			Spot=1,
			Directionnal=2,
		};
		private static ELightType GetDefaultLightType()
		{
			return ELightType.Omni;
		}
		/// <summary>
		/// The converter writes and reads the member name, such as "Spot", in JSON instead of its
		/// integer value.
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		public ELightType LightType
		{
			get { return m_Type; }
			set { 
				if (m_Type != value)
				{
					// The enum is a value type, so the old value needs no clone, unlike the FloatN
					// properties.
					ELightType oldValue = m_Type;
					m_Type = value;
					OnPropertyChanged("LightType", oldValue, m_Type); 
				}
			}
		}

		/**
		* Liste contenant le chemin vers la lumière courante.
		* Chaque élément de la liste contient un GUID correspondant à chaque noeud traversé.
		* La liste est ordonnée de façon à ce que le premier élément  est le noeud parent directement associé au panoramique en cours
		* et le dernier élément contient la lumière en cours.
		*/
		public List<Guid> Path { get; set;}

		private static bool GetDefaultIntensityVariationActive()
		{
			return false;
		}
		private bool m_bIntensityVariationActive;
		public bool IntensityVariationActive
		{
			get
			{
				return m_bIntensityVariationActive;
			}
			set
			{
				if (m_bIntensityVariationActive != value)
				{
					m_bIntensityVariationActive = value;
					// Same rule as CastShadow: only a change reaches this line, so the old value
					// is the negation of the new one.
					OnPropertyChanged("IntensityVariationActive", !m_bIntensityVariationActive, m_bIntensityVariationActive); 
				}
			}
		}

		#region hidden feature
		private static bool GetDefaultDisplacementActive()
		{
			return false;
		}
		private bool m_bDisplacementActive;
		public bool DisplacementActive
		{
			get
			{
				return m_bDisplacementActive;
			}
			set
			{
				if (m_bDisplacementActive != value)
				{
					m_bDisplacementActive = value;
					OnPropertyChanged("DisplacementActive", !m_bDisplacementActive, m_bDisplacementActive); 
				}
			}
		}

		private static FloatN GetDefaultPeriod()
		{
			// One component of zero.
			return new FloatN(new float[] { 0 });
		}
		private FloatN m_fPeriod;
		public FloatN Period
		{
			get
			{
				return m_fPeriod;
			}
			set
			{
				if (m_fPeriod != value)
				{
					var oldValue = (m_fPeriod != null) ? (m_fPeriod.Clone() as FloatN) : null;
					m_fPeriod = value;
					OnPropertyChanged("Period", oldValue, m_fPeriod.Clone()); 
				}
			}
		}

		private static FloatN GetDefaultIntensityRange()
		{
			// Two components, both zero; RadiusRange below uses the same default.
			return new FloatN(new float[] { 0, 0 });
		}
		private FloatN m_fIntensityRange;
		public FloatN IntensityRange
		{
			get
			{
				return m_fIntensityRange;
			}
			set
			{
				if (m_fIntensityRange != value)
				{
					var oldValue = (m_fIntensityRange != null) ? (m_fIntensityRange.Clone() as FloatN) : null;
					m_fIntensityRange = value;
					OnPropertyChanged("IntensityRange", oldValue, m_fIntensityRange.Clone()); 
				}
			}
		}

		private static FloatN GetDefaultRadiusRange()
		{
			return new FloatN(new float[] { 0, 0 });
		}
		private FloatN m_fRadiusRange;
		public FloatN RadiusRange
		{
			get
			{
				return m_fRadiusRange;
			}
			set
			{
				if (m_fRadiusRange != value)
				{
					// Same snapshot pattern as Color, applied here to a two-component value.
					var oldValue = (m_fRadiusRange != null) ? (m_fRadiusRange.Clone() as FloatN) : null;
					m_fRadiusRange = value;
					OnPropertyChanged("RadiusRange", oldValue, m_fRadiusRange.Clone()); 
				}
			}
		}
		#endregion
	}
}
