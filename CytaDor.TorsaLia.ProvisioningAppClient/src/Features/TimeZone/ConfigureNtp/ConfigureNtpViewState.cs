/*
 * Lists the screens for entering and validating an NTP server, with Default first.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone.ConfigureNtp;

public enum ConfigureNtpViewState
{
    Default,
    EnterNtpServer,
    ValidatingNtpServer,
    InvalidNtpServer,
    NtpServerConnectionFailed
}
