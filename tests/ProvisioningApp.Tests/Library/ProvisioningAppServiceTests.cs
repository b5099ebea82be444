/*
 * Tests the provisioning service client against the backend's /internal and /ops paths. SignIn
 * exchanges a provisioning code for a token and stores it in ITokenProvider. Later calls from the
 * same host then succeed where they failed with 401 before. The device tests follow the backend's
 * order: get a certificate for a serial number, claim the device by its id, then join a room. A
 * SignalR listener receives the Device_created event raised by a claim.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;
using alroZa.RestClient;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningApp;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace ProvisioningApp.Tests.Library;

using Device = CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningAppProvisioningOperations.Device;

public class ProvisioningAppServiceTests(BackendFixture backend) : IClassFixture<BackendFixture>
{
    [Theory]
    [InlineData("1.4.0.0", false, false)]
    [InlineData("1.3.0.0", true, false)]
    [InlineData("1.1.0.0", true, true)]
    public async Task Client_configuration_tells_of_a_newer_and_a_deprecated_version(string version, bool newer, bool deprecated)
    {
        using var host = backend.BuildHost();

        var configuration = await host.Services.GetRequiredService<IProvisioningAppService>().GetClientConfiguration(version);

        Assert.Equal(version, configuration!.CurrentVersion);
        Assert.Equal("1.4.0.0", configuration.LatestVersion);
        Assert.Equal(newer, configuration.IsNewerVersionAvailable);
        Assert.Equal(deprecated, configuration.IsCurrentVersionDeprecated);
        Assert.Equal(newer ? "https://downloads.fenlario.com/provisioning/TorsaLiaProvisioning.Installer-1.4.0.0.msi" : null,
            configuration.LatestVersionDownloadLink);
    }

    [Fact]
    public async Task An_invalid_code_gives_no_token()
    {
        using var host = backend.BuildHost();

        var response = await host.Services.GetRequiredService<IProvisioningAppService>().GetToken("NOTACODE0001");

        Assert.False(response.IsCodeValid);
        Assert.Equal(ErrorCodes.ProvisioningCodeInvalid, response.ErrorCode);
        Assert.Null(response.JwtToken);
    }

    [Fact]
    public async Task The_token_of_a_valid_code_is_the_bearer_of_later_calls()
    {
        using var host = backend.BuildHost();
        var service = host.Services.GetRequiredService<IProvisioningAppService>();

        // The call is made before any token is set, so it fails with 401.
        var unauthorized = await Assert.ThrowsAsync<RestClientHttpRequestException>(() => service.ValidateMeetingRoomName("Lobby"));
        var response = await SignIn(host, "ROOMCODE0001");

        Assert.Equal(HttpStatusCode.Unauthorized, unauthorized.ResponseCode);
        Assert.True(response.IsCodeValid);
        Assert.Equal("Example Organization", response.OrganizationName);
        Assert.Equal("Board Room", response.RoomName);
        Assert.True((await service.ValidateMeetingRoomName("Lobby")).IsValid);
    }

    [Fact]
    public async Task A_certified_device_exists_once_claimed_and_joins_a_room()
    {
        using var host = backend.BuildHost();
        await SignIn(host);
        var service = host.Services.GetRequiredService<IProvisioningAppService>();

        var certificate = await service.GetDeviceCertificate("SN-CLAIM-1");
        // Issuing a certificate alone does not make the device exist; only the claim does.
        var existsBeforeClaim = await service.GetDeviceExists(certificate.DeviceId);
        await service.ClaimDevice(Device(certificate.DeviceId, "SN-CLAIM-1"));
        var existsAfterClaim = await service.GetDeviceExists(certificate.DeviceId);
        // Joining the room takes its name, so validating "Focus Room" afterwards reports
        // MeetingRoomNameExists.
        await service.JoinMeetingRoom("Focus Room", certificate.DeviceId, "SN-CLAIM-1", 12297, "01", "Focus Room");

        Assert.Equal($"CN={certificate.DeviceId}", X509Certificate2.CreateFromPem(certificate.DeviceCertificate).Subject);
        Assert.Equal("0ne000A1B2C", certificate.DpsIdScope);
        // Asking again for the same serial number returns the same device id.
        Assert.Equal(certificate.DeviceId, (await service.GetDeviceCertificate("SN-CLAIM-1")).DeviceId);
        Assert.False(existsBeforeClaim);
        Assert.True(existsAfterClaim);
        Assert.Equal(ErrorCodes.MeetingRoomNameExists, (await service.ValidateMeetingRoomName("Focus Room")).Error);
    }

    [Fact]
    public async Task Only_a_certified_device_can_be_claimed()
    {
        using var host = backend.BuildHost();
        await SignIn(host);

        var error = await Assert.ThrowsAsync<RestClientHttpRequestException>(() =>
            host.Services.GetRequiredService<IProvisioningAppService>().ClaimDevice(Device("DEV-UNKNOWN", "SN-UNKNOWN")));

        // The device id was never issued a certificate, so the claim fails with 404.
        Assert.Equal(HttpStatusCode.NotFound, error.ResponseCode);
    }

    [Fact]
    public async Task Device_created_reaches_the_listener_of_the_claimed_device()
    {
        using var host = backend.BuildHost();
        await SignIn(host);
        var service = host.Services.GetRequiredService<IProvisioningAppService>();
        var listener = host.Services.GetRequiredService<ISignalRListenerService>();
        var deviceId = (await service.GetDeviceCertificate("SN-SIGNALR-1")).DeviceId;
        // RunContinuationsAsynchronously keeps the listener's SetResult from running the test's
        // continuation on the listener's own thread.
        var created = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

        // The listener subscribes before the claim so that the event cannot be missed.
        await listener.StartAsync(deviceId, "Device_created", created.SetResult, CancellationToken.None);
        try
        {
            await service.ClaimDevice(Device(deviceId, "SN-SIGNALR-1"));

            Assert.Equal(deviceId, await created.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        }
        finally
        {
            // The listener is stopped even when the wait above fails or times out.
            await listener.StopAsync();
        }
    }

    /// <summary>
    /// This gets a token for the code, which defaults to VALIDCODE001, and stores it in the host's
    /// token provider. The token provider is what later calls from that host use.
    /// </summary>
    internal static async Task<CreateTokenResponse> SignIn(IHost host, string code = "VALIDCODE001")
    {
        var response = await host.Services.GetRequiredService<IProvisioningAppService>().GetToken(code);
        host.Services.GetRequiredService<ITokenProvider>().Token = response.JwtToken;
        return response;
    }

    /// <summary>
    /// This builds the claim body with fixed product data. Only the device id and serial number
    /// vary between tests.
    /// </summary>
    private static Device Device(string deviceId, string serialNumber) => new()
    {
        DeviceName = "Room device",
        DeviceId = deviceId,
        ProductId = 12297,
        Variant = "01",
        SerialNumber = serialNumber,
        EapMethod = "None",
        AuthenticationMethod = "None",
        ProxyHash = string.Empty,
        IpAddress = "192.0.2.10",
        Connected = true
    };
}
