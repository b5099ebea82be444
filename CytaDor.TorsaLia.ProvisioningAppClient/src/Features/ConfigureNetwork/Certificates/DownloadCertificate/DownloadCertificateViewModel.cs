/*
 * Fetches the connected client device's certificate signing request when the page loads, then lets
 * the user save it to a file, copy it to the clipboard or move on. The download, copy and next
 * commands stay disabled until that request is non-empty. Each save or copy outcome sets
 * StatusText and is tracked in analytics as an Ethernet event, and failures are also logged. While
 * the page is loaded, the view model is an active recipient, so a device-detach message makes the
 * UI state show the disconnected error.
 */
using alroZa.Core.Logging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Certificates.DownloadCertificate;

/// <summary>
/// Hands the device's certificate signing request to the user, as a file or on the clipboard.
/// </summary>
public partial class DownloadCertificateViewModel : ObservableRecipient, IRecipient<DeviceDetachedMessage>
{
    private readonly IAppState _appState;
    private readonly ICertificateSigningRequestFileSaver _certificateSigningRequestFileSaver;
    private readonly IClipboardService _clipboardService;
    private readonly ILog _log;
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
    private readonly ISdkDeviceManipulator _sdkDeviceManipulator;
    private readonly IUserInterfaceState _uiState;

    /// <summary>
    /// Changing this re-evaluates the three commands guarded by HasSigningRequest, so they enable
    /// once the request arrives.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(DownloadFileClickedCommand), nameof(CopyToClipboardClickedCommand), nameof(NextClickedCommand))]
    private string _signingRequest = string.Empty;

    /// <summary>
    /// Confirms a copy, or tells why the last download or copy failed.
    /// </summary>
    [ObservableProperty]
    private string _statusText = string.Empty;

    public DownloadCertificateViewModel(
        IAppState appState,
        ICertificateSigningRequestFileSaver certificateSigningRequestFileSaver,
        IClipboardService clipboardService,
        ILog log,
        IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade,
        ISdkDeviceManipulator sdkDeviceManipulator,
        IUserInterfaceState uiState)
    {
        _appState = appState;
        _certificateSigningRequestFileSaver = certificateSigningRequestFileSaver;
        _clipboardService = clipboardService;
        _log = log;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
        _sdkDeviceManipulator = sdkDeviceManipulator;
        _uiState = uiState;
    }

    /// <summary>
    /// Reached only while IsActive is true, since ObservableRecipient registers its message
    /// handlers on activation and unregisters them on deactivation.
    /// </summary>
    public void Receive(DeviceDetachedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
        _uiState.ShowDeviceDisconnectedError();
    }

    [RelayCommand]
    private async Task OnLoaded()
    {
        // Activation and ViewStarted come before the awaited request, so a detach during the fetch
        // is still received. A missing client device throws before any request is made.
        IsActive = true;
        _uiState.ViewStarted(this);

        ArgumentNullException.ThrowIfNull(_appState.ClientDevice);
        SigningRequest = await _sdkDeviceManipulator.GetNetworkCertificateSigningRequest(_appState.ClientDevice.SerialNumber);
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        IsActive = false;
        _uiState.ViewFinished(this);
    }

    [RelayCommand]
    private void OnBackClicked()
    {
        _uiState.DownloadCertificateCanceled();
    }

    /// <summary>
    /// A null or empty request disables all three commands; a request of only whitespace does not.
    /// </summary>
    private bool HasSigningRequest() => !string.IsNullOrEmpty(SigningRequest);

    [RelayCommand(CanExecute = nameof(HasSigningRequest))]
    private async Task OnDownloadFileClicked()
    {
        try
        {
            await _certificateSigningRequestFileSaver.SaveFile(SigningRequest);
            StatusText = string.Empty;
            // Success clears any earlier error text. The tracking call is handed to RunAndForget
            // and is not awaited here.
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackSigningRequestDownloadEvent(EventType.Success, NetworkType.Ethernet));
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Saving the certificate signing request failed");
            StatusText = Resources.DownloadCertificatePage_DownloadingErrorText;
            // Any exception from the saver is caught and its message goes with the failure event.
            // SigningRequest is unchanged, so the commands stay enabled for another try.
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackSigningRequestDownloadEvent(EventType.Fail, NetworkType.Ethernet, ex.Message));
        }
    }

    [RelayCommand(CanExecute = nameof(HasSigningRequest))]
    private void OnCopyToClipboardClicked()
    {
        try
        {
            _clipboardService.SetText(SigningRequest);
            // A successful copy sets StatusText to the confirmation rather than clearing it. After
            // a copy and then a download, the text goes from the confirmation to empty.
            StatusText = Resources.DownloadCertificatePage_CopyToClickboard_TooltipContent;
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackSigningRequestCopyToClipboardEvent(EventType.Success, NetworkType.Ethernet));
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Copying the certificate signing request failed");
            StatusText = Resources.DownloadCertificatePage_CopyingErrorText;
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackSigningRequestCopyToClipboardEvent(EventType.Fail, NetworkType.Ethernet, ex.Message));
        }
    }

    /// <summary>
    /// Next uses the same guard as download and copy, so it is reachable only once a request
    /// exists.
    /// </summary>
    [RelayCommand(CanExecute = nameof(HasSigningRequest))]
    private void OnNextClicked()
    {
        _uiState.CertificateDownloaded();
    }
}
