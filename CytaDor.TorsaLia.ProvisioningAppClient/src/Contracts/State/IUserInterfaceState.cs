/*
 * Declares the state that view models report to. It covers shell visibility and progress flags,
 * view start, finish and restore calls, and one call per step outcome of the flow from firmware
 * through time, network, proxy and enrollment to room completion. It also has calls that show
 * specific errors, several of them taking the commands their overlay offers.
 */
using CommunityToolkit.Mvvm.Input;

using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;

/// <summary>
/// The shell's visible parts, the error overlays and every navigation decision between pages.
/// </summary>
public interface IUserInterfaceState
{
    bool NavigationVisible { get; set; }

    bool ExitEnabled { get; set; }

    bool EnrollmentStarted { get; set; }

    bool AuthenticationQuestionAnswered { get; set; }

    void ShellViewInitialized();

    void ViewStarted(object viewModel);

    void ViewFinished(object viewModel);

    /// <summary>
    /// ViewRestored and RestoredViewTransientData are asked about the same view model object that
    /// reports ViewStarted and ViewFinished.
    /// </summary>
    bool ViewRestored(object viewModel);

    object? RestoredViewTransientData(object viewModel);

    void LaunchPageCompleted();

    void FirmwareUpdated();

    void OrganizationConnected(bool isRoomCodeUsed);

    void RoomCreated();

    void NtpAssigned();

    void NtpEdit();

    void TimeConfigurationCompleted();

    void CancelTimeZoneConfiguration(bool isRoomCodeUsed);

    void ClockPageChangeClicked();

    void TimeConfigurationApproved();

    void TimeReconfigurationStarted();

    void EthernetConnectionPicked();

    void WifiConnectionPicked();

    void NetworkConfigurationCanceled();

    void EthernetConnectionCanceled();

    void EthernetConnectionLost();

    void EthernetCredentialsCanceled();

    void EthernetCredentialsNotRequired();

    void NoneSelectedAsEapMethod();

    void CredentialsSelectedAsEapMethod();

    void CertificatesSelectedAsEapMethod();

    void CertificateDownloaded();

    void DownloadCertificateCanceled();

    void CertificateUploaded();

    void UploadCertificateCanceled();

    void ConfigureWifi();

    void AddWifi();

    void CancelWifiSelection();

    void WifiConfigurationCancelled();

    void NetworkConnectionEstablished();

    void ProxyConfigurationRequired();

    void ProxyConfigurationFinished();

    void ProxyConfigurationCanceled();

    void DeviceEnrolled();

    void RetryEnrollment();

    void RoomCompleted();

    /// <summary>
    /// This is the only step call here that takes a device argument: the detached client device.
    /// </summary>
    void DeviceSuccessfullyDetachedAfterRoomCompletion(ClientDevice device);

    void HideError();

    /// <summary>
    /// It has the same parameters as IErrorHandlingService.ShowError, but it returns nothing.
    /// </summary>
    void ShowError(ErrorDetails errorDetails, IRelayCommand<ErrorDetails>? command = null, string? commandLabel = null,
        IRelayCommand<ErrorDetails>? secondaryCommand = null, string? secondaryCommandLabel = null);

    void ShowAnotherInstanceRunningError();

    void ShowApplicationDeprecatedError(IRelayCommand<ErrorDetails> downloadCommand);

    void ShowInternetConnectionError();

    /// <summary>
    /// Both the download command and the skip command are required, so the overlay always offers
    /// both choices.
    /// </summary>
    void ShowNewAppVersionAvailable(IRelayCommand<ErrorDetails> downloadCommand, IRelayCommand<ErrorDetails> skipCommand);

    void ShowIncompatibleFirmwareVersionError();

    void ShowFirmwareUpgradeFailed(IRelayCommand<ErrorDetails> retryCommand);

    /// <summary>
    /// Unlike the overload above, this one also takes the error details and an optional label for
    /// the retry command.
    /// </summary>
    void ShowFirmwareUpgradeFailed(IRelayCommand<ErrorDetails> retryCommand, ErrorDetails errorDetails, string? commandLabel = null);

    void ShowUsbMassStorageDisabled(IRelayCommand<ErrorDetails> retryCommand);

    /// <summary>
    /// All parameters are optional, so this can be called with no details and no command.
    /// </summary>
    void ShowDeviceDisconnectedError(ErrorDetails? errorDetails = null, IRelayCommand<ErrorDetails>? command = null, string? commandLabel = null);
}
