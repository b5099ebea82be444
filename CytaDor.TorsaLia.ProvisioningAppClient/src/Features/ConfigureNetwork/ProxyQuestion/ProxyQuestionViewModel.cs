/*
 * Drives the page that asks whether the device needs a proxy, while listening for device-detach
 * and network-status messages. Loading the page activates message handling, sets the question
 * state and builds the sub-text from the selected organization. Unloading deactivates message
 * handling and resets the state. Yes hands off to proxy configuration. No deletes the device's
 * proxy configuration through the SDK and moves to the finished state. ViewState also gates
 * message handling, so connection-loss checks stop once deletion begins.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.State;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppClient.Strings;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConfigureNetwork.ProxyQuestion;

public partial class ProxyQuestionViewModel : ObservableRecipient, IRecipient<DeviceDetachedMessage>, IRecipient<NetworkConnectionStatusChangedMessage>
{
    private readonly IAppState _appState;
    private readonly ILog _log;
    private readonly IProvisioningGoogleAnalyticsFacade _provisioningGoogleAnalyticsFacade;
    private readonly ISdkDeviceManipulator _sdkDeviceManipulator;
    private readonly IUserInterfaceState _uiState;

    [ObservableProperty]
    private string _subText = string.Empty;

    [ObservableProperty]
    private ProxyQuestionViewState _viewState;

    public ProxyQuestionViewModel(
        IAppState appState,
        ILog log,
        IProvisioningGoogleAnalyticsFacade provisioningGoogleAnalyticsFacade,
        ISdkDeviceManipulator sdkDeviceManipulator,
        IUserInterfaceState uiState)
    {
        _appState = appState;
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

    public void Receive(NetworkConnectionStatusChangedMessage message)
    {
        //Prevent further handling of validation state when we are applying or done with configuration process
        if (ViewState is ProxyQuestionViewState.DeletingProxy or ProxyQuestionViewState.ConfigurationFinished)
        {
            return;
        }

        // A null ClientDevice makes both comparisons false, so it does not raise connection lost.
        // Only a disconnected device or one still at the initial IP address does.
        if (_appState.ClientDevice?.Connected == false || _appState.ClientDevice?.IpAddress == Constants.InitialIpAddress)
        {
            _uiState.EthernetConnectionLost();
        }
    }

    [RelayCommand]
    private void OnLoaded()
    {
        // Activating the ObservableRecipient registers this instance for both message types, so
        // the Receive handlers only run between load and unload.
        IsActive = true;

        _uiState.ViewStarted(this);

        if (_uiState.ViewRestored(this))
        {
            _log.Information("View {viewName} was restored to user", nameof(ProxyQuestionViewModel));
        }
        
        ViewState = ProxyQuestionViewState.ProxyQuestion;
        SetProxyQuestion();
    }

    [RelayCommand]
    private void OnUnloaded()
    {
        IsActive = false;
        ViewState = ProxyQuestionViewState.Default;
        _uiState.ViewFinished(this);
    }

    [RelayCommand]
    private void OnYesClicked()
    {
        // Analytics runs fire-and-forget, so tracking does not delay the move to proxy
        // configuration.
        TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackProxyServerDetailsSelectedEvent(true));
        _uiState.ProxyConfigurationRequired();
    }

    [RelayCommand]
    private async Task OnNoClicked()
    {
        // This is set before the await, so network-status messages that arrive during deletion are
        // ignored. If deletion throws, the state stays DeletingProxy and ConfigurationFinished is
        // never reached.
        ViewState = ProxyQuestionViewState.DeletingProxy;
        TaskHelper.RunAndForget(() => _provisioningGoogleAnalyticsFacade.TrackProxyServerDetailsSelectedEvent(false));
        await DeleteProxyDetails();
        ViewState = ProxyQuestionViewState.ConfigurationFinished;
    }

    [RelayCommand]
    private void SuccessAnimationFinished()
    {
        // The No path leaves the proxy step here, not directly from OnNoClicked.
        _uiState.ProxyConfigurationFinished();
    }

    private async Task DeleteProxyDetails()
    {
        // This throws when no client device is held, which leaves OnNoClicked stuck in the
        // DeletingProxy state.
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice, nameof(_appState.ClientDevice));
        _log.Information("Deleting proxy configuration from device");
        await _sdkDeviceManipulator.DeleteProxyConfiguration(_appState.ClientDevice.SerialNumber);
    }

    private void SetProxyQuestion()
    {
        // The resource string takes the organization name as its format argument. A null
        // organization gives a null argument, which string.Format renders as empty text.
        SubText = string.Format(CultureInfo.InvariantCulture, Resources.ProxyQuestionPage_ProxyQuestionSubText, _appState.SelectedOrganization?.Name);
    }
}
