/*
 * Proxy whose reference on its RpcClient, taken in SetRPCClient, lasts until the finalizer queues
 * the release of InstanceID on the engine.
 */
using System;

namespace GarleRen.RPC
{
	/// <summary>
	/// Proxy for one engine-side world, as WorldManager.AddWorld returns it.
	/// </summary>
	public class WorldInstance
	{
		public int InstanceID;
		private RpcClient m_rpcclient = null;

		public void SetRPCClient(RpcClient _rpcclient)
		{
			m_rpcclient = _rpcclient;
			m_rpcclient.IncRef("WorldInstance");
		}

		public WorldInstance(int _instanceID = -1)
		{
			m_rpcclient = null;
			InstanceID = _instanceID;
		}

		~WorldInstance()
		{
			if (m_rpcclient != null)
			{
				m_rpcclient.QueueReleaseRef("WorldInstance", InstanceID);
				m_rpcclient.DecRef("WorldInstance");
				m_rpcclient = null;
			}
			else
			{
				// An instance that was never given a client has no engine reference to release.
				Console.WriteLine("Destructor : m_rpcclient is null");
			}
		}

		public void SetVisible(bool _arg0)
		{
			// SetRPCClient must come first, since m_rpcclient starts null; no result is read back.
			m_rpcclient.CallGenNoRet(false, false, "WorldInstance", InstanceID, "SetVisible", _arg0);
		}
	}
}
