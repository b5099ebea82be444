/*
 * Checked Wi-Fi connection settings: the private constructor is reached only through two
 * factories, which check the network name's byte length and whether the access protocol needs a
 * password. Personal access protocols must come with an 8 to 63 byte password; any other protocol
 * must not have one.
 */
using System;
using Fenlario.NET.Sdk.Networking.Status;

namespace Fenlario.NET.Sdk.Networking.WiFiConnection {
    [Serializable]
    public class WiFiConnectionParameters {
        public string NetworkName { get; }

        public WiFiConnectionProtocol ConnectionProtocol { get; }

        /// <summary>
        /// Null for instances made by WithoutPassword.
        /// </summary>
        public string? Password { get; }


        private WiFiConnectionParameters(string networkName, WiFiConnectionProtocol connectionProtocol,
            string? password = default) {
            NetworkName = networkName;
            ConnectionProtocol = connectionProtocol;
            Password = password;
        }


        public static WiFiConnectionParameters WithoutPassword(string networkName, WiFiConnectionProtocol protocol) {
            // The name check runs first, so a bad name is reported before any protocol mismatch.
            networkName.CheckSsidLength();

            // A personal protocol cannot be used without a password and is rejected with
            // PasswordNeeded.
            if (protocol.AccessProtocol.IsPersonal()) {
                throw new InvalidWiFiParametersException(
                    $"Access protocol {protocol.AccessProtocol} needs a password",
                    InvalidWiFiParametersReason.PasswordNeeded);
            }

            return new WiFiConnectionParameters(networkName, protocol);
        }


        public static WiFiConnectionParameters WithPassword(string networkName, WiFiConnectionProtocol protocol,
            string? password /* WPA password */) {
            networkName.CheckSsidLength();
            // The password length is checked before the protocol, so a too-short password for a
            // non-personal protocol reports InvalidPasswordLength rather than NoPasswordNeeded.
            password.CheckWpaPasswordLength();

            if (!protocol.AccessProtocol.IsPersonal()) {
                throw new InvalidWiFiParametersException(
                    $"Access protocol {protocol.AccessProtocol} does not use passwords",
                    InvalidWiFiParametersReason.NoPasswordNeeded);
            }

            return new WiFiConnectionParameters(networkName, protocol, password);
        }
    }
}
