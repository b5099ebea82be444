/*
 * Holds the two Wi-Fi action labels: adding a network, or selecting one.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;

public static class WifiAction
{
    public const string NewWifiAction = "Add Wifi network";
    public const string SelectWifiAction = "Wifi selected";
}
