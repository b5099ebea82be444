/*
 * Sorts Wi-Fi access protocols along two axes: WPA or WPA2, and personal or enterprise. Each of
 * the four named protocols matches one option on each axis. Any other protocol value returns false
 * from all four checks.
 */
namespace Fenlario.NET.Sdk.Networking.Status
{
    public static class WiFiAccessProtocolExtensions
    {
        public static bool IsWpa(this WiFiAccessProtocol protocol)
        {
            return protocol == WiFiAccessProtocol.WpaEnterprise ||
                protocol == WiFiAccessProtocol.WpaPersonal;
        }

        public static bool IsWpa2(this WiFiAccessProtocol protocol)
        {
            return protocol == WiFiAccessProtocol.Wpa2Enterprise ||
                protocol == WiFiAccessProtocol.Wpa2Personal;
        }

        public static bool IsPersonal(this WiFiAccessProtocol protocol)
        {
            return protocol == WiFiAccessProtocol.WpaPersonal ||
                protocol == WiFiAccessProtocol.Wpa2Personal;
        }

        public static bool IsEnterprise(this WiFiAccessProtocol protocol)
        {
            return protocol == WiFiAccessProtocol.WpaEnterprise ||
                protocol == WiFiAccessProtocol.Wpa2Enterprise;
        }
    }
}
