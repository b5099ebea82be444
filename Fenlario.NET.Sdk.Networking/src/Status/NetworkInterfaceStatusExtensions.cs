using System;
using System.Reactive.Linq;

namespace Fenlario.NET.Sdk.Networking.Status
{
    public static class NetworkInterfaceStatusExtensions
    {
        /// <summary>
        /// Tags every event in the status stream with the interface it came from, so events from
        /// several interfaces can be merged and still told apart.
        /// </summary>
        public static IObservable<NetworkInterfaceEvent> GetNetworkInterfaceEvents<T>(this INetworkInterfaceStatus<T> info) where T : NetworkInfo
        {
            return info.Events.Select(evt => new NetworkInterfaceEvent(info.NetworkInterface, evt));
        }
    }
}
