// Stand-in for the Unity Transport package 1.x: NetworkEndPoint, an IPv4 address and port.
// Written from the scripts' calls.
using System.Net;

namespace Unity.Networking.Transport
{
    public struct NetworkEndPoint
    {
        private uint address; // network byte order, as the four bytes a.b.c.d
        private ushort port;
        private bool valid;

        public ushort Port { get { return port; } set { port = value; } }

        /// <summary>"a.b.c.d:port".</summary>
        public string Address { get { return ToIPAddress() + ":" + port; } }

        public static NetworkEndPoint AnyIpv4 { get { return new NetworkEndPoint { valid = true }; } }

        public static NetworkEndPoint LoopbackIpv4 { get { return FromIPAddress(IPAddress.Loopback, 0); } }

        /// <summary>
        /// The family argument is ignored: only IPv4 text parses, and anything else gives the
        /// default, invalid endpoint, while Unity Transport 1.x also parses IPv6 when given
        /// NetworkFamily.Ipv6.
        /// </summary>
        public static NetworkEndPoint Parse(string ip, ushort port, NetworkFamily family = NetworkFamily.Ipv4)
        {
            if (IPAddress.TryParse(ip ?? "", out var parsed) && parsed.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                return FromIPAddress(parsed, port);
            return default;
        }

        internal static NetworkEndPoint FromIPAddress(IPAddress ip, int port)
        {
            var b = ip.GetAddressBytes();
            return new NetworkEndPoint { address = (uint)(b[0] | b[1] << 8 | b[2] << 16 | b[3] << 24), port = (ushort)port, valid = true };
        }

        internal static NetworkEndPoint FromIPEndPoint(IPEndPoint ep)
        {
            return FromIPAddress(ep.Address.IsIPv4MappedToIPv6 ? ep.Address.MapToIPv4() : ep.Address, ep.Port);
        }

        internal IPAddress ToIPAddress()
        {
            return new IPAddress(new[] { (byte)address, (byte)(address >> 8), (byte)(address >> 16), (byte)(address >> 24) });
        }

        internal IPEndPoint ToIPEndPoint() { return new IPEndPoint(ToIPAddress(), port); }

        internal bool IsValid { get { return valid; } }

        public override string ToString() { return Address; }
    }
}
