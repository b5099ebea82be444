namespace Fenlario.NET.Sdk.Networking.Configuration
{
    /// <summary>
    /// Certificate is set automatically after a certificate install, unless the caller opts out.
    /// </summary>
    public enum NetworkAuthenticationMethod : byte
    {
        /// <summary>
        /// No authentication scheme is enforced
        /// </summary>
        None = 0,

        /// <summary>
        /// Authenticates with username and password
        /// </summary>
        Credentials = 1,

        /// <summary>
        /// Authenticates with X509 client certificate
        /// </summary>
        Certificate = 2
    }
}
