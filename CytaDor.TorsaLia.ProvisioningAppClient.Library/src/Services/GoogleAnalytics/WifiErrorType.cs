/*
 * Lists Wi-Fi failure categories with explicit values from 0 to 8, so Unknown is the default
 * value.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;

public enum WifiErrorType
{
    Unknown = 0,
    EapFailure = 1,
    InvalidDeviceConfig = 2,
    InvalidNetworkNameOrProtocolOrFastTransition = 3,
    InvalidPassword = 4,
    PasswordRequired = 5,
    InvalidNetworkNameLength = 6,
    InvalidPasswordLength = 7,
    WaitingForNetworkConnection = 8,
}
