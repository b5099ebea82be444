namespace Fenlario.NET.Sdk.Networking.Status
{
    /// <summary>
    /// Values are the nominal band in MHz, for example 2400 for 2.4 GHz. Unknown is 0.
    /// </summary>
    public enum WiFiFrequencyBand
    {
        Unknown = 0x00,

        /// <summary>
        /// 2.4GHz
        /// </summary>
        Freq24Ghz = 2400,

        /// <summary>
        /// 5GHz
        /// </summary>
        Freq5Ghz = 5000
    }
}
