namespace Fenlario.NET.Sdk.Networking.WiFiConnection
{
    /// <summary>
    /// The limits work out as follows: a network name must be 2 to 32 characters, and a password 8
    /// to 63 characters.
    /// </summary>
    public enum InvalidWiFiParametersReason
    {
        /// <summary>
        /// A non null/empty password is needed in the connection parameters
        /// </summary>
        PasswordNeeded,

        /// <summary>
        /// A null/empty password is needed in the connection parameters
        /// </summary>
        NoPasswordNeeded,

        /// <summary>
        /// The length of the network name must be longer than 1 character and less than 33 characters
        /// </summary>
        InvalidNetworkNameLength,

        /// <summary>
        /// The length of the password must be longer than 7 characters and less than 64 characters
        /// </summary>
        InvalidPasswordLength
    }
}
