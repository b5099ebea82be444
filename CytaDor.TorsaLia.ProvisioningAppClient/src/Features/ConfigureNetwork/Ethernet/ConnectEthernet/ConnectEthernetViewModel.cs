/*
 * Drives the Ethernet connection step by deriving a view state from the shared client device's
 * connected flag and IP address and from whether the authentication question was answered. Each
 * state change recalculates the call-to-action row height and reports a success event to
 * analytics. OnLoaded turns on message handling and registers the view with UI state, restoring
 * any saved EAP method. OnUnloaded turns message handling off and resets the state to Default.
 * While active, device-detached and network-status messages either show a disconnect error or
 * re-derive the state, and Next sends an analytics start event before passing the chosen EAP
 * method to the matching UI-state transition.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using alroZa.Core.Logging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.ViewModels;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;
using System.Windows;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.Ethernet.ConnectEthernet;

public partial class
    ConnectEthernetViewModel : ObservableRecipient, ILastVisitedPageAware, IRecipient<DeviceDetachedMessage>,
        IRecipient<NetworkConnectionStatusChangedMessage>, INavigationAware
{
    public const double ProgressBarValue = 75;
    private readonly IAppState _appState;
    private readonly IUserInterfaceState _uiState;
    private readonly ILog _log;
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
    private readonly IResourceProvider _resourceProvider;
    
    /// <summary>
    /// Null means nothing is chosen yet. A change also raises a notification for
    /// IsNextButtonEnabled, so the button's binding stays in sync.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsNextButtonEnabled))]
    private EapMethod? _selectedEapMethod;
    /// <summary>
    /// Starts at zero height and is recalculated on every ViewState change.
    /// </summary>
    [ObservableProperty] private GridLength _ctaRowHeight = new(0);
    [ObservableProperty] private ConnectEthernetViewState _viewState;

    /// <summary>
    /// Next does nothing until a method is selected.
    /// </summary>
    public bool IsNextButtonEnabled => SelectedEapMethod is not null;

    /// <summary>
    /// OnLoaded expects the data returned by RestoredViewTransientData to be an EapMethod, which
    /// matches what is exposed here.
    /// </summary>
    public object? TransientData => SelectedEapMethod;

    public ConnectEthernetViewModel(IAppState appState, IUserInterfaceState uiState, ILog log,
        ISdkDeviceManipulator sdkDeviceManipulator, IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade, IResourceProvider resourceProvider)
    {
        _appState = appState;
        _uiState = uiState;
        _log = log;
        _provisioningGoogleAnalyticsFacade = provisioningGoogleAnalyticsFacade;
        _resourceProvider = resourceProvider;
    }

    public void Receive(DeviceDetachedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        _log.Information("Received information about device disconnected: {deviceName}", message.Value.DeviceName);
        _uiState.ShowDeviceDisconnectedError(null, null, null);
    }

    public void Receive(NetworkConnectionStatusChangedMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        // The state can't be derived without a device, so a missing ClientDevice throws instead of
        // being ignored.
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice);
        
        _log.Information("Received information about network status: connected {connected}", message.IsConnected);

        SetViewState(_appState.ClientDevice);
    }

    public void OnNavigatedTo(object parameter)
    {
        // Only a KeyValuePair whose key is "restoreSelectedEapMethod" restores a selection. Any
        // other parameter leaves the current selection unchanged.
        if (parameter is KeyValuePair<string, EapMethod> { Key: "restoreSelectedEapMethod" } restoredEapMethod)
        {
            SelectedEapMethod = restoredEapMethod.Value;
            _log.Information("View {viewName} was restored to user with selected EAP method: {eapMethod}", "ConnectEthernetViewModel", restoredEapMethod.Value);
        }
    }

    public void OnNavigatedFrom()
    {
        // Not required on this page
    }

    [RelayCommand]
    private void OnLoaded()
    {
        // For an ObservableRecipient, becoming active registers the IRecipient handlers with the
        // messenger, so detach and network messages are handled only while the page is loaded.
        IsActive = true;
        _uiState.ViewStarted(this);
        
        // On a restored view, the saved method is applied before the state is derived, so Next is
        // already enabled if one was saved.
        if(_uiState.ViewRestored(this))
        {
            var transientData = _uiState.RestoredViewTransientData(this);
            if(transientData is EapMethod savedEapMethod)
            {
                SelectedEapMethod = savedEapMethod;
                _log.Information("View {viewName} was restored to user with proxy details", "ProxyServerConfigurationViewModel");
            }
        }
        
        // Throws when no client device is set, after the restore step has already run.
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice);
        SetViewState(_appState.ClientDevice);
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        IsActive = false;
        // Resetting the state fires OnViewStateChanged when the value differs, which recalculates
        // the row height for Default.
        ViewState = ConnectEthernetViewState.Default;
        _uiState.ViewFinished(this);
    }

    [RelayCommand]
    private void OnBackClicked()
    {
        _uiState.EthernetConnectionCanceled();
    }

    [RelayCommand]
    private void OnNextClicked()
    {
        // The null case does nothing, which matches the disabled Next button.
        switch (SelectedEapMethod)
        {
            case null:
                break;
            case EapMethod.None:
                // The analytics call is fire-and-forget, so the transition that follows is not
                // delayed by tracking.
                TaskHelper.RunAndForget(() =>
                    _provisioningGoogleAnalyticsFacade.TrackEthernetConfigurationEvent("start", NetworkLoginType.None));
                HandleNoAuthentication();
                break;
            case EapMethod.Credentials:
                TaskHelper.RunAndForget(() =>
                    _provisioningGoogleAnalyticsFacade.TrackEthernetConfigurationEvent("start", NetworkLoginType.Password));
                _uiState.CredentialsSelectedAsEapMethod();
                break;
            case EapMethod.Certificates:
                TaskHelper.RunAndForget(() =>
                    _provisioningGoogleAnalyticsFacade.TrackEthernetConfigurationEvent("start", NetworkLoginType.Certificate));
                _uiState.CertificatesSelectedAsEapMethod();
                break;
            
        }
    }
    
    [RelayCommand]
    private void SuccessAnimationFinished()
    {
        // After the success animation ends, the flow continues through the no-authentication
        // transition.
        _uiState.NoneSelectedAsEapMethod();
    }
    
    /// <summary>
    /// Generated hook that runs after ViewState takes a new value. It keeps the row height and
    /// success tracking tied to every state change.
    /// </summary>
    partial void OnViewStateChanged(ConnectEthernetViewState value)
    {
        CtaRowHeight = CalculateCtaRowHeight();
        
        TrackSuccessConnection();
    }
    
    private void SetViewState(ClientDevice device)
    {
        // Runs before the update, so the logged ViewState is the previous one.
        _log.Information("State updating {@ViewState}", new {device.Connected, ViewState, device.IpAddress});
        
        // The checks run in order: disconnected, then authentication unanswered, then IP. For
        // example, a connected device with the question answered gets ConnectionSuccessful when
        // its IP differs from InitialIpAddress and ConnectingToNetwork when it is equal.
        if (!device.Connected)
        {
            ViewState = ConnectEthernetViewState.ConnectEthernet; 
            return;
        }

        if (!_uiState.AuthenticationQuestionAnswered)
        {
            ViewState = ConnectEthernetViewState.AuthenticationProtocol;
            return;
        }

        if (device.IpAddress != Constants.InitialIpAddress)
        {
            ViewState = ConnectEthernetViewState.ConnectionSuccessful;
            return;
        }

        ViewState = ConnectEthernetViewState.ConnectingToNetwork;
    }

    private GridLength CalculateCtaRowHeight()
    {
        // Returns zero height when the resource is absent or not a GridLength, or while the state
        // is ConnectEthernet.
        if (_resourceProvider.GetResource("Variables.Layout.Page.CTA.RowHeight") is GridLength ctaRowHeight
            && ViewState != ConnectEthernetViewState.ConnectEthernet)
        {
            return ctaRowHeight;
        }

        return new GridLength(0);
    }

    private void TrackSuccessConnection()
    {
        // Each change into ConnectionSuccessful sends one success event, tagged with login type
        // None whatever method was selected.
        if (ViewState == ConnectEthernetViewState.ConnectionSuccessful)
        { 
            TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackEthernetConfigurationEvent("success", NetworkLoginType.None));
        }
    }

    private void HandleNoAuthentication()
    {
        // Notifies UI state first, then sets the state locally. Unlike SetViewState, this skips
        // the authentication-question check.
        _uiState.EthernetCredentialsNotRequired();

        var device = _appState.ClientDevice;
        if (device.Connected && device.IpAddress != Constants.InitialIpAddress)
        {
            ViewState = ConnectEthernetViewState.ConnectionSuccessful;
            return;
        }

        ViewState = ConnectEthernetViewState.ConnectingToNetwork;
    }
}
