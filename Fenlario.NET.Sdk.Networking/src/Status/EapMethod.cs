namespace Fenlario.NET.Sdk.Networking.Status
{
    /// <summary>
    /// Unknown (0xFF) covers any device value not listed here.
    /// </summary>
    public enum EapMethod : byte
    {
        /// <summary>
        /// No protocol specified.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// PEAPv0 inner method with MS-CHAPv2 protocol.
        /// </summary>
        PeapMschapv2 = 0x1,

        /// <summary>
        /// Device is using TLS protocol with certificate authentication.
        /// </summary>
        TlsCert = 0x2,

        /// <summary>
        /// Device is using TTLS protocol.
        /// </summary>
        Ttls = 0x3,

        /// <summary>
        /// Device protocol does not match any of the above.
        /// </summary>
        Unknown = 0xFF
    }
}
