/*
 * Declares the client's calls to the provisioning backend: exchange a provisioning code for a
 * token, get a SignalR URL and a per-user token, claim and check devices, validate and join
 * meeting rooms, fetch a device certificate, upload logs and read client configuration. Its result
 * types come from the generated ProvisioningAppProvisioningOperations namespace.
 */
using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningApp;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningApp;

public interface IProvisioningAppService
{
    Task<ProvisioningAppProvisioningOperations.CreateTokenResponse> GetToken(string provisioningCode);
    Task<string> GetSignalRUrl();
    Task<string> GetSignalRToken(string userId);
    Task ClaimDevice(ProvisioningAppProvisioningOperations.Device device);
    Task JoinMeetingRoom(string roomName, string deviceId, string deviceSerialNumber, int productId, string variant, string deviceName);
    Task<ProvisioningAppProvisioningOperations.ValidateMeetingRoomNameResponse> ValidateMeetingRoomName(string meetingRoomName);
    Task<ProvisioningAppProvisioningOperations.EmbeddedCertificateResponse> GetDeviceCertificate(string serialNumber);
    Task<bool> GetDeviceExists(string deviceId);
    /// <summary>
    /// Returns the raw HTTP response instead of a parsed result, and the token defaults to one that
    /// is never cancelled.
    /// </summary>
    Task<HttpResponseMessage> LogEventsAsync(Stream stream, CancellationToken cancellationToken = default);
    /// <summary>
    /// The nullable result means callers must handle a missing configuration.
    /// </summary>
    Task<ProvisioningAppProvisioningOperations.ClientConfigurationResponse?> GetClientConfiguration(string appVersion);
}
