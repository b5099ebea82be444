/*
 * Reads the status of one network interface over the GNP channel. Each query asks for the
 * interface's IPv4 parameters, and a null reply means the interface is not connected. Subclasses
 * turn a non-null reply into their own richer info type through CreateInfo. The event stream sends
 * an attach request when a subscription starts, then keeps only network events whose first payload
 * byte matches this interface.
 */
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Networking.Gnp;
using System;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Networking.Status
{
    abstract class NetworkInterfaceStatus<TInfo> : INetworkInterfaceStatus<TInfo> where TInfo : NetworkInfo
    {
        private readonly Core.Types.ILogger logger;

        abstract protected IObservable<TInfo> CreateInfo(NetworkInfo info);
        protected IGnpChannel GnpChannel { get; }

        public NetworkInterface NetworkInterface { get; }

        protected NetworkInterfaceStatus(IGnpChannel gnpChannel, NetworkInterface networkInterface, Core.Types.ILogger logger = null)
        {
            GnpChannel = gnpChannel;
            NetworkInterface = networkInterface;
            this.logger = logger;
        }

        public IObservable<NetworkEvent> Events
        {
            get
            {
                // Defer makes the attach request go out on every subscription, not when the
                // property is read, so each subscriber registers before it starts filtering.
                return Observable.Defer(() =>
                {
                    SendAttachEvent();
                    return GnpChannel.Events
                        .Where(IsNetworkEventForThisInterface)
                        .Select((packet) =>
                        {
                            // Byte 0 of the payload is the interface, already checked by the
                            // filter, and byte 1 holds the event code.
                            return (NetworkEvent)packet.Payload[1];
                        });
                });
            }
        }

        public Task<TInfo> GetInfo()
        {
            return GetNetworkInfo()
                .SelectMany(status =>
                {
                    // When the interface is disconnected, the method yields null without calling
                    // CreateInfo, so subclasses only ever get a non-null status.
                    return status == null
                        ? Observable.Return<TInfo>(null)
                        : CreateInfo(status);
                })
                .FirstAsync()
                .ToTask();
        }

        /// <summary>
        /// Checks only whether the IPv4 parameter read returns a non-null value. It does not call
        /// CreateInfo.
        /// </summary>
        public async Task<bool> IsConnected()
        {
            var info = await GetNetworkInfo().FirstAsync().ToTask();
            return info != null;
        }

        private IObservable<NetworkInfo> GetNetworkInfo()
        {
            return GnpChannel.ReadWithParams(NetworkingCommands.Ip4Parameters, NetworkInterface);
        }

        void SendAttachEvent()
        {
            logger?.Write("Send ATTACH_EVENT to subscribe to STATUS/NETWORK events");
            GnpChannel.SendEvent(NetworkingCommands.AttachEvent, 255);
        }

        bool IsNetworkEventForThisInterface(GnpPacket packet)
        {
            // A packet passes only if its command, its network-event sub-command and its payload
            // byte 0 all match this interface.
            return packet.Command == 18 &&
                packet.SubCommand == NetworkingCommands.NetworkEventSubCmd &&
                packet.Payload[0] == (byte)NetworkInterface;
        }
    }
}
