/*
 * Holds the network-type strings the facade sends as event parameters.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics
{
    public static class NetworkType
    {
        public static readonly string Ethernet = "Ethernet";
        public static readonly string WiFi = "WIFI";
    }
}
