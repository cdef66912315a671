// Stand-in for the engine renderer (CyaEngineExe) that GarleRen starts and drives over RPC.
// It draws nothing. It listens on loopback on the port given by -port, reads the commands
// RpcNetClient writes (a 4-byte length, then ASCII JSON with ClassName, InstanceID, MethodName,
// WaitAck and Arg0..ArgN), keeps the objects GarleRen creates (the root, its managers, worlds,
// prefabs, the view and its viewport) with the values set on them, and answers each command that
// waits for an ack with a length and {"Res": ...}. A length of -1 closes the link; it is
// acknowledged and the process ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;

namespace CyaEngineExe
{
    public static class Program
    {
        // Calls that make a new engine object each time.
        static readonly HashSet<string> s_creators = new HashSet<string> { "AddWorld", "Load", "LoadFile", "LoadSubWorld", "LoadCustomObject", "LoadPrimitive", "LoadSphere", "LoadTeapot", "CreatePrefab" };
        // Calls that answer the one object their owner holds, made on the first call.
        static readonly HashSet<string> s_members = new HashSet<string> { "GetWorldManager", "GetPrefabManager", "GetCutsceneManager", "GetView3D", "GetDefaultViewport" };

        // Values set on each object, by InstanceID; 0 is the root.
        static readonly Dictionary<int, Dictionary<string, JToken>> s_objects = new Dictionary<int, Dictionary<string, JToken>>();
        static int s_nextId = 1;

        public static int Main(string[] args)
        {
            int port = 27921;
            int i = Array.IndexOf(args, "-port");
            if (i >= 0 && i + 1 < args.Length)
                port = int.Parse(args[i + 1]);

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Engine stand-in listening on port " + port);
            using (TcpClient client = listener.AcceptTcpClient())
            {
                listener.Stop();
                Serve(client.GetStream());
            }
            Console.WriteLine("Engine stand-in closed");
            return 0;
        }

        static void Serve(NetworkStream _stream)
        {
            s_objects[0] = new Dictionary<string, JToken>();
            while (true)
            {
                byte[] lenBin = ReadExactly(_stream, 4);
                if (lenBin == null)
                    return;
                int len = BitConverter.ToInt32(lenBin, 0);
                if (len == -1)
                {
                    _stream.Write(lenBin, 0, 4);
                    return;
                }
                byte[] body = ReadExactly(_stream, len);
                if (body == null)
                    return;

                JObject cmd = JObject.Parse(Encoding.ASCII.GetString(body));
                JToken res = Call(cmd);
                if ((bool)cmd["WaitAck"])
                {
                    JObject reply = new JObject();
                    if (res != null)
                        reply["Res"] = res;
                    byte[] replyBin = Encoding.ASCII.GetBytes(reply.ToString(Newtonsoft.Json.Formatting.None));
                    byte[] frame = new byte[4 + replyBin.Length];
                    BitConverter.GetBytes(replyBin.Length).CopyTo(frame, 0);
                    replyBin.CopyTo(frame, 4);
                    _stream.Write(frame, 0, frame.Length);
                }
            }
        }

        /// <summary>
        /// SetX stores its argument (or its arguments as an array) as X, GetX and IsX answer it,
        /// ReleaseRef forgets the object; other calls change nothing and answer no value.
        /// </summary>
        static JToken Call(JObject _cmd)
        {
            string method = (string)_cmd["MethodName"];
            Dictionary<string, JToken> values;
            if (!s_objects.TryGetValue((int)_cmd["InstanceID"], out values))
            {
                Console.WriteLine("Unknown instance for " + _cmd["ClassName"] + "." + method);
                return null;
            }

            List<JToken> args = new List<JToken>();
            for (int a = 0; _cmd["Arg" + a] != null; a++)
                args.Add(_cmd["Arg" + a]);

            if (method == "GetRPCSingleton")
                return Ref(0);
            if (s_creators.Contains(method))
                return Ref(NewObject());
            if (s_members.Contains(method))
            {
                JToken held;
                if (!values.TryGetValue(method, out held) || !s_objects.ContainsKey((int)held))
                    values[method] = held = NewObject();
                return Ref((int)held);
            }
            if (method == "ReleaseRef")
            {
                if ((int)_cmd["InstanceID"] != 0)
                    s_objects.Remove((int)_cmd["InstanceID"]);
                return null;
            }
            if (method.StartsWith("Set") && args.Count > 0)
            {
                values[method.Substring(3)] = args.Count == 1 ? args[0] : new JArray(args);
                return null;
            }
            JToken value = null;
            if (method.StartsWith("Get"))
                values.TryGetValue(method.Substring(3), out value);
            else if (method.StartsWith("Is"))
                values.TryGetValue(method.Substring(2), out value);
            return value;
        }

        static int NewObject()
        {
            int id = s_nextId++;
            s_objects[id] = new Dictionary<string, JToken>();
            return id;
        }

        static JToken Ref(int _id)
        {
            return new JObject(new JProperty("InstanceID", _id));
        }

        static byte[] ReadExactly(Stream _stream, int _count)
        {
            if (_count < 0)
                return null;
            byte[] buffer = new byte[_count];
            int read = 0;
            while (read < _count)
            {
                int n = _stream.Read(buffer, read, _count - read);
                if (n <= 0)
                    return null;
                read += n;
            }
            return buffer;
        }
    }
}
