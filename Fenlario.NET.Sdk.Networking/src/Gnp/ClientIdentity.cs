/*
 * Builds the payload that sets a client identity or password on a network interface. The factory
 * methods fix the type byte at 1 for an identity and 2 for a password. Equality and hashing cover
 * the interface, the type and the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Fenlario.NET.Sdk.Networking.Gnp
{
    class ClientIdentity : IEquatable<ClientIdentity>
    {
        public const byte IdentityType = 1;
        public const byte PasswordType = 2;

        private readonly NetworkInterface networkInterface;
        private readonly byte identityType;
        private readonly string value;

        private ClientIdentity(NetworkInterface networkInterface, byte identityType, string value)
        {
            this.networkInterface = networkInterface;
            this.identityType = identityType;
            this.value = value;
        }

        /// <summary>
        /// The payload is the interface byte, then the type byte, then the ASCII bytes of the
        /// value, with no length prefix or terminator, so the text runs to the end of the payload.
        /// For example, Identity(iface, "ab") gives [iface, 1, 0x61, 0x62]. Non-ASCII characters
        /// become '?', and a null value makes GetBytes throw ArgumentNullException.
        /// </summary>
        public byte[] Serialize()
        {
            return new byte[] { (byte)networkInterface, identityType }
                .Concat(Encoding.ASCII.GetBytes(value))
                .ToArray();
        }

        public static ClientIdentity Identity(NetworkInterface networkInterface, string identity)
        {
            return new ClientIdentity(networkInterface, IdentityType, identity);
        }

        public static ClientIdentity Password(NetworkInterface networkInterface, string password)
        {
            return new ClientIdentity(networkInterface, PasswordType, password);
        }

        public bool Equals(ClientIdentity other)
        {
            // The string == operator compares ordinally and case-sensitively, so "User" and "user"
            // are different identities.
            return other != null &&
                this.networkInterface == other.networkInterface &&
                this.identityType == other.identityType &&
                this.value == other.value;
        }

        public override bool Equals(object obj)
        {
            return obj is ClientIdentity identity && Equals(identity);
        }

        public override int GetHashCode()
        {
            int hashCode = -1168902731;
            hashCode = hashCode * -1521134295 + networkInterface.GetHashCode();
            hashCode = hashCode * -1521134295 + identityType.GetHashCode();
            // EqualityComparer is used here because, unlike value.GetHashCode(), it gives 0 for a
            // null value instead of throwing.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(value);
            return hashCode;
        }
    }
}
