/*
 * Describes one scanned Wi-Fi access point and, at construction, derives its frequency band and
 * signal quality percentage from the raw frequency and dBm through WiFiNumbersProcessor.
 * FromWlanScanEventDtoGroup folds a group of scan records into one instance, taking the radio data
 * from the first record and merging the protocols of all records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Fenlario.NET.Sdk.Networking.Gnp;
using Fenlario.NET.Sdk.Networking.Status;

namespace Fenlario.NET.Sdk.Networking.WiFiConnection {
    public class WiFiAccessPoint {
        public PhysicalAddress MacAddress { get; }

        public WiFiFrequencyBand FrequencyBand { get; }

        public double FrequencyGhz { get; }

        /// <summary>
        /// Signal Quality in percent
        /// </summary>
        public int SignalQuality { get; }

        public int SignalStrengthDbm { get; }

        public IReadOnlyList<WiFiConnectionProtocol> SupportedProtocols { get; }

        public bool NeedsAccessProtocol { get; }


        public WiFiAccessPoint(PhysicalAddress macAddress, double frequencyGhz, int signalStrengthDbm,
            IReadOnlyList<WiFiConnectionProtocol> supportedProtocols) {
            MacAddress = macAddress;
            FrequencyGhz = frequencyGhz;
            SignalStrengthDbm = signalStrengthDbm;
            SupportedProtocols = supportedProtocols;

            FrequencyBand = WiFiNumbersProcessor.FrequencyAsBand(frequencyGhz);
            SignalQuality = WiFiNumbersProcessor.SignalStrengthDbmAsPercent(signalStrengthDbm);
            // True when at least one protocol is listed; an empty list gives false.
            NeedsAccessProtocol = SupportedProtocols.Any();
        }


        public bool SupportsProtocol(WiFiConnectionProtocol protocol) {
            // Contains uses WiFiConnectionProtocol's Equals, so a match depends on the access
            // protocol and the fast-transition flag, not on the instance.
            return SupportedProtocols.Contains(protocol);
        }


        internal static WiFiAccessPoint FromWlanScanEventDtoGroup(IReadOnlyCollection<WlanScanEventDto> dtos) {
            // First throws on an empty group; MAC, frequency and signal come from the first record
            // only, and later records add only protocols.
            var first = dtos.First();
            // Protocols are concatenated without removing duplicates.
            var protos = dtos.SelectMany(dto => dto.SupportedProtocols).ToArray();
            return new WiFiAccessPoint(first.Bssid, first.FrequencyGhz, first.SignalStrengthDbm, protos);
        }
    }
}
