/*
 * Names device enrollment steps, mostly as an in-progress member followed by its completed member.
 * Values are implicit, so Default is 0 and each member is one more than the one before it;
 * inserting a member renumbers every member after it.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Models.Enums;

public enum DeviceEnrollmentState
{
    Default,
    StartingEnrollment,
    StoppingAgent,
    AgentStopped,
    ConfiguringDeviceTimeAndNtp,
    DeviceTimeAndNtpConfigurationSuccessful,
    GettingDeviceCertificate,
    GettingDeviceCertificateSucceeded,
    InitiatingClaimingDevice,
    ClaimingDeviceInitiated,
    UploadingCertificate,
    CertificateSuccessfullyUploadedToDevice,
    SettingTorsaLiaConfigurationInstallFlag,
    TorsaLiaConfigurationInstallFlagSet,
    InitiatingAgentStart,
    AgentStartInitiated,
    ListeningForAgentEvents,
    AgentStarted,
    RegisteringInDps,
    DpsRegistrationSuccessful,
    ConnectingToIotHub,
    IotHubConnectionSuccessful,
    DeviceProvisionedSuccessfully,
    /// <summary>
    /// These follow DeviceProvisionedSuccessfully, so comparing by numeric value places them after
    /// it.
    /// </summary>
    AgentError,
    SettingDeviceNameStarted,
    SettingDeviceNameFinished
}
