// Stand-in for the Unity Transport package 1.x: NetworkDriver, connections over real UDP sockets
// (System.Net.Sockets). The wire format is this stand-in's own: each datagram is a kind byte, the
// sender's and receiver's connection ids (int32 each) and the payload. Kinds: connect request,
// accept, data, disconnect, keep-alive. ScheduleUpdate reads the socket, resends connect requests,
// sends keep-alives and times connections out; events queue per connection until popped.
// Written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Unity.Jobs;
using Unity.Networking.Transport.Error;

namespace Unity.Networking.Transport
{
    public struct NetworkDriver : IDisposable
    {
        internal const int MTU = 1400;
        /// <summary>
        /// Each datagram carries this stub's own header (a kind byte and two int32 connection ids),
        /// so it only talks to drivers built from this stub, never to a real Unity Transport peer,
        /// whose packet format differs.
        /// </summary>
        private const byte KindConnect = 1, KindAccept = 2, KindData = 3, KindDisconnect = 4, KindPing = 5;
        private const int HeaderSize = 9;
        private const int KeepAliveMS = 500;

        private Impl impl;

        public bool IsCreated { get { return impl != null && !impl.disposed; } }

        /// <summary>A driver with the package's default timing (1 s between connect attempts, 60 attempts, 30 s silence to drop).</summary>
        public static NetworkDriver Create()
        {
            return new NetworkDriver
            {
                impl = new Impl(new NetworkConfigParameter { connectTimeoutMS = 1000, maxConnectAttempts = 60, disconnectTimeoutMS = 30000 })
            };
        }

        /// <summary>Binds the UDP socket; 0 when done, -1 when the port cannot be had.</summary>
        public int Bind(NetworkEndPoint endpoint)
        {
            if (!IsCreated || impl.socket != null) return -1;
            return impl.Bind(endpoint.IsValid ? endpoint.ToIPEndPoint() : new IPEndPoint(IPAddress.Any, endpoint.Port)) ? 0 : -1;
        }

        /// <summary>Accepts connect requests from now on; 0 when done.</summary>
        public int Listen()
        {
            if (!IsCreated || impl.socket == null) return -1;
            impl.listening = true;
            return 0;
        }

        /// <summary>The next connection that asked to connect, or default when none.</summary>
        public NetworkConnection Accept()
        {
            if (!IsCreated) return default;
            while (impl.acceptQueue.Count > 0)
            {
                var c = impl.acceptQueue.Dequeue();
                if (impl.connections.ContainsKey(c.id)) return c.Handle;
            }
            return default;
        }

        /// <summary>Starts connecting; the Connect event comes when the other side accepts.</summary>
        public NetworkConnection Connect(NetworkEndPoint endpoint)
        {
            if (!IsCreated) return default;
            if (impl.socket == null && !impl.Bind(new IPEndPoint(IPAddress.Any, 0))) return default;
            var c = impl.NewConnection(endpoint.ToIPEndPoint(), NetworkConnection.State.Connecting);
            impl.SendConnectRequest(c);
            return c.Handle;
        }

        /// <summary>Closes the connection and tells the other side; no event is raised here.</summary>
        public int Disconnect(NetworkConnection connection)
        {
            if (!IsCreated || !impl.TryGet(connection, out var c)) return (int)StatusCode.NetworkIdMismatch;
            if (c.state != NetworkConnection.State.Disconnected)
                impl.SendRaw(c, KindDisconnect, new[] { (byte)DisconnectReason.ClosedByRemote });
            impl.connections.Remove(c.id);
            return 0;
        }

        /// <summary>Reads what has arrived and keeps the connections alive; the work is done at once.</summary>
        public JobHandle ScheduleUpdate(JobHandle dependency = default)
        {
            // Unity Transport schedules the receive and timeout work as a job and returns a new
            // handle that must be completed, but this stub does all of it here on the calling
            // thread and hands back the given dependency unchanged.
            if (IsCreated) impl.Update();
            return dependency;
        }

        /// <summary>Opens a send to the connection; 0 when the connection can send.</summary>
        public int BeginSend(NetworkConnection connection, out DataStreamWriter writer)
        {
            writer = default;
            if (!IsCreated || !impl.TryGet(connection, out var c)) return (int)StatusCode.NetworkIdMismatch;
            if (c.state != NetworkConnection.State.Connected) return (int)StatusCode.NetworkStateMismatch;
            writer = new DataStreamWriter(MTU - HeaderSize, connection);
            return (int)StatusCode.Success;
        }

        /// <summary>Sends what was written since BeginSend; the byte count, or a negative status.</summary>
        public int EndSend(DataStreamWriter writer)
        {
            if (!IsCreated || writer.buffer == null) return (int)StatusCode.NetworkArgumentMismatch;
            if (writer.failed) return (int)StatusCode.NetworkPacketOverflow;
            if (!impl.TryGet(writer.connection, out var c) || c.state != NetworkConnection.State.Connected)
                return (int)StatusCode.NetworkStateMismatch;
            var payload = new byte[writer.length];
            Buffer.BlockCopy(writer.buffer, 0, payload, 0, writer.length);
            impl.SendRaw(c, KindData, payload);
            return writer.length;
        }

        /// <summary>The next event of the connection, with its payload, or Empty.</summary>
        public NetworkEvent.Type PopEventForConnection(NetworkConnection connection, out DataStreamReader reader)
        {
            reader = default;
            if (!IsCreated) return NetworkEvent.Type.Empty;
            Impl.Conn c;
            if (!impl.TryGet(connection, out c) && !impl.closed.TryGetValue(connection, out c)) return NetworkEvent.Type.Empty;
            if (c.events.Count == 0)
            {
                impl.closed.Remove(connection);
                return NetworkEvent.Type.Empty;
            }
            var e = c.events.Dequeue();
            reader = new DataStreamReader(e.payload);
            if (c.events.Count == 0) impl.closed.Remove(connection);
            return e.type;
        }

        public NetworkEndPoint LocalEndPoint()
        {
            if (!IsCreated || impl.socket == null) return default;
            return NetworkEndPoint.FromIPEndPoint((IPEndPoint)impl.socket.LocalEndPoint);
        }

        public NetworkEndPoint RemoteEndPoint(NetworkConnection connection)
        {
            if (!IsCreated || !impl.TryGet(connection, out var c)) return default;
            return NetworkEndPoint.FromIPEndPoint(c.remote);
        }

        internal NetworkConnection.State GetConnectionState(NetworkConnection connection)
        {
            if (!IsCreated || !impl.TryGet(connection, out var c)) return NetworkConnection.State.Disconnected;
            return c.state;
        }

        public void Dispose()
        {
            if (impl == null || impl.disposed) return;
            foreach (var c in impl.connections.Values)
                if (c.state == NetworkConnection.State.Connected)
                    impl.SendRaw(c, KindDisconnect, new[] { (byte)DisconnectReason.ClosedByRemote });
            impl.connections.Clear();
            impl.disposed = true;
            try { impl.socket?.Close(); } catch (Exception) { }
            impl.socket = null;
        }

        private sealed class Impl
        {
            internal sealed class Conn
            {
                public int id, version, remoteId;
                public IPEndPoint remote;
                public NetworkConnection.State state;
                public readonly Queue<(NetworkEvent.Type type, byte[] payload)> events = new Queue<(NetworkEvent.Type, byte[])>();
                public long lastReceive, lastSend, lastConnectAttempt;
                public int connectAttempts;
                public NetworkConnection Handle { get { return new NetworkConnection(id, version); } }
            }

            private static int versionCounter;
            private readonly NetworkConfigParameter config;
            private readonly Stopwatch clock = Stopwatch.StartNew();
            private readonly byte[] receiveBuffer = new byte[65536];
            private int nextId;
            public Socket socket;
            public bool listening, disposed;
            public readonly Dictionary<int, Conn> connections = new Dictionary<int, Conn>();
            // Connections that ended with events still to pop (the Disconnect event).
            public readonly Dictionary<NetworkConnection, Conn> closed = new Dictionary<NetworkConnection, Conn>();
            public readonly Queue<Conn> acceptQueue = new Queue<Conn>();

            public Impl(NetworkConfigParameter config) { this.config = config; }

            private long Now { get { return clock.ElapsedMilliseconds; } }

            public bool Bind(IPEndPoint local)
            {
                // Only IPv4 UDP sockets are made, while Unity Transport 1.x can also bind and
                // connect over IPv6.
                var s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                try
                {
                    s.Bind(local);
                    s.Blocking = false;
                    socket = s;
                    return true;
                }
                catch (SocketException)
                {
                    s.Close();
                    return false;
                }
            }

            public bool TryGet(NetworkConnection handle, out Conn c)
            {
                return connections.TryGetValue(handle.m_NetworkId, out c) && c.version == handle.m_NetworkVersion;
            }

            public Conn NewConnection(IPEndPoint remote, NetworkConnection.State state)
            {
                var c = new Conn
                {
                    id = ++nextId,
                    version = System.Threading.Interlocked.Increment(ref versionCounter),
                    remote = remote,
                    state = state,
                    lastReceive = Now,
                    lastSend = Now,
                };
                connections[c.id] = c;
                return c;
            }

            public void SendConnectRequest(Conn c)
            {
                c.connectAttempts++;
                c.lastConnectAttempt = Now;
                SendRaw(c, KindConnect, null);
            }

            public void SendRaw(Conn c, byte kind, byte[] payload)
            {
                if (socket == null) return;
                int n = payload == null ? 0 : payload.Length;
                var packet = new byte[HeaderSize + n];
                packet[0] = kind;
                WriteInt(packet, 1, c.id);
                WriteInt(packet, 5, c.remoteId);
                if (n > 0) Buffer.BlockCopy(payload, 0, packet, HeaderSize, n);
                try { socket.SendTo(packet, c.remote); }
                catch (SocketException) { }
                c.lastSend = Now;
            }

            private void Close(Conn c, DisconnectReason reason)
            {
                c.state = NetworkConnection.State.Disconnected;
                c.events.Enqueue((NetworkEvent.Type.Disconnect, new[] { (byte)reason }));
                connections.Remove(c.id);
                closed[c.Handle] = c;
            }

            public void Update()
            {
                if (socket == null) return;
                Receive();
                long now = Now;
                foreach (var c in new List<Conn>(connections.Values))
                {
                    if (c.state == NetworkConnection.State.Connecting)
                    {
                        if (now - c.lastConnectAttempt >= config.connectTimeoutMS)
                        {
                            if (c.connectAttempts >= config.maxConnectAttempts) Close(c, DisconnectReason.MaxConnectionAttempts);
                            else SendConnectRequest(c);
                        }
                    }
                    else if (c.state == NetworkConnection.State.Connected)
                    {
                        if (now - c.lastReceive >= config.disconnectTimeoutMS) Close(c, DisconnectReason.Timeout);
                        else if (now - c.lastSend >= KeepAliveMS) SendRaw(c, KindPing, null);
                    }
                }
            }

            private void Receive()
            {
                while (true)
                {
                    EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    int n;
                    try
                    {
                        if (socket.Available <= 0) return;
                        n = socket.ReceiveFrom(receiveBuffer, ref from);
                    }
                    catch (SocketException e)
                    {
                        if (e.SocketErrorCode == SocketError.WouldBlock) return;
                        continue; // e.g. a port-unreachable report for an earlier send
                    }
                    catch (ObjectDisposedException)
                    {
                        return;
                    }
                    if (n < HeaderSize) continue;
                    Handle((IPEndPoint)from, n);
                }
            }

            private void Handle(IPEndPoint from, int n)
            {
                byte kind = receiveBuffer[0];
                int senderId = ReadInt(receiveBuffer, 1);
                int receiverId = ReadInt(receiveBuffer, 5);
                var payload = new byte[n - HeaderSize];
                Buffer.BlockCopy(receiveBuffer, HeaderSize, payload, 0, payload.Length);

                if (kind == KindConnect)
                {
                    if (!listening) return;
                    foreach (var existing in connections.Values)
                    {
                        if (existing.remoteId == senderId && existing.remote.Equals(from))
                        {
                            existing.lastReceive = Now;
                            SendRaw(existing, KindAccept, null); // our accept was lost: say it again
                            return;
                        }
                    }
                    var c = NewConnection(from, NetworkConnection.State.Connected);
                    c.remoteId = senderId;
                    acceptQueue.Enqueue(c);
                    SendRaw(c, KindAccept, null);
                    return;
                }

                if (!connections.TryGetValue(receiverId, out var conn)) return;
                if (conn.state == NetworkConnection.State.Connecting)
                {
                    if (kind != KindAccept) return;
                    conn.remoteId = senderId;
                    conn.remote = from;
                    conn.state = NetworkConnection.State.Connected;
                    conn.lastReceive = Now;
                    conn.events.Enqueue((NetworkEvent.Type.Connect, new byte[0]));
                    return;
                }
                if (conn.remoteId != senderId) return;
                conn.lastReceive = Now;
                switch (kind)
                {
                    case KindData:
                        conn.events.Enqueue((NetworkEvent.Type.Data, payload));
                        break;
                    case KindDisconnect:
                        Close(conn, payload.Length > 0 ? (DisconnectReason)payload[0] : DisconnectReason.ClosedByRemote);
                        break;
                }
            }

            private static void WriteInt(byte[] b, int at, int v)
            {
                b[at] = (byte)v; b[at + 1] = (byte)(v >> 8); b[at + 2] = (byte)(v >> 16); b[at + 3] = (byte)(v >> 24);
            }

            private static int ReadInt(byte[] b, int at)
            {
                return b[at] | b[at + 1] << 8 | b[at + 2] << 16 | b[at + 3] << 24;
            }
        }
    }
}
