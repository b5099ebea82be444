/*
 * Lists Wi-Fi add outcomes, keeping separate name and password errors from GeneralError.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.AddWifi;

public enum AddWifiViewState
{
    Default,
    Success,
    WaitingForNetworkConnection,
    GeneralError,
    NetworkNameError,
    PasswordError
}
