/*
 * Proxy that takes one reference on its RpcClient when it is given one and, once collected, queues
 * the engine-side release of its InstanceID.
 */
using System;

namespace GarleRen.RPC
{
	/// <summary>
	/// Proxy for the engine's 3D view, as Root.GetView3D returns it.
	/// </summary>
	public class View3D
	{
		public int InstanceID;
		private RpcClient m_rpcclient = null;

		public void SetRPCClient(RpcClient _rpcclient)
		{
			m_rpcclient = _rpcclient;
			m_rpcclient.IncRef("View3D");
		}

		public View3D(int _instanceID = -1)
		{
			m_rpcclient = null;
			InstanceID = _instanceID;
		}

		~View3D()
		{
			if (m_rpcclient != null)
			{
				// Undoes the IncRef taken in SetRPCClient.
				m_rpcclient.QueueReleaseRef("View3D", InstanceID);
				m_rpcclient.DecRef("View3D");
				m_rpcclient = null;
			}
			else
			{
				Console.WriteLine("Destructor : m_rpcclient is null");
			}
		}

		public Viewport GetDefaultViewport()
		{
			Viewport obj = m_rpcclient.CallGen<Viewport>(true, false, "View3D", InstanceID, "GetDefaultViewport");
			// A returned viewport shares this client and takes its own reference; a null result
			// takes none.
			if (obj != null)
				obj.SetRPCClient(m_rpcclient);
			return obj;
		}
	}
}
