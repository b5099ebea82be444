/*
 * Describes one network interface's addresses, MAC address and link security, decoded from a raw
 * status payload. Deserialize first checks the carrier and link bytes and returns null unless both
 * show an active link. Otherwise it reads the fixed fields by offset and hands the trailing bytes
 * to DeserializeOptionalPayloadMembers, which falls back to defaults for short payloads. Instances
 * compare by value over all nine properties, with a hash built from the same properties.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using Fenlario.NET.Sdk.Utilities;

namespace Fenlario.NET.Sdk.Networking.Status
{
    public class NetworkInfo : IEquatable<NetworkInfo>
    {
        /// <summary>
        /// Expected values of the carrier byte (offset 21), the link byte (offset 22) and the
        /// security byte (offset 29) in the payload.
        /// </summary>
        private const byte CarrierDetected = 1;
        private const byte LinkUp = 2;
        private const byte IsLinkSecured = 1;

        public NetworkInterface NetworkInterface { get; }
        public IPAddress IpAddress { get; }
        public IPAddress SubnetMask { get; }
        public IPAddress DefaultGateway { get; }
        public IPAddress PrimaryDns { get; }
        public IPAddress SecondaryDns { get; }
        public PhysicalAddress MacAddress { get; }
        public bool IsConnectionSecure { get; }
        public EapMethod EapMethod { get; }

        public NetworkInfo(NetworkInterface networkInterface, IPAddress ipAddress, IPAddress subnetMask, IPAddress defaultGateway, IPAddress primaryDns, IPAddress secondaryDns, PhysicalAddress macAddress, bool isConnectionSecure, EapMethod eapMethod)
        {
            NetworkInterface = networkInterface;
            IpAddress = ipAddress;
            SubnetMask = subnetMask;
            DefaultGateway = defaultGateway;
            PrimaryDns = primaryDns;
            SecondaryDns = secondaryDns;
            MacAddress = macAddress;
            IsConnectionSecure = isConnectionSecure;
            EapMethod = eapMethod;
        }

        /// <summary>
        /// Checks every property in turn: the interface and EAP values with ==, and the addresses
        /// with their own Equals.
        /// </summary>
        public bool Equals(NetworkInfo other)
        {
            return other != null &&
                   NetworkInterface == other.NetworkInterface &&
                   IpAddress.Equals(other.IpAddress) &&
                   SubnetMask.Equals(other.SubnetMask) &&
                   DefaultGateway.Equals(other.DefaultGateway) &&
                   PrimaryDns.Equals(other.PrimaryDns) &&
                   SecondaryDns.Equals(other.SecondaryDns) &&
                   MacAddress.Equals(other.MacAddress) &&
                   IsConnectionSecure == other.IsConnectionSecure &&
                   EapMethod == other.EapMethod;
        }

        public override bool Equals(object obj)
        {
            return obj is NetworkInfo info && Equals(info);
        }

        /// <summary>
        /// Folds each property into the running value in the same order that Equals checks them, so
        /// instances that compare equal also hash equal.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1946554968;
            hashCode = hashCode * -1521134295 + NetworkInterface.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<IPAddress>.Default.GetHashCode(IpAddress);
            hashCode = hashCode * -1521134295 + EqualityComparer<IPAddress>.Default.GetHashCode(SubnetMask);
            hashCode = hashCode * -1521134295 + EqualityComparer<IPAddress>.Default.GetHashCode(DefaultGateway);
            hashCode = hashCode * -1521134295 + EqualityComparer<IPAddress>.Default.GetHashCode(PrimaryDns);
            hashCode = hashCode * -1521134295 + EqualityComparer<IPAddress>.Default.GetHashCode(SecondaryDns);
            hashCode = hashCode * -1521134295 + EqualityComparer<PhysicalAddress>.Default.GetHashCode(MacAddress);
            hashCode = hashCode * -1521134295 + IsConnectionSecure.GetHashCode();
            hashCode = hashCode * -1521134295 + EapMethod.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Reads index 22, so the payload needs at least 23 bytes or the indexing throws. A payload
        /// whose byte 21 is 1 and byte 22 is 2 yields an instance; any other pair, such as 1 and 0,
        /// yields null.
        /// </summary>
        internal static NetworkInfo Deserialize(byte[] payload)
        {
            var isCarrierDetected = payload[21] == CarrierDetected;
            var isLinkUp = payload[22] == LinkUp;

            var exists = isCarrierDetected && isLinkUp;

            if (!exists)
            {
                return null;
            }

            DeserializeOptionalPayloadMembers(payload, out var macAddress, out var isSecure, out var eapMethod);

            // Byte 0 gives the interface. The five addresses start four bytes apart at offsets 1,
            // 5, 9, 13 and 17, ending just before the carrier byte.
            return new NetworkInfo(
                (NetworkInterface) payload[0],
                payload.ParseIP4Addr(1),
                payload.ParseIP4Addr(5),
                payload.ParseIP4Addr(9),
                payload.ParseIP4Addr(13),
                payload.ParseIP4Addr(17),
                macAddress,
                isSecure,
                eapMethod);
        }

        /// <summary>
        /// Defaults apply when the payload has 23 bytes or fewer: no MAC address, not secure, and
        /// EAP method None.
        /// </summary>
        private static void DeserializeOptionalPayloadMembers(byte[] payload, out PhysicalAddress macAddress, out bool isSecure, out EapMethod eapMethod)
        {
            macAddress = PhysicalAddress.None;
            isSecure = false;
            eapMethod = EapMethod.None;
            if (payload.Length > 23)
            {
                // Six bytes at offsets 23 to 28 form the MAC address, and byte 29 equal to 1 marks
                // the link as secure.
                macAddress = new PhysicalAddress(payload.Slice(23, 6));
                isSecure = payload[29] == IsLinkSecured;
                // A byte with no matching EapMethod member becomes Unknown rather than being cast
                // through as an undefined value.
                eapMethod = Enum.IsDefined((EapMethod) payload[30]) ? (EapMethod) payload[30] : EapMethod.Unknown;
            }
        }
    }
}
