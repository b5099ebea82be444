/*
 * Holds Wi-Fi connection details on top of the base IP and MAC network info: access point address,
 * network name, frequency, signal and protocol. The constructor derives the frequency band and the
 * signal quality percentage from the raw frequency and dBm values, so callers never pass them.
 * FromNetworkAndWlanConnectionInfo merges an IPv4 status reply with a WLAN connection reply into
 * one instance. Equality and hashing cover the base fields plus every Wi-Fi field, including the
 * derived ones.
 */
using Fenlario.NET.Sdk.Networking.Gnp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;

namespace Fenlario.NET.Sdk.Networking.Status
{
    public class WiFiInfo : NetworkInfo, IEquatable<WiFiInfo>
    {
        public PhysicalAddress AccessPointMacAddress { get; }
        public string NetworkName { get; }
        public WiFiFrequencyBand FrequencyBand { get; }
        public double FrequencyGhz { get; }
        public int SignalQuality { get; }
        public int SignalStrengthDbm { get; }
        public WiFiAccessProtocol AccessProtocol { get; }
        public bool FastTransition { get; }

        public WiFiInfo(PhysicalAddress accessPointAddress, string networkName, double frequencyGhz, int signalStrengthDbm,
            WiFiAccessProtocol accessProtocol, bool fastTransition, IPAddress ipAddress, IPAddress subnetMask, IPAddress defaultGateway,
            IPAddress primaryDns, IPAddress secondaryDns, PhysicalAddress macAddress, bool isConnectionSecure,
            EapMethod eapMethod)
            : base(Fenlario.NET.Sdk.Networking.NetworkInterface.WiFi, ipAddress, subnetMask, defaultGateway, primaryDns, secondaryDns, macAddress,
                  isConnectionSecure, eapMethod)
        {
            AccessPointMacAddress = accessPointAddress;
            NetworkName = networkName;
            FrequencyGhz = frequencyGhz;
            SignalStrengthDbm = signalStrengthDbm;
            AccessProtocol = accessProtocol;
            FastTransition = fastTransition;

            // These two values are computed after the raw fields are set. A change to how
            // WiFiNumbersProcessor maps frequency or dBm values changes both the derived
            // properties and equality.
            FrequencyBand = WiFiNumbersProcessor.FrequencyAsBand(frequencyGhz);
            SignalQuality = WiFiNumbersProcessor.SignalStrengthDbmAsPercent(signalStrengthDbm);
        }

        /// <summary>
        /// The Wi-Fi fields come from the WLAN reply and the addressing and security fields from
        /// the network info. The interface is always set to WiFi by the constructor, whatever
        /// networkInfo says.
        /// </summary>
        internal static WiFiInfo FromNetworkAndWlanConnectionInfo(NetworkInfo networkInfo, WlanConnectionInfoDto wlanConnectionInfo)
        {
            return new WiFiInfo(
                wlanConnectionInfo.Bssid,
                wlanConnectionInfo.Ssid,
                wlanConnectionInfo.FrequencyGhz,
                wlanConnectionInfo.SignalStrengthDbm,
                wlanConnectionInfo.AccessProtocol,
                wlanConnectionInfo.FastTransition,
                networkInfo.IpAddress,
                networkInfo.SubnetMask,
                networkInfo.DefaultGateway,
                networkInfo.PrimaryDns,
                networkInfo.SecondaryDns,
                networkInfo.MacAddress,
                networkInfo.IsConnectionSecure,
                networkInfo.EapMethod
            );
        }

        public bool Equals(WiFiInfo other)
        {
            // Calling Equals on this instance's access point address requires that address to be
            // non-null. Frequency is compared with ==, so it must match exactly as a double.
            return other != null &&
                   base.Equals(other) &&
                   AccessPointMacAddress.Equals(other.AccessPointMacAddress) &&
                   NetworkName == other.NetworkName &&
                   FrequencyBand == other.FrequencyBand &&
                   FrequencyGhz == other.FrequencyGhz &&
                   SignalQuality == other.SignalQuality &&
                   SignalStrengthDbm == other.SignalStrengthDbm &&
                   AccessProtocol == other.AccessProtocol &&
                   FastTransition == other.FastTransition;
        }

        public override bool Equals(object obj)
        {
            return obj is WiFiInfo info && Equals(info);
        }

        /// <summary>
        /// Mixes the base hash and each Wi-Fi field in the same order Equals checks them. The
        /// EqualityComparer calls give 0 for a null address or name instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = -813137909;
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<PhysicalAddress>.Default.GetHashCode(AccessPointMacAddress);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(NetworkName);
            hashCode = hashCode * -1521134295 + FrequencyBand.GetHashCode();
            hashCode = hashCode * -1521134295 + FrequencyGhz.GetHashCode();
            hashCode = hashCode * -1521134295 + SignalQuality.GetHashCode();
            hashCode = hashCode * -1521134295 + SignalStrengthDbm.GetHashCode();
            hashCode = hashCode * -1521134295 + AccessProtocol.GetHashCode();
            hashCode = hashCode * -1521134295 + FastTransition.GetHashCode();
            return hashCode;
        }
    }
}
