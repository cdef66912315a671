/*
 * Client-side proxy for a remote viewport. Each forwarding method packs its arguments into an
 * object array and sends them through the shared RpcClient as a call on class "Viewport", using
 * this InstanceID and the method's name string. Void methods use CallGenNoRet, and value methods
 * use CallGen<T>. After a value call, a result that is not default or null has a public
 * SetRPCClient looked up on its runtime type; if found, it is invoked with the same client. The
 * bool-returning calls pass false as the first flag, while the Vec3 and RPCTransform getters pass
 * true. SetRPCClient must be called before any forwarding call, and the finalizer queues release
 * of the remote instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;

namespace GarleRen.RPC
{
    public class Viewport
    {
        /// <summary>
        /// Identifies the remote viewport in every call; the constructor defaults it to -1.
        /// </summary>
        public int InstanceID;
        /// <summary>
        /// Null until SetRPCClient runs; a forwarding call made before that throws
        /// NullReferenceException.
        /// </summary>
        private RpcClient m_rpcclient;
        /// <summary>
        /// Each call increments the count under the "Viewport" tag, while the finalizer decrements
        /// it only once, so set the client once per proxy.
        /// </summary>
        public void SetRPCClient(RpcClient _rpcclient)
        {
          m_rpcclient = _rpcclient;
          m_rpcclient.IncRef("Viewport");
        }
        public Viewport( int _instanceID=-1 )
        {
          m_rpcclient=null;
          InstanceID = _instanceID;
        }
        /// <summary>
        /// Runs on the finalizer thread: it queues release of InstanceID, then decrements the
        /// "Viewport" count, then clears the field; without a client, it only writes to the
        /// console.
        /// </summary>
        ~Viewport()
        {
          if (m_rpcclient != null) {
            m_rpcclient.QueueReleaseRef("Viewport", InstanceID);
            m_rpcclient.DecRef("Viewport");
            m_rpcclient = null;
          }
          else {
            Console.WriteLine("Destructor : m_rpcclient is null");
          }
        }
        public bool SetMouseCamState(MouseCamState.Type _arg0)
        {
            // The MouseCamState.Type value is boxed into the argument array; for example, ORBITAL
            // has the value 5.
            bool returnedValue = m_rpcclient.CallGen<bool>(false, false ,"Viewport", InstanceID, "SetMouseCamState", new Object[] {_arg0});
            MethodInfo methodInf = null;
            // true boxes to System.Boolean, which has no SetRPCClient, so true is returned as it
            // is; false equals default and skips the lookup.
            if( returnedValue != default(bool) ){
              methodInf = returnedValue.GetType().GetMethod("SetRPCClient");
            }
            if( methodInf != null )
            {
                Object[] param = { m_rpcclient };
                methodInf.Invoke(returnedValue, param);
            }
            return returnedValue;
        }
        public void ZoomView(long _arg0)
        {
            // The zoom amount is a signed long, passed unchanged whether positive or negative.
            m_rpcclient.CallGenNoRet(false, false ,"Viewport", InstanceID, "ZoomView", new Object[] {_arg0});
            return ;
        }
        public void ZoomViewOrbital(long _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false ,"Viewport", InstanceID, "ZoomViewOrbital", new Object[] {_arg0});
            return ;
        }
        public bool SetKeyFlags(ulong _arg0)
        {
            // The flags travel as a single ulong that this side does not change.
            bool returnedValue = m_rpcclient.CallGen<bool>(false, false ,"Viewport", InstanceID, "SetKeyFlags", new Object[] {_arg0});
            MethodInfo methodInf = null;
            if( returnedValue != default(bool) ){
              methodInf = returnedValue.GetType().GetMethod("SetRPCClient");
            }
            if( methodInf != null )
            {
                Object[] param = { m_rpcclient };
                methodInf.Invoke(returnedValue, param);
            }
            return returnedValue;
        }
        public bool FitSelection()
        {
            bool returnedValue = m_rpcclient.CallGen<bool>(false, false ,"Viewport", InstanceID, "FitSelection", new Object[] {});
            MethodInfo methodInf = null;
            if( returnedValue != default(bool) ){
              methodInf = returnedValue.GetType().GetMethod("SetRPCClient");
            }
            if( methodInf != null )
            {
                Object[] param = { m_rpcclient };
                methodInf.Invoke(returnedValue, param);
            }
            return returnedValue;
        }
        public bool FitObjects(List<Prefab> _arg0)
        {
            // The list object itself is placed in the array, so an empty list is forwarded as it
            // is.
            bool returnedValue = m_rpcclient.CallGen<bool>(false, false ,"Viewport", InstanceID, "FitObjects", new Object[] {_arg0});
            MethodInfo methodInf = null;
            if( returnedValue != default(bool) ){
              methodInf = returnedValue.GetType().GetMethod("SetRPCClient");
            }
            if( methodInf != null )
            {
                Object[] param = { m_rpcclient };
                methodInf.Invoke(returnedValue, param);
            }
            return returnedValue;
        }
        public void SetCameraFov(float _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false ,"Viewport", InstanceID, "SetCameraFov", new Object[] {_arg0});
            return ;
        }
        public Vec3 GetCameraPosition()
        {
            // A null result skips the lookup and is returned as null; otherwise SetRPCClient is
            // looked up on the Vec3's runtime type.
            Vec3 returnedValue = m_rpcclient.CallGen<Vec3>(true, false ,"Viewport", InstanceID, "GetCameraPosition", new Object[] {});
            MethodInfo methodInf = null;
            if( returnedValue != null ){
              methodInf = returnedValue.GetType().GetMethod("SetRPCClient");
            }
            if( methodInf != null )
            {
                Object[] param = { m_rpcclient };
                methodInf.Invoke(returnedValue, param);
            }
            return returnedValue;
        }
        public void SetCameraPosition(Vec3 _arg0)
        {
            // The Vec3 is the only argument and nothing comes back, so reading the value again
            // requires GetCameraPosition.
            m_rpcclient.CallGenNoRet(false, false ,"Viewport", InstanceID, "SetCameraPosition", new Object[] {_arg0});
            return ;
        }
        public Vec3 GetCameraLookAt()
        {
            Vec3 returnedValue = m_rpcclient.CallGen<Vec3>(true, false ,"Viewport", InstanceID, "GetCameraLookAt", new Object[] {});
            MethodInfo methodInf = null;
            if( returnedValue != null ){
              methodInf = returnedValue.GetType().GetMethod("SetRPCClient");
            }
            if( methodInf != null )
            {
                Object[] param = { m_rpcclient };
                methodInf.Invoke(returnedValue, param);
            }
            return returnedValue;
        }
        public void SetCameraLookAt(Vec3 _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false ,"Viewport", InstanceID, "SetCameraLookAt", new Object[] {_arg0});
            return ;
        }
        public Vec3 GetCameraTarget()
        {
            Vec3 returnedValue = m_rpcclient.CallGen<Vec3>(true, false ,"Viewport", InstanceID, "GetCameraTarget", new Object[] {});
            MethodInfo methodInf = null;
            if( returnedValue != null ){
              methodInf = returnedValue.GetType().GetMethod("SetRPCClient");
            }
            if( methodInf != null )
            {
                Object[] param = { m_rpcclient };
                methodInf.Invoke(returnedValue, param);
            }
            return returnedValue;
        }
        public void SetCameraTarget(Vec3 _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false ,"Viewport", InstanceID, "SetCameraTarget", new Object[] {_arg0});
            return ;
        }
        public RPCTransform GetCameraTransform()
        {
            // Works like the Vec3 getters but returns a whole RPCTransform; a non-null result is
            // given the client if its type has SetRPCClient.
            RPCTransform returnedValue = m_rpcclient.CallGen<RPCTransform>(true, false ,"Viewport", InstanceID, "GetCameraTransform", new Object[] {});
            MethodInfo methodInf = null;
            if( returnedValue != null ){
              methodInf = returnedValue.GetType().GetMethod("SetRPCClient");
            }
            if( methodInf != null )
            {
                Object[] param = { m_rpcclient };
                methodInf.Invoke(returnedValue, param);
            }
            return returnedValue;
        }
        public void SetCameraTransform(RPCTransform _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false ,"Viewport", InstanceID, "SetCameraTransform", new Object[] {_arg0});
            return ;
        }
        public bool BindObjects(List<Prefab> _arg0, BindMode.Type _arg1, GizmoState _arg2, bool _arg3)
        {
            // Four arguments by position: prefabs, bind mode, gizmo state and a bool; for example,
            // BindMode.Type.ROTATION, value 5, sits at index 1.
            bool returnedValue = m_rpcclient.CallGen<bool>(false, false ,"Viewport", InstanceID, "BindObjects", new Object[] {_arg0, _arg1, _arg2, _arg3});
            MethodInfo methodInf = null;
            if( returnedValue != default(bool) ){
              methodInf = returnedValue.GetType().GetMethod("SetRPCClient");
            }
            if( methodInf != null )
            {
                Object[] param = { m_rpcclient };
                methodInf.Invoke(returnedValue, param);
            }
            return returnedValue;
        }
        public bool BindObjectsHierarchy(List<Prefab> _arg0, List<bool> _arg1, BindMode.Type _arg2, GizmoState _arg3, bool _arg4)
        {
            // Five arguments by position; the prefab list and the bool list are forwarded as
            // separate objects at indexes 0 and 1.
            bool returnedValue = m_rpcclient.CallGen<bool>(false, false ,"Viewport", InstanceID, "BindObjectsHierarchy", new Object[] {_arg0, _arg1, _arg2, _arg3, _arg4});
            MethodInfo methodInf = null;
            if( returnedValue != default(bool) ){
              methodInf = returnedValue.GetType().GetMethod("SetRPCClient");
            }
            if( methodInf != null )
            {
                Object[] param = { m_rpcclient };
                methodInf.Invoke(returnedValue, param);
            }
            return returnedValue;
        }
        public void ResetView()
        {
            m_rpcclient.CallGenNoRet(false, false ,"Viewport", InstanceID, "ResetView", new Object[] {});
            return ;
        }
        public void UnbindObjects(List<Prefab> _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false ,"Viewport", InstanceID, "UnbindObjects", new Object[] {_arg0});
            return ;
        }
        public void UnbindAll()
        {
            // UnbindAll passes true as its first flag, unlike UnbindObjects and every other void
            // call here.
            m_rpcclient.CallGenNoRet(true, false ,"Viewport", InstanceID, "UnbindAll", new Object[] {});
            return ;
        }
        public void BindBones()
        {
            m_rpcclient.CallGenNoRet(false, false ,"Viewport", InstanceID, "BindBones", new Object[] {});
            return ;
        }
    }
}
