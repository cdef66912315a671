/*
 * Implements Engine by driving a separate engine process over RPC. Init stops any running engine
 * executables, launches a new one and returns at once. Completion arrives in OnEngineLaunched,
 * which stores the session, the RPC root and a new active, visible world, then reports through
 * OnInitialized. Every other method needs that callback to have succeeded first. Scene objects
 * leave this class as plain objects: CyaPrefab wrappers or the Viewport camera. Each setter or
 * getter checks the runtime type, and an unsupported type gives false or a default value.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms.Integration;
using PrinoBex;
using GarleRen.RPC;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Media3D;

namespace GarleRen
{
    public class Taltevia : Engine
    {
        /// <summary>
        /// Float and double conversion factors between degrees and radians; SetLookAt uses
        /// fRadToDeg to turn Math.Atan2 output into degrees.
        /// </summary>
        public const float fDegToRad = (float)(Math.PI) / 180.0f;
        public const float fRadToDeg = 180.0f / (float)(Math.PI);
        public const double dDegToRad = Math.PI / 180.0;
        public const double dRadToDeg = 180.0 / Math.PI;

        /// <summary>
        /// These fields stay null until OnEngineLaunched passes its checks.
        /// </summary>
        MainEngineSession m_pMainSession;
        EngineSession m_pMainEngineSession;
        WorldInstance   m_pMainWorld;
        Root            m_pMainRpcRoot;
        /// <summary>
        /// Every prefab loaded through LoadWorld or LoadObject is added here.
        /// </summary>
        List<CyaPrefab> m_pPrefabsList;
        Viewport        m_defaultViewport;

        /// <summary>
        /// Called once from OnEngineLaunched with the init outcome; it may be null, and each call
        /// site checks for that.
        /// </summary>
        public EngineInitializedCallback OnInitialized;

        #region Engine management
            /// <summary>
            /// True between UpdateBegin and UpdateEnd, and used to reject nested or unmatched
            /// calls.
            /// </summary>
            private bool m_batch = false;

            /// <summary>
            /// Finds processes by six fixed executable names and kills each one found. It returns
            /// true whether or not any were running.
            /// </summary>
            private bool KillProcesses()
            {
                Process[] processes1 = Process.GetProcessesByName("CyaEngineExe_Debug_64");
                foreach (Process p in processes1)
                {
                    p.Kill();
                }
                processes1 = Process.GetProcessesByName("CyaEngineExe_Release_64");
                foreach (Process p in processes1)
                {
                    p.Kill();
                }
                processes1 = Process.GetProcessesByName("CyaEngineExe_Debug_32");
                foreach (Process p in processes1)
                {
                    p.Kill();
                }
                processes1 = Process.GetProcessesByName("CyaEngineExe_Release_32");
                foreach (Process p in processes1)
                {
                    p.Kill();
                }

                processes1 = Process.GetProcessesByName("CyaEngineExeOGL_Debug_32");
                foreach (Process p in processes1)
                {
                    p.Kill();
                }
                processes1 = Process.GetProcessesByName("CyaEngineExeOGL_Debug_64");
                foreach (Process p in processes1)
                {
                    p.Kill();
                }

                return true;
            }

            /// <summary>
            /// The return value says only that the launch was requested; success or failure is
            /// reported later through _OnInitialized.
            /// </summary>
            public bool Init( WindowsFormsHost _windowsFormsHost, EngineInitializedCallback _OnInitialized = null, bool _useAssetManager = false, ITextContainer _txtContainer = null )
            {
                OnInitialized = _OnInitialized;
            
                // Path to resources
                String cwd = Directory.GetCurrentDirectory() + "\\";
                // Resources are looked up in a Data folder under the current working directory,
                // not under the executable's folder.
                String resourcesPath = cwd + "Data\\";
                
                // Runs before the launch so that no engine process from an earlier run is still
                // alive when the new one starts.
                KillProcesses();
                EngineLauncher.RunEngine(_windowsFormsHost, 27922, "", OnEngineLaunched, _useAssetManager, _txtContainer, resourcesPath);
                
                return true;
            }

            /// <summary>
            /// Handles the launch result. A missing session or RPC root, a missing or disconnected
            /// RPC client, and a missing world manager each report their own InitResult. Each
            /// returns before the world and the prefab list are created, so the remaining fields
            /// stay null.
            /// </summary>
            void OnEngineLaunched(Object sender, EngineLauncher.RpcClientEventArgs args)
            {
                IntPtr h = args.Result.processWindowHandle;
                m_pMainSession = args.Result.mainSession;

                if(m_pMainSession == null || m_pMainSession.RpcRoot == null)
                {
                    ErrorHandler.DisplayErrorBox("Could not launch engine");
                    if(OnInitialized != null)
                        OnInitialized(InitResult.SERVICE_COULD_NOT_START);
                    return;
                }
                
                if( m_pMainSession.RpcNetClient == null || !m_pMainSession.RpcNetClient.IsConnected() )
                {
                    ErrorHandler.DisplayErrorBox("Could not connect to taltevia process");
                    if( OnInitialized != null )
                        OnInitialized(InitResult.SERVER_CONNECTION_ERROR);
                    return;
                }

                m_pMainEngineSession = m_pMainSession.EngineSession;
                m_pMainRpcRoot = m_pMainSession.RpcRoot;

                WorldManager _worldManager = m_pMainRpcRoot.GetWorldManager();
                // Unlike the two checks above, this failure does not show an error box.
                if (_worldManager == null)
                {
                    if (OnInitialized != null)
                        OnInitialized(InitResult.SERVICE_COULD_NOT_START);
                    return;
                }
                m_pMainWorld = _worldManager.AddWorld();
                
                // The list is only created on a successful launch, so loading objects before this
                // point finds no list to add to.
                m_pPrefabsList = new List<CyaPrefab>();

                m_pMainRpcRoot.GetWorldManager().SetActiveWorld(m_pMainWorld);
                m_pMainWorld.SetVisible(true);

                if (OnInitialized != null)
                    OnInitialized(InitResult.NO_ERROR);
            }

            /// <summary>
            /// Releases the session when there is one and drops the Factory singleton, so the next
            /// Factory.GetInstance builds a new Taltevia. It then kills the engine processes again
            /// and always returns true.
            /// </summary>
            public bool Release()
            {
                if(m_pMainSession != null)
                    m_pMainSession.Release();

                Factory.Release();
                KillProcesses();
                return true;
            }
        #endregion

        #region Update
            /// <summary>
            /// Starts a batch by telling the RPC root to ignore dirty flags until UpdateEnd. A
            /// second call before UpdateEnd shows an error and returns false without changing
            /// state.
            /// </summary>
            public bool UpdateBegin()
            {
                if(!m_batch)
                {
                    m_pMainRpcRoot.IgnoreDirtyFlag(true);
                    m_batch = true;
                }
                else
                {
                    ErrorHandler.DisplayErrorBox("Call UpdateBegin without close old one with UpdateEnd");
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Ends the batch opened by UpdateBegin and restores dirty-flag handling. Calling it
            /// without an open batch shows an error and returns false.
            /// </summary>
            public bool UpdateEnd(float _fDeltaSeconds)
            {
                if(m_batch)
                {
                    m_pMainRpcRoot.IgnoreDirtyFlag(false);
                    m_batch = false;
                }
                else
                {
                    ErrorHandler.DisplayErrorBox("Call UpdateEnd without begin with UpdateBegin");
                    return false;
                }
                return true;
            }
        #endregion

        #region Objects functions

            /// <summary>
            /// Loads the file as a sub-world inside the main world, named with a fresh GUID string.
            /// The wrapper gets no default animset path, so PlayAnim on it needs an explicit path.
            /// </summary>
            public object LoadWorld(string _path)
            {
                RUserID dummy_userid = new RUserID(RUserID.UserType.World, 0, 0xFFFFFFFF, 0xFFFFFFFF);

                Guid guid = Guid.NewGuid();

                CyaPrefab _newPrefab = new CyaPrefab(m_pMainSession.RpcRoot.GetPrefabManager().LoadSubWorld(m_pMainWorld, _path, dummy_userid, guid.ToString()));
                m_pPrefabsList.Add(_newPrefab);

                return _newPrefab;
            }

            /// <summary>
            /// When no animset path is given, it is derived by replacing every "prefab" in the path
            /// with "animset", so "props/prefabs/box.prefab" becomes "props/animsets/box.animset".
            /// The prefab is loaded into the main world under a fresh GUID string and marked not
            /// instanced before it is wrapped and recorded.
            /// </summary>
            public object LoadObject(string _path, string _animsetPath = null)
            {
                RUserID dummy_userid = new RUserID(RUserID.UserType.World, 0, 0xFFFFFFFF, 0xFFFFFFFF);

                Guid guid = Guid.NewGuid();

                try
                {
                    String path;
                    if (_animsetPath == null)
                        path = _path.Replace("prefab", "animset");
                    else
                        path = _animsetPath;

                    Prefab prefab = m_pMainRpcRoot.GetPrefabManager().LoadFile(m_pMainWorld, _path, dummy_userid, guid.ToString());
                    prefab.SetInstanced(false);
                    CyaPrefab newprefab = new CyaPrefab(prefab, path);
                    m_pPrefabsList.Add(newprefab);
                    return newprefab;
                }
                catch
                {
                    // Any exception from path handling or loading, including a null _path, is
                    // replaced by this generic exception, and the original exception is not
                    // attached.
                    throw new Exception("Could not load file");
                }
            }

            /// <summary>
            /// The argument is not read. The default viewport is fetched on the first call and the
            /// same object is returned afterwards.
            /// </summary>
            public object GetCamera(object _object)
            {
                if (m_defaultViewport == null)
                    m_defaultViewport = m_pMainSession.RpcRoot.GetView3D().GetDefaultViewport();
                return m_defaultViewport;
            }

            /// <summary>
            /// Unloading only hides the prefab through SetVisible; the wrapper stays in
            /// m_pPrefabsList.
            /// </summary>
            public void Unload(object _object)
            {
                if (_object == null)
                    return;
                this.SetVisible(_object, false);
            }
        #endregion

        #region Animation
            /// <summary>
            /// An explicit animset path takes priority over the prefab's default. With neither, the
            /// call logs a message and returns false before anything is stored. The direct cast
            /// throws when the object is not a CyaPrefab.
            /// </summary>
            public bool PlayAnim(object _object, string _sequenceName, string _animsetPath = null)
            {
                if (_object == null)
                {
                    return false;
                }
                CyaPrefab _prefab = (CyaPrefab)_object;
                if (_animsetPath == null)
                {
                    if (_prefab.DefaultAnimSetPath != null)
                        _animsetPath = _prefab.DefaultAnimSetPath;
                    else
                    {
                        Console.WriteLine("animset not found");
                        return false;
                    }
                }
                _prefab.AnimSequence = _sequenceName;
                _prefab.Prefab.PlayAnim(_animsetPath, _prefab.AnimSequence);
                return true;
            }

            /// <summary>
            /// The speed is stored on the wrapper first so that GetAnimSpeed reports it, and then
            /// it is applied to the current animation.
            /// </summary>
            public bool SetAnimSpeed(object _object, float _speed)
            {
                if (_object == null)
                {
                    return false;
                }

                CyaPrefab _prefab = (CyaPrefab)_object;
                if (_prefab != null)
                {
                    _prefab.AnimSpeed = _speed;
                    _prefab.Prefab.CurrentAnimationSetSpeed(_prefab.AnimSpeed);
                }
                return true;
            }

            /// <summary>
            /// For a prefab, the position goes to the engine and also to the wrapper's Position
            /// setter, which sends it again and updates the cache that GetPosition and SetLookAt
            /// read. For the camera it goes to the viewport only.
            /// </summary>
            public bool SetPosition(object _object, float _x, float _y, float _z)
            {
                if (_object == null)
                    return false;

                Vec3 pos = new Vec3(_x, _y, _z);
                if (_object is CyaPrefab)
                {
                    CyaPrefab _prefab = _object as CyaPrefab;
                    _prefab.Prefab.SetPosition(pos);
                    _prefab.Position = pos;
                    return true;
                }
                else if (_object is Viewport)
                {
                    Viewport _cam = _object as Viewport;
                    _cam.SetCameraPosition(pos);
                    return true;
                }
                return false;
            }

            public bool SetRotation(object _object, float _angleX, float _angleY, float _angleZ)
            {
                if (_object == null)
                    return false;

                if (_object is CyaPrefab)
                {
                    CyaPrefab _prefab = _object as CyaPrefab;
                    _prefab.SetRotation(_angleX, _angleY, _angleZ);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Returns the Euler angles last set through the wrapper, not a value read back from
            /// the engine. Null and non-prefab objects give (0, 0, 0).
            /// </summary>
            public Point3D GetRotation(object _object)
            {
                Point3D rotation =  new Point3D();
                if (_object == null)
                {
                    return rotation;
                }

                if (_object is CyaPrefab)
                {
                    CyaPrefab _prefab = _object as CyaPrefab;
                    return new Point3D(_prefab.Rotation.x, _prefab.Rotation.y, _prefab.Rotation.z);
                    
                }
                return rotation;
            }

            /// <summary>
            /// For a prefab, only a yaw about z is computed. The direction runs from the cached
            /// position to the target, and Atan2 of its y and x is taken in degrees plus the
            /// offset. A prefab at (0, 0, 0) looking at (1, 1, 0) with no offset gets (0, 0, 45).
            /// The x and y angles are reset to zero, and the up vector is only stored for
            /// GetLookUp. For the camera, only the target is sent.
            /// </summary>
            public bool SetLookAt(object _object, float _xLookAt, float _yLookAt, float _zLookAt,
                                                    float _xLookUp = 0f, float _yLookUp = 0f, float _zLookUp = 1f, float _orientationOffset = 0f)
            {
                if (_object == null)
                    return false;

                if (_object is CyaPrefab)
                {
                    CyaPrefab _prefab = _object as CyaPrefab;
                    _prefab.LookAt = new Vec3(_xLookAt, _yLookAt, _zLookAt);
                    _prefab.LookUp = new Vec3(_xLookUp, _yLookUp, _zLookUp);

                    // Rotation around z to match the lookAt vector
                    Vec3 dir = _prefab.LookAt - _prefab.Position;
                    float angle = (float)Math.Atan2(dir.y, dir.x) * fRadToDeg + _orientationOffset;
                    _prefab.SetRotation(0f, 0f, angle);
                    return true;
                }
                else if (_object is Viewport)
                {
                    Viewport _camera = _object as Viewport;
                    _camera.SetCameraLookAt(new Vec3(_xLookAt, _yLookAt, _zLookAt));
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Only prefabs are supported; a viewport or any other type returns false.
            /// </summary>
            public bool SetVisible(object _object, bool _isVisible = true)
            {
                if (_object == null)
                    return false;

                else if (_object is CyaPrefab)
                {
                    CyaPrefab _prefab = _object as CyaPrefab;
                    _prefab.Prefab.SetVisible(_isVisible);

                    return true;
                }
                return false;
            }

            public bool SetCameraFov(object _camera, float _cameraFov)
            {
                if (_camera == null)
                    return false;

                if (_camera is Viewport)
                {
                    Viewport cam = _camera as Viewport;
                    cam.SetCameraFov(_cameraFov);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// For prefabs this is the same as SetRotation. A viewport returns true without any
            /// change being made.
            /// </summary>
            public bool SetEulerAngles(object _object, float _xAngle, float _yAngle, float _zAngle)
            {
                if (_object == null)
                    return false;

                else if (_object is CyaPrefab)
                {
                    CyaPrefab _prefab = _object as CyaPrefab;
                    _prefab.SetRotation(_xAngle, _yAngle, _zAngle);
                    return true;
                }

                else if (_object is Viewport)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Null until PlayAnim has run on this prefab.
            /// </summary>
            public string GetAnim(object _object)
            {
                if (_object == null)
                    return "";

                else if (_object is CyaPrefab)
                {
                    CyaPrefab _prefab = _object as CyaPrefab;
                    return _prefab.AnimSequence;
                }
                return "";
            }

            /// <summary>
            /// Returns 0 for null and -1 for a non-prefab, and prefabs start at 1.
            /// </summary>
            public float GetAnimSpeed(object _object)
            {
                if (_object == null)
                    return 0;

                if (_object is CyaPrefab)
                {
                    CyaPrefab _prefab = _object as CyaPrefab;
                    return _prefab.AnimSpeed;
                }
                Console.WriteLine("object is not a prefab");
                return -1f;
            }

            /// <summary>
            /// A prefab's position comes from the wrapper's cache, while the camera's is queried
            /// from the viewport.
            /// </summary>
            public Point3D GetPosition(object _object)
            {
                if (_object == null)
                    return new Point3D(0, 0, 0);

                if (_object is CyaPrefab)
                {
                    CyaPrefab _prefab = _object as CyaPrefab;
                    return new Point3D(_prefab.Position.x, _prefab.Position.y, _prefab.Position.z);
                }
                else if (_object is Viewport)
                {
                    Viewport _camera = _object as Viewport;
                    Vec3 pos = _camera.GetCameraPosition();
                    return new Point3D(pos.x, pos.y, pos.z);
                }
                Console.WriteLine("object is neither a prefab nor a camera");
                return new Point3D(0, 0, 0);
            }

            public Point3D GetLookAt(object _object)
            {
                if (_object == null)
                    return new Point3D(0, 0, 0);

                if (_object is CyaPrefab)
                {
                    CyaPrefab _prefab = _object as CyaPrefab;
                    return new Point3D(_prefab.LookAt.x, _prefab.LookAt.y, _prefab.LookAt.z);
                }
                else if (_object is Viewport)
                {
                    Viewport _camera = _object as Viewport;
                    Vec3 lookAt = _camera.GetCameraLookAt();
                    return new Point3D(lookAt.x, lookAt.y, lookAt.z);
                }
                Console.WriteLine("object is neither a prefab nor a camera");
                return new Point3D(0, 0, 0);
            }

            /// <summary>
            /// Only a prefab returns a stored value; every other case gives (0, 0, 1), the same
            /// default up vector that SetLookAt uses.
            /// </summary>
            public Vector3D GetLookUp(object _object)
            {
                if (_object == null)
                    return new Vector3D(0, 0, 1);

                if (_object is CyaPrefab)
                {
                    CyaPrefab _prefab = _object as CyaPrefab;
                    Vec3 lookat = _prefab.LookUp;
                    return new Vector3D(lookat.x, lookat.y, lookat.z);
                }
                else if (_object is Viewport)
                {
                    return new Vector3D(0, 0, 1);
                }
                Console.WriteLine("object is neither a prefab nor a camera");
                return new Vector3D(0, 0, 1);
            }

            /// <summary>
            /// The target object and bone name are only checked for null. The attached object is
            /// simply hidden, and Detach shows it again.
            /// </summary>
            public bool Attach(object _attachedobject, object _toobject, string _bonename)
            {
                if (_attachedobject == null || _toobject == null)
                    return false;

                return SetVisible(_attachedobject, false);
            }

            public bool Detach(object _attachedobject)
            {
                if (_attachedobject == null)
                    return false;

                return SetVisible(_attachedobject, true);
            }

            /// <summary>
            /// The component is divided by 255 and passed with 50 and 240 to MathExt.Lerp. The
            /// result is divided by 255 again and raised to the power 2.2. If Lerp returns 240 for
            /// 255, the output is about 0.875.
            /// </summary>
            private float NormalizeAndGammaCorrect(int color_component)
            {
                float final_component = (float)Math.Pow( MathExt.Lerp(50.0, 240.0, color_component / 255.0) / 255.0, 2.2 );
                return final_component;
            }

        /// <summary>
        /// Converts the three channels through NormalizeAndGammaCorrect and sends them as one list
        /// to the shader constant named after the slot, so slot "Diffuse" targets
        /// "ConstFloat3_Diffuse".
        /// </summary>
        public bool SetColor(object _object, string _colorslot, int _r, int _g, int _b)
        {
            if (_object == null)
                return false;

            CyaPrefab _prefab = _object as CyaPrefab;

            List<float> final_color = new List<float>();
            final_color.Add(NormalizeAndGammaCorrect(_r));
            final_color.Add(NormalizeAndGammaCorrect(_g));
            final_color.Add(NormalizeAndGammaCorrect(_b));

            string shader_const = "ConstFloat3_"+_colorslot;

            _prefab.Prefab.SetShaderConstant(shader_const, final_color);

            return true;
        }

        /// <summary>
        /// The slot name gets the "tTexture_" prefix before it is sent, so slot "Albedo" targets
        /// "tTexture_Albedo".
        /// </summary>
        public bool SetTexture( object _object, string _textureslotname, string _texturepath )
        {
            if( _object == null )
                return false;

            CyaPrefab _prefab = _object as CyaPrefab;

            string text_name = "tTexture_"+_textureslotname;

            _prefab.Prefab.SetTexture(text_name,_texturepath);

            return true;
        }

        public bool SetDecal( object _object, string _textureslotname )
        {
            if( _object == null )
                return false;

            CyaPrefab _prefab = _object as CyaPrefab;
            DecalNodeParam node = null;
            _prefab.Prefab.SetCustomData(node);

            
            return true;
        }

        #endregion
    }
}
