/*
 * Receives progress reports while a device is enrolled, mostly as a pair of calls for a step's
 * start and finish: stopping the agent, getting the device certificate, claiming the device,
 * uploading the certificate, setting the configuration install flag, starting the agent, DPS
 * registration and IoT Hub connection. DeviceProvisionedSuccessfully reports the outcome,
 * AgentError carries a failure message, and setting the device name has its own pair.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts
{
    public interface IEnrollmentState
    {
        void StartingEnrollment();
        void StoppingAgent();
        void AgentStopped();
        void GettingDeviceCertificate();
        void GettingDeviceCertificateSucceeded();
        void InitiatingClaimingDevice();
        void ClaimingDeviceInitiated();
        void UploadingCertificate();
        void CertificateSuccessfullyUploadedToDevice();
        void SettingTorsaLiaConfigurationInstallFlag();
        void TorsaLiaConfigurationInstallFlagSet();
        void InitiatingAgentStart();
        void AgentStartInitiated();
        void ListeningForAgentEvents();
        void AgentStarted();
        void RegisteringInDps();
        void DpsRegistrationSuccessful();
        void ConnectingToIotHub();
        void IotHubConnectionSuccessful();
        void DeviceProvisionedSuccessfully();
        void AgentError( string errorMessage );
        void SettingDeviceNameStarted();
        void SettingDeviceNameFinished();
    }
}
