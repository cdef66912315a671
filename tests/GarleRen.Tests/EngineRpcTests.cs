/*
 * Tests of the engine RPC client. One test launches the engine process on a free loopback port,
 * drives world, prefab and viewport calls through the session's RPC root, releases the session,
 * and checks that the engine exited and logged its port. The others put a TcpListener in the
 * engine's place. They check that Connect fails and leaves no root when nothing answers, and that
 * a reply whose length prefix arrives in two writes is still read whole.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GarleRen;
using GarleRen.RPC;
using PrinoBex;
using Xunit;

namespace GarleRen.Tests
{
    public class EngineRpcTests
    {
        /// <summary>
        /// Collects the engine's text output. The lock keeps appends from concurrent callers from
        /// interleaving.
        /// </summary>
        class TextSink : ITextContainer
        {
            public string Text = "";
            public void AddText(string _str) { lock (this) Text += _str; }
        }

        static int FreePort()
        {
            // Port 0 lets the OS pick a free loopback port. The listener is stopped so the engine
            // or a session can bind or reach that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void LaunchedEngine_MakesWorldPrefabAndViewport()
        {
            TextSink sink = new TextSink();
            int port = FreePort();
            // .Result blocks until the launch task completes.
            MainEngineSession session = EngineLauncher.StartEngine(port, "", false, sink, "Data\\").Result.mainSession;
            Assert.NotNull(session);
            try
            {
                Assert.NotNull(session.RpcRoot);
                Assert.True(session.RpcNetClient.IsConnected());

                WorldManager worlds = session.RpcRoot.GetWorldManager();
                WorldInstance world = worlds.AddWorld();
                Assert.True(world.InstanceID > 0);
                worlds.SetActiveWorld(world);
                world.SetVisible(true);

                // The typed constructor shows WPF error boxes, which Mono lacks: the same key by hand.
                RUserID id = new RUserID { Type = RUserID.UserType.World };
                id.Data.Add(0);
                PrefabManager prefabs = session.RpcRoot.GetPrefabManager();
                Prefab hero = prefabs.LoadFile(world, "Data/prefab/hero.prefab", id, Guid.NewGuid().ToString());
                Prefab ball = prefabs.LoadFile(world, "Data/prefab/ball.prefab", id, Guid.NewGuid().ToString());
                Assert.NotEqual(world.InstanceID, hero.InstanceID);
                Assert.NotEqual(hero.InstanceID, ball.InstanceID);

                hero.SetPosition(new Vec3(1f, 2f, 3f));
                Vec3 pos = hero.GetPosition();
                Assert.Equal(new[] { 1f, 2f, 3f }, new[] { pos.x, pos.y, pos.z });
                // Only hero was given a position; the assertion expects null for ball.
                Assert.Null(ball.GetPosition());

                Viewport camera = session.RpcRoot.GetView3D().GetDefaultViewport();
                // Two lookups give the same InstanceID, so the default viewport is one engine
                // object.
                Assert.Equal(camera.InstanceID, session.RpcRoot.GetView3D().GetDefaultViewport().InstanceID);
                camera.SetCameraPosition(new Vec3(-5f, 8f, 10f));
                Assert.Equal(10f, camera.GetCameraPosition().z);
            }
            finally
            {
                // Release is in finally so the engine is shut down even when an assertion fails;
                // the HasExited check below depends on it.
                session.Release();
            }
            Assert.True(session.EngineSession.Process.HasExited);
            // Waits for the last of the engine's output.
            session.EngineSession.Process.WaitForExit();
            Assert.Contains("listening on port " + port, sink.Text);
        }

        [Fact]
        public void NoEngine_LeavesSessionWithoutRoot()
        {
            // Nothing listens on the port.
            MainEngineSession none = new MainEngineSession(new EngineSession(null, FreePort()));
            // Nothing listens on the port, so Connect returns false, RpcRoot stays null and the
            // net client reports not connected.
            Assert.False(none.Connect(EngineLauncher.EngineHost, 2));
            Assert.Null(none.RpcRoot);
            Assert.False(none.RpcNetClient.IsConnected());

            // Something accepts the connection but closes it without answering.
            TcpListener mute = new TcpListener(IPAddress.Loopback, 0);
            mute.Start();
            // Accepts one client and closes it at once, so Connect sees the stream end before any
            // reply.
            Thread closer = new Thread(() => mute.AcceptTcpClient().Close());
            closer.Start();
            MainEngineSession silent = new MainEngineSession(new EngineSession(null, ((IPEndPoint)mute.LocalEndpoint).Port));
            Assert.False(silent.Connect(EngineLauncher.EngineHost, 2));
            Assert.Null(silent.RpcRoot);
            // Joined before Stop so the accept has finished first.
            closer.Join();
            silent.Release();
            mute.Stop();
        }

        [Fact]
        public void EngineReplyLengthInTwoSegments_IsReadWhole()
        {
            TcpListener engine = new TcpListener(IPAddress.Loopback, 0);
            engine.Start();
            Thread answer = new Thread(() =>
            {
                using (TcpClient client = engine.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    BinaryReader reader = new BinaryReader(stream);
                    // Reads the length-prefixed request and discards it.
                    reader.ReadBytes(reader.ReadInt32());
                    byte[] reply = Encoding.ASCII.GetBytes("{\"Res\":{\"InstanceID\":0}}");
                    byte[] length = BitConverter.GetBytes(reply.Length);
                    // Writes the Int32 length in two halves with a 200 ms pause, so the client
                    // must keep reading until all four bytes arrive. Example: the reply is 24
                    // bytes, so on a little-endian machine the writes are 24,0 then 0,0.
                    stream.Write(length, 0, 2);
                    Thread.Sleep(200);
                    stream.Write(length, 2, 2);
                    stream.Write(reply, 0, reply.Length);
                    // Reads on to the close signal, and acknowledges it.
                    int next;
                    // Discards further length-prefixed messages until the -1 close signal, then
                    // echoes -1 back.
                    while ((next = reader.ReadInt32()) != -1)
                        reader.ReadBytes(next);
                    stream.Write(BitConverter.GetBytes(next), 0, 4);
                }
            });
            answer.Start();
            MainEngineSession session = new MainEngineSession(new EngineSession(null, ((IPEndPoint)engine.LocalEndpoint).Port));
            Assert.True(session.Connect(EngineLauncher.EngineHost, 2));
            // The root's InstanceID comes from the reply's 0.
            Assert.Equal(0, session.RpcRoot.InstanceID);
            // Release must come before Join: the thread ends only after it reads the close signal.
            session.Release();
            answer.Join();
            engine.Stop();
        }
    }
}
