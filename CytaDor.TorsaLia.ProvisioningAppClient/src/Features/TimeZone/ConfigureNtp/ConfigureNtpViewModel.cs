/*
 * Drives the NTP server entry step. Loading the page starts message handling, registers the view
 * with the UI state and fills the text box from app state, the client device or restored data.
 * Next first checks the text against a URL-like pattern. It then asks the network time service for
 * the time, unless the attached device already has that server or settings skip the check. A null
 * time moves the page to a connection-failed state, and pressing Next again in that state keeps
 * the server anyway. Success stores the server in app state and calls NtpAssigned.
 */
using alroZa.Core.Logging;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Input;

using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;

using Microsoft.Extensions.Logging;
using System.Windows;
using System.Text.RegularExpressions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.TimeZone.ConfigureNtp;

public partial class ConfigureNtpViewModel : ObservableRecipient, ILastVisitedPageAware, IRecipient<DeviceDetachedMessage>
{
    /// <summary>
    /// Allows an optional http or https scheme, then a host with at least one dot, then at least
    /// one more URL character. For example, "pool.ntp.org" matches but "localhost" fails. The 500
    /// ms timeout makes Match throw RegexMatchTimeoutException rather than run without limit.
    /// </summary>
    private readonly Regex _urlPattern = new(@"^(?:http(s)?:\/\/)?[\w.-]+(?:\.[\w\.-]+)+[\w\-\._~:/?#[\]@!\$&'\(\)\*\+,;=.]+$", RegexOptions.CultureInvariant, TimeSpan.FromMilliseconds(500));
    public const double ProgressBarValue = 60.0;
    private readonly IAppState _appState;
    private readonly ILog _log;
    private readonly INetworkTimeService _networkTimeService;
    private readonly IProvisioningAppClientSettings _settings;
    private readonly IUserInterfaceState _uiState;

    [ObservableProperty]
    private ErrorCodes? _errorCode;
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsSubmitButtonEnabled))]
    private string? _ntpServerUri;
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsSubmitButtonEnabled))]
    private ConfigureNtpViewState _state;

    /// <summary>
    /// Provided for ILastVisitedPageAware, and OnLoaded reads it back through
    /// RestoredViewTransientData.
    /// </summary>
    public object? TransientData => NtpServerUri;

    public bool IsSubmitButtonEnabled
    {
        get
        {
            // The button is off for blank text, during validation and while a format error stands.
            // NtpServerConnectionFailed leaves it on, so a second Next can accept the server.
            return !string.IsNullOrWhiteSpace(NtpServerUri) &&
                State is not ConfigureNtpViewState.ValidatingNtpServer and not ConfigureNtpViewState.InvalidNtpServer;
        }
    }

    public ConfigureNtpViewModel(
        IAppState appState,
        IUserInterfaceState uiState,
        ILog log,
        INetworkTimeService networkTimeService,
        IProvisioningAppClientSettings settings)
    {
        _appState = appState;
        _uiState = uiState;
        _log = log;
        _networkTimeService = networkTimeService;
        _settings = settings;
    }

    public void Receive(DeviceDetachedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        // ObservableRecipient delivers this only while IsActive is true, which OnLoaded sets and
        // OnUnloaded clears.
        _log.Information("Received information about device disconnected: {DeviceName}", message.Value.DeviceName);
        _uiState.ShowDeviceDisconnectedError();
    }

    [RelayCommand]
    private void OnAutoFocusElementLoaded(RoutedEventArgs e)
    {
        // Both logical focus and keyboard focus are set, so the element takes typing as soon as it
        // loads.
        if (e.OriginalSource is IInputElement element)
        {
            element.Focusable = true;
            element.Focus();
            System.Windows.Input.Keyboard.Focus(element);
        }
    }

    [RelayCommand]
    private void OnLoaded()
    {
        IsActive = true;

        _uiState.ViewStarted(this);

        // A server already chosen in app state wins, then the attached device's server, else an
        // empty string.
        NtpServerUri = _appState.NtpServer ?? _appState.ClientDevice?.NtpServer ?? string.Empty;

        if (_uiState.ViewRestored(this))
        {
            // On restore, app state still wins over transient data, and a non-string value becomes
            // null through the as cast.
            var ntpServerUri = _appState.NtpServer ?? _uiState.RestoredViewTransientData(this);
            if (ntpServerUri is not null)
            {
                NtpServerUri = ntpServerUri as string;
                _log.Information("View {ViewName} was restored to user with room name: {NtpServerUri}", nameof(ConfigureNtpViewModel), NtpServerUri);
            }
        }

        State = ConfigureNtpViewState.EnterNtpServer;
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        IsActive = false;
        _uiState.ViewFinished(this);

        // Resetting here means a later visit does not keep a stale connection-failed state.
        State = ConfigureNtpViewState.Default;
    }

    [RelayCommand]
    private void BackClicked()
    {
        // Back moves on through NtpAssigned without storing the edited text.
        _uiState.NtpAssigned();
    }

    [RelayCommand]
    private async Task NextClicked()
    {
        ArgumentNullException.ThrowIfNull(NtpServerUri);

        await ValidateNtpServer(NtpServerUri);
    }

    [RelayCommand]
    private void OnNtpServerChanged()
    {
        // Editing clears the format error and the connection-failed state, so the next Next
        // checks the edited text.
        if (State is ConfigureNtpViewState.InvalidNtpServer or ConfigureNtpViewState.NtpServerConnectionFailed)
        {
            State = ConfigureNtpViewState.EnterNtpServer;
        }
    }

    private async Task ValidateNtpServer(string ntpServerUri)
    {
        // This is the second Next after a failed connection, so the text is accepted without
        // another query.
        if (State == ConfigureNtpViewState.NtpServerConnectionFailed)
        {
            _appState.NtpServer = NtpServerUri;
            _uiState.NtpAssigned();
            return;
        }

        // Disables the submit button while the check runs.
        State = ConfigureNtpViewState.ValidatingNtpServer;

        if (!IsNtpServerUriValid(ntpServerUri))
        {
            ErrorCode = ErrorCodes.UnknownError;
            State = ConfigureNtpViewState.InvalidNtpServer;
            return;
        }

        if (!string.IsNullOrEmpty(ntpServerUri))
        {
            // The query runs only when a device is attached, its server differs ignoring case, and
            // settings do not skip the check. With no device, the comparison yields null rather
            // than false, so no query runs.
            if (_appState.ClientDevice?.NtpServer.Equals(ntpServerUri, StringComparison.OrdinalIgnoreCase) == false && !_settings.SkipNtpServerCheck)
            {
                var networkTime = await _networkTimeService.GetNetworkTime(ntpServerUri);
                _log.Information("NTP server {NtpServer} returned time {Time}", ntpServerUri, (object?)networkTime ?? "n/a");

                // From here the user can edit the text, which returns to EnterNtpServer, or press
                // Next again to keep it.
                if (networkTime == null)
                {
                    State = ConfigureNtpViewState.NtpServerConnectionFailed;
                    return;
                }
            }
        }

        _appState.NtpServer = NtpServerUri;
        _uiState.NtpAssigned();
    }

    private bool IsNtpServerUriValid(string ntpServerUri)
    {
        // Because of ^ and $, the whole string must match.
        return _urlPattern.Match(ntpServerUri).Success;
    }
}
