namespace Fenlario.NET.Sdk.Networking.WiFiConnection
{
    /// <summary>
    /// Reasons a connect attempt can fail.
    /// </summary>
    public enum WiFiConnectExceptionReason
    {
        /// <summary>
        /// Probably caused by wrong device configuration
        /// </summary>
        EapFailure,

        /// <summary>
        /// An general unknown failure
        /// </summary>
        Unknown,

        /// <summary>
        /// Device was not configured to support the connection protocol specified in the connection parameters
        /// </summary>
        InvalidDeviceConfig,

        /// <summary>
        /// Wrong network name/identifier and/or protocol specified in the connection parameters
        /// </summary>
        WrongNameOrProtocol,

        /// <summary>
        /// Wrong password specified in the connection parameters
        /// </summary>
        WrongPassword
    }
}
