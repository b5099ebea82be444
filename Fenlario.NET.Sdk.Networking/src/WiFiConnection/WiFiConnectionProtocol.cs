/*
 * Value type pairing a Wi-Fi access protocol with a fast-transition flag. Instances compare and
 * hash by both fields and convert to and from the two-byte device encoding through
 * WlanModeSerializer, with Serialize and Deserialize using the same access-then-auth byte order.
 */
using System;
using Fenlario.NET.Sdk.Networking.Gnp;
using Fenlario.NET.Sdk.Networking.Status;

namespace Fenlario.NET.Sdk.Networking.WiFiConnection {
    [Serializable]
    public class WiFiConnectionProtocol : IEquatable<WiFiConnectionProtocol> {
        public WiFiAccessProtocol AccessProtocol { get; }

        public bool FastTransition { get; }


        public WiFiConnectionProtocol(WiFiAccessProtocol accessProtocol, bool fastTransition) {
            AccessProtocol = accessProtocol;
            FastTransition = fastTransition;
        }


        /// <summary>
        /// The first byte encodes the access protocol; the second, the auth byte, depends on both
        /// the access protocol and the fast-transition flag.
        /// </summary>
        internal byte[] Serialize() {
            return new[] {
                WlanModeSerializer.SerializeAccessProtocol(AccessProtocol),
                WlanModeSerializer.SerializeAuth(AccessProtocol, FastTransition)
            };
        }


        /// <summary>
        /// The access protocol is read from both bytes, the fast-transition flag from the auth byte
        /// only.
        /// </summary>
        internal static WiFiConnectionProtocol Deserialize(byte access, byte auth) {
            return new WiFiConnectionProtocol(
                WlanModeSerializer.ParseAccessProtocol(access, auth),
                WlanModeSerializer.ParseFastTransition(auth)
            );
        }


        public bool Equals(WiFiConnectionProtocol? other) {
            // A null other is never equal.
            return other != null && AccessProtocol == other.AccessProtocol && FastTransition == other.FastTransition;
        }


        public override bool Equals(object? obj) {
            return Equals(obj as WiFiConnectionProtocol);
        }


        /// <summary>
        /// Both fields that Equals compares feed the hash, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode() {
            var hashCode = -204394297;
            hashCode = hashCode * -1521134295 + AccessProtocol.GetHashCode();
            hashCode = hashCode * -1521134295 + FastTransition.GetHashCode();
            return hashCode;
        }


        public override string ToString() {
            // Reads like "X protocol without fast transition".
            return $"{AccessProtocol} protocol {(FastTransition ? "with" : "without")} fast transition";
        }
    }
}
