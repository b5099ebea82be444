/*
 * Enrolls one device into a room in a fixed sequence. It renames the device to the room name,
 * stops its agent, and fetches a certificate and configuration. It then subscribes for the
 * Device_created event, claims the device, uploads the configuration, sets the install flag and
 * restarts the agent. Steps share state through IAppState.ClientDevice, which earlier steps
 * replace and later steps read. Each step brackets its work with a pair of IEnrollmentState calls.
 * Disposing stops the SignalR listener.
 */
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using alroZa.Core.Logging;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Settings;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningApp;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services;

/// <summary>
/// Holds no state of its own beyond the injected services; all progress lives in IAppState and
/// IEnrollmentState.
/// </summary>
public sealed class EnrollmentService : IEnrollmentService, IAsyncDisposable
{
    private readonly IAppState _appState;
    private readonly IEnrollmentState _enrollmentState;
    private readonly IProvisioningAppClientSettings _provisioningAppClientSettings;
    private readonly ISdkDeviceManipulator _sdkDeviceManipulator;
    private readonly IProvisioningAppService _provisioningAppService;
    private readonly ILog _log;
    private readonly ISignalRListenerService _signalRListenerService;

    public EnrollmentService(
        IAppState appState,
        IProvisioningAppService provisioningAppService,
        ISignalRListenerService signalRListenerService,
        ISdkDeviceManipulator sdkDeviceManipulator,
        IEnrollmentState enrollmentState,
        IProvisioningAppClientSettings provisioningAppClientSettings,
        ILog log)
    {
        _appState = appState;
        _provisioningAppService = provisioningAppService;
        _signalRListenerService = signalRListenerService;
        _sdkDeviceManipulator = sdkDeviceManipulator;
        _enrollmentState = enrollmentState;
        _provisioningAppClientSettings = provisioningAppClientSettings;
        _log = log;
    }

    /// <summary>
    /// Wraps the StopAsync task in a ValueTask, so awaiting disposal waits for the listener started
    /// in InitiateEnrollment to stop.
    /// </summary>
    public ValueTask DisposeAsync() => new(_signalRListenerService.StopAsync());

    /// <summary>
    /// Returns a fresh random GUID string on every call and stores nothing, so every configuration
    /// built by GetConfiguration carries a different id.
    /// </summary>
    public string CreateEnrollmentInstanceId() => Guid.NewGuid().ToString();

    /// <summary>
    /// Runs the enrollment steps in a fixed order. The SignalR listener subscribes with the
    /// DeviceId that GetConfiguration sets, and it starts before claiming so the Device_created
    /// event cannot arrive before anyone is listening.
    /// </summary>
    public async Task InitiateEnrollment(CancellationToken token)
    {
        // Reported before the try block, so the start is recorded even when the first step throws.
        _enrollmentState.StartingEnrollment();

        // Every private step calls ThrowIfCancellationRequested first, so a cancel between steps
        // stops the sequence at the next step instead of mid-call.
        try
        {
            await SetDeviceName(token);
            await StopNewportAgent(token);

            var configuration = await GetConfiguration(token);

            await _signalRListenerService.StartAsync(_appState.ClientDevice!.DeviceId, "Device_created",
                _ =>
                {
                    // The callback ignores the event payload and only reports success to the
                    // enrollment state.
                    _enrollmentState.DeviceProvisionedSuccessfully();
                },
                token);
            // ClaimDevice sends the mapped device with the DeviceName from SetDeviceName and the
            // DeviceId from GetConfiguration, so both steps must run before this one.
            await InitiateClaimingDevice(token);
            await UploadConfigurationOntoDevice(configuration, token);
            await SetTorsaLiaConfigurationInstallFlag(token);
            await StartAndListenToNewportAgentEvents(token);
            await FinishIfDeviceIsAlreadyProvisioned(token);
        }
        catch (Exception e) when (token.IsCancellationRequested && (e is TaskCanceledException || e is OperationCanceledException))
        {
            // Only cancellation exceptions raised while the token is cancelled reach here. Any
            // other exception, or a cancellation exception with an uncancelled token, propagates
            // to the caller.
            _log.Information("Agent error occurred. Enrollment was cancelled.");
        }
    }

    public async Task InitiateJoinMeetingRoom()
    {
        // In this class DeviceId is set only by GetConfiguration, so calling this before
        // enrollment reaches that step throws ArgumentNullException.
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice);
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice.DeviceId);
        ArgumentNullException.ThrowIfNull(_appState.RoomName);

        // Takes no cancellation token, so once started the join is not interrupted by the
        // enrollment token.
        await _provisioningAppService.JoinMeetingRoom(
            _appState.RoomName,
            _appState.ClientDevice.DeviceId,
            _appState.ClientDevice.SerialNumber,
            _appState.ClientDevice.ProductId,
            _appState.ClientDevice.Variant,
            _appState.ClientDevice.DeviceName);
    }

    private async Task SetDeviceName(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();

        ArgumentNullException.ThrowIfNull(_appState.ClientDevice);
        ArgumentNullException.ThrowIfNull(_appState.RoomName);

        _enrollmentState.SettingDeviceNameStarted();
        // Every SDK call in this class addresses the device by SerialNumber, which no step
        // changes.
        await _sdkDeviceManipulator.SetDeviceName(_appState.ClientDevice.SerialNumber, _appState.RoomName);
        // ClientDevice is a record, so the new name is applied by replacing the whole instance;
        // later steps read DeviceName from it.
        var updatedDevice = _appState.ClientDevice with { DeviceName = _appState.RoomName };
        _appState.ClientDevice = updatedDevice;
        _enrollmentState.SettingDeviceNameFinished();
    }

    private async Task StopNewportAgent(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice);

        _enrollmentState.StoppingAgent();
        // The agent stays stopped while the configuration and install flag are written, and is
        // restarted only in StartAndListenToNewportAgentEvents.
        await _sdkDeviceManipulator.StopNewportAgent(_appState.ClientDevice.SerialNumber);
        _enrollmentState.AgentStopped();
    }

    private async Task<NewportBridgeConfiguration> GetConfiguration(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice);

        _enrollmentState.GettingDeviceCertificate();

        // Keyed by SerialNumber because DeviceId is not known yet; the response supplies it.
        var certificateResponse =
            await _provisioningAppService.GetDeviceCertificate(_appState.ClientDevice.SerialNumber);
        // The DeviceId is known only after the certificate response arrives. The listener, claim
        // and existence check all depend on this assignment.
        var updatedDevice = _appState.ClientDevice with { DeviceId = certificateResponse.DeviceId };
        _appState.ClientDevice = updatedDevice;

        var gatewayAuthenticationUri = _provisioningAppClientSettings.ProvisioningAppGatewayAuthenticationUri;
        var gatewayServiceUri = _provisioningAppClientSettings.ProvisioningAppGatewayServiceUri;

        // Checked after the DeviceId has already been stored, so a missing URI throws with
        // ClientDevice already updated.
        ArgumentNullException.ThrowIfNull(gatewayAuthenticationUri);
        ArgumentNullException.ThrowIfNull(gatewayServiceUri);

        // Each configuration gets a new enrollment instance id; the fixed "12:00:00" is passed
        // through unchanged.
        NewportBridgeConfiguration configuration = new(certificateResponse.DeviceCertificate,
            certificateResponse.DeviceId,
            certificateResponse.DpsIdScope,
            gatewayAuthenticationUri, gatewayServiceUri,
            CreateEnrollmentInstanceId(),
            Constants.RenewVeldazoProtocolUpdateCheckInterval);

        _enrollmentState.GettingDeviceCertificateSucceeded();

        return configuration;
    }

    private async Task InitiateClaimingDevice(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();

        _enrollmentState.InitiatingClaimingDevice();
        await _provisioningAppService.ClaimDevice(GetMicroServiceDevice(_appState.ClientDevice!));
        _enrollmentState.ClaimingDeviceInitiated();
    }

    /// <summary>
    /// Builds the provisioning-operations Device field by field from the client record. Firmware is
    /// copied into a new object, so device.Firmware must not be null. ProxyHash is always sent as
    /// an empty string.
    /// </summary>
    private CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations.Device
        GetMicroServiceDevice(
            ClientDevice device) =>
        new()
        {
            DeviceName = device.DeviceName,
            ProductId = device.ProductId,
            Firmware = new Firmware
            {
                Updating = device.Firmware.Updating,
                Version = device.Firmware.Version
            },
            Variant = device.Variant,
            DeviceId = device.DeviceId,
            SerialNumber = device.SerialNumber,
            EapMethod = device.EapMethod,
            AuthenticationMethod = device.AuthenticationMethod,
            IpAddress = device.IpAddress,
            EthernetEnabled = device.EthernetEnabled,
            Connected = device.Connected,
            ProxyHash = string.Empty
        };

    private async Task UploadConfigurationOntoDevice(NewportBridgeConfiguration configuration,
        CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice);

        _enrollmentState.UploadingCertificate();
        // Sends the certificate, DeviceId and URIs gathered in GetConfiguration to the device
        // identified by its serial number.
        await _sdkDeviceManipulator.UploadConfiguration(configuration, _appState.ClientDevice.SerialNumber);
        _enrollmentState.CertificateSuccessfullyUploadedToDevice();
    }

    private async Task SetTorsaLiaConfigurationInstallFlag(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice);

        _enrollmentState.SettingTorsaLiaConfigurationInstallFlag();
        // Runs after the upload and before the agent restart, in the order InitiateEnrollment
        // calls them.
        await _sdkDeviceManipulator.InstallTorsaLiaConfiguration(_appState.ClientDevice.SerialNumber);
        _enrollmentState.TorsaLiaConfigurationInstallFlagSet();
    }

    private async Task StartAndListenToNewportAgentEvents(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        ArgumentNullException.ThrowIfNull(_appState.ClientDevice);

        _enrollmentState.InitiatingAgentStart();
        await _sdkDeviceManipulator.StartNewportAgent(_appState.ClientDevice.SerialNumber);
        _enrollmentState.AgentStartInitiated();
        // Once the agent is started, progress comes from agent status codes and the SignalR event,
        // not from this method.
        _enrollmentState.ListeningForAgentEvents();
    }

    /// <summary>
    /// Covers the case where the service already knows the device, so Device_created may never
    /// arrive. SelectedOrganization is required even though it is not used here.
    /// </summary>
    private async Task FinishIfDeviceIsAlreadyProvisioned(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        // Throws ArgumentNullException when no organization is selected, even if the device
        // exists.
        ArgumentNullException.ThrowIfNull(_appState.SelectedOrganization);

        // When the service reports no such device, this method does nothing, and completion then
        // depends only on the Device_created callback.
        if (await _provisioningAppService.GetDeviceExists(_appState.ClientDevice!.DeviceId))
        {
            // Joins the room before reporting success, so a join that throws leaves success
            // unreported and the exception leaves InitiateEnrollment.
            await InitiateJoinMeetingRoom();
            _enrollmentState.DeviceProvisionedSuccessfully();
        }
    }
}
