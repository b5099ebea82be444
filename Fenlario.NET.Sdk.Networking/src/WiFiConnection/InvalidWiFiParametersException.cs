/*
 * Exception thrown when Wi-Fi connection parameters fail validation, carrying an
 * InvalidWiFiParametersReason that is serialized under the key "reason" after the base class data
 * and restored from it.
 */
using System;
using System.Runtime.Serialization;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Networking.WiFiConnection {
    [Serializable]
    public class InvalidWiFiParametersException : NetworkingException {
        public InvalidWiFiParametersReason Reason { get; }


        /// <summary>
        /// Passes default(ErrorType), the enum's zero value, as the error type, so Type holds that
        /// value rather than ErrorType.Other.
        /// </summary>
        public InvalidWiFiParametersException(string message, InvalidWiFiParametersReason reason) : base(message,
            default(ErrorType)) {
            Reason = reason;
        }


        protected InvalidWiFiParametersException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) {
            Reason = (InvalidWiFiParametersReason) info.GetValue("reason", typeof(InvalidWiFiParametersReason))!;
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("reason", Reason);
        }
    }
}
