/*
 * Takes a certificate from a browsed or dropped file, or from pasted text, parses it through
 * ICertificateService and installs it on the connected client device through the SDK. With
 * IsRootCertificate checked, it installs the certificate as the network server identity and then
 * resets the inputs. Otherwise it installs the client certificate and sets IsNetworkConfigured.
 * Parse failures and install failures set ErrorText with different messages. While loaded, the
 * view model is an active recipient and reacts to device detachment.
 */
using System.Security.Cryptography;
using System.Windows;
using alroZa.Core.Logging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.Certificates;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Certificates.UploadCertificate;

/// <summary>
/// Installs the signed client certificate, and the network's root certificate when one is given,
/// on the device; the client certificate completes the step.
/// </summary>
public partial class UploadCertificateViewModel : ObservableRecipient, IRecipient<DeviceDetachedMessage>
{
    private readonly IAppState _appState;
    private readonly ICertificateService _certificateService;
    private readonly IFileService _fileService;
    private readonly ILog _log;
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
    private readonly ISdkDeviceManipulator _sdkDeviceManipulator;
    private readonly IUserInterfaceState _uiState;

    /// <summary>
    /// Used only when paste mode is off; in that mode, a null or empty path keeps Upload disabled.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(UploadClickedCommand))]
    private string? _certificateFilePath;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(UploadClickedCommand))]
    private string _certificateText = string.Empty;

    /// <summary>
    /// Switches which input HasCertificateInput checks, so toggling it re-evaluates Upload.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(UploadClickedCommand))]
    private bool _isPasteFromClipboardSelected;

    [ObservableProperty]
    private bool _isRootCertificate;

    [ObservableProperty]
    private string _errorText = string.Empty;

    /// <summary>
    /// Set to true only after a client certificate install succeeds; a root install never sets it.
    /// </summary>
    [ObservableProperty]
    private bool _isNetworkConfigured;

    public UploadCertificateViewModel(
        IAppState appState,
        ICertificateService certificateService,
        IFileService fileService,
        ILog log,
        IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade,
        ISdkDeviceManipulator sdkDeviceManipulator,
        IUserInterfaceState uiState)
    {
        _appState = appState;
        _certificateService = certificateService;
        _fileService = fileService;
        _log = log;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
        _sdkDeviceManipulator = sdkDeviceManipulator;
        _uiState = uiState;
    }

    public void Receive(DeviceDetachedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
        _uiState.ShowDeviceDisconnectedError();
    }

    [RelayCommand]
    private void OnLoaded()
    {
        IsActive = true;
        _uiState.ViewStarted(this);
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
        _uiState.UploadCertificateCanceled();
    }

    [RelayCommand]
    private async Task OnBrowseClicked()
    {
        string filter = $"{Resources.UploadCertificatePage_CertificateFiles_FileDialogFilter} (*.cer;*.crt;*.pem)|*.cer;*.crt;*.pem";
        // A null result from the dialog keeps the previous path instead of clearing it.
        CertificateFilePath = await _fileService.OpenFile(filter) ?? CertificateFilePath;
    }

    [RelayCommand]
    private void OnFileDropped(DragEventArgs e)
    {
        // Only the first dropped file is taken, and its extension is not checked, unlike the
        // browse filter. Drops that carry no file list are ignored.
        if (e.Data.GetData(DataFormats.FileDrop) is string[] { Length: > 0 } files)
        {
            CertificateFilePath = files[0];
        }
    }

    /// <summary>
    /// Example: in paste mode, text of only spaces disables Upload, while file mode needs only a
    /// non-empty path, whether or not the file exists.
    /// </summary>
    private bool HasCertificateInput() => IsPasteFromClipboardSelected ? !string.IsNullOrWhiteSpace(CertificateText) : !string.IsNullOrEmpty(CertificateFilePath);

    [RelayCommand(CanExecute = nameof(HasCertificateInput))]
    private async Task OnUploadClicked()
    {
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice);
        // Clearing this first makes an earlier error disappear as soon as a new attempt starts.
        ErrorText = string.Empty;

        string certificate;
        try
        {
            // The path is taken only in file mode, which Upload's CanExecute allows only with a
            // non-empty path.
            certificate = IsPasteFromClipboardSelected
                ? await _certificateService.GetCertificateFromText(CertificateText)
                : await _certificateService.GetCertificateFromFile(CertificateFilePath!);
        }
        catch (CryptographicException)
        {
            // The service has logged the cause.
            ErrorText = Resources.UploadCertificatePage_InvalidCertificateError_Text;
            // Only a CryptographicException becomes the invalid-certificate message. Nothing is
            // installed, and other exceptions propagate.
            return;
        }

        try
        {
            if (IsRootCertificate)
            {
                await _sdkDeviceManipulator.InstallNetworkServerIdentityCertificate(_appState.ClientDevice.SerialNumber, certificate);
                TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackRootCertificateUploadEvent(EventType.Success, NetworkType.Ethernet));
                _log.Information("Root certificate installed on the device");

                // The client certificate is still needed, so the page is cleared for it.
                CertificateFilePath = null;
                CertificateText = string.Empty;
                // With the box unchecked, the next upload goes to the client slot unless the user
                // checks it again.
                IsRootCertificate = false;
                return;
            }

            await _sdkDeviceManipulator.InstallNetworkClientCertificate(_appState.ClientDevice.SerialNumber, certificate);
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackClientCertificateUploadEvent(EventType.Success, NetworkType.Ethernet));
            _log.Information("Client certificate installed on the device");
            IsNetworkConfigured = true;
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Installing the certificate on the device failed");
            ErrorText = Resources.UploadCertificatePage_UploadingError_Text;
            // IsRootCertificate still holds the chosen kind here, because it is reset only after a
            // successful root install, so the failure is tracked under the matching event.
            TaskHelper.RunAndForget(() => IsRootCertificate
                ? _provisioningGoogleAnalyticsFacade.TrackRootCertificateUploadEvent(EventType.Fail, NetworkType.Ethernet, ex.Message)
                : _provisioningGoogleAnalyticsFacade.TrackClientCertificateUploadEvent(EventType.Fail, NetworkType.Ethernet, ex.Message));
        }
    }

    /// <summary>
    /// Invoked from the view; it passes the completed upload to the UI state through
    /// CertificateUploaded.
    /// </summary>
    [RelayCommand]
    private void SuccessAnimationFinished()
    {
        _uiState.CertificateUploaded();
    }
}
