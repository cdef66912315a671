/*
 * Turns each remote call into a dynamic object with ClassName, InstanceID, MethodName, WaitAck,
 * UseTcpThread and numbered Arg fields, serializes it to JSON, and passes the string to the
 * marshaled net client. A reply string is read as an object whose Res field holds the result. The
 * client also keeps per-class reference counts and a queue of release requests. Proxy finalizers
 * fill that queue, and DoFlushReleaseQueue sends it as ReleaseRef calls.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json;
using System.Threading;

namespace GarleRen.RPC
{
	public class RpcClient : MarshalByRefObjectInfinite
	{
		private RpcNetClientMarshaled m_rpcNetClient = null;

		public RpcNetClientMarshaled RpcNetClient { get { return m_rpcNetClient; } set { m_rpcNetClient = value; } }

		private Dictionary<string, int> m_refCount = new Dictionary<string, int>();
		private List<KeyValuePair<string, int>> m_releaselist = new List<KeyValuePair<string, int>>();
		private List<string> m_pendingCommands = new List<string>();
		/// <summary>
		/// The mutex is static, so it is shared by every RpcClient; it guards only the release
		/// list, which finalizers fill from the finalizer thread.
		/// </summary>
		private static Mutex queuelock = new Mutex();

		/// <summary>
		/// This flag is set during a flush so that a nested call returns at once instead of
		/// flushing again.
		/// </summary>
		private bool flushing = false;

		public Action OnReadIdle = null;

		public IEnumerable<string> PendingCommands { get { return m_pendingCommands; } }
		/// <summary>
		/// Queued releases are sent first so that they go out before the net client is released.
		/// </summary>
		public void Release(bool waitAck = true)
		{
			DoFlushReleaseQueue();
			m_rpcNetClient.Release(true);
		}

		public void QueueReleaseRef(string _classname, int _instanceID)
		{
			KeyValuePair<string, int> entry = new KeyValuePair<string, int>(_classname, _instanceID);

			queuelock.WaitOne();
			m_releaselist.Add(entry);
			queuelock.ReleaseMutex();
		}
		public void DoFlushReleaseQueue()
		{
			if (flushing)
				return;

			flushing = true;

			queuelock.WaitOne();
			// The list is copied and cleared under the lock, and then sent outside it, so the
			// network calls never hold the lock. Entries queued meanwhile wait for the next flush.
			List<KeyValuePair<string, int>> releaselist = new List<KeyValuePair<string, int>>(m_releaselist);
			m_releaselist.Clear();
			queuelock.ReleaseMutex();
			foreach (KeyValuePair<string, int> refcount in releaselist)
			{
				CallGen<int>(false, false, refcount.Key, refcount.Value, "ReleaseRef");
			}

			flushing = false;
		}

		public void IncRef(string _szClassName)
		{
			UpdateRef(_szClassName, 1);
		}

		public void DecRef(string _szClassName)
		{
			UpdateRef(_szClassName, -1);
		}

		/// <summary>
		/// A class name's count starts at 0 on first use; for example, two IncRef calls and one
		/// DecRef leave it at 1.
		/// </summary>
		private void UpdateRef(string _szClassName, int _iCount)
		{
			if (!m_refCount.ContainsKey(_szClassName))
				m_refCount.Add(_szClassName, 0);

			m_refCount[_szClassName] = m_refCount[_szClassName] + _iCount;
		}

		public R CallGen<R>(bool _bWaitAck, bool _bTcpthread, string _object, int _instance, string _function, params object[] _args)
		{
			dynamic obj = InitObj(_bWaitAck, _bTcpthread, _object, _instance, _function);
			obj = InitParams(obj, _args);

			return (R) SendCommand<R>(_bWaitAck, _bTcpthread, obj);
		}

		public void CallGenNoRet(bool _bWaitAck, bool _bTcpthread, string _object, int _instance, string _function, params object[] _args)
		{
			dynamic obj = InitObj(_bWaitAck, _bTcpthread, _object, _instance, _function);
			obj = InitParams(obj, _args);

			SendCommandNoRet(_bWaitAck, _bTcpthread, obj);
		}

		protected dynamic InitObj(bool _bWaitAck, bool _bTcpthread, string _object, int _instance, string _function)
		{
			dynamic obj = new ExpandoObject();

			obj.ClassName = _object;
			obj.InstanceID = _instance;
			obj.MethodName = _function;

			obj.WaitAck = _bWaitAck;
			obj.UseTcpThread = _bTcpthread;

			return obj;
		}

		/// <summary>
		/// Arguments are named by position, so ("a", "b") becomes Arg0 = "a" and Arg1 = "b"; no
		/// arguments adds no fields.
		/// </summary>
		protected dynamic InitParams(dynamic obj, params object[] _args)
		{
			IDictionary<string, object> iobj = obj as IDictionary<string, object>;
			int i = 0;
			foreach (object arg in _args)
			{
				string name = "Arg" + i++;
				iobj[name] = arg;
			}

			return obj;
		}

		protected R SendCommandStr<R>(bool _bWaitAck, bool _bTcpthread, string cmd)
		{
			// default(R) is returned when there is no net client or no reply, which gives null for
			// a proxy type and 0 for int.
			R res = default(R);
			if (m_rpcNetClient != null)
			{
				string resjson = m_rpcNetClient.SendCommandStr(_bWaitAck, _bTcpthread, cmd, this);
				if (resjson != null)
				{
					// The reply must be a JSON object with a Res field; for example, {"Res":5}
					// read as int gives 5.
					ResultHandler<R> handler = JsonConvert.DeserializeObject<ResultHandler<R>>(resjson);
					res = handler.Res;
				}
			}
			return res;
		}

		protected void SendCommandStrNoRet(bool _bWaitAck, bool _bTcpthread, string cmd)
		{
			m_rpcNetClient.SendCommandStrNoRet(_bWaitAck, _bTcpthread, cmd, this);
		}

		protected R SendCommand<R>(bool _bWaitAck, bool _bTcpthread, dynamic cmd)
		{
			string json = JsonConvert.SerializeObject(cmd);
			R res = this.SendCommandStr<R>(_bWaitAck, _bTcpthread, json);
			return res;
		}

		protected void SendCommandNoRet(bool _bWaitAck, bool _bTcpthread, dynamic cmd)
		{
			string json = JsonConvert.SerializeObject(cmd);

			SendCommandStrNoRet(_bWaitAck, _bTcpthread, json);
		}

		/// <summary>
		/// The PendingCommands property returns this same list, not a copy, so it reflects later
		/// adds and clears.
		/// </summary>
		public void AddPendingCmd(string cmd)
		{
			m_pendingCommands.Add(cmd);
		}

		public void ClearPendingCmds()
		{
			m_pendingCommands.Clear();
		}

		private class ResultHandler<T>
		{
			public T Res;

			public ResultHandler()
			{
				Res = default(T);
			}
		}
	}
}
