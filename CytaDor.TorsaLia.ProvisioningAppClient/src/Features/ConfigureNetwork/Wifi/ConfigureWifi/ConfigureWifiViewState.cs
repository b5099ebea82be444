/*
 * Lists the Wi-Fi connection screens, including separate password and general error states.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.ConfigureWifi;

public enum ConfigureWifiViewState
{
    Default,
    Connecting,
    Connected,
    PasswordError,
    GeneralError
}
