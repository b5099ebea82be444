/*
 * Turns a WiFiConnectExceptionReason and the parameters of the failed attempt into a message
 * naming the network. For an invalid device configuration the message points to the two
 * configuration properties that set the authentication method, with their dotted names built from
 * nameof where possible.
 */
using System;
using Fenlario.NET.Sdk.Networking.Configuration;
using static System.String;

namespace Fenlario.NET.Sdk.Networking.WiFiConnection {
    internal static class WiFiConnectExceptionReasonExtensions {
        /// <summary>
        /// Joins the parts with dots, for example ("A", "B") gives "A.B".
        /// </summary>
        private static string CSharpName(params string[] components) {
            return Join(".", components);
        }


        /// <summary>
        /// Gives "INetworkConfiguration.AuthenticationMethod".
        /// </summary>
        private static string AuthenticationMethodName =>
            CSharpName(nameof(INetworkConfiguration), nameof(INetworkConfiguration.AuthenticationMethod));


        /// <summary>
        /// Gives "INetworkConfiguration.WiFi.AuthenticationMethod"; the last part is a literal
        /// string, so it does not follow a rename the way the nameof parts do.
        /// </summary>
        private static string WiFiAuthenticationMethodName => CSharpName(nameof(INetworkConfiguration),
            nameof(INetworkConfiguration.WiFi), "AuthenticationMethod");


        public static string GetErrorMessage(this WiFiConnectExceptionReason reason, WiFiConnectionParameters connParams) {
            var name = connParams.NetworkName;
            switch (reason) {
                case WiFiConnectExceptionReason.EapFailure:
                    return $"The EAP authentication with the Wi-Fi network '{name}' failed.";

                case WiFiConnectExceptionReason.Unknown:
                    return $"Cannot connect to the Wi-Fi network '{name}' due to unknown reasons.";

                case WiFiConnectExceptionReason.WrongNameOrProtocol:
                    // The protocol goes through WiFiConnectionProtocol.ToString, so the text ends
                    // like "support the X protocol with fast transition."
                    return $"The Wi-Fi network '{name}' was not found, or it doesn't support the {connParams.ConnectionProtocol}.";

                case WiFiConnectExceptionReason.WrongPassword:
                    return $"Wrong password for the Wi-Fi network '{name}'.";

                case WiFiConnectExceptionReason.InvalidDeviceConfig:
                    return $"The Wi-Fi configuration on the device is invalid, therefore the connection to the Wi-Fi network '{name}' failed. This is usually caused by a misalignment between the authentication method set on the device and the one requested when connecting to the Wi-Fi network. You can set the authentication method on the device via {AuthenticationMethodName} or {WiFiAuthenticationMethodName}.";

                default:
                    // Any value not listed above, such as an integer cast to the enum, ends up
                    // here.
                    throw new ArgumentException($"Unknown WiFiConnectErrorType: {reason}", nameof(reason));
            }
        }
    }
}
