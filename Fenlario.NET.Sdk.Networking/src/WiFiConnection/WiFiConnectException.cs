/*
 * Exception for a failed Wi-Fi connection attempt, classed as ErrorType.DeviceError, whose message
 * is built from the reason and the parameters; reason and parameters are serialized under "reason"
 * and "params".
 */
using System;
using System.Runtime.Serialization;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Networking.WiFiConnection {
    [Serializable]
    public class WiFiConnectException : NetworkingException {
        public WiFiConnectExceptionReason Reason { get; }

        public WiFiConnectionParameters ConnectionParameters { get; }


        /// <summary>
        /// GetErrorMessage throws ArgumentException for a reason it does not handle, so such a
        /// reason fails before this exception exists.
        /// </summary>
        public WiFiConnectException(WiFiConnectExceptionReason reason, WiFiConnectionParameters connectionParameters) :
            base(reason.GetErrorMessage(connectionParameters), ErrorType.DeviceError) {
            Reason = reason;
            ConnectionParameters = connectionParameters;
        }


        protected WiFiConnectException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) {
            Reason = (WiFiConnectExceptionReason) info.GetValue("reason", typeof(WiFiConnectExceptionReason))!;
            // Parameters are stored as a whole object, which works because
            // WiFiConnectionParameters is marked Serializable.
            ConnectionParameters = (WiFiConnectionParameters) info.GetValue("params", typeof(WiFiConnectionParameters))!;
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("reason", Reason);
            info.AddValue("params", ConnectionParameters);
        }
    }
}
