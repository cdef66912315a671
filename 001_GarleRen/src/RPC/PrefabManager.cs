/*
 * Acts as the client-side proxy for a remote "PrefabManager" instance, which loads, creates,
 * removes and batch-updates prefabs through an RpcClient and is addressed by InstanceID. Each
 * method packs its arguments into an explicit object array and passes it to CallGen or
 * CallGenNoRet with the class name, id and method name. Loaders return a Prefab built by
 * CallGen<Prefab>. Because Prefab has a public SetRPCClient, the reflection step after each call
 * attaches this manager's client to the new proxy, which takes a "Prefab" reference and returns it
 * in its finalizer. SetRPCClient must be called on the manager first, or every call throws on the
 * null client.
 */
using System;
using System.Collections.Generic;using System.Reflection;
namespace GarleRen.RPC{public class PrefabManager
 { 
public int InstanceID;
 //Rpc Client stuff
private GarleRen.RPC.RpcClient m_rpcclient;

/// <summary>
/// Takes one "PrefabManager" reference on the client, which is given back by DecRef in the
/// finalizer.
/// </summary>
public void SetRPCClient(GarleRen.RPC.RpcClient _rpcclient)
{
	m_rpcclient = _rpcclient;
	m_rpcclient.IncRef("PrefabManager");
}

/// <summary>
/// Holds the id but no client, so nothing can be forwarded yet.
/// </summary>
public PrefabManager(int _instanceID=-1)
   {
       // Init public members
       m_rpcclient = null;
InstanceID = _instanceID;
   }
	/// <summary>
	/// Does the same teardown as Prefab under the "PrefabManager" key: it hands InstanceID to
	/// QueueReleaseRef, drops the reference and clears the field. A manager that never got a client
	/// only writes to the console.
	/// </summary>
	~PrefabManager()
	{
		if(m_rpcclient != null)
		{
			m_rpcclient.QueueReleaseRef("PrefabManager", InstanceID);
			m_rpcclient.DecRef("PrefabManager");
			m_rpcclient = null;
		}
		else
		{
			System.Console.WriteLine("Destructor : m_rpcclient is null");
		}
	
	}

public void PreloadRenderStep(GarleRen.RPC.WorldInstance _arg0, string _arg1, string _arg2)
{
// Sent with both flags false and with nothing read back through this method. The array order must
// match the remote parameter order.
m_rpcclient.CallGenNoRet(false, false, "PrefabManager", this.InstanceID, "PreloadRenderStep", new object[]{_arg0, _arg1, _arg2});
}


public void PreloadMaterial(GarleRen.RPC.WorldInstance _arg0, string _arg1, string _arg2)
{
m_rpcclient.CallGenNoRet(false, false, "PrefabManager", this.InstanceID, "PreloadMaterial", new object[]{_arg0, _arg1, _arg2});
}


public GarleRen.RPC.Prefab Load(GarleRen.RPC.WorldInstance World, string FilePath, string Json, GarleRen.RPC.RUserID Id, string Guid)
{
// Unlike LoadFile, this also sends Json between FilePath and Id. Arguments are positional, so
// moving an element in the array shifts every later parameter.
GarleRen.RPC.Prefab __out = m_rpcclient.CallGen<GarleRen.RPC.Prefab>(true, false, "PrefabManager", this.InstanceID, "Load", new object[]{World, FilePath, Json, Id, Guid});
MethodInfo __outSetRPCClient = null;
// A null Prefab from CallGen skips the lookup and reaches the caller as null.
if(__out != null)
__outSetRPCClient = __out.GetType().GetMethod("SetRPCClient");
if(__outSetRPCClient != null)
{
        object[] __args = {m_rpcclient};
        // Invoking Prefab.SetRPCClient here gives the returned proxy its client and one reference.
        // Without this step, every call on that Prefab would hit a null client.
        __outSetRPCClient.Invoke(__out, __args);
}
return __out;
}


public GarleRen.RPC.Prefab LoadFile(GarleRen.RPC.WorldInstance World, string FilePath, GarleRen.RPC.RUserID Id, string Guid)
{
GarleRen.RPC.Prefab __out = m_rpcclient.CallGen<GarleRen.RPC.Prefab>(true, false, "PrefabManager", this.InstanceID, "LoadFile", new object[]{World, FilePath, Id, Guid});
MethodInfo __outSetRPCClient = null;
if(__out != null)
__outSetRPCClient = __out.GetType().GetMethod("SetRPCClient");
if(__outSetRPCClient != null)
{
        object[] __args = {m_rpcclient};
        __outSetRPCClient.Invoke(__out, __args);
}
return __out;
}


public GarleRen.RPC.Prefab LoadSubWorld(GarleRen.RPC.WorldInstance World, string FilePath, GarleRen.RPC.RUserID Id, string Guid)
{
GarleRen.RPC.Prefab __out = m_rpcclient.CallGen<GarleRen.RPC.Prefab>(true, false, "PrefabManager", this.InstanceID, "LoadSubWorld", new object[]{World, FilePath, Id, Guid});
MethodInfo __outSetRPCClient = null;
if(__out != null)
__outSetRPCClient = __out.GetType().GetMethod("SetRPCClient");
if(__outSetRPCClient != null)
{
        object[] __args = {m_rpcclient};
        __outSetRPCClient.Invoke(__out, __args);
}
return __out;
}


public GarleRen.RPC.Prefab LoadCustomObject(GarleRen.RPC.WorldInstance World, string FilePath, GarleRen.RPC.RUserID Id, string Guid)
{
GarleRen.RPC.Prefab __out = m_rpcclient.CallGen<GarleRen.RPC.Prefab>(true, false, "PrefabManager", this.InstanceID, "LoadCustomObject", new object[]{World, FilePath, Id, Guid});
MethodInfo __outSetRPCClient = null;
if(__out != null)
__outSetRPCClient = __out.GetType().GetMethod("SetRPCClient");
if(__outSetRPCClient != null)
{
        object[] __args = {m_rpcclient};
        __outSetRPCClient.Invoke(__out, __args);
}
return __out;
}


public GarleRen.RPC.Prefab LoadSphere(GarleRen.RPC.WorldInstance World, GarleRen.RPC.RUserID Id, string Guid)
{
GarleRen.RPC.Prefab __out = m_rpcclient.CallGen<GarleRen.RPC.Prefab>(true, false, "PrefabManager", this.InstanceID, "LoadSphere", new object[]{World, Id, Guid});
MethodInfo __outSetRPCClient = null;
if(__out != null)
__outSetRPCClient = __out.GetType().GetMethod("SetRPCClient");
if(__outSetRPCClient != null)
{
        object[] __args = {m_rpcclient};
        __outSetRPCClient.Invoke(__out, __args);
}
return __out;
}


public GarleRen.RPC.Prefab LoadTeapot(GarleRen.RPC.WorldInstance World, GarleRen.RPC.RUserID Id, string Guid)
{
GarleRen.RPC.Prefab __out = m_rpcclient.CallGen<GarleRen.RPC.Prefab>(true, false, "PrefabManager", this.InstanceID, "LoadTeapot", new object[]{World, Id, Guid});
MethodInfo __outSetRPCClient = null;
if(__out != null)
__outSetRPCClient = __out.GetType().GetMethod("SetRPCClient");
if(__outSetRPCClient != null)
{
        object[] __args = {m_rpcclient};
        __outSetRPCClient.Invoke(__out, __args);
}
return __out;
}


public GarleRen.RPC.Prefab LoadPrimitive(GarleRen.RPC.WorldInstance World, GarleRen.RPC.PrimitiveType Type, UInt64 Mode, string Guid)
{
// Sends a PrimitiveType and a UInt64 Mode where the other loaders send a file path and an RUserID.
GarleRen.RPC.Prefab __out = m_rpcclient.CallGen<GarleRen.RPC.Prefab>(true, false, "PrefabManager", this.InstanceID, "LoadPrimitive", new object[]{World, Type, Mode, Guid});
MethodInfo __outSetRPCClient = null;
if(__out != null)
__outSetRPCClient = __out.GetType().GetMethod("SetRPCClient");
if(__outSetRPCClient != null)
{
        object[] __args = {m_rpcclient};
        __outSetRPCClient.Invoke(__out, __args);
}
return __out;
}


public GarleRen.RPC.Prefab CreatePrefab(GarleRen.RPC.WorldInstance World, GarleRen.RPC.RUserID Id, string Guid)
{
GarleRen.RPC.Prefab __out = m_rpcclient.CallGen<GarleRen.RPC.Prefab>(true, false, "PrefabManager", this.InstanceID, "CreatePrefab", new object[]{World, Id, Guid});
MethodInfo __outSetRPCClient = null;
if(__out != null)
__outSetRPCClient = __out.GetType().GetMethod("SetRPCClient");
if(__outSetRPCClient != null)
{
        object[] __args = {m_rpcclient};
        __outSetRPCClient.Invoke(__out, __args);
}
return __out;
}


public void RemovePrefab(GarleRen.RPC.Prefab _arg0)
{
// This is the only void call in this class that passes true as the first flag, the value the
// returning calls use. The local Prefab proxy is not touched here and still releases itself in its
// finalizer.
m_rpcclient.CallGenNoRet(true, false, "PrefabManager", this.InstanceID, "RemovePrefab", new object[]{_arg0});
}


public void RemoveMasterCamPrefabsOfWorld(GarleRen.RPC.WorldInstance _arg0)
{
m_rpcclient.CallGenNoRet(false, false, "PrefabManager", this.InstanceID, "RemoveMasterCamPrefabsOfWorld", new object[]{_arg0});
}


public void ReloadMatchingPrefab(System.Collections.Generic.List<string> _arg0)
{
m_rpcclient.CallGenNoRet(false, false, "PrefabManager", this.InstanceID, "ReloadMatchingPrefab", new object[]{_arg0});
}


public System.Collections.Generic.List<GarleRen.RPC.RPCTransform> GetTransforms(System.Collections.Generic.List<GarleRen.RPC.Prefab> _arg0)
{
// List<RPCTransform> has no SetRPCClient, so the list comes back as received. Its RPCTransform
// elements do not go through the hook.
System.Collections.Generic.List<GarleRen.RPC.RPCTransform> __out = m_rpcclient.CallGen<System.Collections.Generic.List<GarleRen.RPC.RPCTransform>>(true, false, "PrefabManager", this.InstanceID, "GetTransforms", new object[]{_arg0});
MethodInfo __outSetRPCClient = null;
if(__out != null)
__outSetRPCClient = __out.GetType().GetMethod("SetRPCClient");
if(__outSetRPCClient != null)
{
        object[] __args = {m_rpcclient};
        __outSetRPCClient.Invoke(__out, __args);
}
return __out;
}


public void SetTransforms(System.Collections.Generic.List<GarleRen.RPC.Prefab> _arg0, System.Collections.Generic.List<GarleRen.RPC.RPCTransform> _arg1)
{
// Both lists go as two array elements, and their lengths are not compared here.
m_rpcclient.CallGenNoRet(false, false, "PrefabManager", this.InstanceID, "SetTransforms", new object[]{_arg0, _arg1});
}


public void SetVisibility(System.Collections.Generic.List<GarleRen.RPC.Prefab> _arg0, System.Collections.Generic.List<bool> _arg1)
{
m_rpcclient.CallGenNoRet(false, false, "PrefabManager", this.InstanceID, "SetVisibility", new object[]{_arg0, _arg1});
}


public void SaveNewPivot(GarleRen.RPC.Prefab _arg0, GarleRen.RPC.RPCTransform _arg1)
{
m_rpcclient.CallGenNoRet(false, false, "PrefabManager", this.InstanceID, "SaveNewPivot", new object[]{_arg0, _arg1});
}


}}
