// Stand-in for Mono.Nat (UPnP / NAT-PMP port mapping): NatUtility, INatDevice, DeviceEventArgs,
// Mapping, Protocol, NatProtocol. Plain: no router is searched here, so DeviceFound is never raised
// and no port is opened; with the setting PROGRAM_NAT=loopback (environment variable) this machine
// answers as the one UPnP router, and every mapping asked of it is granted (a host on loopback needs
// none). Written from the scripts' calls.
using System;
using System.Threading.Tasks;

namespace Mono.Nat
{
    public enum Protocol
    {
        Tcp,
        Udp,
    }

    public enum NatProtocol
    {
        Upnp,
        Pmp,
    }

    public class Mapping
    {
        public Protocol Protocol { get; }
        public int PrivatePort { get; }
        public int PublicPort { get; }
        public int Lifetime { get; }
        public string Description { get; }

        public Mapping(Protocol protocol, int privatePort, int publicPort, int lifetime, string description)
        {
            Protocol = protocol;
            PrivatePort = privatePort;
            PublicPort = publicPort;
            Lifetime = lifetime;
            Description = description;
        }
    }

    public interface INatDevice
    {
        NatProtocol NatProtocol { get; }
        Task<Mapping> CreatePortMapAsync(Mapping mapping);
    }

    public class DeviceEventArgs : EventArgs
    {
        public INatDevice Device { get; }

        public DeviceEventArgs(INatDevice device)
        {
            Device = device;
        }
    }

    public static class NatUtility
    {
        public static event EventHandler<DeviceEventArgs> DeviceFound;

        /// <summary>Would search the network for routers; none is looked for here, unless PROGRAM_NAT=loopback.</summary>
        public static void StartDiscovery()
        {
            if (!string.Equals(Environment.GetEnvironmentVariable("PROGRAM_NAT"), "loopback", StringComparison.OrdinalIgnoreCase)) return;
            Task.Run(() => DeviceFound?.Invoke(null, new DeviceEventArgs(new LoopbackDevice())));
        }

        // This machine as its own router: it grants every mapping.
        sealed class LoopbackDevice : INatDevice
        {
            public NatProtocol NatProtocol => NatProtocol.Upnp;
            public Task<Mapping> CreatePortMapAsync(Mapping mapping) => Task.FromResult(mapping);
        }
    }
}
