/*
 * Connects to and scans for Wi-Fi networks over the GNP channel. To connect, it turns Wi-Fi off,
 * writes the SSID, the mode and an optional PSK hash, starts listening for connection events, and
 * then turns Wi-Fi back on so the result event cannot be missed. To scan, it turns Wi-Fi on,
 * starts a replaying listener on the channel events, and then sends the scan command. Reports are
 * grouped by SSID and, per SSID, batched into time windows that each become one scan entry. Both
 * paths cast the channel to IConnectionGnpChannel to read events, so the injected channel must
 * implement it.
 */
using Fenlario.NET.Sdk.GNP;
using Fenlario.NET.Sdk.GNP.Types;
using Fenlario.NET.Sdk.Networking.Configuration;
using Fenlario.NET.Sdk.Networking.Gnp;
using Fenlario.NET.Sdk.ToolsAndHelpers;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading.Tasks;

namespace Fenlario.NET.Sdk.Networking.WiFiConnection
{
    internal class WiFiConnector : IWiFiConnector
    {
        private readonly IGnpChannel gnpChannel;
        private readonly INetworkConfiguration config;

        /// <summary>
        /// Window length for batching one SSID's scan reports; reports that arrive within the same
        /// window are merged into a single scan entry.
        /// </summary>
        internal static readonly TimeSpan ScanEntryGroupTimeSpan = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// Connection state events: packets with command 18 and the WLAN-connection subcommand,
        /// reduced to their first payload byte read as a WlanConnectionEvent.
        /// </summary>
        private IObservable<WlanConnectionEvent> WlanConnectionEvents => ((IConnectionGnpChannel)gnpChannel).Events
            .Where(packet => packet.Command == 18 && packet.SubCommand == NetworkingCommands.WlanConnectionSubCmd)
            .Select(packet => (WlanConnectionEvent)packet.Payload[0]);

        public WiFiConnector(INetworkConfiguration config, IGnpChannel gnpChannel)
        {
            this.config = config;
            this.gnpChannel = gnpChannel;
        }

        /// <inheritdoc />
        public async Task ConnectToWiFiNetwork(WiFiConnectionParameters connectionParameters, TimeSpan timeout)
        {
            // Parameters are written while Wi-Fi is off, and Wi-Fi is enabled only afterwards, so
            // the connect attempt starts with the new settings.
            await config.WiFi.SetEnabled(false);
            await WriteConnectionParameters(connectionParameters);

            // Not awaited yet: the call subscribes before it returns, so a Connected event raised
            // as soon as Wi-Fi is enabled is still caught.
            var connectedEvent = ListenForConnectedEvent(connectionParameters, timeout);

            await config.WiFi.SetEnabled(true);

            // Fails with WiFiConnectException on an error event, or times out if no Connected
            // event arrives; Disconnected events are skipped rather than ending the wait.
            await connectedEvent.TimeoutAfter(timeout);
        }

        /// <summary>
        /// Deferred: the enable, listen and scan-command steps run anew for each subscriber, not
        /// when this method is called.
        /// </summary>
        public IObservable<IWiFiScanEntry> ScanForWiFiNetworks(TimeSpan timeout) => Observable.Defer(
            async () =>
            {
                await config.WiFi.SetEnabled(true);

                // The event stream is listened to before the scan command is written so that early
                // scan reports are not lost; it ends at the end-of-scan marker.
                var dtos = ((IConnectionGnpChannel)gnpChannel).Events
                    .SelectNotNull(WlanScanEventDto.Deserialize)
                    .TakeWhile(entry => entry != WlanScanEventDto.EndOfScanEvent);

                // Timeout applies to each gap between emitted entries, including the wait for the
                // first one, so a long silence fails the scan. Replay keeps every entry, so the
                // stream returned below also delivers entries emitted before its subscriber
                // attached.
                var timedOutResultStream = dtos
                    .GroupBy(dto => dto.Ssid)
                    .Select(WiFiScanEntryFromDtoGroup)
                    .Merge()
                    .Timeout(timeout)
                    .Replay();
                // Connect subscribes to the channel events now, before the scan command is sent.
                var listening = timedOutResultStream.Connect();

                // Awaiting the write observable waits for it to complete and throws if it
                // completes without a value.
                await gnpChannel
                    .Write(NetworkingCommands.WlanScanning, true, 2500)
                    .GetAwaiter();

                // When the subscriber finishes or unsubscribes, disposing the connection stops
                // listening to the channel.
                return timedOutResultStream.Finally(listening.Dispose);
            });

        private async Task WriteConnectionParameters(WiFiConnectionParameters parameters)
        {
            // Each write is awaited on its first response, so the settings go out strictly in
            // order: SSID, then mode, then PSK hash.
            await gnpChannel
                .Write(NetworkingCommands.WlanSsid, parameters.NetworkName, 2500)
                .FirstAsync()
                .GetAwaiter();

            await gnpChannel
                .Write(NetworkingCommands.WlanMode, parameters.ConnectionProtocol, 2500)
                .FirstAsync()
                .GetAwaiter();

            // Without a password, no PSK hash is written; only the SSID and the mode are sent.
            if (parameters.Password != null)
            {
                var pskHash = HashWpaPassword(parameters.Password, parameters.NetworkName);

                await gnpChannel
                    .Write(NetworkingCommands.WlanPskHash, pskHash, 2500)
                    .FirstAsync()
                    .GetAwaiter();
            }
        }

        private async Task ListenForConnectedEvent(WiFiConnectionParameters connParams, TimeSpan timeout)
        {
            var connectedEvent = WlanConnectionEvents
                .FirstAsync(evt => evt switch
                {
                    WlanConnectionEvent.Connected => true,
                    WlanConnectionEvent.Disconnected => false,
                    _ => throw new WiFiConnectException(evt.ToErrorType(), connParams),
                }).Timeout(timeout).Publish();

            // Publish and Connect start the subscription at once, so the listener is already
            // active when this method returns its task; it ends at the latest after the timeout.
            using (var _ = connectedEvent.Connect())
            {
                await connectedEvent.GetAwaiter();
            }
        }

        /// <summary>
        /// Derives the 32-byte WPA passphrase key using PBKDF2 with the default HMAC-SHA1, the
        /// UTF-8 SSID as salt and 4096 iterations; only this key, not the password itself, is
        /// written to the channel.
        /// </summary>
        private static byte[] HashWpaPassword(string password, string networkName)
        {
            var networkNameData = Encoding.UTF8.GetBytes(networkName);
            using var derivation = new System.Security.Cryptography.Rfc2898DeriveBytes(password, networkNameData, 4096);
            return derivation.GetBytes(32);
        }

        /// <summary>
        /// Example: reports for one SSID at 0, 50 and 250 ms fall into two windows and yield two
        /// entries, one built from the first two reports and one from the third; empty windows are
        /// dropped.
        /// </summary>
        private static IObservable<IWiFiScanEntry> WiFiScanEntryFromDtoGroup(IGroupedObservable<string, WlanScanEventDto> dtos)
                => dtos
                    .Buffer(ScanEntryGroupTimeSpan)
                    .Where(aps => aps.Any())
                    .Select(aps => WiFiScanEntry.FromWlanScanEventDtoGroup(dtos.Key, aps));
    }
}
