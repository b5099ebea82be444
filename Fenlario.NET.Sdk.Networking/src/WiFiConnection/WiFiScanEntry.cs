/*
 * Models one scanned network as its SSID plus the access points that reported it, and turns a
 * chosen protocol into connection parameters. Scan reports are grouped by BSSID into access
 * points. The access-protocol overloads first look up fast transition from those access points,
 * then go through the same support check as the explicit-protocol overloads. That check throws
 * UnsupportedWiFiProtocolException when no access point supports the protocol.
 */
using Fenlario.NET.Sdk.Networking.Gnp;
using Fenlario.NET.Sdk.Networking.Status;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenlario.NET.Sdk.Networking.WiFiConnection
{
    internal class WiFiScanEntry : IWiFiScanEntry
    {
        public string NetworkName { get; }

        public IReadOnlyList<WiFiAccessPoint> AccessPoints { get; }

        public WiFiScanEntry(string networkName, IReadOnlyList<WiFiAccessPoint> accessPoints)
        {
            NetworkName = networkName;
            AccessPoints = accessPoints;
        }

        /// <summary>
        /// Shared guard for both explicit-protocol connect methods: the factory runs only after
        /// some access point is found to support the protocol.
        /// </summary>
        private WiFiConnectionParameters CreateConnectionParams(
            WiFiConnectionProtocol protocol,
            Func<WiFiConnectionProtocol, WiFiConnectionParameters> makeParams)
        {

            if (!SupportsProtocol(protocol))
            {
                throw new UnsupportedWiFiProtocolException(
                    $"Wi-Fi connection protocol {protocol} is not supported by the network '{NetworkName}'");
            }

            return makeParams(protocol);
        }

        /// <summary>
        /// Takes fast transition from the first matching protocol, in access-point order and then
        /// protocol order, so when access points disagree the earliest one decides.
        /// </summary>
        private bool GetFastTransitionForAccess(WiFiAccessProtocol access)
        {
            try
            {
                return AccessPoints
                    .SelectMany(ap => ap.SupportedProtocols)
                    .First(connProtocol => connProtocol.AccessProtocol == access)
                    .FastTransition;
            }
            catch (InvalidOperationException)
            {
                // First throws InvalidOperationException when no protocol matches, including when
                // there are no access points; that case is turned into the library's own exception
                // here.
                throw new UnsupportedWiFiProtocolException(
                    $"Wi-Fi access protocol {access} is not supported by the network '{NetworkName}'");
            }
        }

        /// <summary>
        /// Several reports with the same BSSID collapse into one access point; for example, four
        /// reports from two BSSIDs give an entry with two access points.
        /// </summary>
        internal static IWiFiScanEntry FromWlanScanEventDtoGroup(string ssid, IEnumerable<WlanScanEventDto> dtos)
            => new WiFiScanEntry(ssid, dtos
                .GroupBy(dto => dto.Bssid)
                .Select(group => WiFiAccessPoint.FromWlanScanEventDtoGroup(group.ToArray()))
                .ToArray());

        /// <summary>
        /// True only if every access point needs an access protocol; an entry with no access points
        /// also gives true, since All is true for an empty list.
        /// </summary>
        public bool NeedsAccessProtocol()
            => AccessPoints.All(ap => ap.NeedsAccessProtocol);

        /// <summary>
        /// True if at least one access point supports the protocol; false when there are no access
        /// points.
        /// </summary>
        public bool SupportsProtocol(WiFiConnectionProtocol connectionProtocol)
            => AccessPoints.Any(ap => ap.SupportsProtocol(connectionProtocol));

        public WiFiConnectionParameters ConnectWithoutPassword(WiFiConnectionProtocol protocol)
            => CreateConnectionParams(protocol, connectionProtocol => WiFiConnectionParameters.WithoutPassword(NetworkName, connectionProtocol));

        public WiFiConnectionParameters ConnectWithPassword(WiFiConnectionProtocol connectionProtocol, string password)
            => CreateConnectionParams(connectionProtocol, protocol => WiFiConnectionParameters.WithPassword(NetworkName, protocol, password));

        /// <summary>
        /// Goes through the extension overload, which builds the protocol and calls back into the
        /// protocol overload, so the support check still runs after the fast-transition lookup.
        /// </summary>
        public WiFiConnectionParameters ConnectWithoutPassword(WiFiAccessProtocol accessProtocol)
            => this.ConnectWithoutPassword(accessProtocol, GetFastTransitionForAccess(accessProtocol));

        public WiFiConnectionParameters ConnectWithPassword(WiFiAccessProtocol accessProtocol, string password)
            => this.ConnectWithPassword(accessProtocol, GetFastTransitionForAccess(accessProtocol), password);
    }

    /// <summary>
    /// Convenience overloads for any IWiFiScanEntry that combine an access protocol and a
    /// fast-transition flag into a WiFiConnectionProtocol.
    /// </summary>
    public static class WiFiScanEntryExtensions
    {
        public static WiFiConnectionParameters ConnectWithoutPassword(
            this IWiFiScanEntry entry,
            WiFiAccessProtocol accessProtocol,
            bool fastTransition)
            => entry.ConnectWithoutPassword(new WiFiConnectionProtocol(accessProtocol, fastTransition));

        public static WiFiConnectionParameters ConnectWithPassword(
            this IWiFiScanEntry entry,
            WiFiAccessProtocol accessProtocol,
            bool fastTransition,
            string password)
            => entry.ConnectWithPassword(new WiFiConnectionProtocol(accessProtocol, fastTransition), password);
    }
}
