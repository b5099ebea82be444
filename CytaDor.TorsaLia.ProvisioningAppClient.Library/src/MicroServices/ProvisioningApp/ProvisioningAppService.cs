/*
 * Wraps three generated REST API clients behind one service, each built from the same message
 * sender and told apart only by the configuration name it is given. Token retrieval and client
 * configuration go through the client named
 * "ProvisioningAppProvisioningOperationsNoAuthRestService". Device, certificate, meeting room and
 * log calls go through the "ProvisioningAppProvisioningOperations" client, and SignalR lookups go
 * through the internal API client. Each method passes its arguments on and returns the client's
 * task without awaiting it, so results and faults reach the caller unchanged.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningApp;

public class ProvisioningAppService : IProvisioningAppService
{
    private readonly ProvisioningAppInternalApi.IProvisioningAppInternalApiApiClient _internalApiClient;
    private readonly ProvisioningAppProvisioningOperations.IProvisioningAppProvisioningOperationsApiClient
      _client;

    /// <summary>
    /// Has the same interface type as _client; the two differ only in the configuration name passed
    /// to RestClientApiConfiguration in the constructor.
    /// </summary>
    private readonly ProvisioningAppProvisioningOperations.IProvisioningAppProvisioningOperationsApiClient
      _noAuthClient;

    public ProvisioningAppService(alroZa.RestClient.ClientGenerator.IGeneratedRestClientMessageSender messageSender)
    {
        _internalApiClient =
          new ProvisioningAppInternalApi.ProvisioningAppInternalApiApiClient(
            new alroZa.RestClient.ClientGenerator.RestClientApiConfiguration(messageSender,
              "ProvisioningAppInternalApi"));

        _client = new ProvisioningAppProvisioningOperations.ProvisioningAppProvisioningOperationsApiClient(
          new alroZa.RestClient.ClientGenerator.RestClientApiConfiguration(messageSender,
            "ProvisioningAppProvisioningOperations"));

        // Built with the same messageSender as the other two clients, so every call shares one
        // sender and only the configuration name selects the target.
        _noAuthClient = new ProvisioningAppProvisioningOperations.ProvisioningAppProvisioningOperationsApiClient(
          new alroZa.RestClient.ClientGenerator.RestClientApiConfiguration(messageSender,
            "ProvisioningAppProvisioningOperationsNoAuthRestService"));
    }

    public Task<ProvisioningAppProvisioningOperations.CreateTokenResponse> GetToken(string provisioningCode)
    {
        return _noAuthClient.ClientAccess_GetTokenAsync(provisioningCode);
    }

    public Task<ProvisioningAppProvisioningOperations.EmbeddedCertificateResponse>
      GetDeviceCertificate(string serialNumber)
    {
        return _client.Certificate_GetDeviceCertificateAsync(serialNumber);
    }

    public Task<bool> GetDeviceExists(string deviceId)
    {
        return _client.Device_GetDeviceExistsAsync(deviceId);
    }

    public Task<string> GetSignalRUrl()
    {
        return _internalApiClient.SignalR_GetClientUrlAsync();
    }

    public Task<string> GetSignalRToken(string userId)
    {
        return _internalApiClient.SignalR_GetClientAccessTokenAsync(userId);
    }

    public Task<ProvisioningAppProvisioningOperations.ValidateMeetingRoomNameResponse>
      ValidateMeetingRoomName(string meetingRoomName)
    {
        return _client.MeetingRoom_ValidateMeetingRoomNameIsAvailableAsync(meetingRoomName);
    }

    /// <summary>
    /// The caller's device is wrapped unchanged in a ClaimDeviceRequest as its only set field.
    /// </summary>
    public Task ClaimDevice(ProvisioningAppProvisioningOperations.Device device)
    {
        return _client.Device_ClaimDeviceAsync(new ProvisioningAppProvisioningOperations.ClaimDeviceRequest
        {
            Device = device
        });
    }

    public Task JoinMeetingRoom(string roomName, string deviceId, string deviceSerialNumber, int productId, string variant, string deviceName)
    {
        // RoomType is fixed to BYOD, so this method never joins a room of any other type.
        return _client.MeetingRoom_JoinMeetingRoomAsync(
          new ProvisioningAppProvisioningOperations.JoinMeetingRoomByNameRequest
          {
              RoomName = roomName,
              DeviceId = deviceId,
              DeviceSerialNumber = deviceSerialNumber,
              ProductId = productId,
              Variant = variant,
              DeviceName = deviceName,
              RoomType = ProvisioningAppProvisioningOperations.RoomType.BYOD
          });
    }
    /// <summary>
    /// The stream is handed on unread, and the default cancellationToken means the call cannot be
    /// cancelled unless the caller supplies one.
    /// </summary>
    public Task<HttpResponseMessage> LogEventsAsync(Stream stream, CancellationToken cancellationToken = default)
    {
        return _client.ClientLog_LogEventsAsync(stream, cancellationToken);
    }

    public Task<ProvisioningAppProvisioningOperations.ClientConfigurationResponse> GetClientConfiguration(string appVersion)
    {
        // Goes through _noAuthClient, the same client that GetToken uses.
        return _noAuthClient.ClientConfiguration_GetClientConfigurationAsync(appVersion);
    }
}
