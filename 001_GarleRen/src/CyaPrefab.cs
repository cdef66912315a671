/*
 * Wraps an engine-side RPC.Prefab together with a local copy of its position, its rotation in
 * Euler angles and its animation and look-at settings. The position and rotation setters update
 * the cached values and then push the same values to the prefab, so reads come from the cache
 * rather than from the engine.
 */
using PrinoBex;
using GarleRen;
using GarleRen.RPC;

namespace GarleRen
{
    using RPCTransform = GarleRen.RPC.RPCTransform;
    /// <summary>
    /// Taltevia returns instances of this type as plain objects from its load methods and
    /// identifies them by a runtime type check.
    /// </summary>
    public class CyaPrefab
    {
        public RPC.Prefab Prefab { get; private set; }
        public Vec3 Position
        {
            get { return m_Position; }
            set { this.SetPosition(value.x, value.y, value.z); }
        }
        public Vec3 Rotation
        {
            get { return m_Rotation; }
            set { this.SetRotation(value.x, value.y, value.z); }
        }

        private Vec3 m_Position = new Vec3();
        private Vec3 m_Rotation = new Vec3();

        /// <summary>
        /// Writes the components into the existing m_Position and then sends that same vector to
        /// the prefab; the Position property setter also goes through here.
        /// </summary>
        public void SetPosition(float x, float y, float z)
        {
            m_Position.x = x;
            m_Position.y = y;
            m_Position.z = z;
            this.Prefab.SetPosition(m_Position);
        }

        /// <summary>
        /// The cache keeps the raw angles, while the engine gets a quaternion built from them by
        /// Quat.EulerToQuat.
        /// </summary>
        public void SetRotation(float _xAngle, float _yAngle, float _zAngle)
        {
            m_Rotation.x = _xAngle;
            m_Rotation.y = _yAngle;
            m_Rotation.z = _zAngle;
            this.Prefab.SetOrientation(Quat.EulerToQuat(new Vec3(_xAngle, _yAngle, _zAngle)));
        }

        public string DefaultAnimSetPath { get; private set; }
        public float AnimSpeed { get; set; }
        public string AnimSequence { get; set; }
        public Vec3 LookAt { get; set; }
        public Vec3 LookUp { get; set; }

        public CyaPrefab( RPC.Prefab _prefab, string _defaultAnimSetPath = null )
        {
            this.Prefab = _prefab;
            this.DefaultAnimSetPath = _defaultAnimSetPath;
            this.AnimSpeed = 1.0f;
            this.AnimSequence = null;
            // LookAt and LookUp stay null until Taltevia.SetLookAt fills them.
            this.LookAt = null;
            this.LookUp = null;
        }
    }
}
