/*
 * Forwards cutscene calls through an RpcClient to a remote CutsceneManager instance, which each
 * call addresses by InstanceID. SetRPCClient must run before any call method, because each one
 * dereferences the client field. The proxy takes a reference on the client in SetRPCClient and, on
 * finalization, queues a release of the remote instance and drops that reference. Load and
 * LoadFile pass the same client to the returned CutsceneRpc by reflection, so the result can make
 * its own calls.
 */
using System;

namespace GarleRen.RPC
{
  public class CutsceneManager
  {
    private RpcClient m_rpcclient;

    public void SetRPCClient(RpcClient _rpcclient)
    {
      m_rpcclient = _rpcclient;
      // The reference taken here is dropped only in the finalizer.
      m_rpcclient.IncRef("CutsceneManager");
    }

    public int InstanceID;

    public CutsceneManager(int _instanceID = -1)
    {
      m_rpcclient = null;
      InstanceID = _instanceID;
    }

    ~CutsceneManager()
    {
      // If SetRPCClient was never called, nothing is queued or released.
      if (m_rpcclient != null)
      {
        m_rpcclient.QueueReleaseRef("CutsceneManager", InstanceID);
        m_rpcclient.DecRef("CutsceneManager");
        m_rpcclient = null;
      }
      else
      {
        System.Console.WriteLine("Destructor : m_rpcclient is null");
      }
    }

    public CutsceneRpc Load(WorldInstance World, PrefabManager PrefabManager, System.String FileName, System.String Json, RUserID Id)
    {
      CutsceneRpc _e_CutsceneRpc = m_rpcclient.CallGen<CutsceneRpc>(true, false, "CutsceneManager", InstanceID, "Load", World, PrefabManager, FileName, Json, Id);
      // SetRPCClient is looked up by name, so a null result, or a result type without that method,
      // is returned without a client.
      System.Reflection.MethodInfo setRPCClientMethod = null;
      if (_e_CutsceneRpc != null)
      {
        setRPCClientMethod = _e_CutsceneRpc.GetType().GetMethod("SetRPCClient");
      }
      if (setRPCClientMethod != null)
      {
        var args = new object[] { m_rpcclient };
        setRPCClientMethod.Invoke(_e_CutsceneRpc, args);
      }
      return _e_CutsceneRpc;
    }
    public CutsceneRpc LoadFile(WorldInstance World, PrefabManager PrefabManager, System.String FileName, RUserID Id)
    {
      CutsceneRpc _e_CutsceneRpc = m_rpcclient.CallGen<CutsceneRpc>(true, false, "CutsceneManager", InstanceID, "LoadFile", World, PrefabManager, FileName, Id);
      System.Reflection.MethodInfo setRPCClientMethod = null;
      if (_e_CutsceneRpc != null)
      {
        setRPCClientMethod = _e_CutsceneRpc.GetType().GetMethod("SetRPCClient");
      }
      if (setRPCClientMethod != null)
      {
        var args = new object[] { m_rpcclient };
        setRPCClientMethod.Invoke(_e_CutsceneRpc, args);
      }
      return _e_CutsceneRpc;
    }
    public void RemoveCutscene(CutsceneRpc _arg0)
    {
      // The first flag is false here but true in Load and LoadFile, the calls that return a value.
      m_rpcclient.CallGenNoRet(false, false, "CutsceneManager", InstanceID, "RemoveCutscene", _arg0);
    }
    public void SetActiveCutscene(CutsceneRpc _arg0)
    {
      m_rpcclient.CallGenNoRet(false, false, "CutsceneManager", InstanceID, "SetActiveCutscene", _arg0);
    }
  }
}
