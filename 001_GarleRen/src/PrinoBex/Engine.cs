/*
 * Engine contract hosted inside a WindowsFormsHost. Init takes the host plus an optional
 * completion callback, an asset-manager switch and a text sink, and Release ends the engine.
 * LoadWorld and LoadObject return untyped object handles, which the other methods take back to
 * position, show, animate, attach, colour or texture that content. UpdateBegin and UpdateEnd
 * bracket a frame, and UpdateEnd takes the elapsed seconds.
 */
using System.Windows.Forms.Integration;
using System.Windows.Media.Media3D;

namespace PrinoBex
{
    public interface Engine
    {
        bool Init(WindowsFormsHost _windowsFormsHost, EngineInitializedCallback _OnInitialized = null, bool _useAssetManager = false, ITextContainer _txtContainer = null);
        bool Release();
        bool UpdateBegin();
        bool UpdateEnd(float _deltaSeconds);
        object LoadWorld(string _path);
        object LoadObject(string _path, string _animsetPath = null);
        void Unload(object _object);
        object GetCamera(object _object);
        bool SetPosition(object _object, float _x, float _y, float _z);
        bool SetRotation(object _object, float _angleX, float _angleY, float _angleZ);
        /// <summary>
        /// If no up vector is given, it defaults to (0, 0, 1), so +Z is up; _orientationOffset
        /// defaults to 0.
        /// </summary>
        bool SetLookAt(object _object, float _x, float _y, float _z, float _xLookUp = 0f, float _yLookUp = 0f, float _zLookUp = 1f, float _orientationOffset = 0f);
        bool SetVisible(object _object, bool _isVisible = true);
        bool SetCameraFov(object _camera, float _cameraFov);
        /// <summary>
        /// Results come back as Point3D, and GetRotation returns three angles in the same form that
        /// SetRotation takes.
        /// </summary>
        Point3D GetPosition(object _object);
        Point3D GetRotation(object _object);
        Point3D GetLookAt(object _object);
        Vector3D GetLookUp(object _object);
        bool PlayAnim(object _object, string _sequenceName, string _animsetPath = null);
        bool SetAnimSpeed(object _object, float _speed);
        string GetAnim(object _object);
        float GetAnimSpeed(object _object);
        bool Attach(object _attachedObject, object _toObject, string _boneName);
        bool Detach(object _attachedObject);
        bool SetColor(object _object, string _colorSlotName, int _r, int _g, int _b);
        bool SetTexture(object _object, string _textureSlotName, string _texturePath);
        bool SetDecal(object _object, string _textureslotname);
    }
}
