/*
 * Holds a translation, a quaternion rotation and a per-axis scale. It can be converted to and from
 * JSON with Newtonsoft.Json, and it can be cloned and combined through + and -. Scale is typed as
 * object so that deserialized JSON can supply either one number or an object with x, y and z. The
 * setter turns either form into the Vec3 that is stored in m_scale. EulerRotation and Scale3 are
 * JSON-ignored views over Rotation and m_scale, so only Translation, Rotation and Scale are
 * serialized.
 */
using System;
using Newtonsoft.Json;

namespace GarleRen.RPC
{
    public class RPCTransform : ICloneable
    {
        /// <summary>
        /// Each read builds a new transform with zero translation, identity rotation and unit
        /// scale.
        /// </summary>
        public static RPCTransform Identity
        {
            get
            {
                return new RPCTransform(
                    Vec3.ZERO,
                    Quat.IDENTITY,
                    Vec3.ONE
                    );
            }
        }

        public Vec3 Translation { get; set; }

        /// <summary>
        /// Reading this property converts Rotation to Euler angles, and writing it replaces
        /// Rotation with a quaternion built from the angles.
        /// </summary>
        [JsonIgnore]
        public Vec3 EulerRotation
        {
            get
            {
                return this.Rotation.ToEuler();
            }
            set
            {
                this.Rotation = Quat.EulerToQuat(value);
            }
        }

        public Quat Rotation { get; set; }

        private Vec3 m_scale;
        [JsonIgnore]
        public Vec3 Scale3
        {
            get
            {
                return m_scale;
            }
            set
            {
                m_scale = value;
            }
        }
        /// <summary>
        /// An int, long, float or double becomes a uniform scale, so 2 gives (2, 2, 2). A Vec3 is
        /// stored as it is. A JSON container has its x, y and z keys written into the current
        /// m_scale. Any other non-null value is read through dynamic member access.
        /// </summary>
        public object Scale
        {
            get
            {
                return m_scale;
            }
            set
            {
                if (value is float || value is double || value is long || value is int)
                {
                    float s = Convert.ToSingle(value);
                    m_scale = new Vec3(s, s, s);
                }
                else if (value is Vec3)
                {
                    Vec3 v = value as Vec3;
                    m_scale = v;
                }
                else if (value is Newtonsoft.Json.Linq.JContainer)
                {
                    Newtonsoft.Json.Linq.JContainer v = value as Newtonsoft.Json.Linq.JContainer;
                    m_scale.x = (float)(v["x"]);
                    m_scale.y = (float)(v["y"]);
                    m_scale.z = (float)(v["z"]);
                }
                else
                {
                    // If the dynamic value has no x, y or z member, or a member fails to convert,
                    // the exception is swallowed, and any components written before it stay set.
                    dynamic v = value;
                    if (v != null)
                    {
                        try
                        {
                            m_scale.x = v.x;
                            m_scale.y = v.y;
                            m_scale.z = v.z;
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The three-argument constructor assigns through the Scale setter, so a Vec3 passed as the
        /// scale takes the Vec3 branch.
        /// </summary>
        public RPCTransform() : this(Vec3.ZERO, Quat.IDENTITY, Vec3.ONE)
        {
        }

        public RPCTransform(Vec3 _t, Quat _r, Vec3 _s)
        {
            this.Translation = _t;
            this.Rotation = _r;
            this.Scale = _s;
        }

        /// <summary>
        /// Builds new Vec3 and Quat objects from the components of the current values and returns
        /// them inside a new transform.
        /// </summary>
        public object Clone()
        {
            Vec3 t = this.Translation;
            Quat r = this.Rotation;
            Vec3 s = this.Scale as Vec3;

            return new RPCTransform(new Vec3(t.x, t.y, t.z), new Quat(r.x, r.y, r.z, r.w), new Vec3(s.x, s.y, s.z));
        }

        public override string ToString()
        {
            String to_ret = "T : {"+this.Translation.ToString()+"}\n";
            to_ret += "R : {" + this.EulerRotation.ToString() + "}\n";
            to_ret += "S : {" + this.Scale.ToString() + "}";
            return to_ret;
        }

        /// <summary>
        /// Translation and scale are subtracted per component. The rotation is a.Rotation times the
        /// inverse of b.Rotation, which undoes + when b is the same right-hand operand.
        /// </summary>
        public static RPCTransform operator -(RPCTransform a, RPCTransform b)
        {
            return new RPCTransform(
                a.Translation - b.Translation, 
                a.Rotation * b.Rotation.Inverse(), 
                (Vec3)a.Scale - (Vec3)b.Scale
                );
        }

        public static RPCTransform operator +(RPCTransform a, RPCTransform b)
        {
            return new RPCTransform(
                a.Translation + b.Translation,
                a.Rotation * b.Rotation,
                (Vec3)a.Scale + (Vec3)b.Scale
                );
        }
    }
}
