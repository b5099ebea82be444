/*
 * View model for the page where the user enters a password, and a username for enterprise
 * protocols, to connect the device to the Wi-Fi network held in the app state. Pressing Next puts
 * the view in Connecting, asks the SDK to connect, then waits a configured time. Network status
 * messages that arrive through the messenger during that wait move the view to Connected once the
 * device reports an address and a connection. If the wait ends while the view is still Connecting,
 * or the SDK call throws, the view shows an error and analytics record the failure. The Loaded and
 * Unloaded commands turn message delivery on and off, so status changes are handled only while the
 * page is shown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using alroZa.Core.Logging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;
using Fenlario.NET.Sdk.Networking.Status;
using Fenlario.NET.Sdk.Networking.WiFiConnection;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.ConfigureWifi;

public partial class ConfigureWifiViewModel : ObservableRecipient, IRecipient<NetworkConnectionStatusChangedMessage>
{
    private readonly IUserInterfaceState _uiState;
    private readonly ISdkDeviceManipulator _sdkDeviceManipulator;
    private readonly ILog _log;
    private readonly int _networkConnectionTimeoutInSeconds;
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
    /// <summary>
    /// The first protocol listed for the network, chosen once in the constructor; it sets the
    /// access protocol and fast-transition flag sent to the SDK, whether a username is needed, and
    /// the protocol name reported to analytics.
    /// </summary>
    private readonly WiFiConnectionProtocol _wifiConnectionProtocol;

    [ObservableProperty]
    private IAppState _appState;
    [ObservableProperty]
    private ConfigureWifiViewState _viewState;

    [ObservableProperty]
    private bool _isSubmitButtonEnabled;

    [ObservableProperty]
    private string _password = string.Empty;

    [ObservableProperty]
    private string _username = string.Empty;

    [ObservableProperty]
    private string _errorMessage = string.Empty;

    /// <summary>
    /// Enterprise protocols connect with username and password, personal ones with a password only.
    /// Must match the enterprise check in SubmitButtonEnabledCheck, so the username field shows
    /// exactly when a username is required to submit.
    /// </summary>
    public bool IsUsernameVisible => _wifiConnectionProtocol?.AccessProtocol is WiFiAccessProtocol.WpaEnterprise or WiFiAccessProtocol.Wpa2Enterprise;

    public ConfigureWifiViewModel(
        IUserInterfaceState uiState,
        IAppState appState,
        ISdkDeviceManipulator sdkDeviceManipulator,
        ILog log,
        IProvisioningAppClientSettings settings,
        IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade)
    {
        _uiState = uiState;
        _appState = appState;
        _sdkDeviceManipulator = sdkDeviceManipulator;
        _log = log;
        // Falls back to 30 seconds when no settings object is given. This is how long a Wi-Fi
        // attempt waits for a status message.
        _networkConnectionTimeoutInSeconds = settings?.NetworkConnectionTimeoutInSeconds ?? 30;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
        // Without a network there is nothing to connect to, so construction fails instead of
        // leaving a view model with no protocol.
        if (_appState.WifiNetwork == null)
        {
            throw new ArgumentException("Network is not available.");
        }

        // First throws if the network lists no protocols, and only this first protocol is ever
        // used.
        _wifiConnectionProtocol = _appState.WifiNetwork.Protocols.First();
    }

    /// <summary>
    /// While Connecting, a null message or a missing client device is ignored; in any other state a
    /// missing device makes ThrowIfNull throw. Otherwise the device's current state is checked for
    /// a completed connection and the submit button is re-evaluated.
    /// </summary>
    public void Receive(NetworkConnectionStatusChangedMessage message)
    {
        if (ViewState == ConfigureWifiViewState.Connecting)
        {
            if (message == null)
            {
                return;
            }
            
            if (AppState.ClientDevice == null)
            {
                return;
            }
        }

        _log.Information("[ConfigureWifiViewModel] Received information about network status");;
        ArgumentNullException.ThrowIfNull(AppState.ClientDevice);
        SetViewState(AppState.ClientDevice);
    }

    [RelayCommand]
    private void OnLoaded()
    {
        // Each visit starts with an empty password; when this changes the value, OnPasswordChanged
        // re-runs validation.
        Password = string.Empty;
        // Activating the recipient registers it with the messenger so Receive starts getting
        // status messages; OnUnloaded deactivates it again.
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
        _uiState.WifiConfigurationCancelled();
    }
    
    /// <summary>
    /// Runs on every password or username edit: an edit dismisses any shown error and returns an
    /// error state to Default, after which the submit button can be enabled again.
    /// </summary>
    private void UpdateValidationState()
    {
        ClearErrorState();
        SubmitButtonEnabledCheck();
    }
    
    private void ClearErrorState()
    {
        ErrorMessage = string.Empty;
        // Connecting and Connected are left unchanged, so editing during an attempt neither resets
        // it nor enables submit.
        if (ViewState is ConfigureWifiViewState.GeneralError or ConfigureWifiViewState.PasswordError)
        {
            ViewState = ConfigureWifiViewState.Default;
        }
    }

    [RelayCommand(IncludeCancelCommand = true)]
    private async Task OnNextClicked(CancellationToken token)
    {
        // Set before the SDK call so that status messages arriving during the call or the wait
        // count as part of this attempt.
        ViewState = ConfigureWifiViewState.Connecting;
        if (AppState.ClientDevice == null || AppState.WifiNetwork == null) return;

        try
        {
            await _sdkDeviceManipulator.ConnectToWiFiWithPasswordOrCredentials(AppState.ClientDevice.SerialNumber,
                AppState.WifiNetwork.Name, _wifiConnectionProtocol.AccessProtocol, _wifiConnectionProtocol.FastTransition, Password, Username);
            // The connect call returning does not mean success; success comes from Receive setting
            // Connected. This waits the configured timeout, 30 seconds by default, and reports an
            // error if that has not happened.
            await TimeoutFallbackWhenNetworkEventNotSet(token);
        }
        catch (WiFiConnectException ex) when (ex.Reason == WiFiConnectExceptionReason.WrongNameOrProtocol)
        {
            // The filtered catches are tried in order, so each known reason gets its own message
            // and analytics type before the unfiltered WiFiConnectException catch takes the rest.
            HandleConnectionError(ConfigureWifiViewState.GeneralError, Resources.App_WifiConnection_InvalidNetworkNameOrProtocolOrFastTransition_Error_Label, WifiErrorType.InvalidNetworkNameOrProtocolOrFastTransition, ex);
        }
        catch (WiFiConnectException ex) when (ex.Reason == WiFiConnectExceptionReason.WrongPassword)
        {
            // Password-related failures set PasswordError and name or protocol failures set
            // GeneralError, each with a message from the localized resources.
            HandleConnectionError(ConfigureWifiViewState.PasswordError, Resources.App_WifiConnection_InvalidPassword_Error, WifiErrorType.InvalidPassword, ex);
        }
        catch (WiFiConnectException ex) when (ex.Reason == WiFiConnectExceptionReason.EapFailure)
        {
            // An EAP failure shows the same wrong-password message but is recorded under its own
            // analytics type.
            HandleConnectionError(ConfigureWifiViewState.PasswordError, Resources.App_WifiConnection_InvalidPassword_Error, WifiErrorType.EapFailure, ex);
        }
        catch (WiFiConnectException ex) when (ex.Reason == WiFiConnectExceptionReason.InvalidDeviceConfig) 
        {
            HandleConnectionError(ConfigureWifiViewState.PasswordError, Resources.App_WifiConnection_InvalidDeviceConfig_Error_Label, WifiErrorType.InvalidDeviceConfig, ex);
        }
        catch (WiFiConnectException ex)
        {
            HandleConnectionError(ConfigureWifiViewState.GeneralError, Resources.Errors_UnknownError_Header, WifiErrorType.Unknown, ex);
        }
        catch (InvalidWiFiParametersException ex) when (ex.Reason == InvalidWiFiParametersReason.InvalidPasswordLength)
        {
            HandleConnectionError(ConfigureWifiViewState.PasswordError, Resources.App_WifiConnection_InvalidPasswordLength_Error, WifiErrorType.InvalidPasswordLength, ex);
        }
        catch (InvalidWiFiParametersException ex) when (ex.Reason == InvalidWiFiParametersReason.InvalidNetworkNameLength)
        {
            HandleConnectionError(ConfigureWifiViewState.GeneralError, Resources.App_WifiConnection_InvalidNetworkNameLength_Error, WifiErrorType.InvalidNetworkNameLength, ex);
        }
        catch (InvalidWiFiParametersException ex) when (ex.Reason == InvalidWiFiParametersReason.PasswordNeeded)
        {
            HandleConnectionError(ConfigureWifiViewState.PasswordError, Resources.App_WifiConnection_PasswordRequired_Error_Label, WifiErrorType.PasswordRequired, ex);
        }
        catch (Exception ex)
        {
            // Anything else, including cancellation during the wait, is shown as an unknown error.
            HandleConnectionError(ConfigureWifiViewState.GeneralError, Resources.Errors_UnknownError_Header, WifiErrorType.Unknown, ex);
        }
    }
    
    /// <summary>
    /// Records the failure in analytics without awaiting it, logs the exception, then sets the
    /// message and the error state. Because the state leaves Connecting, a later timeout check or
    /// status message no longer changes it.
    /// </summary>
    private void HandleConnectionError(ConfigureWifiViewState newViewState, string errorMessage, WifiErrorType googleAnalyticsWifiErrorType, Exception ex)
    {
        TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackWifiConnectExceptionEvent(googleAnalyticsWifiErrorType.ToString(), "Wifi selected", NetworkLoginType.Password, _wifiConnectionProtocol.AccessProtocol.ToString()));
        _log.Error(ex, "Failed to connect to the selected WiFi network.");
        ErrorMessage = errorMessage;
        ViewState = newViewState;
        
    }

    private void SetViewState(Library.Common.Models.ClientDevice device)
    {
        // Success needs all three conditions: the address differs from Constants.InitialIpAddress,
        // an attempt is in progress, and the device reports Connected. For example, a message with
        // a new address but Connected false leaves the view Connecting, so the timeout can still
        // fail it.
        if (device.IpAddress != Constants.InitialIpAddress && ViewState == ConfigureWifiViewState.Connecting && device.Connected)
        {
            TaskHelper.RunAndForget(() =>
                _provisioningGoogleAnalyticsFacade.TrackWifiConnectedEvent(
                    "Wifi selected", NetworkLoginType.Password,
                    _wifiConnectionProtocol.AccessProtocol.ToString()));
            _log.Information("[ConfigureWifiViewModel] Set state to Success {@Data}", new { device.IpAddress, device.Connected });
            ViewState = ConfigureWifiViewState.Connected;
        }
        // Runs on every status message so the submit button matches the state just set; after
        // success it stays disabled because the state is no longer Default.
        SubmitButtonEnabledCheck();
    }

    private void SubmitButtonEnabledCheck()
    {
        // A whitespace-only password counts as empty. Submitting is possible only from Default.
        // Enterprise protocols also need a username.
        var isSubmitButtonEnabled = !string.IsNullOrWhiteSpace(Password) && ViewState == ConfigureWifiViewState.Default;
        if (_wifiConnectionProtocol.AccessProtocol is WiFiAccessProtocol.WpaEnterprise or WiFiAccessProtocol.Wpa2Enterprise)
        {
            isSubmitButtonEnabled &= !string.IsNullOrWhiteSpace(Username);
        }
        IsSubmitButtonEnabled = isSubmitButtonEnabled;
    }

    private async Task TimeoutFallbackWhenNetworkEventNotSet(CancellationToken token)
    {
        // Cancelling the token ends the wait early by throwing, so the check below is skipped and
        // the general catch in OnNextClicked handles it.
        await Task.Delay(TimeSpan.FromSeconds(_networkConnectionTimeoutInSeconds), token);

        // No network connected event arrived in the expected timeout period ⇒ report error.
        if (ViewState == ConfigureWifiViewState.Connecting)
        {
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackWifiConnectExceptionEvent(WifiErrorType.WaitingForNetworkConnection.ToString(), "Wifi selected", NetworkLoginType.Password, _wifiConnectionProtocol.AccessProtocol.ToString()));
            ErrorMessage = Resources.Errors_UnknownError_Header;
            ViewState = ConfigureWifiViewState.GeneralError;
            // Requests cancellation of the running Next command's token; CanExecute keeps this
            // from running when no command run is active.
            if (NextClickedCancelCommand.CanExecute(null))
            {
                NextClickedCancelCommand.Execute(null);
            }
        }
    }
    
    [RelayCommand]
    private void SuccessAnimationFinished()
    {
        // Moving on to the next step waits until the success animation finishes, and happens only
        // if the view is still Connected.
        if (ViewState == ConfigureWifiViewState.Connected)
        {
            _uiState.NetworkConnectionEstablished();
        }
    }

    /// <summary>
    /// The toolkit's generated setters call these hooks after a value changes, so every edit
    /// re-runs validation.
    /// </summary>
    partial void OnPasswordChanged(string value)
    {
        UpdateValidationState();
    }
    
    partial void OnUsernameChanged(string value)
    {
        UpdateValidationState();
    }
}
