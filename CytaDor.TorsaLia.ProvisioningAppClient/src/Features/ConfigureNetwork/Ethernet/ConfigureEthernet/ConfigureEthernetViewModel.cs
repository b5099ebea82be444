/*
 * Runs the Ethernet credential screen, where the user enters a user name and password and the
 * device is asked to join the network with them. NextClicked sends the credentials to the device,
 * then waits a timeout set in settings. During that wait, network status messages go to
 * SetViewState, which either declares success and cancels the wait, or leaves the timeout to mark
 * the credentials invalid. Each submission raises RetryCounter, and once it reaches three a
 * failure shows an error whose command cancels the Ethernet flow. Messages arrive only while
 * IsActive is true, which OnLoaded and OnUnloaded toggle.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Controls;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Models.Errors;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Ethernet.ConfigureEthernet;

public partial class ConfigureEthernetViewModel : ObservableRecipient, IRecipient<NetworkConnectionStatusChangedMessage>, IRecipient<DeviceDetachedMessage>
{
    public const double ProgressBarValue = 75d;

    private readonly IUserInterfaceState _uiState;
    private readonly ILog _log;
    private readonly IAppState _appState;
    private readonly ISdkDeviceManipulator _deviceManipulator;
    private readonly IProvisioningAppClientSettings _settings;
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
    /// <summary>
    /// Read once in the constructor, so a later change to the settings value does not affect this
    /// instance's wait.
    /// </summary>
    private int _networkConnectionTimeoutInSeconds;

    /// <summary>
    /// Only this EAP method, compared case-insensitively in SetViewState, can produce a successful
    /// connection state.
    /// </summary>
    private const string PeapMSChapV2 = "PeapMschapv2";

    public ConfigureEthernetViewModel(IUserInterfaceState uiState, ILog log, IAppState appState, ISdkDeviceManipulator deviceManipulator, IProvisioningAppClientSettings settings, IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade)
    {
        _uiState = uiState;
        _log = log;
        _appState = appState;
        _deviceManipulator = deviceManipulator;
        _settings = settings;
        _networkConnectionTimeoutInSeconds = _settings.NetworkConnectionTimeoutInSeconds;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
    }

    [ObservableProperty]
    private bool _isSubmitButtonEnabled;

    [ObservableProperty]
    private string _userName = string.Empty;

    [ObservableProperty]
    private string _password = string.Empty;

    [ObservableProperty]
    private ConfigureEthernetViewState _state;

    [ObservableProperty]
    private int _retryCounter;

    [ObservableProperty]
    private TogglePasswordBoxState _passwordBoxState;

    /// <summary>
    /// A disconnect always sends the user back to the connect page, whatever the current state. A
    /// connect only triggers a state evaluation while a client device is known.
    /// </summary>
    public void Receive(NetworkConnectionStatusChangedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);

        _log.Information("Received information about network status: connected: {connected}", message.IsConnected);

        if (_appState.ClientDevice is null)
        {
            return;
        }

        if (!message.IsConnected)
        {
            _log.Information("Ethernet cable detached from device. Switching back to connect page");
            _uiState.EthernetConnectionLost();
            return;
        }

        ArgumentNullException.ThrowIfNull(_appState.ClientDevice, nameof(_appState.ClientDevice));
        _log.Information("Received information about network status");
        SetViewState(_appState.ClientDevice);
    }

    /// <summary>
    /// Shows the disconnected error whatever state the screen is in.
    /// </summary>
    public void Receive(DeviceDetachedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);

        _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
        _uiState.ShowDeviceDisconnectedError();
    }

    /// <summary>
    /// Applies the same clearing and enable check as OnPasswordChanged, but is reached through a
    /// command instead of a generated property hook.
    /// </summary>
    [RelayCommand]
    private void UserNameChanged()
    {
        ClearErrorState();
        SubmitButtonEnabledCheck();
    }

    [RelayCommand]
    private void OnLoaded()
    {
        // Activating the ObservableRecipient registers the IRecipient handlers with the messenger,
        // so status messages are only handled while the page is loaded.
        IsActive = true;

        _uiState.ViewStarted(this);
        State = ConfigureEthernetViewState.EnterCredentials;
        // Resetting here means the three-attempt limit counts attempts per visit to the page.
        RetryCounter = 0;
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        // Deactivating unregisters the message handlers, so messages that arrive after unload no
        // longer change this view model.
        IsActive = false;
        _uiState.ViewFinished(this);
        State = ConfigureEthernetViewState.Default;
    }

    [RelayCommand]
    private void OnAutoFocusElementLoaded(RoutedEventArgs e)
    {
        if (e.OriginalSource is IInputElement element)
        {
            element.Focusable = true;
            element.Focus();
            Keyboard.Focus(element);
        }
    }

    /// <summary>
    /// IncludeCancelCommand generates NextClickedCancelCommand. SetViewState and the timeout use it
    /// to cancel this command's token.
    /// </summary>
    [RelayCommand(IncludeCancelCommand = true)]
    private async Task NextClicked(CancellationToken token)
    {
        try
        {
            await SetNetworkCredentialsAsync(Password, UserName, token);
        }
        catch (OperationCanceledException)
        {
            _log.Information("Next Clicked Command was cancelled. => State: {state}", State);
        }
    }

    [RelayCommand]
    private void BackClicked()
    {
        _uiState.EthernetCredentialsCanceled();
    }

    [RelayCommand]
    private void SuccessAnimationFinished()
    {
        if (State == ConfigureEthernetViewState.ConnectionSuccessful)
        {
            _uiState.NetworkConnectionEstablished();
        }
    }

    private void SubmitButtonEnabledCheck()
    {
        // The user name must contain non-whitespace, while the password only has to be non-empty,
        // so a password of "  " is accepted. The button stays disabled while credentials are being
        // validated or marked invalid.
        IsSubmitButtonEnabled = !string.IsNullOrWhiteSpace(UserName)
                                && !string.IsNullOrEmpty(Password)
                                && State is not (ConfigureEthernetViewState.ValidateCredentials or ConfigureEthernetViewState.InvalidCredentials);

        _log.Information("Submit form button state {result}. State: {state}", IsSubmitButtonEnabled, State);
    }

    partial void OnPasswordChanged(string value)
    {
        ClearErrorState();
        SubmitButtonEnabledCheck();
    }

    private void ClearErrorState()
    {
        // Only the invalid state is cleared. Editing during validation leaves ValidateCredentials
        // in place.
        if (State == ConfigureEthernetViewState.InvalidCredentials)
        {
            PasswordBoxState = TogglePasswordBoxState.Default;
            State = ConfigureEthernetViewState.EnterCredentials;
        }
    }

    private void SetViewState(Library.Common.Models.ClientDevice device)
    {
        _log.Information("State updating {@State}", new { device.Connected, State, device.IpAddress });

        // Success needs all three conditions: an IP address other than the initial one, a pending
        // validation, and the expected EAP method. The running command is cancelled so its timeout
        // cannot later overwrite the success state.
        if (device.IpAddress != Constants.InitialIpAddress && State is ConfigureEthernetViewState.ValidateCredentials && string.Equals(device.EapMethod, PeapMSChapV2, StringComparison.OrdinalIgnoreCase))
        {
            if (NextClickedCancelCommand.CanExecute(null))
            {
                NextClickedCancelCommand.Execute(null);
            }

            _log.Information("Set state to ConnectionSuccessful");
            State = ConfigureEthernetViewState.ConnectionSuccessful;
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackEthernetConfigurationEvent("success", NetworkLoginType.Password));
        }
        else if (IsSubmitButtonEnabled && !NextClickedCommand.IsRunning)
        {
            _log.Information("Set state to InvalidCredentials. EapMethod {method}", device.EapMethod);
            State = ConfigureEthernetViewState.InvalidCredentials;
            PasswordBoxState = TogglePasswordBoxState.Invalid;
            RetryFallbackCheck();
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackInvalidCredentialsEthernetEvent());
        }

        // Recomputes the button state after any state change above.
        SubmitButtonEnabledCheck();
    }

    private void RetryFallbackCheck()
    {
        // The counter is raised before each validation. For example, the third Next sets it to 3,
        // and a failure of that attempt shows the error.
        if (RetryCounter >= 3)
        {
            _log.Information("Set state to RetryFailed {State} with counter {RetryCount}", State, RetryCounter);

            // The error's command runs HandleNetworkAuthenticationRetryFailed, which cancels the
            // Ethernet connection flow.
            _uiState.ShowDeviceDisconnectedError(
                new ErrorDetails(
                    0,
                    Resources.ConfigureAuthenticationPage_Header,
                    string.Empty,
                    Resources.ConfigureEthernetPage_Retry_Error_Text),
                NetworkAuthenticationRetryFailedCommand,
                Resources.ConfigureEthernetPage_Retry_Error_Command);
        }
    }

    private async Task SetNetworkCredentialsAsync(string password, string userName, CancellationToken token)
    {
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice, nameof(_appState.ClientDevice));
        RetryCounter++;
        _log.Information("Retry Counter {RetryCounter}", RetryCounter);

        // Entering ValidateCredentials disables submission and is the state both the status
        // handler and the timeout check for.
        State = ConfigureEthernetViewState.ValidateCredentials;
        // The outcome is not returned here. It arrives later as a
        // NetworkConnectionStatusChangedMessage or as the timeout.
        await _deviceManipulator.SetEthernetWithCredentials(_appState.ClientDevice.SerialNumber, userName, password);
        await TimeoutFallbackWhenCredentialsNotSet(token);
    }

    private async Task TimeoutFallbackWhenCredentialsNotSet(CancellationToken token)
    {
        // If SetViewState cancels the token, this throws OperationCanceledException, which
        // NextClicked catches, and the checks below are skipped.
        await Task.Delay(TimeSpan.FromSeconds(_networkConnectionTimeoutInSeconds), token);

        if (NextClickedCancelCommand.CanExecute(null))
        {
            NextClickedCancelCommand.Execute(null);
        }

        // Reaching here still validating means no successful status arrived within the timeout.
        // The retry check runs before the state becomes invalid.
        if (State is ConfigureEthernetViewState.ValidateCredentials)
        {
            RetryFallbackCheck();
            State = ConfigureEthernetViewState.InvalidCredentials;
            PasswordBoxState = TogglePasswordBoxState.Invalid;
            SubmitButtonEnabledCheck();
        }
    }

    /// <summary>
    /// Builds a new command instance on every access.
    /// </summary>
    private IRelayCommand<ErrorDetails> NetworkAuthenticationRetryFailedCommand =>
        new RelayCommand<ErrorDetails>(HandleNetworkAuthenticationRetryFailed);

    private void HandleNetworkAuthenticationRetryFailed(ErrorDetails details)
    {
        _log.Information(nameof(HandleNetworkAuthenticationRetryFailed));
        _uiState.EthernetConnectionCanceled();
    }
}
