/*
 * Exception for networking failures that keeps its ErrorType in its own Type property and writes
 * it to and reads it back from serialization data under the key "type", next to the base class
 * data.
 */
using System;
using System.Runtime.Serialization;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Networking {
    /// <summary>
    /// Exception encapsulating networking errors.
    /// </summary>
    [Serializable]
    public class NetworkingException : FenlarioException {
        /// <summary>
        /// Networking exception type.
        /// </summary>
        public ErrorType Type { get; }


        /// <summary>
        /// Without an explicit type the exception is classed as ErrorType.Other.
        /// </summary>
        internal NetworkingException(string message) : this(message, ErrorType.Other) { }


        internal NetworkingException(string message, ErrorType errorType) : base(message, errorType) {
            Type = errorType;
        }


        /// <summary>
        /// No error type is passed on here, so Type keeps the default value of ErrorType.
        /// </summary>
        internal NetworkingException(string message, Exception innerException) : base(message, innerException) { }


        protected NetworkingException(SerializationInfo info, StreamingContext ctx) : base(info, ctx) {
            // The key "type" must match the one written in GetObjectData, or deserialization
            // cannot restore Type.
            Type = (ErrorType) info.GetValue("type", typeof(ErrorType))!;
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("type", Type);
        }
    }
}
