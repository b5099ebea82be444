/*
 * Pairs a network interface with the network event reported for it, both fixed once in the
 * constructor.
 */
namespace Fenlario.NET.Sdk.Networking.Status
{
    public class NetworkInterfaceEvent
    {
        public NetworkInterface NetworkInterface { get; }
        public NetworkEvent Event { get; }

        public NetworkInterfaceEvent(NetworkInterface networkInterface, NetworkEvent evt)
        {
            NetworkInterface = networkInterface;
            Event = evt;
        }
    }
}
