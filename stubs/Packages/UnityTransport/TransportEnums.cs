// Stand-in for the Unity Transport package 1.x (namespaces Unity.Networking.Transport and .Error):
// the small value types the scripts name: NetworkFamily, NetworkEvent.Type, NetworkConfigParameter,
// Error.StatusCode, Error.DisconnectReason. Written from the scripts' calls.
namespace Unity.Networking.Transport
{
    public enum NetworkFamily
    {
        Ipv4 = 2,
    }

    public struct NetworkEvent
    {
        public enum Type : short
        {
            Empty = 0,
            Data,
            Connect,
            Disconnect,
        }
    }

    /// <summary>Connection timing; the driver made by NetworkDriver.Create() uses these defaults.</summary>
    public struct NetworkConfigParameter
    {
        public int connectTimeoutMS;
        public int maxConnectAttempts;
        public int disconnectTimeoutMS;
    }
}

namespace Unity.Networking.Transport.Error
{
    public enum StatusCode
    {
        Success = 0,
        NetworkIdMismatch = -1,
        NetworkVersionMismatch = -2,
        NetworkStateMismatch = -3,
        NetworkPacketOverflow = -4,
        NetworkArgumentMismatch = -8,
    }

    public enum DisconnectReason : byte
    {
        Default = 0,
        Timeout,
        MaxConnectionAttempts,
        ClosedByRemote,
    }
}
