/*
 * Holds six camera settings (near and far planes, field of view, aspect ratio, depth-of-field
 * aperture and focal distance) as FloatN objects, plus a KeyMode bitmask of which of them are in
 * use. Every property setter that sees a new object stores it, ORs that setting's bit into Mode
 * and raises PropertyChanged with a clone of the old value and the new value. ToString prints only
 * the settings whose bits are set, and Clone copies all six values and the mask.
 */
using System;
using System.ComponentModel;

namespace GarleRen
{
    public class CameraParam : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Each setting has its own bit, so a mask can mix settings with bitwise OR and test them
        /// with AND, as the setters and ToString do.
        /// </summary>
        public enum KeyMode
        {
            None = 0,
            Near = 1,
            Far = 2,
            Fov = 4,
            AspectRatio = 8,
            DofAperture = 0x10,
            DofDistance = 0x20,

            /// <summary>
            /// 0x3F is 1+2+4+8+0x10+0x20, the OR of all six setting bits.
            /// </summary>
            All = 0x3F
        }
        /// <summary>
        /// The chained constructor gives each setting an empty FloatN, and this then marks all six
        /// settings as used, whatever bits the setters added.
        /// </summary>
        public CameraParam():this(false)
        {
            Mode = KeyMode.All;
        }
        /// <summary>
        /// Builds the text by testing each bit of Mode in turn and printing the X component of the
        /// matching setting, so settings whose bits are clear are left out.
        /// </summary>
        public override string ToString()
        {
            string str = "";
            if ((Mode & KeyMode.Fov) != 0)
            {
                str += string.Format("Fov : {0}, ", Fov.X);
            }
            if ((Mode & KeyMode.AspectRatio) != 0)
            {
                str += string.Format("Aspect : {0}, ", AspectRatio.X);
            }
            if ((Mode & KeyMode.Near) != 0)
            {
                str += string.Format("Near : {0}, ", NearPlane.X);
            }
            if ((Mode & KeyMode.Far) != 0)
            {
                str += string.Format("Far : {0}, ", FarPlane.X);
            }
            // With both depth-of-field bits set, the two values share one entry, e.g. Mode =
            // Fov|DofAperture|DofDistance gives "Fov : a, Dof : b|c". With only one of them set,
            // it gets its own labelled entry.
            if (((Mode & KeyMode.DofAperture) != 0) && ((Mode & KeyMode.DofDistance) != 0))
            {
                str += string.Format("Dof : {0}|{1}", DofAperture.X, DofFocalDistance.X);
            }
            else
            {
                if ((Mode & KeyMode.DofAperture) != 0)
                {
                    str += string.Format("DofAperture : {0}", DofAperture.X);
                }
                if ((Mode & KeyMode.DofDistance) != 0)
                {
                    str += string.Format("DofDistance : {0}", DofFocalDistance.X);
                }
            }
            return str;
        }
        /// <summary>
        /// With bInit true, each setting gets a starting value. Otherwise each gets a FloatN built
        /// with no arguments. Either way the assignments go through the setters, so they may OR
        /// bits into Mode and raise events.
        /// </summary>
        public CameraParam(bool bInit=false)
        {
            if (bInit)
            {
                NearPlane = new FloatN(0.5f);
                FarPlane = new FloatN(2f);
                Fov = new FloatN(30f);
                AspectRatio = new FloatN(1.6f);
                DofAperture = new FloatN(0f);
                DofFocalDistance = new FloatN(0f);
            }
            else
            {
                this.NearPlane = new FloatN();
                this.FarPlane = new FloatN();
                this.Fov = new FloatN();
                this.AspectRatio = new FloatN();
                this.DofAperture = new FloatN();
                this.DofFocalDistance = new FloatN();
            }
        }
        private KeyMode m_mode;
        /// <summary>
        /// Setting Mode directly replaces the whole mask and raises no PropertyChanged event.
        /// </summary>
        public KeyMode Mode
        {
            get
            {
                return this.m_mode;
            }
            set
            {
                this.m_mode = value;
            }

        }

        /// <summary>
        /// Starts from the parameterless constructor, so the copy has an empty FloatN in every
        /// setting and Mode = All. It then replaces each setting with a clone of this one's value.
        /// </summary>
        public object Clone()
        {
            var param = new CameraParam();
            param.NearPlane = NearPlane.Clone() as FloatN;
            param.FarPlane = FarPlane.Clone() as FloatN;
            param.Fov = Fov.Clone() as FloatN;
            param.AspectRatio = AspectRatio.Clone() as FloatN;
            param.DofAperture = DofAperture.Clone() as FloatN;
            param.DofFocalDistance = DofFocalDistance.Clone() as FloatN;
            // Mode is assigned last so that it overwrites the All set by the constructor and any
            // bits the setters added, leaving the copy with this object's exact mask.
            param.Mode = Mode;

            return param;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Listeners get a PropertyChangedOldNewEventArgs, which carries the old and new values as
        /// well as the property name.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedOldNewEventArgs(propertyName, oldValue, newValue));
        }

        private FloatN m_NearPlane;
        public FloatN NearPlane
        {
            get
            {
                return this.m_NearPlane;
            }
            set
            {
                // The change check and everything after it are skipped when the same value is
                // assigned again, so a repeat assignment raises no event and leaves Mode as it is.
                bool dirty = this.m_NearPlane != value;
                if (dirty)
                    {
                        // The old value is cloned before the field is replaced and is null on the
                        // first assignment.
                        object oldValue = this.m_NearPlane != null ? this.m_NearPlane.Clone() : null;
                    this.m_NearPlane = value;
                    // Assigning a setting marks it as used. Setters only add bits and never clear
                    // them.
                    this.Mode |= KeyMode.Near;
                    OnPropertyChanged("NearPlane", oldValue, value);
	            }
            }
        }
        private FloatN m_FarPlane;
        /// <summary>
        /// Follows the same pattern as NearPlane, recording the Far bit.
        /// </summary>
        public FloatN FarPlane
        {
            get
            {
                return this.m_FarPlane;
            }
            set
            {
                bool dirty = this.m_FarPlane != value;
                if (dirty)
                {
                    object oldValue = this.m_FarPlane != null ? this.m_FarPlane.Clone() : null;
                    this.m_FarPlane = value;
                    this.Mode |= KeyMode.Far;
                    OnPropertyChanged("FarPlane", oldValue, value);
                }
            }
        }
        private FloatN m_Fov;
        /// <summary>
        /// Follows the same pattern as NearPlane, recording the Fov bit.
        /// </summary>
        public FloatN Fov
        {
            get
            {
                return this.m_Fov;
            }
            set
            {
                bool dirty = this.m_Fov != value;
                if (dirty)
                {
                    object oldValue = this.m_Fov != null ? this.m_Fov.Clone() : null;
                    this.m_Fov = value;
                    this.Mode |= KeyMode.Fov;
                    OnPropertyChanged("Fov", oldValue, value);
                }
            }
        }
        private FloatN m_AspectRatio;
        /// <summary>
        /// Follows the same pattern as NearPlane, recording the AspectRatio bit.
        /// </summary>
        public FloatN AspectRatio
        {
            get
            {
                return this.m_AspectRatio;
            }
            set
            {
                bool dirty = this.m_AspectRatio != value;
                if (dirty)
                {
                    object oldValue = this.m_AspectRatio != null ? this.m_AspectRatio.Clone() : null;
                    this.m_AspectRatio = value;
                    this.Mode |= KeyMode.AspectRatio;
                    OnPropertyChanged("AspectRatio", oldValue, value);
                }
            }
        }
        private FloatN m_DofAperture;
        /// <summary>
        /// Follows the same pattern as NearPlane, recording the DofAperture bit.
        /// </summary>
        public FloatN DofAperture
        {
            get
            {
                return this.m_DofAperture;
            }
            set
            {
                bool dirty = this.m_DofAperture != value;
                if (dirty)
                {
                    object oldValue = this.m_DofAperture != null ? this.m_DofAperture.Clone() : null;
                    this.m_DofAperture = value;
                    this.Mode |= KeyMode.DofAperture;
                    OnPropertyChanged("DofAperture", oldValue, value);
                }
            }
        }
        private FloatN m_DofFocalDistance;
        /// <summary>
        /// Follows the same pattern as NearPlane, but it sets the bit named DofDistance, while the
        /// event uses the property name "DofFocalDistance".
        /// </summary>
        public FloatN DofFocalDistance
        {
            get
            {
                return this.m_DofFocalDistance;
            }
            set
            {
                bool dirty = this.m_DofFocalDistance != value;
                if (dirty)
                {

                    object oldValue = this.m_DofFocalDistance != null ? this.m_DofFocalDistance.Clone() : null;
                    this.m_DofFocalDistance = value;
                    this.Mode |= KeyMode.DofDistance;
                    OnPropertyChanged("DofFocalDistance", oldValue, value);
                }
            }
        }
    }
}
