/*
 * Reports Ethernet interface status by binding the shared interface-status base to the Ethernet
 * interface; each received info value is passed on unchanged as a one-element stream.
 */
using Fenlario.NET.Sdk.Core.Types;
using Fenlario.NET.Sdk.GNP.Types;
using System;
using System.Reactive.Linq;

namespace Fenlario.NET.Sdk.Networking.Status
{
    internal class EthernetStatus : NetworkInterfaceStatus<NetworkInfo>
    {
        public EthernetStatus(IGnpChannel gnpChannel, ILogger? logger = null)
            : base(gnpChannel, NetworkInterface.Ethernet, logger)
        { }

        protected override IObservable<NetworkInfo> CreateInfo(NetworkInfo info)
            => Observable.Return(info);
    }
}
