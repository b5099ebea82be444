/*
 * Turns provisioning-app actions into Google Analytics events and hands each one to
 * IGoogleAnalyticsService. Every event starts in CreateForEventName, which stamps a timestamp, a
 * session id and, once known, the organization id. The public methods then add their own
 * parameters and await TrackEvent. The session id is taken from the clock on the first event and
 * then kept. Because the class is registered as a global singleton, that value and OrganizationId
 * are shared by all callers. Network and certificate events go through two shared private
 * builders, which add an optional parameter only when it is not null.
 */
using System.Globalization;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;

[RegisterAsGlobalSingleton]
public class ProvisioningGoogleAnalyticsFacade : IProvisioningGoogleAnalyticsFacade
{
    private readonly IGoogleAnalyticsService _googleAnalyticsService;
    private readonly ITimeService _timeService;
    /// <summary>
    /// Stays null until TrackConnectToOrganizationSuccessEvent sets it, and from then on
    /// CreateForEventName adds it to every event.
    /// </summary>
    public string OrganizationId { get; private set; }
    
    /// <summary>
    /// Created lazily from the first event's timestamp and never reset, so all events from this
    /// instance share one session id.
    /// </summary>
    private string _sessionId;

    public ProvisioningGoogleAnalyticsFacade(IGoogleAnalyticsService googleAnalyticsService, ITimeService timeService)
    {
        _googleAnalyticsService = googleAnalyticsService;
        _timeService = timeService;
    }

    public async Task TrackAppUpgradeEvent()
    {
        // Events like this one carry only the shared parameters from CreateForEventName.
        var appUpgradeEvent = CreateForEventName(EventName.AppUpgrade);

        await _googleAnalyticsService.TrackEvent(appUpgradeEvent);
    }

    public async Task TrackConnectionErrorEvent(string exitCode)
    {
        var connectionErrorEvent = CreateForEventName(EventName.ConnectionError);
        // The exit code text is passed through as given, without a check for null or empty.
        connectionErrorEvent.AddEventParameter(EventParameterName.ExitCode, exitCode);

        await _googleAnalyticsService.TrackEvent(connectionErrorEvent);
    }

    /// <summary>
    /// Converts with the invariant culture, so -1 becomes "-1" in any locale, then reuses the
    /// string overload.
    /// </summary>
    public async Task TrackConnectionErrorEvent(int exitCode)
    {
        await TrackConnectionErrorEvent(exitCode.ToString(CultureInfo.InvariantCulture));
    }

    public async Task TrackConnectToOrganizationStartEvent()
    {
        var connectEvent = CreateForEventName(EventName.ConnectToOrganization);
        // Start, fail and success all share the ConnectToOrganization event name and differ only
        // by the Type parameter.
        connectEvent.AddEventParameter(EventParameterName.Type, "start");
        
        await _googleAnalyticsService.TrackEvent(connectEvent);
    }

    public async Task TrackConnectToOrganizationFailEvent()
    {
        var connectEvent = CreateForEventName(EventName.ConnectToOrganization);
        connectEvent.AddEventParameter(EventParameterName.Type, "fail");

        await _googleAnalyticsService.TrackEvent(connectEvent);
    }

    public async Task TrackConnectToOrganizationSuccessEvent(string organizationId)
    {
        // A null or empty organization id is rejected before any state changes or any event is
        // sent.
        Arg.NotNullOrEmpty(organizationId, nameof(organizationId));

        // Stored before the event is built, so this success event already carries the organization
        // id added by CreateForEventName.
        OrganizationId = organizationId;
        
        var connectEvent = CreateForEventName(EventName.ConnectToOrganization);
        connectEvent.AddEventParameter(EventParameterName.Type, "success");

        await _googleAnalyticsService.TrackEvent(connectEvent);
    }

    public async Task TrackFirmwareUpdateAbandoned()
    {
        var firmwareUpdateEvent = CreateForEventName(EventName.FirmwareUpdateAbandoned);
        await _googleAnalyticsService.TrackEvent(firmwareUpdateEvent);
    }

    public async Task TrackFirmwareUpdateStartEvent(string deviceId, string firmwareVersion, string newFirmwareVersion)
    {
        // Start, success and fail firmware events share one builder. Success and fail add the
        // duration, and fail also adds an exit code and an optional message.
        var firmwareUpdateEvent = CreateFirmwareUpdateEvent(deviceId, firmwareVersion, newFirmwareVersion, "start");

        await _googleAnalyticsService.TrackEvent(firmwareUpdateEvent);
    }

    public async Task TrackFirmwareUpdateSuccessEvent(string deviceId, string firmwareVersion, string newFirmwareVersion, double updateDuration)
    {
        var firmwareUpdateEvent = CreateFirmwareUpdateEvent(deviceId, firmwareVersion, newFirmwareVersion, "success");
        // The duration is sent as an invariant-culture string, so 12.5 becomes "12.5" even where
        // the locale uses a decimal comma.
        firmwareUpdateEvent.AddEventParameter(EventParameterName.UpdateDuration, updateDuration.ToString(CultureInfo.InvariantCulture));

        await _googleAnalyticsService.TrackEvent(firmwareUpdateEvent);
    }

    public async Task TrackFirmwareUpdateFailEvent(string deviceId, string firmwareVersion, string newFirmwareVersion,
        double updateDuration, int exitCode, string exitMessage = null)
    {
        var firmwareUpdateEvent = CreateFirmwareUpdateEvent(deviceId, firmwareVersion, newFirmwareVersion, "fail");
        firmwareUpdateEvent.AddEventParameter(EventParameterName.UpdateDuration, updateDuration.ToString(CultureInfo.InvariantCulture));
        firmwareUpdateEvent.AddEventParameter(EventParameterName.ExitCode, exitCode.ToString(CultureInfo.InvariantCulture));

        // When no message is given, the exit message parameter is omitted rather than sent empty.
        if (exitMessage is not null)
        {
            firmwareUpdateEvent.AddEventParameter(EventParameterName.ExitMessage, exitMessage);
        }

        await _googleAnalyticsService.TrackEvent(firmwareUpdateEvent);
    }

    public async Task TrackIncompatibleFirmwareVersionEvent()
    {
        var incompatibleFirmwareEvent = CreateForEventName(EventName.IncompatibleFwVersion);
        
        await _googleAnalyticsService.TrackEvent(incompatibleFirmwareEvent);
    }
    
    public async Task TrackInitializeAppEvent(string type)
    {
        var initEvent = CreateForEventName(EventName.InitializeApp);
        initEvent.AddEventParameter(EventParameterName.Type, type);

        await _googleAnalyticsService.TrackEvent(initEvent);
    }
    
    public async Task TrackInvalidCredentialsEthernetEvent()
    {
        var networkConfigEvent = CreateForEventName(EventName.NetworkConfig);
        networkConfigEvent.AddEventParameter(EventParameterName.NetworkType, NetworkType.Ethernet);
        networkConfigEvent.AddEventParameter(EventParameterName.Type, "fail");
        networkConfigEvent.AddEventParameter(EventParameterName.ErrorMessage, "Network credentials invalid");
        // true.ToString() yields "True", so the network login parameter here carries that text
        // rather than a NetworkLoginType name.
        networkConfigEvent.AddEventParameter(EventParameterName.NetworkLogin, true.ToString());

        await _googleAnalyticsService.TrackEvent(networkConfigEvent);
    }

    public async Task TrackMultipleRoomCompletedEvent(string type, int roomsNumber)
    {
        var roomEvent = CreateForEventName(EventName.MultipleRoomConfigured);

        roomEvent.AddEventParameter(EventParameterName.Type, type);
        // The room count is passed as an int, unlike most parameters in this class, which are
        // strings.
        roomEvent.AddEventParameter(EventParameterName.NumberOfRooms, roomsNumber);

        await _googleAnalyticsService.TrackEvent(roomEvent);
    }

    public Task TrackEthernetConfigurationEvent(string type, NetworkLoginType? networkLoginType = null)
    {
        // Ethernet and Wi-Fi configuration events differ only in the NetworkType string passed to
        // the shared builder.
        return TrackNetworkConfigurationEvent(type, networkLoginType, NetworkType.Ethernet);
    }
    
    public Task TrackWifiConfigurationEvent(string type, NetworkLoginType? networkLoginType = null)
    {
        return TrackNetworkConfigurationEvent(type, networkLoginType, NetworkType.WiFi);
    }

    public Task TrackNoWifiFound()
    {
        return TrackNetworkConfigurationEvent("no network detected", null, NetworkType.WiFi);
    }
    
    public Task TrackWifiSelected(string action)
    {
        return TrackNetworkConfigurationEvent("progress", null, NetworkType.WiFi, action);
    }

    public Task TrackNewWifiSelected(string action)
    {
        // Builds the same progress event as TrackWifiSelected, and only the caller-supplied action
        // tells the two apart.
        return TrackNetworkConfigurationEvent("progress", null, NetworkType.WiFi, action);
    }

    public Task TrackWifiConnectedEvent(string action, NetworkLoginType networkLoginType, string wifiSecurity = null)
    {
        // The named argument skips exitMessage, so wifiSecurity lands in the last parameter and
        // exitMessage stays null.
        return TrackNetworkConfigurationEvent("success", networkLoginType, NetworkType.WiFi, action, wifiSecurity: wifiSecurity);
    }

    public Task TrackWifiConnectExceptionEvent(string exitMessage, string action, NetworkLoginType? networkLoginType = null, string wifiSecurityType = null)
    {
        return TrackNetworkConfigurationEvent("fail", networkLoginType, NetworkType.WiFi, action, exitMessage, wifiSecurityType);
    }

    public async Task TrackPanacastConnected(string deviceId)
    {
        var panacastConnectedEvent = CreateForEventName(EventName.PanacastConnected);
        // The device id is sent as given, and the connect and disconnect events differ only by
        // event name.
        panacastConnectedEvent.AddEventParameter(EventParameterName.DeviceId, deviceId);

        await _googleAnalyticsService.TrackEvent(panacastConnectedEvent);
    }

    public async Task TrackPanacastDisconnected(string deviceId)
    {
        var panacastDisconnectedEvent = CreateForEventName(EventName.PanacastDisconnected);
        panacastDisconnectedEvent.AddEventParameter(EventParameterName.DeviceId, deviceId);

        await _googleAnalyticsService.TrackEvent(panacastDisconnectedEvent);
    }

    public async Task TrackProxyServerDetailsSelectedEvent(bool proxySelected)
    {
        var proxyServerDetailsEvent = CreateForEventName(EventName.ProxyServerDetails);
        // The flag is sent as the text "Yes" or "No".
        proxyServerDetailsEvent.AddEventParameter(EventParameterName.ProxySelected, proxySelected ? "Yes" : "No");

        await _googleAnalyticsService.TrackEvent(proxyServerDetailsEvent);
    }
    
    public async Task TrackProxyServerDetailsEditedEvent(ProxyType proxyType)
    {
        var proxyServerDetailsEvent = CreateForEventName(EventName.ProxyServerDetails);
        // Editing implies that a proxy is in use, so ProxySelected is fixed to "Yes" and sent
        // alongside the enum name of the proxy type.
        proxyServerDetailsEvent.AddEventParameter(EventParameterName.ProxySelected, "Yes");
        proxyServerDetailsEvent.AddEventParameter(EventParameterName.ProxyType, proxyType.ToString());

        await _googleAnalyticsService.TrackEvent(proxyServerDetailsEvent);
    }
        
    public async Task TrackProvisioningCodeExpiredEvent()
    {
        // Expired and invalid provisioning codes reuse the connect-to-organization event with type
        // fail and are told apart only by the SubType text.
        var provisionEvent = CreateForEventName(EventName.ConnectToOrganization);
        provisionEvent.AddEventParameter(EventParameterName.Type, "fail");
        provisionEvent.AddEventParameter(EventParameterName.SubType, "Provisioning code expired!");

        await _googleAnalyticsService.TrackEvent(provisionEvent);
    }

    public async Task TrackProvisioningCodeInvalidEvent()
    {
        var provisionEvent = CreateForEventName(EventName.ConnectToOrganization);
        provisionEvent.AddEventParameter(EventParameterName.Type, "fail");
        provisionEvent.AddEventParameter(EventParameterName.SubType, "Provisioning code is invalid!");

        await _googleAnalyticsService.TrackEvent(provisionEvent);
    }

    public async Task TrackRoomCompletedEvent(string type)
    {
        var roomEvent = CreateForEventName(EventName.RoomCompleted);
        roomEvent.AddEventParameter(EventParameterName.Type, type);

        await _googleAnalyticsService.TrackEvent(roomEvent);
    }

    public Task TrackSigningRequestDownloadEvent(string eventType, string networkType, string exitMessage = null)
    {
        // Step "1" marks the signing-request actions, download and copy. Certificate paste,
        // import, upload and clear use step "2".
        return TrackSigningRequestEvent(eventType, networkType, "Download file", "1", exitMessage);
    }

    public Task TrackSigningRequestCopyToClipboardEvent(string eventType, string networkType, string exitMessage = null)
    {
        return TrackSigningRequestEvent(eventType, networkType, "Copy to clipboard", "1", exitMessage);
    }

    public Task TrackClientCertificatePasteFromClipboardValidationEvent(string eventType, string networkType, string exitMessage = null)
    {
        return TrackSigningRequestEvent(eventType, networkType, "Certificate paste from clipboard", "2", exitMessage);
    }

    public Task TrackRootCertificatePasteFromClipboardValidationEvent(string eventType, string networkType, string exitMessage = null)
    {
        return TrackSigningRequestEvent(eventType, networkType, "Root certificate paste from clipboard", "2", exitMessage);
    }

    public Task TrackClientCertificateImportFileValidationEvent(string eventType, string networkType, string exitMessage = null)
    {
        return TrackSigningRequestEvent(eventType, networkType, "Certificate import", "2", exitMessage);
    }

    public Task TrackRootCertificateImportFileValidationEvent(string eventType, string networkType, string exitMessage = null)
    {
        return TrackSigningRequestEvent(eventType, networkType, "Root certificate import", "2", exitMessage);
    }

    public Task TrackClientCertificateUploadEvent(string eventType, string networkType, string exitMessage = null)
    {
        return TrackSigningRequestEvent(eventType, networkType, "Upload certificate", "2", exitMessage);
    }

    public Task TrackRootCertificateUploadEvent(string eventType, string networkType, string exitMessage = null)
    {
        return TrackSigningRequestEvent(eventType, networkType, "Upload root certificate", "2", exitMessage);
    }

    public Task TrackClientCertificateClearEvent(string networkType)
    {
        // Clear events have the fixed type "clear" and never carry an exit message.
        return TrackSigningRequestEvent("clear", networkType, "Clear certificate", "2", null);
    }

    public Task TrackRootCertificateClearEvent(string networkType)
    {
        return TrackSigningRequestEvent("clear", networkType, "Clear root certificate", "2", null);
    }

    public async Task TrackRoomNameEvent(string type)
    {
        var roomNameEvent = CreateForEventName(EventName.RoomName);
        roomNameEvent.AddEventParameter(EventParameterName.Type, type);

        await _googleAnalyticsService.TrackEvent(roomNameEvent);
    }
    
    public async Task TrackDeviceLimitReachedForOrganization(string organizationId)
    {
        var provisionEvent = CreateForEventName(EventName.ConnectToOrganization);
        provisionEvent.AddEventParameter(EventParameterName.Type, "fail");
        provisionEvent.AddEventParameter(EventParameterName.SubType, "Device limit reached!");
        // The organization id comes from the argument, so it is sent even when OrganizationId is
        // still unset.
        provisionEvent.AddEventParameter(EventParameterName.OrganizationId, organizationId);

        await _googleAnalyticsService.TrackEvent(provisionEvent);
    }

    /// <summary>
    /// Every event built here gets TimestampMicros from the clock. The session id is set from the
    /// same clock only on the first call, and later calls reuse it. The organization id is added
    /// only when OrganizationId is not null, empty or whitespace. A null or empty name throws
    /// before anything is created.
    /// </summary>
    private GoogleAnalyticsEvent CreateForEventName(string name)
    {
        Arg.NotNullOrEmpty(name, nameof(name));

        var googleAnalyticsEvent = new GoogleAnalyticsEvent(name);
        googleAnalyticsEvent.AddEventParameter(EventParameterName.TimestampMicros, CreateUnixEpochTime());
        
        if (_sessionId is null)
        {
            // The clock is read twice, so on the first call the session id can differ from the
            // timestamp if a second boundary passes between the two readings.
            _sessionId = CreateUnixEpochTime();
        }
        googleAnalyticsEvent.AddEventParameter(EventParameterName.SessionId, _sessionId);

        if (!string.IsNullOrWhiteSpace(OrganizationId))
        {
            googleAnalyticsEvent.AddEventParameter(EventParameterName.OrganizationId, OrganizationId);
        }
        
        return googleAnalyticsEvent;
    }

    private GoogleAnalyticsEvent CreateFirmwareUpdateEvent(string deviceId, string firmwareVersion, string newFirmwareVersion,
        string eventType)
    {
        // Unlike the optional parameters elsewhere in this class, these four are passed to
        // AddEventParameter without null checks.
        var firmwareUpdateEvent = CreateForEventName(EventName.FirmwareUpdate);
        firmwareUpdateEvent.AddEventParameter(EventParameterName.Type, eventType);
        firmwareUpdateEvent.AddEventParameter(EventParameterName.DeviceId, deviceId);
        firmwareUpdateEvent.AddEventParameter(EventParameterName.FirmwareVersion, firmwareVersion);
        firmwareUpdateEvent.AddEventParameter(EventParameterName.NewFirmwareVersion, newFirmwareVersion);

        return firmwareUpdateEvent;
    }

    /// <summary>
    /// Shared builder for Wi-Fi and Ethernet events. The network type and type are always added,
    /// while the login type, action, exit message and Wi-Fi security are each added only when
    /// supplied.
    /// </summary>
    private async Task TrackNetworkConfigurationEvent(string type, NetworkLoginType? networkLoginType, string networkType,
        string action = null, string exitMessage = null, string wifiSecurity = null)
    {
        var networkConfigEvent = CreateForEventName(EventName.NetworkConfig);
        networkConfigEvent.AddEventParameter(EventParameterName.NetworkType, networkType);
        networkConfigEvent.AddEventParameter(EventParameterName.Type, type);

        if (networkLoginType.HasValue)
        {
            // The login type is sent as its enum member name.
            networkConfigEvent.AddEventParameter(EventParameterName.NetworkLogin, networkLoginType.Value.ToString());
        }
        
        if (action is not null)
        {
            networkConfigEvent.AddEventParameter(EventParameterName.Action, action);
        }

        if (exitMessage is not null)
        {
            networkConfigEvent.AddEventParameter(EventParameterName.ExitMessage, exitMessage);
        }

        if (wifiSecurity is not null)
        {
            networkConfigEvent.AddEventParameter(EventParameterName.WifiSecurity, wifiSecurity);
        }

        await _googleAnalyticsService.TrackEvent(networkConfigEvent);
    }
    
    /// <summary>
    /// Gives whole seconds since the Unix epoch as a 16-character string, used for both the event
    /// timestamp and the session id.
    /// </summary>
    private string CreateUnixEpochTime()
    {

        // The cast truncates TotalSeconds, so the value is in whole seconds.
        var seconds = (long)(_timeService.UtcNow - DateTime.UnixEpoch).TotalSeconds;
        // Padding with zeros to 16 digits scales the seconds to a microsecond-length value. For
        // example, 1234567890 seconds becomes "1234567890000000", which is 1234567890 times 10^6.
        // This scaling holds only while the seconds value has 10 digits, and sub-second precision
        // is lost.
        return seconds.ToString(CultureInfo.InvariantCulture).PadRight(16, '0');
    }

    /// <summary>
    /// Shared builder for certificate-signing events. The network login is always the Certificate
    /// enum name, the action and step come from the public wrapper, and the exit message is added
    /// only when it is not null.
    /// </summary>
    private async Task TrackSigningRequestEvent(string eventType, string networkType, string action, string step, string exitMessage)
    {
        var signingRequestEvent = CreateForEventName(EventName.CertificateSigningRequest);
        signingRequestEvent.AddEventParameter(EventParameterName.NetworkType, networkType);
        signingRequestEvent.AddEventParameter(EventParameterName.Type, eventType);
        signingRequestEvent.AddEventParameter(EventParameterName.NetworkLogin, NetworkLoginType.Certificate.ToString());
        signingRequestEvent.AddEventParameter(EventParameterName.Action, action);
        signingRequestEvent.AddEventParameter(EventParameterName.Step, step);

        if (exitMessage is not null)
        {
            signingRequestEvent.AddEventParameter(EventParameterName.ExitMessage, exitMessage);
        }

        await _googleAnalyticsService.TrackEvent(signingRequestEvent);
    }
}
