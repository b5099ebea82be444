namespace Fenlario.NET.Sdk.Networking.Status
{
    /// <summary>
    /// None (0) is an open network needing no password.
    /// </summary>
    public enum WiFiAccessProtocol
    {
        None = 0x00,

        /// <summary>
        /// WPA-personal
        /// </summary>
        WpaPersonal = 0x01,

        /// <summary>
        /// WPA-enterprise
        /// </summary>
        WpaEnterprise = 0x02,

        /// <summary>
        /// WPA2-personal
        /// </summary>
        Wpa2Personal = 0x03,

        /// <summary>
        /// WPA2-enterprise
        /// </summary>
        Wpa2Enterprise = 0x04
    }
}
