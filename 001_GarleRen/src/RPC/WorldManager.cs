//This is an automatically generated cs file.
using System;

namespace GarleRen.RPC
{
	/// <summary>
	/// Client-side proxy for one remote WorldManager instance, identified by InstanceID; it does
	/// nothing remote until SetRPCClient has supplied a client.
	/// </summary>
	public class WorldManager
	{
		public int InstanceID;
		private RpcClient m_rpcclient = null;

		/// <summary>
		/// Each call adds one to the client's count under "WorldManager", but the finalizer takes
		/// off only one, so calling this twice leaves the count one too high.
		/// </summary>
		public void SetRPCClient(RpcClient _rpcclient)
		{
			m_rpcclient = _rpcclient;
			m_rpcclient.IncRef("WorldManager");
		}

		public WorldManager(int _instanceID = -1)
		{
			m_rpcclient = null; //The RPCClient will only be set by the corresponding class when required.
			InstanceID = _instanceID;
		}

		/// <summary>
		/// The ReleaseRef request is only queued here, not sent; it reaches the server when the
		/// client's DoFlushReleaseQueue runs, for example from Release.
		/// </summary>
		~WorldManager()
		{
			if (m_rpcclient != null)
			{
				m_rpcclient.QueueReleaseRef("WorldManager", InstanceID);
				m_rpcclient.DecRef("WorldManager");
				m_rpcclient = null;
			}
			else
			{
				Console.WriteLine("Destructor : m_rpcclient is null");
			}
		}

		public WorldInstance AddWorld()
		{
			// The call waits for an ack because a result is needed; the returned proxy is then
			// given this same client by reflection, so its own calls and finalizer work. A result
			// without SetRPCClient comes back with no client.
			WorldInstance obj = m_rpcclient.CallGen<WorldInstance>(true, false, "WorldManager", InstanceID, "AddWorld");
			System.Reflection.MethodInfo algo = null;
			if (obj != null)
			{
				algo = obj.GetType().GetMethod("SetRPCClient");
			}
			if (algo != null)
			{
				object[] args2 = new object[] { m_rpcclient };
				algo.Invoke(obj, args2);
			}

			return obj;
		}

		public void SetActiveWorld(WorldInstance world)
		{
			// This call does not wait for an ack; world is sent as Arg0 in the JSON command.
			m_rpcclient.CallGenNoRet(false, false, "WorldManager", InstanceID, "SetActiveWorld", world);
		}

		public void MarkJSONAsDirty(string _arg0, string _arg1)
		{
			// The two strings are sent as Arg0 and Arg1, in that order.
			m_rpcclient.CallGenNoRet(false, false, "WorldManager", InstanceID, "MarkJSONAsDirty", _arg0, _arg1);
		}

		public void MarkFBXAsDirty(string _arg0, string _arg1)
		{
			m_rpcclient.CallGenNoRet(false, false, "WorldManager", InstanceID, "MarkFBXAsDirty", _arg0, _arg1);
		}

		public void MarkAnimSetAsDirty(string _arg0, string _arg1)
		{
			m_rpcclient.CallGenNoRet(false, false, "WorldManager", InstanceID, "MarkAnimSetAsDirty", _arg0, _arg1);
		}
	}
}
