using System;
using System.Runtime.Serialization;
using Fenlario.NET.Sdk.ToolsAndHelpers;

namespace Fenlario.NET.Sdk.Networking.Configuration
{
    /// <summary>
    /// Defines a value for an exception thrown when network interfaces has different authentication methods
    /// </summary>
    [Serializable]
    public class ManyNetworkAuthenticationMethodsException : NetworkingException
    {
        /// <inheritdoc />
        public ManyNetworkAuthenticationMethodsException()
            : this("The network interfaces on the device have different authentication methods")
        {
        }

        /// <inheritdoc />
        public ManyNetworkAuthenticationMethodsException(string message)
            : base(message, default(ErrorType))
        {
        }

        /// <inheritdoc />
        public ManyNetworkAuthenticationMethodsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <inheritdoc />
        protected ManyNetworkAuthenticationMethodsException(SerializationInfo info, StreamingContext ctx)
            : base(info, ctx)
        {
        }
    }
}
