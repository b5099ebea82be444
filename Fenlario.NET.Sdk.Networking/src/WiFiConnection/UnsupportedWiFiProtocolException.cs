/*
 * Exception for a Wi-Fi protocol that a device does not support; the message-only constructor
 * marks it ErrorType.FeatureNotSupported, the inner-exception one leaves Type at its default.
 */
using System;
using System.Runtime.Serialization;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Networking.WiFiConnection {
    [Serializable]
    public class UnsupportedWiFiProtocolException : NetworkingException {
        public UnsupportedWiFiProtocolException(string message) : base(message, ErrorType.FeatureNotSupported) { }


        public UnsupportedWiFiProtocolException(string message, Exception innerException) : base(message,
            innerException) { }


        /// <summary>
        /// Adds no fields, so NetworkingException restores everything.
        /// </summary>
        protected UnsupportedWiFiProtocolException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) { }
    }
}
