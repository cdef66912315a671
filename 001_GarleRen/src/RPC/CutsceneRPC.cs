/*
 * Client-side proxy for a remote cutscene object. Each forwarding method packs its arguments into
 * an object array and sends them through the shared RpcClient as a call on class "CutsceneRpc",
 * using this InstanceID and the method's name string. Void methods use CallGenNoRet with both
 * flags false. Value methods use CallGen<T> with the first flag true; then, if the result is not
 * the default, they look for a SetRPCClient method on the result's runtime type and pass it the
 * same client. SetRPCClient must be called before any forwarding call, and the finalizer queues
 * release of the remote instance and drops the client reference.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using Newtonsoft.Json;

namespace GarleRen.RPC
{
    public class CutsceneRpc
    {
        /// <summary>
        /// Identifies the remote instance in every call; the constructor sets it to -1 unless given
        /// another value.
        /// </summary>
        public int InstanceID;
        /// <summary>
        /// Null until SetRPCClient runs; any forwarding method called before then throws
        /// NullReferenceException.
        /// </summary>
        private RpcClient m_rpcclient;
        /// <summary>
        /// Each call increments the count under the "CutsceneRpc" tag, while the finalizer
        /// decrements it only once, so call this once per proxy.
        /// </summary>
        public void SetRPCClient(RpcClient _rpcclient)
        {
          m_rpcclient = _rpcclient;
          m_rpcclient.IncRef("CutsceneRpc");
        }
        public CutsceneRpc( int _instanceID=-1 )
        {
          m_rpcclient=null;
          InstanceID = _instanceID;
        }
        /// <summary>
        /// Runs on the finalizer thread at an unpredictable time. With a client set, it queues
        /// release of InstanceID, then decrements the count, then clears the field; without a
        /// client, it only writes to the console.
        /// </summary>
        ~CutsceneRpc()
        {
          if (m_rpcclient != null) {
            m_rpcclient.QueueReleaseRef("CutsceneRpc", InstanceID);
            m_rpcclient.DecRef("CutsceneRpc");
            m_rpcclient = null;
          }
          else {
            Console.WriteLine("Destructor : m_rpcclient is null");
          }
        }
        public void LoadFromJson(string FileName, string Json, PrefabManager PrefabManager)
        {
            // The string "LoadFromJson", not the C# method name, selects the remote method, so
            // renaming one does not rename the other; the three values travel in this order.
            m_rpcclient.CallGenNoRet(false, false ,"CutsceneRpc", InstanceID, "LoadFromJson", new Object[] {FileName, Json, PrefabManager});
            return ;
        }
        public void RegisterPrefab(Prefab _arg0, string _arg1, bool _arg2)
        {
            m_rpcclient.CallGenNoRet(false, false ,"CutsceneRpc", InstanceID, "RegisterPrefab", new Object[] {_arg0, _arg1, _arg2});
            return ;
        }
        public bool PlayPause(bool _arg0)
        {
            // The remote bool comes back through CallGen<bool>; the reflection step below runs
            // before it is returned.
            bool returnedValue = m_rpcclient.CallGen<bool>(true, false ,"CutsceneRpc", InstanceID, "PlayPause", new Object[] {_arg0});
            MethodInfo methodInf = null;
            // Trace: true boxes to System.Boolean, which has no SetRPCClient, so methodInf stays
            // null and true is returned; false equals default(bool) and skips the lookup.
            if( returnedValue != default(bool) ){
              // GetMethod finds only a public method named SetRPCClient; when one exists, Invoke
              // passes it this proxy's client, so a returned proxy shares the connection.
              methodInf = returnedValue.GetType().GetMethod("SetRPCClient");
            }
            if( methodInf != null )
            {
                Object[] param = { m_rpcclient };
                methodInf.Invoke(returnedValue, param);
            }
            return returnedValue;
        }
        public bool SetIndexFrame(uint _arg0)
        {
            // The frame index goes out as a uint and the remote bool is returned; a false result
            // skips the lookup.
            bool returnedValue = m_rpcclient.CallGen<bool>(true, false ,"CutsceneRpc", InstanceID, "SetIndexFrame", new Object[] {_arg0});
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
        public bool ReloadChannelOffsetTrack(string _arg0, string _arg1, string _arg2)
        {
            // The position of each string in the array is the only thing that ties it to its
            // remote parameter, so keep the order.
            bool returnedValue = m_rpcclient.CallGen<bool>(true, false ,"CutsceneRpc", InstanceID, "ReloadChannelOffsetTrack", new Object[] {_arg0, _arg1, _arg2});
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
        public uint GetIndexFrame()
        {
            // Frame 0 equals default(uint) and skips the lookup; a frame such as 120 boxes to
            // System.UInt32, which has no SetRPCClient, so it is returned unchanged.
            uint returnedValue = m_rpcclient.CallGen<uint>(true, false ,"CutsceneRpc", InstanceID, "GetIndexFrame", new Object[] {});
            MethodInfo methodInf = null;
            if( returnedValue != default(uint) ){
              methodInf = returnedValue.GetType().GetMethod("SetRPCClient");
            }
            if( methodInf != null )
            {
                Object[] param = { m_rpcclient };
                methodInf.Invoke(returnedValue, param);
            }
            return returnedValue;
        }
        public void SetLoop(bool loop)
        {
            m_rpcclient.CallGenNoRet(false, false ,"CutsceneRpc", InstanceID, "SetLoop", new Object[] {loop});
            return ;
        }
        public bool IsPlaying()
        {
            bool returnedValue = m_rpcclient.CallGen<bool>(true, false ,"CutsceneRpc", InstanceID, "IsPlaying", new Object[] {});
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
        public void Reset()
        {
            // Even with no arguments, an empty object array is still sent.
            m_rpcclient.CallGenNoRet(false, false ,"CutsceneRpc", InstanceID, "Reset", new Object[] {});
            return ;
        }
        public void ResetActors()
        {
            m_rpcclient.CallGenNoRet(false, false ,"CutsceneRpc", InstanceID, "ResetActors", new Object[] {});
            return ;
        }
        public void SetActiveMasterTrack(string Guid)
        {
            // The Guid string is forwarded as it is; its format is not checked here.
            m_rpcclient.CallGenNoRet(false, false ,"CutsceneRpc", InstanceID, "SetActiveMasterTrack", new Object[] {Guid});
            return ;
        }
        public bool IsAccumMode()
        {
            bool returnedValue = m_rpcclient.CallGen<bool>(true, false ,"CutsceneRpc", InstanceID, "IsAccumMode", new Object[] {});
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
        public void SetAccumMode(bool AccumMode)
        {
            m_rpcclient.CallGenNoRet(false, false ,"CutsceneRpc", InstanceID, "SetAccumMode", new Object[] {AccumMode});
            return ;
        }
        public float GetSoundDuration(string ActorGuid, string TrackName)
        {
            // A duration of 0.0f equals default(float) and skips the lookup; a value such as 2.5f
            // boxes to System.Single and is returned unchanged.
            float returnedValue = m_rpcclient.CallGen<float>(true, false ,"CutsceneRpc", InstanceID, "GetSoundDuration", new Object[] {ActorGuid, TrackName});
            MethodInfo methodInf = null;
            if( returnedValue != default(float) ){
              methodInf = returnedValue.GetType().GetMethod("SetRPCClient");
            }
            if( methodInf != null )
            {
                Object[] param = { m_rpcclient };
                methodInf.Invoke(returnedValue, param);
            }
            return returnedValue;
        }
        public void SetTimeToConsume(int TimeMs)
        {
            // TimeMs goes out as an int, so only whole milliseconds can be sent; for example, one
            // 60 Hz frame of 16.67 ms would be passed as 16.
            m_rpcclient.CallGenNoRet(false, false ,"CutsceneRpc", InstanceID, "SetTimeToConsume", new Object[] {TimeMs});
            return ;
        }
    }
}
