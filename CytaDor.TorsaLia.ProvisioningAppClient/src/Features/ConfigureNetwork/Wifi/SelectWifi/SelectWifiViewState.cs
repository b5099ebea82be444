/*
 * Lists the states of the Wi-Fi list screen, with Default as the zero value.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.SelectWifi;

public enum SelectWifiViewState
{
    Default,
    FetchingNetworks,
    NoNetworksFound
}
