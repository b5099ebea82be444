/*
 * Declares the analytics contract for the provisioning flow. Each method records one kind of
 * event: app start and upgrade, organization connection, Ethernet and Wi-Fi setup, proxy choice,
 * firmware update, room naming, device connection, and certificate handling. Every method returns
 * a Task, so the caller chooses whether to await it. Event details are passed as plain strings,
 * numbers and the NetworkLoginType and ProxyType enums.
 */
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Models.Enums;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Services.GoogleAnalytics;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services.GoogleAnalytics;

public interface IProvisioningGoogleAnalyticsFacade
{
    /// <summary>
    /// Read-only here; nothing in this contract sets it, and the organization and device-limit
    /// events take the organization id as an argument instead.
    /// </summary>
    string OrganizationId { get; }
    Task TrackAppUpgradeEvent();
    /// <summary>
    /// With the string overload below, the caller can pass the exit code either as a number or as
    /// text.
    /// </summary>
    Task TrackConnectionErrorEvent(int exitCode);
    Task TrackConnectionErrorEvent(string exitCode);
    Task TrackConnectToOrganizationFailEvent();
    Task TrackConnectToOrganizationStartEvent();
    Task TrackConnectToOrganizationSuccessEvent(string organizationId);
    Task TrackDeviceLimitReachedForOrganization(string organizationId);
    /// <summary>
    /// The login type defaults to null, so a configuration event can be recorded before the login
    /// kind is known.
    /// </summary>
    Task TrackEthernetConfigurationEvent(string type, NetworkLoginType? networkLoginType = null);
    Task TrackWifiConfigurationEvent(string type, NetworkLoginType? networkLoginType = null);
    /// <summary>
    /// The login type is required here, while the exception event below accepts it as nullable.
    /// </summary>
    Task TrackWifiConnectedEvent(string action, NetworkLoginType networkLoginType, string wifiSecurity = null);
    Task TrackWifiSelected(string action);
    Task TrackNoWifiFound();
    Task TrackWifiConnectExceptionEvent(string exitMessage, string action, NetworkLoginType? networkLoginType = null, string wifiSecurityType = null);
    Task TrackNewWifiSelected(string action);
    Task TrackFirmwareUpdateAbandoned();
    Task TrackFirmwareUpdateStartEvent(string deviceId, string firmwareVersion, string newFirmwareVersion);
    Task TrackFirmwareUpdateSuccessEvent(string deviceId, string firmwareVersion, string newFirmwareVersion, double updateDuration);
    /// <summary>
    /// Carries the same version and duration data as the success event, plus an exit code and an
    /// optional message.
    /// </summary>
    Task TrackFirmwareUpdateFailEvent(string deviceId, string firmwareVersion, string newFirmwareVersion, double updateDuration, int exitCode, string exitMessage = null);
    Task TrackIncompatibleFirmwareVersionEvent();
    Task TrackInitializeAppEvent(string type);
    Task TrackInvalidCredentialsEthernetEvent();
    Task TrackMultipleRoomCompletedEvent(string type, int roomsNumber);
    Task TrackPanacastConnected(string deviceId);
    Task TrackPanacastDisconnected(string deviceId);
    Task TrackProvisioningCodeExpiredEvent();
    Task TrackProvisioningCodeInvalidEvent();
    Task TrackProxyServerDetailsSelectedEvent(bool proxySelected);
    Task TrackProxyServerDetailsEditedEvent(ProxyType proxyType);
    Task TrackRoomCompletedEvent(string type);
    Task TrackRoomNameEvent(string type);
    /// <summary>
    /// These eight certificate methods share one shape: an event kind, a network type, and an exit
    /// message that defaults to null.
    /// </summary>
    Task TrackSigningRequestDownloadEvent(string eventType, string networkType, string exitMessage = null);
    Task TrackSigningRequestCopyToClipboardEvent(string eventType, string networkType, string exitMessage = null);
    Task TrackClientCertificatePasteFromClipboardValidationEvent(string eventType, string networkType, string exitMessage = null);
    Task TrackRootCertificatePasteFromClipboardValidationEvent(string eventType, string networkType, string exitMessage = null);
    Task TrackClientCertificateImportFileValidationEvent(string eventType, string networkType, string exitMessage = null);
    Task TrackRootCertificateImportFileValidationEvent(string eventType, string networkType, string exitMessage = null);
    Task TrackClientCertificateUploadEvent(string eventType, string networkType, string exitMessage = null);
    Task TrackRootCertificateUploadEvent(string eventType, string networkType, string exitMessage = null);
    /// <summary>
    /// The clear events take only the network type, because there is no outcome or message to
    /// report.
    /// </summary>
    Task TrackClientCertificateClearEvent(string networkType);
    Task TrackRootCertificateClearEvent(string networkType);
}
