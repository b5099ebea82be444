/*
 * Pairs a network interface with an authentication method and converts the pair to and from a
 * two-byte payload, interface byte first and method byte second. Value equality compares both
 * fields, and the hash mixes them in the same order, so equal instances hash alike and can serve
 * as dictionary keys.
 */
using System;

namespace Fenlario.NET.Sdk.Networking.Gnp
{
    class AuthenticationModeDto : IEquatable<AuthenticationModeDto>
    {
        public NetworkInterface NetworkInterface { get; }
        public Configuration.NetworkAuthenticationMethod AuthenticationMethod { get; }

        public AuthenticationModeDto(NetworkInterface networkInterface, Configuration.NetworkAuthenticationMethod authenticationMethod)
        {
            NetworkInterface = networkInterface;
            AuthenticationMethod = authenticationMethod;
        }

        public byte[] Serialize()
        {
            return new byte[] {
                (byte) NetworkInterface,
                (byte) AuthenticationMethod
            };
        }

        /// <summary>
        /// Reads only bytes 0 and 1, so any extra bytes are ignored. A payload shorter than two
        /// bytes throws IndexOutOfRangeException.
        /// </summary>
        public static AuthenticationModeDto Deserialize(byte[] payload)
        {
            return new AuthenticationModeDto((NetworkInterface) payload[0], (Configuration.NetworkAuthenticationMethod) payload[1]);
        }

        public bool Equals(AuthenticationModeDto other)
        {
            return other != null &&
                   NetworkInterface == other.NetworkInterface &&
                   AuthenticationMethod == other.AuthenticationMethod;
        }

        public override bool Equals(object obj)
        {
            return obj is AuthenticationModeDto dto && Equals(dto);
        }

        public override int GetHashCode()
        {
            int hashCode = -1229618188;
            hashCode = hashCode * -1521134295 + NetworkInterface.GetHashCode();
            hashCode = hashCode * -1521134295 + AuthenticationMethod.GetHashCode();
            return hashCode;
        }
    }
}
