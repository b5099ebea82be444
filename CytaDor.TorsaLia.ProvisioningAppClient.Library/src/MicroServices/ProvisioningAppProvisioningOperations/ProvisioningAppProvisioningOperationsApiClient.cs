/*
 * Calls the provisioning operations of the configured rest service. Each overload without a token
 * forwards with CancellationToken.None. Reads deserialize the JSON body into the result type.
 * Posts serialize the model as JSON and dispose the response unread. String arguments are escaped
 * before they go into a path or a query. Only the stream overload of the log upload hands the raw
 * response back to its caller.
 */
using System.Net.Http.Headers;
using alroZa.RestClient.ClientGenerator;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Common.Services.Http;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations;

/// <summary>
/// The provisioning operations, relative to the base URI of the configured rest service. The backend
/// stand-in (stubs/ProvisioningBackend) serves the same routes.
/// </summary>
public class ProvisioningAppProvisioningOperationsApiClient : GeneratedApiClientBase, IProvisioningAppProvisioningOperationsApiClient
{
    public ProvisioningAppProvisioningOperationsApiClient(RestClientApiConfiguration configuration) : base(configuration)
    {
    }

    /// <summary>
    /// The stream is sent as the JSON body as it is; the caller owns the returned response.
    /// </summary>
    public Task<HttpResponseMessage> ClientLog_LogEventsAsync(Stream stream, CancellationToken cancellationToken = default)
    {
        // StreamContent reads the stream from its current position only when the request is sent,
        // so the stream has to stay readable until the returned task completes.
        var content = new StreamContent(stream);
        // StreamContent carries no content type of its own, so it is set here to match the JSON
        // that JsonBody.Create labels for the other posts.
        content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
        // The response is not disposed here, unlike in PostAsync, because it goes back to the
        // caller.
        return SendAsync(HttpMethod.Post, "api/clientlogs", content, cancellationToken);
    }

    public Task<EmbeddedCertificateResponse> Certificate_GetDeviceCertificateAsync(string serialNumber) =>
        Certificate_GetDeviceCertificateAsync(serialNumber, CancellationToken.None);

    /// <summary>
    /// The serial number is escaped as one path segment; SN 1/2 goes out as
    /// api/certificates/SN%201%2F2.
    /// </summary>
    public Task<EmbeddedCertificateResponse> Certificate_GetDeviceCertificateAsync(string serialNumber, CancellationToken cancellationToken) =>
        GetAsync<EmbeddedCertificateResponse>($"api/certificates/{Escape(serialNumber)}", cancellationToken);

    public Task<CreateTokenResponse> ClientAccess_GetTokenAsync(string code) =>
        ClientAccess_GetTokenAsync(code, CancellationToken.None);

    /// <summary>
    /// The code is escaped as a query value, so a + or &amp; inside it stays part of the code; a+b
    /// is sent as a%2Bb.
    /// </summary>
    public Task<CreateTokenResponse> ClientAccess_GetTokenAsync(string code, CancellationToken cancellationToken) =>
        GetAsync<CreateTokenResponse>($"api/clientaccess/token?code={Escape(code)}", cancellationToken);

    public Task<ClientConfigurationResponse> ClientConfiguration_GetClientConfigurationAsync(string versionId) =>
        ClientConfiguration_GetClientConfigurationAsync(versionId, CancellationToken.None);

    public Task<ClientConfigurationResponse> ClientConfiguration_GetClientConfigurationAsync(string versionId, CancellationToken cancellationToken) =>
        GetAsync<ClientConfigurationResponse>($"api/clientconfiguration?versionId={Escape(versionId)}", cancellationToken);

    public Task ClientLog_LogEventsAsync(IEnumerable<ClientLogEvent> events) =>
        ClientLog_LogEventsAsync(events, CancellationToken.None);

    /// <summary>
    /// This uses the same route as the stream overload, but here the events are serialized to JSON
    /// and the response is disposed without being read.
    /// </summary>
    public Task ClientLog_LogEventsAsync(IEnumerable<ClientLogEvent> events, CancellationToken cancellationToken) =>
        PostAsync("api/clientlogs", events, cancellationToken);

    public Task Device_ClaimDeviceAsync(ClaimDeviceRequest claimDeviceRequest) =>
        Device_ClaimDeviceAsync(claimDeviceRequest, CancellationToken.None);

    public Task Device_ClaimDeviceAsync(ClaimDeviceRequest claimDeviceRequest, CancellationToken cancellationToken) =>
        PostAsync("api/devices/claim", claimDeviceRequest, cancellationToken);

    public Task<bool> Device_GetDeviceExistsAsync(string id) =>
        Device_GetDeviceExistsAsync(id, CancellationToken.None);

    /// <summary>
    /// The escaped id sits before /exists, and the JSON boolean body is read into a bool.
    /// </summary>
    public Task<bool> Device_GetDeviceExistsAsync(string id, CancellationToken cancellationToken) =>
        GetAsync<bool>($"api/devices/{Escape(id)}/exists", cancellationToken);

    public Task<ValidateMeetingRoomNameResponse> MeetingRoom_ValidateMeetingRoomNameIsAvailableAsync(string name) =>
        MeetingRoom_ValidateMeetingRoomNameIsAvailableAsync(name, CancellationToken.None);

    public Task<ValidateMeetingRoomNameResponse> MeetingRoom_ValidateMeetingRoomNameIsAvailableAsync(string name, CancellationToken cancellationToken) =>
        GetAsync<ValidateMeetingRoomNameResponse>($"api/meetingrooms/availability?name={Escape(name)}", cancellationToken);

    public Task MeetingRoom_JoinMeetingRoomAsync(JoinMeetingRoomByNameRequest request) =>
        MeetingRoom_JoinMeetingRoomAsync(request, CancellationToken.None);

    /// <summary>
    /// The request model is posted as the JSON body, and nothing from the response is read.
    /// </summary>
    public Task MeetingRoom_JoinMeetingRoomAsync(JoinMeetingRoomByNameRequest request, CancellationToken cancellationToken) =>
        PostAsync("api/meetingrooms/join", request, cancellationToken);

    public Task<ICollection<SimpleDeviceResponse>> MeetingRoom_DevicesInMeetingRoomAsync(string roomName) =>
        MeetingRoom_DevicesInMeetingRoomAsync(roomName, CancellationToken.None);

    /// <summary>
    /// The room name is escaped into the query the same way as the name in the availability check.
    /// </summary>
    public Task<ICollection<SimpleDeviceResponse>> MeetingRoom_DevicesInMeetingRoomAsync(string roomName, CancellationToken cancellationToken) =>
        GetAsync<ICollection<SimpleDeviceResponse>>($"api/meetingrooms/devices?roomName={Escape(roomName)}", cancellationToken);
}
