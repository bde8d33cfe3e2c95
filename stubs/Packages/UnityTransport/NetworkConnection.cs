// Stand-in for the Unity Transport package 1.x: NetworkConnection, the handle of one connection of a
// NetworkDriver (default is no connection). Written from the scripts' calls.
using System;

namespace Unity.Networking.Transport
{
    public struct NetworkConnection : IEquatable<NetworkConnection>
    {
        public enum State
        {
            Disconnected,
            Connecting,
            Connected,
        }

        internal int m_NetworkId;
        internal int m_NetworkVersion;

        internal NetworkConnection(int id, int version)
        {
            m_NetworkId = id;
            m_NetworkVersion = version;
        }

        public bool IsCreated { get { return m_NetworkVersion != 0; } }

        public State GetState(NetworkDriver driver) { return driver.GetConnectionState(this); }

        public NetworkEvent.Type PopEvent(NetworkDriver driver, out DataStreamReader stream)
        {
            return driver.PopEventForConnection(this, out stream);
        }

        public bool Equals(NetworkConnection other) { return m_NetworkId == other.m_NetworkId && m_NetworkVersion == other.m_NetworkVersion; }
        public override bool Equals(object obj) { return obj is NetworkConnection c && Equals(c); }
        public override int GetHashCode() { return (m_NetworkId << 8) ^ m_NetworkVersion; }
        public static bool operator ==(NetworkConnection a, NetworkConnection b) { return a.Equals(b); }
        public static bool operator !=(NetworkConnection a, NetworkConnection b) { return !a.Equals(b); }
    }
}
