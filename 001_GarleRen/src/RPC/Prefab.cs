/*
 * Acts as the client-side proxy for one remote object of kind "Prefab", which is addressed by
 * InstanceID and reached through an RpcClient. Each public method forwards the class name, the
 * instance id, its own method name and its arguments to the client. Void methods go through
 * CallGenNoRet with false as the first flag, and value-returning methods go through CallGen<T>
 * with true. After a typed call, a non-null or non-default result is searched by reflection for a
 * public SetRPCClient method, and if one is found it is invoked with this proxy's client, so
 * returned proxies share the same client object. SetRPCClient must run before any forwarding
 * method, because until then m_rpcclient is null and every call throws NullReferenceException.
 */
using System;
using System.Collections.Generic;


namespace GarleRen.RPC
{
    using Msg = System.Collections.Generic.Dictionary<string, string>;
    using MsgCache = System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>;
    public class Prefab
    {
        /// <summary>
        /// Identifies the remote instance. It is sent with every forwarded call and with the
        /// release handed over by the finalizer, and it stays -1 when the constructor got no id.
        /// </summary>
        public int InstanceID;
        /// <summary>
        /// Assigned only through SetRPCClient and null from construction until then. The finalizer
        /// branches on this null.
        /// </summary>
        private RpcClient m_rpcclient;

        /// <summary>
        /// Attaches the client and takes one reference on it under the "Prefab" key, which the
        /// finalizer gives back with DecRef. Proxies returned from CallGen, for example by
        /// PrefabManager.Load, receive their client through this same method, which the caller
        /// finds by name with reflection.
        /// </summary>
        public void SetRPCClient(RpcClient _rpcclient) 
        {
            m_rpcclient = _rpcclient;
            m_rpcclient.IncRef("Prefab");
        }

        /// <summary>
        /// Leaves the client unset, so the proxy can hold an id but cannot forward anything until
        /// SetRPCClient is called.
        /// </summary>
        public Prefab(int _instanceID = -1)
        {
            m_rpcclient = null;
            InstanceID = _instanceID;
        }
        /// <summary>
        /// Runs on the finalizer thread when the proxy is collected. With a client, it passes
        /// InstanceID to QueueReleaseRef instead of sending a call itself, returns this proxy's
        /// reference with DecRef and clears the field; RpcNetClient calls
        /// clientCmd.DoFlushReleaseQueue before each send. Without a client, it only writes a
        /// console line.
        /// </summary>
        ~Prefab()
        {
            if(m_rpcclient != null)
            {
                m_rpcclient.QueueReleaseRef("Prefab", InstanceID);
                m_rpcclient.DecRef("Prefab");
                m_rpcclient = null;
            }
            else
            {
                System.Console.WriteLine("Destructor : m_rpcclient is null");
            }
        }

        public void SetBillboard(System.String _arg0, System.UInt32 _arg1)
        {
            // Arguments are passed after the method name in declaration order, here the string and
            // then the UInt32, so the remote side receives them in that order.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetBillboard", _arg0, _arg1);
        }

        public Vec3 GetPosition() 
        {
            // Whatever CallGen<Vec3> produces is returned. A null result skips the reflection step
            // below and reaches the caller as null.
            Vec3 _ret = m_rpcclient.CallGen<Vec3>(true, false, "Prefab", InstanceID, "GetPosition");
            System.Reflection.MethodInfo _method = null;
            if(_ret != null)
            {
                // GetMethod(string) searches public methods only. If the runtime type of the
                // result has no SetRPCClient, _method stays null and nothing is invoked.
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                // A one-element array matches the single RpcClient parameter of SetRPCClient,
                // since MethodInfo.Invoke takes its arguments packed this way.
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public void SetPosition(Vec3 pos)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetPosition", pos);
        }

        public Quat GetOrientation() 
        {
            // Uses the same post-step as GetPosition. A Quat whose type has no public SetRPCClient
            // is returned exactly as CallGen produced it.
            Quat _ret = m_rpcclient.CallGen<Quat>(true, false, "Prefab", InstanceID, "GetOrientation");
            System.Reflection.MethodInfo _method = null;
            if(_ret != null)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public void SetOrientation(Quat orientation)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetOrientation", orientation);
        }

        public float GetScale1() 
        {
            // The value type here is float, so the guard below compares against 0.0f instead of
            // null.
            float _ret = m_rpcclient.CallGen<float>(true, false, "Prefab", InstanceID, "GetScale1");
            System.Reflection.MethodInfo _method = null;
            // A result of exactly 0.0f skips the lookup. Any other value looks up SetRPCClient on
            // System.Single, which has no such method, so for example 2.5f is returned as 2.5f.
            if(_ret != 0.0f)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public void SetScale1(float scale)
        {
            // Sends one float under the name "SetScale1". SetScale3 sends a Vec3 under its own
            // name instead, and the two are separate remote methods.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetScale1", scale);
        }

        public Vec3 GetScale3() 
        {
            // Uses the same reflection post-step as GetPosition, with a null Vec3 passed through
            // unchanged.
            Vec3 _ret = m_rpcclient.CallGen<Vec3>(true, false, "Prefab", InstanceID, "GetScale3");
            System.Reflection.MethodInfo _method = null;
            if(_ret != null)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public void SetScale3(Vec3 scale)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetScale3", scale);
        }

        public RPCTransform GetTransform() 
        {
            // An RPCTransform result goes through the same hook. If its type declares a public
            // SetRPCClient, the returned object is handed this client before the caller sees it.
            RPCTransform _ret = m_rpcclient.CallGen<RPCTransform>(true, false, "Prefab", InstanceID, "GetTransform");
            System.Reflection.MethodInfo _method = null;
            if(_ret != null)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public void SetTransform(RPCTransform transform)
        {
            // The RPCTransform object is passed as one argument, and how it is encoded on the wire
            // is left to the client.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetTransform", transform);
        }

        public void SetVisible(bool visible)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetVisible", visible);
        }

        public bool IsVisible() 
        {
            bool _ret = m_rpcclient.CallGen<bool>(true, false, "Prefab", InstanceID, "IsVisible");
            System.Reflection.MethodInfo _method = null;
            // Only a true result triggers the lookup. System.Boolean has no SetRPCClient, so both
            // true and false come back as received.
            if(_ret == true)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public void SetStatic(bool stat)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetStatic", stat);
        }

        public void SetInstanced(bool instanced)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetInstanced", instanced);
        }

        public void SetAssetRef(System.String fileName, System.String param)
        {
            // Sends fileName and then param as two separate string arguments.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetAssetRef", fileName, param);
        }

        public float GetRadius() 
        {
            float _ret = m_rpcclient.CallGen<float>(true, false, "Prefab", InstanceID, "GetRadius");
            System.Reflection.MethodInfo _method = null;
            if(_ret != 0.0f)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public void SetTexture(System.String _arg0, System.String _arg1)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetTexture", _arg0, _arg1);
        }

        public void SetRenderStepFromData(System.String _arg0, System.Collections.Generic.List<System.Byte> _arg1, System.String _arg2, System.String _arg3)
        {
            // The byte list goes to CallGenNoRet as a single argument between the first and the
            // last two strings. It is not copied or altered here.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetRenderStepFromData", _arg0, _arg1, _arg2, _arg3);
        }

        public void SetRenderState(RenderState _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetRenderState", _arg0);
        }

        public void SetShaderConstant(System.String _arg0, System.Collections.Generic.List<float> _arg1)
        {
            // The float list is passed as one argument after the constant name, and its length is
            // not checked here.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetShaderConstant", _arg0, _arg1);
        }

        public void SetCull(bool cull)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetCull", cull);
        }

        public void PlayAnim(System.String _arg0, System.String _arg1)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "PlayAnim", _arg0, _arg1);
        }

        public void PlayExtraAnim(System.String _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "PlayExtraAnim", _arg0);
        }

        public void RegisterToCutscene(CutsceneRpc _arg0, System.String _arg1, bool _arg2)
        {
            // A CutsceneRpc object is forwarded as an argument, followed by the string and the
            // bool in that order.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "RegisterToCutscene", _arg0, _arg1, _arg2);
        }

        public void SetPrefabState(System.UInt32 _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetPrefabState", _arg0);
        }

        public void SetNodeVisible(System.UInt32 _arg0, bool _arg1)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetNodeVisible", _arg0, _arg1);
        }

        public void UpdateLink()
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "UpdateLink");
        }

        public RPCTransform GetSocketTransform(System.UInt32 socketIdx, bool bGlobal) 
        {
            // Unlike most getters, this one forwards arguments, socketIdx then bGlobal, after the
            // method name. The result then goes through the usual SetRPCClient hook.
            RPCTransform _ret = m_rpcclient.CallGen<RPCTransform>(true, false, "Prefab", InstanceID, "GetSocketTransform", socketIdx, bGlobal);
            System.Reflection.MethodInfo _method = null;
            if(_ret != null)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public void SetSocketTransform(System.UInt32 _arg0, RPCTransform _arg1)
        {
            // The socket index is sent before the transform, matching the order used by
            // GetSocketTransform.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetSocketTransform", _arg0, _arg1);
        }

        public void CloneSocket(System.UInt32 _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "CloneSocket", _arg0);
        }

        public void SetState(System.String _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetState", _arg0);
        }

        public void RefreshStateAnim(System.String _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "RefreshStateAnim", _arg0);
        }

        public void SetBillBoardScale(float _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetBillBoardScale", _arg0);
        }

        public void SetParent(Prefab parent)
        {
            // Another Prefab proxy is passed as the argument. Its InstanceID is not read here, so
            // the client decides how the object is sent.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetParent", parent);
        }

        public void CheckWatchedLabel(System.Collections.Generic.List<Prefab> watched, System.Collections.Generic.List<RPCTransform> transforms)
        {
            // Both lists are passed whole as two arguments, and their lengths are not compared
            // here.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "CheckWatchedLabel", watched, transforms);
        }

        public void Release()
        {
            // Sends an explicit "Release" call for this instance. It does not clear m_rpcclient,
            // so the finalizer still passes InstanceID to QueueReleaseRef and calls DecRef later.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "Release");
        }

        public void SetCustomData(System.Object  data)
        {
            // Any object can be passed, and it is forwarded untouched as one argument.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetCustomData", data);
        }

        public void SetCustomDataSocket(System.String _arg0, System.String _arg1, System.String _arg2)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetCustomDataSocket", _arg0, _arg1, _arg2);
        }

        public void CurrentAnimationSetIndexFrame(float _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "CurrentAnimationSetIndexFrame", _arg0);
        }

        public void CurrentAnimationSetLocalTimePercent(float _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "CurrentAnimationSetLocalTimePercent", _arg0);
        }

        public void CurrentAnimationSetSpeed(float _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "CurrentAnimationSetSpeed", _arg0);
        }

        public void CurrentAnimationPlay()
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "CurrentAnimationPlay");
        }

        public void CurrentAnimationPlayFrom(float _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "CurrentAnimationPlayFrom", _arg0);
        }

        public void CurrentAnimationSetPause(bool _arg0)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "CurrentAnimationSetPause", _arg0);
        }

        public void CurrentAnimationSetLoopOverride(AnimationLoop.Type _arg0)
        {
            // The enum value is passed as one argument. GetLoopOverride below reads it back.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "CurrentAnimationSetLoopOverride", _arg0);
        }

        public float CurrentAnimationGetNbFrame() 
        {
            // The float getters from here on share the handling of GetScale1: zero skips the
            // lookup, and System.Single has no SetRPCClient, so the remote value is returned as
            // received.
            float _ret = m_rpcclient.CallGen<float>(true, false, "Prefab", InstanceID, "CurrentAnimationGetNbFrame");
            System.Reflection.MethodInfo _method = null;
            if(_ret != 0.0f)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public float CurrentAnimationGetFramePerMs() 
        {
            float _ret = m_rpcclient.CallGen<float>(true, false, "Prefab", InstanceID, "CurrentAnimationGetFramePerMs");
            System.Reflection.MethodInfo _method = null;
            if(_ret != 0.0f)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public float CurrentAnimationGetDurationMs() 
        {
            float _ret = m_rpcclient.CallGen<float>(true, false, "Prefab", InstanceID, "CurrentAnimationGetDurationMs");
            System.Reflection.MethodInfo _method = null;
            if(_ret != 0.0f)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public float CurrentAnimationGetIndexFrame() 
        {
            float _ret = m_rpcclient.CallGen<float>(true, false, "Prefab", InstanceID, "CurrentAnimationGetIndexFrame");
            System.Reflection.MethodInfo _method = null;
            if(_ret != 0.0f)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public float CurrentAnimationGetLocalTimePercent() 
        {
            float _ret = m_rpcclient.CallGen<float>(true, false, "Prefab", InstanceID, "CurrentAnimationGetLocalTimePercent");
            System.Reflection.MethodInfo _method = null;
            if(_ret != 0.0f)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public bool CurrentAnimationIsPause() 
        {
            // Same bool handling as IsVisible, where only true runs the lookup and the value is
            // returned unchanged.
            bool _ret = m_rpcclient.CallGen<bool>(true, false, "Prefab", InstanceID, "CurrentAnimationIsPause");
            System.Reflection.MethodInfo _method = null;
            if(_ret == true)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public AnimationLoop.Type CurrentAnimationGetLoopOverride() 
        {
            AnimationLoop.Type _ret = m_rpcclient.CallGen<AnimationLoop.Type>(true, false, "Prefab", InstanceID, "CurrentAnimationGetLoopOverride");
            System.Reflection.MethodInfo _method = null;
            // Comparing with the literal 0 is allowed for any enum. A zero value skips the lookup,
            // and for any other value the lookup finds nothing because an enum cannot declare
            // methods.
            if(_ret != 0)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public void CurrentAnimationStop()
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "CurrentAnimationStop");
        }

        public BoundingSphere GetBoundingSphere() 
        {
            // Shares the null-checked reflection post-step with the other reference-result
            // getters.
            BoundingSphere _ret = m_rpcclient.CallGen<BoundingSphere>(true, false, "Prefab", InstanceID, "GetBoundingSphere");
            System.Reflection.MethodInfo _method = null;
            if(_ret != null)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public BoundingSphere GetNodeBoundingSphere(System.Collections.Generic.List<System.UInt64> _arg0) 
        {
            // The list of UInt64 values is forwarded as a single argument.
            BoundingSphere _ret = m_rpcclient.CallGen<BoundingSphere>(true, false, "Prefab", InstanceID, "GetNodeBoundingSphere", _arg0);
            System.Reflection.MethodInfo _method = null;
            if(_ret != null)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public BoundingSphere GetChildBoundingSphere(System.UInt32 _arg0, System.UInt32 _arg1) 
        {
            // Both UInt32 arguments are sent in order after the method name.
            BoundingSphere _ret = m_rpcclient.CallGen<BoundingSphere>(true, false, "Prefab", InstanceID, "GetChildBoundingSphere", _arg0, _arg1);
            System.Reflection.MethodInfo _method = null;
            if(_ret != null)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public float GetCameraFov() 
        {
            float _ret = m_rpcclient.CallGen<float>(true, false, "Prefab", InstanceID, "GetCameraFov");
            System.Reflection.MethodInfo _method = null;
            if(_ret != 0.0f)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public void SetCamera(CameraParam cameraParams)
        {
            // The CameraParam object is forwarded as a single argument.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetCamera", cameraParams);
        }

        public void SetLight(uint index, LightParam lightParams)
        {
            // The index is sent before lightParams.
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetLight", index, lightParams);
        }

        public void SetPostProcess(System.String _arg0, System.String _arg1)
        {
            m_rpcclient.CallGenNoRet(false, false, "Prefab", InstanceID, "SetPostProcess", _arg0, _arg1);
        }

        public System.UInt32 GetIdChannelFromName(System.String _arg0) 
        {
            // A UInt32 result of 0 skips the lookup, and System.UInt32 has no SetRPCClient, so any
            // id comes back as received.
            System.UInt32 _ret = m_rpcclient.CallGen<System.UInt32>(true, false, "Prefab", InstanceID, "GetIdChannelFromName", _arg0);
            System.Reflection.MethodInfo _method = null;
            if(_ret != 0)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }

        public System.Collections.Generic.List<System.String> GetChannelNameFromId(System.UInt32 _arg0) 
        {
            // List<string> has no SetRPCClient, so a non-null list is returned as received and a
            // null result passes straight through.
            System.Collections.Generic.List<System.String> _ret = m_rpcclient.CallGen<System.Collections.Generic.List<System.String>>(true, false, "Prefab", InstanceID, "GetChannelNameFromId", _arg0);
            System.Reflection.MethodInfo _method = null;
            if(_ret != null)
            {
                _method = _ret.GetType().GetMethod("SetRPCClient");
            }
            if(_method != null)
            {
                object[] obj = new object[]{ m_rpcclient };
                _method.Invoke(_ret, obj);
            }
            return _ret;
        }
    }

}
