/*
 * Proxies a remote Root object through an RpcClient: each method sends the class name "Root",
 * InstanceID, its own name and its arguments to CallGen or CallGenNoRet, and returns what comes
 * back. A Root can make calls only after SetRPCClient binds a client, which GetRPCSingleton does
 * for the instance it fetches; calling any other method first dereferences a null m_rpcclient.
 * Returned objects whose type has a public SetRPCClient method are bound to the same client by
 * reflection, so manager proxies obtained here can make their own calls. The finalizer releases
 * the remote instance and drops the reference taken at binding.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Reflection;
namespace GarleRen.RPC
{
	//------------------------------------------------------------------
	//	root
	//------------------------------------------------------------------
	public class Root
	{
		/// <summary>
		/// Selects which remote instance each call targets; it is -1 when the constructor gets no
		/// argument.
		/// </summary>
		public int InstanceID;
		/// <summary>
		/// Null until SetRPCClient runs; every call and the finalizer's cleanup go through it.
		/// </summary>
		private RpcClient m_rpcclient;
		/// <summary>
		/// Stores the client and takes one "Root" reference on it, which the finalizer gives back
		/// through DecRef.
		/// </summary>
		public void SetRPCClient(RpcClient _rpcclient){ m_rpcclient = _rpcclient; m_rpcclient.IncRef("Root"); }
		public Root(int _instanceID = -1){ 
			m_rpcclient=null;
			InstanceID=_instanceID;
		}
		/// <summary>
		/// On finalization, a bound instance passes "Root" and InstanceID to QueueReleaseRef, then
		/// calls DecRef and clears the field. An instance that was never bound only writes a
		/// console line.
		/// </summary>
		~Root(){ 
			if (m_rpcclient != null) {
				m_rpcclient.QueueReleaseRef ("Root", InstanceID);
				m_rpcclient.DecRef ("Root");
				m_rpcclient = null;
			} else {
				System.Console.WriteLine ("Destructor : m_rpcclient is null");
			}
		}
		/// <summary>
		/// Asks the remote side for the Root at instance id 0 and binds it to the same client.
		/// Unlike the getters below, it calls SetRPCClient directly, so CallGen must return a
		/// non-null Root.
		/// </summary>
		public static Root GetRPCSingleton(RpcClient _rpcclient){ 
			Root ret = _rpcclient.CallGen<Root>(true,true, "Root",0, "GetRPCSingleton");
			ret.SetRPCClient(_rpcclient);
			return ret;
		}
		public bool IsLoadingFinished()
		{
			bool ret = m_rpcclient.CallGen<bool>(true, false, "Root",InstanceID, "IsLoadingFinished");
			// The reflection step runs only when ret is true. GetType() then gives System.Boolean,
			// which has no SetRPCClient, so the lookup returns null and only the value is
			// returned; the other bool methods below behave the same.
			if (ret) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public CutsceneManager GetCutsceneManager()
		{
			CutsceneManager ret = m_rpcclient.CallGen<CutsceneManager>(true, false, "Root",InstanceID, "GetCutsceneManager");
			// For a non-null manager, finds a public SetRPCClient on its runtime type and calls it
			// with this client so the proxy can issue its own calls. A type without that method
			// comes back unbound.
			if (ret != null) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public PrefabManager GetPrefabManager()
		{
			PrefabManager ret = m_rpcclient.CallGen<PrefabManager>(true, false, "Root",InstanceID, "GetPrefabManager");
			if (ret != null) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public WorldManager GetWorldManager()
		{
			WorldManager ret = m_rpcclient.CallGen<WorldManager>(true, false, "Root",InstanceID, "GetWorldManager");
			if (ret != null) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public EngineMode.Type GetMode()
		{
			EngineMode.Type ret = m_rpcclient.CallGen<EngineMode.Type>(true, false, "Root",InstanceID, "GetMode");
			// The result is compared with 0, so a zero result skips the reflection lookup
			// entirely.
			if (ret != 0) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public View3D GetView3D()
		{
			View3D ret = m_rpcclient.CallGen<View3D>(true, false, "Root",InstanceID, "GetView3D");
			if (ret != null) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public bool AddViewport(Viewport _arg0,string _arg1,long _arg2,long _arg3,long _arg4,bool _arg5)
		{
			bool ret = m_rpcclient.CallGen<bool>(false, false, "Root",InstanceID, "AddViewport",_arg0,_arg1,_arg2,_arg3,_arg4,_arg5);
			if (ret) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public void RebuildAllShader()
		{
			// Methods with no result use CallGenNoRet and have no binding step.
			m_rpcclient.CallGenNoRet(false, false, "Root",InstanceID, "RebuildAllShader");
		}
		public void RebuildShader(string _arg0,string _arg1)
		{
			m_rpcclient.CallGenNoRet(false, false, "Root",InstanceID, "RebuildShader",_arg0,_arg1);
		}
		public void RebuildTexture(string _arg0,string _arg1)
		{
			m_rpcclient.CallGenNoRet(false, false, "Root",InstanceID, "RebuildTexture",_arg0,_arg1);
		}
		public bool KeepAlive()
		{
			// KeepAlive and ForceQuit pass true as the second flag, as do NeedUpdate and
			// GetRPCSingleton, while most calls here pass false.
			bool ret = m_rpcclient.CallGen<bool>(false, true, "Root",InstanceID, "KeepAlive");
			if (ret) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public bool ForceQuit()
		{
			bool ret = m_rpcclient.CallGen<bool>(false, true, "Root",InstanceID, "ForceQuit");
			if (ret) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public List<string> GetDropFileList()
		{
			List<string> ret = m_rpcclient.CallGen<List<string>>(true, false, "Root",InstanceID, "GetDropFileList");
			// List<string> has no SetRPCClient method, so the reflection lookup finds nothing and
			// the list is returned as received.
			if (ret != null) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public List<string> GetRenderTargetList(string _arg0)
		{
			List<string> ret = m_rpcclient.CallGen<List<string>>(true, false, "Root",InstanceID, "GetRenderTargetList",_arg0);
			if (ret != null) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public void IgnoreDirtyFlag(bool _arg0)
		{
			m_rpcclient.CallGenNoRet(false, false, "Root",InstanceID, "IgnoreDirtyFlag",_arg0);
		}
		public void MarkEngineAsDirty()
		{
			m_rpcclient.CallGenNoRet(false, false, "Root",InstanceID, "MarkEngineAsDirty");
		}
		public void SetEngineTimeToConsume(int _arg0)
		{
			m_rpcclient.CallGenNoRet(false, false, "Root",InstanceID, "SetEngineTimeToConsume",_arg0);
		}
		public void SetEngineTimeToConsumeMode(bool _arg0)
		{
			m_rpcclient.CallGenNoRet(false, false, "Root",InstanceID, "SetEngineTimeToConsumeMode",_arg0);
		}
		public int GetEngineTimeToConsume()
		{
			int ret = m_rpcclient.CallGen<int>(true, false, "Root",InstanceID, "GetEngineTimeToConsume");
			// A zero result skips the lookup; any other int comes back as is, since Int32 has no
			// SetRPCClient.
			if (ret != 0) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public void NeedUpdate()
		{
			m_rpcclient.CallGenNoRet(false, true, "Root",InstanceID, "NeedUpdate");
		}
		public uint GetCustomNodeCount()
		{
			uint ret = m_rpcclient.CallGen<uint>(true, false, "Root",InstanceID, "GetCustomNodeCount");
			if (ret != 0) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public CustomNodeHeaderDesc GetCustomNodeHeaderDesc(uint _arg0)
		{
			// The uint index is passed through unchanged. A non-null descriptor is bound to this
			// client only if its type declares SetRPCClient.
			CustomNodeHeaderDesc ret = m_rpcclient.CallGen<CustomNodeHeaderDesc>(true, false, "Root",InstanceID, "GetCustomNodeHeaderDesc",_arg0);
			if (ret != null) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public List<CustomNodePropertyDesc> GetCustomNodeDesc(uint _arg0)
		{
			List<CustomNodePropertyDesc> ret = m_rpcclient.CallGen<List<CustomNodePropertyDesc>>(true, false, "Root",InstanceID, "GetCustomNodeDesc",_arg0);
			if (ret != null) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public void SetFocus(bool _arg0)
		{
			m_rpcclient.CallGenNoRet(false, false, "Root",InstanceID, "SetFocus",_arg0);
		}
		public List<float> GetCurve(List<FloatKey> _arg0)
		{
			List<float> ret = m_rpcclient.CallGen<List<float>>(true, false, "Root",InstanceID, "GetCurve",_arg0);
			if (ret != null) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
		public Vec3 GetPositionFromStart(Vec3 _arg0,Quat _arg1,Vec3 _arg2)
		{
			// Sends its arguments in the order Vec3, Quat, Vec3. As with the getters, a non-null
			// result is bound only if Vec3 exposes SetRPCClient.
			Vec3 ret = m_rpcclient.CallGen<Vec3>(true, false, "Root",InstanceID, "GetPositionFromStart",_arg0,_arg1,_arg2);
			if (ret != null) { var method = ret.GetType().GetMethod("SetRPCClient"); if (method != null){ object[] parameters = new object[]{m_rpcclient};method.Invoke(ret, parameters); } }
			return ret;
		}
	}
}
