/*
 * Provides the length-prefixed TCP transport under the RPC proxies. A command string is encoded as
 * ASCII and written after a 4-byte length from BitConverter. When an acknowledgement is wanted, a
 * 4-byte reply length and then that many bytes are read back through ReadReply. A process-wide
 * static mutex serializes sending and receiving, but it is let go while OnReadIdle polls for data.
 * Connect must succeed before sending, Release writes a final four-byte marker and closes the
 * socket, and RpcNetClientMarshaled wraps the client for remoting with no lease expiry.
 */
using System;
using System.Collections.Generic;using System.Reflection;
using System.Text;
namespace GarleRen{public class RpcNetClient
 { 
/// <summary>
/// These fixed ports are grouped by name, and none of them is read inside this class; Connect takes
/// its port as an argument.
/// </summary>
public const int DEFAULT_RPC_HOST_PORT = 27921;
public const int WORLDEDITOR_RPC_HOST_PORT = 27922;
public const int PREFABEDITOR_RPC_HOST_PORT = 27923;
public const int MATERIALEDITOR_RPC_HOST_PORT = 27924;
public const int ANIMSETEDITOR_RPC_HOST_PORT = 27925;
public const int TEXTUREEDITOR_RPC_HOST_PORT = 27926;
public const int LIGHTEDITOR_RPC_HOST_PORT = 27927;
public const int FXEDITOR_RPC_HOST_PORT = 27928;
public const int WORLDEDITOR_SINGLETON_PORT = 28922;
public const int PREFABEDITOR_SINGLETON_PORT = 28923;
public const int MATERIALEDITOR_SINGLETON_PORT = 28924;
public const int ANIMSETEDITOR_SINGLETON_PORT = 28925;
public const int TEXTUREEDITOR_SINGLETON_PORT = 28926;
public const int LIGHTEDITOR_SINGLETON_PORT = 28927;
public const int FX_SINGLETON_PORT = 28928;
public const int DBTOOL_DT_WE_PORT = 8000;
public const int DBTOOL_DT_CLIENT_PORT = 8001;
public const int DBTOOL_WE_DB_PORT = 8010;
public const int DBTOOL_CLIENT_DB_PORT = 8020;
 /// <summary>
 /// Null until Connect runs, and set back to null by Release.
 /// </summary>
 protected System.Net.Sockets.TcpClient client;

 public bool AllowTimeOut;
 /// <summary>
 /// Static, so it is shared by every RpcNetClient in the process, and two clients on different
 /// sockets still take turns.
 /// </summary>
 private static System.Threading.Mutex mut = new System.Threading.Mutex();
private RpcNetClientMarshaled m_marshaled;


public RpcNetClientMarshaled Marshaled
     {
         get 
		 {
             return m_marshaled;
         }
     }
public RpcNetClient()
   {
// Creates one marshaled wrapper per client, which is reachable through Marshaled.
m_marshaled = new RpcNetClientMarshaled(this);
   }

   /// <summary>
   /// Returns the reply text. It returns null when not connected, when _bWaitAck is false, or when
   /// any step fails. The command is registered as pending on clientCmd so that a failed read can
   /// log what was outstanding.
   /// </summary>
   public string SendCommandStr(bool _bWaitAck,bool _bTcpthread,string cmd, GarleRen.RPC.RpcClient clientCmd)
   {
       if (client==null || !client.Connected)
           return null;
       byte[] cmdBin = Encoding.ASCII.GetBytes(cmd);
       // BitConverter uses the machine byte order, so on a little-endian host a 12-character
       // command gets the prefix bytes 12,0,0,0. Encoding.ASCII turns any non-ASCII character into
       // '?'.
       byte[] cmdLenBin = BitConverter.GetBytes(cmdBin.Length);
       clientCmd.DoFlushReleaseQueue();
       mut.WaitOne();

       clientCmd.AddPendingCmd(cmd);
       byte[] recBin = null;
       int iTotalRead = 0;
       bool bTimedOut = false;
       try
       {
			if (client.Connected)
			{
				System.Net.Sockets.NetworkStream stream = client.GetStream();

				stream.Write(cmdLenBin, 0, 4);
				stream.Write(cmdBin, 0, cmdBin.Length);
				stream.Flush();

			    if (_bWaitAck)
			    {
					int iBufSize = 4;
					byte[] cmdLenRetBin = new byte[iBufSize];

					// With an idle callback, the mutex is released while DataAvailable is polled,
					// so other threads can send, and it is reacquired before the reply is read.
					if(clientCmd.OnReadIdle != null)
					{
						mut.ReleaseMutex();
						while(!stream.DataAvailable)
						{
							clientCmd.OnReadIdle();
						}
						mut.WaitOne();
					}

					// The 4 length bytes may come in more than one segment.
					cmdLenRetBin = ReadReply(stream, 4);

					// For example, a reply prefix of 5,0,0,0 on a little-endian host gives 5, and
					// ReadReply then reads exactly 5 bytes.
					int numRecBytes = BitConverter.ToInt32(cmdLenRetBin, 0);

					recBin = ReadReply(stream, numRecBytes);
					iTotalRead = recBin.Length;

					// Cleared only after a full reply, so on any exception the list survives for
					// the log below.
					clientCmd.ClearPendingCmds();
				}
			}
       }
       catch
       {
           // Every exception is swallowed here. Because recBin stays null, the GetString call
           // below throws and its catch returns null.
           if (_bWaitAck)
           {
               ErrorHandler.LogError("Could not receive message ack!");
               ErrorHandler.Log(String.Join("\n", clientCmd.PendingCommands));
           }
       }
       mut.ReleaseMutex();
       if (bTimedOut)
       {
           if (!AllowTimeOut)
               DisplayTimedOut(cmd);
           client = null;
           return null;
       }
       try
       {
           if (!_bWaitAck)
               return null;
           string val = Encoding.ASCII.GetString(recBin, 0, iTotalRead);
           return val;
       }
	   catch (Exception)
	   {
		   return null;
	   }
   }
   
   /// <summary>
   /// Apart from SendCommandStr, so that method still compiles where the WPF message box is
   /// missing (under Mono).
   /// </summary>
   private static void DisplayTimedOut(string cmd)
   {
       // Shows at most the first 80 characters, so a 200-character command is cut to 80.
       ErrorHandler.DisplayErrorBox("Engine TimedOut: \"" + cmd.Substring(0, Math.Min(cmd.Length, 80)) + "\"");
   }

   /// <summary>
   /// Uses the same framing and locking as SendCommandStr, but the reply is read and dropped. With
   /// a null client nothing is written; if an acknowledgement is wanted, client.GetStream() then
   /// throws and the catch logs the message.
   /// </summary>
   public void SendCommandStrNoRet(bool _bWaitAck,bool _bTcpthread,string cmd, GarleRen.RPC.RpcClient clientCmd)
   {
       byte[] cmdBin = Encoding.ASCII.GetBytes(cmd);
       byte[] cmdLenBin = BitConverter.GetBytes(cmdBin.Length);
       clientCmd.DoFlushReleaseQueue();
       mut.WaitOne();
       try
       {
           if (client != null)
           {
               client.GetStream().Write(cmdLenBin, 0, 4);
               client.GetStream().Write(cmdBin, 0, cmdBin.Length);
               client.GetStream().Flush();
           }
       
           if (_bWaitAck)
           {

               int iBufSize = 4;
               byte[] cmdLenRetBin = new byte[iBufSize];
               if (clientCmd.OnReadIdle != null)
               {
                   mut.ReleaseMutex();
                   while (!client.GetStream().DataAvailable)
                   {
                       clientCmd.OnReadIdle();
                   }
                   mut.WaitOne();
               }
               cmdLenRetBin = ReadReply(client.GetStream(), 4);


               int numRecBytes = BitConverter.ToInt32(cmdLenRetBin, 0);
               byte[] recBin = null;

               recBin = ReadReply(client.GetStream(), numRecBytes);
           }
       }
       catch (Exception ex)
       {
           ErrorHandler.LogError(ex.Message);
       }
       mut.ReleaseMutex();
   }

   /// <summary>
   /// Loops because NetworkStream.Read may return fewer bytes than asked. A 100000-byte reply uses
   /// a 65536-byte buffer and at least two reads, zero returns an empty array, and a negative
   /// length or an early close throws IOException for the caller's catch.
   /// </summary>
   private static byte[] ReadReply(System.Net.Sockets.NetworkStream stream, int numBytes)
   {
       if (numBytes < 0)
           throw new System.IO.IOException("Invalid reply length: " + numBytes);
       System.IO.MemoryStream reply = new System.IO.MemoryStream();
       byte[] chunk = new byte[Math.Min(numBytes, 65536)];
       int remaining = numBytes;
       while (remaining > 0)
       {
           int read = stream.Read(chunk, 0, Math.Min(chunk.Length, remaining));
           if (read <= 0)
               throw new System.IO.IOException("Connection closed before the reply was complete.");
           reply.Write(chunk, 0, read);
           remaining -= read;
       }
       return reply.ToArray();
   }

   /// <summary>
   /// Creates a fresh TcpClient and makes up to _iTryNumber attempts with 50 ms of sleep after each
   /// failure. Three attempts against a closed port return false after about 150 ms of sleep, and a
   /// count of 0 or less returns false without trying.
   /// </summary>
   public bool Connect(string _sAddress,int _iPort,int _iTryNumber)
   {
       client = new System.Net.Sockets.TcpClient();
       int iNumTry = 0;
       while(!client.Connected && iNumTry < _iTryNumber)
       {
           iNumTry ++;
           try
           {
               client.Connect(_sAddress,_iPort);
               return true;
           }
           catch(System.Net.Sockets.SocketException)
           {
               System.Threading.Thread.Sleep(50);
               continue;
           }
       }
       return false;
   }
   public bool IsConnected()
   {
   	return client != null && client.Connected;
   }
   public void Release(bool waitAck=true)
   {
   		try
   		{
           // These four 0xFF bytes go in the slot where SendCommandStr writes its length prefix.
           byte[] cmdLenBin = { 255, 255, 255, 255 };
           if (client != null && client.Connected)
           {
               client.GetStream().Write(cmdLenBin, 0, cmdLenBin.Length);
               if(waitAck)
               {
                   // Reads up to four bytes back into the same buffer before the socket is closed.
                   client.GetStream().Read(cmdLenBin, 0, cmdLenBin.Length);
               }
               client.Close();
           }
   		}
   		catch(Exception ex)
   		{
   			ErrorHandler.LogError("Rpc Client Release failed : \n" + ex.ToString());
   		}
       // Cleared even after a logged failure, so IsConnected reports false from here on.
       client = null;
   	
   }

}
//Marhsaled impl

public abstract class MarshalByRefObjectInfinite : System.MarshalByRefObject 
{ 
    /// <summary>
    /// Returning null gives the remoted object an infinite lease, so the remoting lifetime service
    /// never lets it expire.
    /// </summary>
    public override object InitializeLifetimeService()
    {
        return null;
    }
}
/// <summary>
/// Forwards every call unchanged to the RpcNetClient that created it, so it shares that client's
/// socket and the static mutex.
/// </summary>
public class RpcNetClientMarshaled : MarshalByRefObjectInfinite
{
    private RpcNetClient m_impl;
    public RpcNetClient GetRpcNetClient()
    {
        return m_impl;
    }
    public RpcNetClientMarshaled(RpcNetClient impl)
    {
        m_impl = impl;
    }
	 public string SendCommandStr (bool _bWaitAck, bool _bTcpthread, string cmd, GarleRen.RPC.RpcClient clientCmd)
	 {
	 	return m_impl.SendCommandStr(_bWaitAck,_bTcpthread,cmd,clientCmd);
	 }

	public void SendCommandStrNoRet (bool _bWaitAck, bool _bTcpthread, string cmd, GarleRen.RPC.RpcClient clientCmd)
	{
		m_impl.SendCommandStrNoRet(_bWaitAck,_bTcpthread,cmd,clientCmd);
	 }

	public void Release (bool waitAck=true) 
	{
		m_impl.Release(waitAck);
	}

}
}
