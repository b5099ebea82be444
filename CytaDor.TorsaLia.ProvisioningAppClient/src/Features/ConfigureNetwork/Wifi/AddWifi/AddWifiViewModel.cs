/*
 * View model for a page where the user types a Wi-Fi network name, picks a security protocol,
 * enters a password and, for enterprise protocols, a username, then asks the client device to join
 * that network. OnNextClicked sends the values through the SDK device manipulator, sets the view
 * to WaitingForNetworkConnection and then waits a configured timeout. While the page is active,
 * NetworkConnectionStatusChangedMessage deliveries can move the view to Success in the meantime.
 * SDK failures are mapped to a view state, a localized message and an analytics error type. Each
 * input edit clears error state and recomputes whether submit is enabled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;
using Fenlario.NET.Sdk.Networking.Status;
using Fenlario.NET.Sdk.Networking.WiFiConnection;
using System;
using System.Windows.Controls;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Wifi.AddWifi;

public partial class AddWifiViewModel : ObservableRecipient, IRecipient<NetworkConnectionStatusChangedMessage>
{
    private readonly IUserInterfaceState _uiState;
    private readonly ISdkDeviceManipulator _sdkDeviceManipulator;
    private readonly ILog _log;
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
    private readonly ProvisioningAppClientSettings _settings;

    /// <summary>
    /// Source of ClientDevice, which both the status message handler and the connect command read.
    /// </summary>
    [ObservableProperty] private IAppState _appState;

    [ObservableProperty] private bool _isFastTransition;

    [ObservableProperty] private string _networkName;

    [ObservableProperty] private IEnumerable<EnumValueDescription> _protocols;

    /// <summary>
    /// FastTransitionSupported and IsUsernameVisible are computed from this value, so the view is
    /// told to re-read them whenever it changes.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(FastTransitionSupported), nameof(IsUsernameVisible))]
    private WiFiAccessProtocol? _selectedProtocol;
    
    [ObservableProperty]
    private double _pageBackgroundYOffset;

    [ObservableProperty]
    private double _scrollViewerVerticalOffset;

    [ObservableProperty]
    private double _scrollableHeight;

    /// <summary>
    /// Drives what the page shows; only WaitingForNetworkConnection lets status messages and the
    /// timeout act.
    /// </summary>
    [ObservableProperty] private AddWifiViewState _viewState;
    
    [ObservableProperty] 
    private bool _isSubmitButtonEnabled;

    [ObservableProperty] private string _username = string.Empty;

    [ObservableProperty] private string _password = string.Empty;

    [ObservableProperty] private string _errorMessage = string.Empty;

    /// <summary>
    /// A SortedSet orders the entries by enum value rather than by initializer order, so the
    /// dropdown follows the enum's numbering.
    /// </summary>
    private static readonly IReadOnlyCollection<WiFiAccessProtocol> SupportedProtocols =
        new SortedSet<WiFiAccessProtocol> { WiFiAccessProtocol.WpaPersonal, WiFiAccessProtocol.WpaEnterprise, WiFiAccessProtocol.Wpa2Personal, WiFiAccessProtocol.Wpa2Enterprise };

    public AddWifiViewModel(IUserInterfaceState uiState, IAppState appState,
        ISdkDeviceManipulator sdkDeviceManipulator,
        ILog log, ProvisioningAppClientSettings settings, IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade)
    {
        // The backing field already holds string.Empty, so the generated setter sees no change and
        // raises neither a notification nor OnPasswordChanged.
        Password = string.Empty;
        _uiState = uiState;
        _appState = appState;
        _sdkDeviceManipulator = sdkDeviceManipulator;
        _log = log;
        _settings = settings;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
    }

    public void Receive(NetworkConnectionStatusChangedMessage message)
    {
        _log.Information("[AddWifiViewModel] Received information about network status");
        // Status messages that arrive after success, after an error or before the user submits are
        // ignored.
        if (message == null || AppState.ClientDevice == null || ViewState != AddWifiViewState.WaitingForNetworkConnection)
        {
            return;
        }

        SetViewState(AppState.ClientDevice);
    }

    /// <summary>
    /// Fast transition is offered only for the two WPA2 variants.
    /// </summary>
    public bool FastTransitionSupported => SelectedProtocol is WiFiAccessProtocol.Wpa2Personal or WiFiAccessProtocol.Wpa2Enterprise;

    /// <summary>
    /// A username is needed only for the enterprise variants.
    /// </summary>
    public bool IsUsernameVisible => SelectedProtocol is WiFiAccessProtocol.WpaEnterprise or WiFiAccessProtocol.Wpa2Enterprise;

    [RelayCommand]
    private void OnLoaded()
    {
        // Activating the ObservableRecipient registers it with the messenger so Receive starts
        // getting status messages; OnUnloaded undoes this. The protocol list is rebuilt on each
        // load.
        IsActive = true;
        Protocols = SupportedProtocols.Select(ProtocolToEnumValueDescription);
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
    
    [RelayCommand]
    private void ScrollChanged(ScrollChangedEventArgs args)
    {
        // Only events raised by a ScrollViewer update the offsets.
        if (args.Source is ScrollViewer)
        { 
            // The background is shifted by the negated scroll offset so it moves together with the
            // content; the bound offset keeps the scroll viewer's own position.
            PageBackgroundYOffset = -args.VerticalOffset;
            ScrollViewerVerticalOffset = args.VerticalOffset;
        }
    }
    
    [RelayCommand]
    private void SuccessAnimationFinished()
    {
        // The animation's end leads to the next step only if the view is still in Success.
        if (ViewState == AddWifiViewState.Success)
        {
            _uiState.NetworkConnectionEstablished();
        }
    }

    /// <summary>
    /// IncludeCancelCommand also generates NextClickedCancelCommand, which cancels the token passed
    /// here; the timeout fallback uses it.
    /// </summary>
    [RelayCommand(IncludeCancelCommand = true)]
    private async Task OnNextClicked(CancellationToken token)
    {
        // Without a device, a network name or a protocol, the command does nothing and the view
        // state is unchanged.
        if (AppState.ClientDevice == null || NetworkName == null || SelectedProtocol == null)
        {
            return;
        }

        try
        {
            // Set before the SDK call so a status message arriving while the call is still running
            // is already accepted by Receive.
            ViewState = AddWifiViewState.WaitingForNetworkConnection;

            await _sdkDeviceManipulator.ConnectToWiFiWithPasswordOrCredentials(AppState.ClientDevice.SerialNumber,
                NetworkName,
                SelectedProtocol.Value,
                IsFastTransition,
                Password,
                Username);

            // If a status message reaches Success first, this delay still runs to its end but
            // changes nothing.
            await TimeoutFallbackWhenNetworkEventNotSet(token);
        }
        catch (WiFiConnectException e) when (e.Reason == WiFiConnectExceptionReason.WrongNameOrProtocol)
        {
            // Filtered catches are tried in order; WiFiConnectException reasons not listed here
            // fall through to the unfiltered WiFiConnectException catch below.
            HandleConnectionError(AddWifiViewState.GeneralError, Resources.App_WifiConnection_InvalidNetworkNameOrProtocolOrFastTransition_Error_Label, WifiErrorType.InvalidNetworkNameOrProtocolOrFastTransition, e);
        }
        catch (WiFiConnectException e) when (e.Reason == WiFiConnectExceptionReason.WrongPassword)
        {
            HandleConnectionError(AddWifiViewState.PasswordError, Resources.App_WifiConnection_InvalidPassword_Error, WifiErrorType.InvalidPassword, e);
        }
        catch (WiFiConnectException e) when (e.Reason == WiFiConnectExceptionReason.EapFailure)
        {
            HandleConnectionError(AddWifiViewState.PasswordError, Resources.App_WifiConnection_InvalidPassword_Error, WifiErrorType.EapFailure, e);
        }
        catch (WiFiConnectException e) when (e.Reason == WiFiConnectExceptionReason.InvalidDeviceConfig)
        {
            HandleConnectionError(AddWifiViewState.PasswordError, Resources.App_WifiConnection_InvalidDeviceConfig_Error_Label, WifiErrorType.InvalidDeviceConfig, e);
        }
        catch (WiFiConnectException e)
        {
            HandleConnectionError(AddWifiViewState.GeneralError, Resources.Errors_UnknownError_Header, WifiErrorType.Unknown, e);
        }
        catch (InvalidWiFiParametersException e) when (e.Reason == InvalidWiFiParametersReason.InvalidPasswordLength)
        {
            HandleConnectionError(AddWifiViewState.PasswordError, Resources.App_WifiConnection_InvalidPasswordLength_Error, WifiErrorType.InvalidPasswordLength, e);
        }
        catch (InvalidWiFiParametersException e) when (e.Reason == InvalidWiFiParametersReason.InvalidNetworkNameLength)
        {
            HandleConnectionError(AddWifiViewState.NetworkNameError, Resources.App_WifiConnection_InvalidNetworkNameLength_Error, WifiErrorType.InvalidNetworkNameLength, e);
        }
        catch (InvalidWiFiParametersException e) when (e.Reason == InvalidWiFiParametersReason.PasswordNeeded)
        {
            HandleConnectionError(AddWifiViewState.PasswordError, Resources.App_WifiConnection_PasswordRequired_Error_Label, WifiErrorType.PasswordRequired, e);
        }
        catch (Exception e)
        {
            HandleConnectionError(AddWifiViewState.GeneralError, Resources.Errors_UnknownError_Header, WifiErrorType.Unknown, e);
        }
    }

    private void HandleConnectionError(AddWifiViewState newViewState, string errorMessage, WifiErrorType googleAnalyticsWifiErrorType, Exception ex)
    {
        // Analytics are fired without awaiting, so tracking does not delay showing the error.
        TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackWifiConnectExceptionEvent(googleAnalyticsWifiErrorType.ToString(), "Add Wifi network",
            NetworkLoginType.Password, SelectedProtocol?.ToString()));
        _log.Error(ex, "Failed to connect to WiFi network");
        ErrorMessage = errorMessage;
        ViewState = newViewState;
        
        // Only general errors scroll to the top; field-specific errors keep the current scroll
        // position.
        if (newViewState == AddWifiViewState.GeneralError)
        {
            ScrollToTop();
        }
    }

    private void SetViewState(ClientDevice device)
    {
        // Success needs all three: an IP address different from Constants.InitialIpAddress, the
        // Connected flag, and a view still waiting. Otherwise nothing changes.
        if (device.IpAddress != Constants.InitialIpAddress && device.Connected && ViewState == AddWifiViewState.WaitingForNetworkConnection)
        {
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackWifiConnectedEvent("Add Wifi network", NetworkLoginType.Password, SelectedProtocol?.ToString()));
            _log.Information("[AddWifiViewModel] Set state to Success {@Data}", new { IpAddress = device.IpAddress, ConnectedToWifi = device.Connected });
            
            ScrollToTop();
            ViewState = AddWifiViewState.Success;
            // Success is excluded from the reset inside SubmitButtonEnabledCheck, so this only
            // recomputes the button.
            SubmitButtonEnabledCheck();
        }
        // If the device is not connected yet, the view keeps waiting for a later status message
        // or the timeout.
    }
    
    private void ClearErrorState()
    {
        ErrorMessage = string.Empty;

        // Only PasswordError is reset here, but SubmitButtonEnabledCheck then turns every state
        // except GeneralError and Success into Default. That includes NetworkNameError and
        // WaitingForNetworkConnection, so an edit while waiting stops later status messages and
        // the timeout from acting.
        if (ViewState == AddWifiViewState.PasswordError)
        {
            ViewState = AddWifiViewState.Default;
        }
        SubmitButtonEnabledCheck();
    }
    
    private void SubmitButtonEnabledCheck()
    {
        if (ViewState != AddWifiViewState.GeneralError && ViewState != AddWifiViewState.Success)
        {
            ViewState = AddWifiViewState.Default;
        }

        // Example: WpaEnterprise, name "Home", password "x", empty username gives true here and
        // false after the username check below. A null protocol turns ToString into null, which
        // keeps the button disabled.
        var isSubmitButtonEnabled = !string.IsNullOrWhiteSpace(Password) && !string.IsNullOrWhiteSpace(NetworkName) 
                                && !string.IsNullOrEmpty(SelectedProtocol?.ToString()); 
        
        if (SelectedProtocol is WiFiAccessProtocol.WpaEnterprise or WiFiAccessProtocol.Wpa2Enterprise)
        {
            isSubmitButtonEnabled = isSubmitButtonEnabled && !string.IsNullOrWhiteSpace(Username);
        }
        IsSubmitButtonEnabled = isSubmitButtonEnabled;
    }

    private async Task TimeoutFallbackWhenNetworkEventNotSet(CancellationToken token)
    {
        // Cancelling the token ends this delay early with an exception instead of reaching the
        // check below.
        await Task.Delay(TimeSpan.FromSeconds(_settings.NetworkConnectionTimeoutInSeconds), token);

        // Reached after a status message has already moved the view on only if it is still
        // waiting; in that case the attempt is treated as timed out.
        if (ViewState == AddWifiViewState.WaitingForNetworkConnection)
        {
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackWifiConnectExceptionEvent(
                WifiErrorType.WaitingForNetworkConnection.ToString(),
                "Add Wifi network",
                NetworkLoginType.Password,
                SelectedProtocol?.ToString()));
            // Puts the view back to Default and recomputes the button so the user can submit
            // again.
            SubmitButtonEnabledCheck();
            // The command is still running at this point, so the cancel command can execute; the
            // delay has already finished, so the cancellation does not throw here.
            if (NextClickedCancelCommand.CanExecute(null))
                NextClickedCancelCommand.Execute(null);
            
        }
    }

    private EnumValueDescription ProtocolToEnumValueDescription(WiFiAccessProtocol protocol)
    {
        // All four entries in SupportedProtocols have a label; any other value would get an empty
        // description.
        var description = protocol switch
        {
            WiFiAccessProtocol.WpaPersonal => Resources.App_WiFiSecurity_WpaPersonal,
            WiFiAccessProtocol.WpaEnterprise => Resources.App_WiFiSecurity_WpaEnterprise,
            WiFiAccessProtocol.Wpa2Personal => Resources.App_WiFiSecurity_Wpa2Personal,
            WiFiAccessProtocol.Wpa2Enterprise => Resources.App_WiFiSecurity_Wpa2Enterprise,
            _ => string.Empty
        };

        return new EnumValueDescription { Value = protocol, Description = description };
    }
    
    partial void OnUsernameChanged(string value) => ClearErrorState();

    partial void OnPasswordChanged(string value) => ClearErrorState();

    partial void OnIsFastTransitionChanged(bool value) => ClearErrorState();

    partial void OnNetworkNameChanged(string value) => ClearErrorState();

    /// <summary>
    /// ClearErrorState runs first; the resets below can change IsFastTransition or Username, and
    /// each such change runs ClearErrorState again through its own handler.
    /// </summary>
    partial void OnSelectedProtocolChanged(WiFiAccessProtocol? value)
    {
        ClearErrorState();

        ResetFastTransitionIfFieldIsHidden();
        ResetUsernameIfFieldIsHidden();
    }

    /// <summary>
    /// Keeps a hidden fast transition choice from being sent with a protocol that does not offer
    /// it.
    /// </summary>
    private void ResetFastTransitionIfFieldIsHidden()
    {
        if (!FastTransitionSupported)
        {
            IsFastTransition = false;
        }
    }

    /// <summary>
    /// Keeps a hidden username from being sent with a personal protocol or from affecting the
    /// submit check.
    /// </summary>
    private void ResetUsernameIfFieldIsHidden()
    {
        if (!IsUsernameVisible)
        {
            Username = string.Empty;
        }
    }
    
    /// <summary>
    /// Only the bound offset is set; PageBackgroundYOffset is updated only by later scroll events.
    /// </summary>
    private void ScrollToTop()
    {
        ScrollViewerVerticalOffset = 0;
    }
}
