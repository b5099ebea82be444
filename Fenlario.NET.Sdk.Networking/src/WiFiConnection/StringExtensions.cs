/*
 * Length checks for Wi-Fi text input, measured in UTF-8 bytes rather than characters and with
 * inclusive bounds; a value out of range raises InvalidWiFiParametersException with the given
 * reason.
 */
using System;
using System.Text;

namespace Fenlario.NET.Sdk.Networking.WiFiConnection {
    internal static class StringExtensions {
        public static void CheckLength(this string s, int min, int max, InvalidWiFiParametersReason reason,
            Func<string> makeErrorMsgPrefix) {
            // Counts bytes, not characters: "é" is two bytes, so 16 of them (32 bytes) pass the
            // name limit while 17 (34 bytes) fail.
            var byteCount = Encoding.UTF8.GetByteCount(s);
            if (byteCount >= min && byteCount <= max) return;
            // The message prefix is built only here, on failure.
            throw new InvalidWiFiParametersException($"{makeErrorMsgPrefix()}: must be between {min} and {max} bytes",
                reason);
        }


        public static void CheckSsidLength(this string ssid) {
            CheckLength(ssid, min: 1, max: 32, InvalidWiFiParametersReason.InvalidNetworkNameLength,
                () => $"Invalid Wi-Fi network name '{ssid}'");
        }


        public static void CheckWpaPasswordLength(this string password) {
            // The prefix leaves out the password text itself.
            CheckLength(password, min: 8, max: 63, InvalidWiFiParametersReason.InvalidPasswordLength,
                () => "Invalid Wi-Fi password");
        }
    }
}
