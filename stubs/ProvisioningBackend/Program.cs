// Stand-in for the provisioning backend, the firmware service and the analytics collector, which are not
// served. Start it with `dotnet run --project stubs/ProvisioningBackend -- --urls http://127.0.0.1:5180`.
// Its routes are the ones the REST clients of 008 send to: /ops (provisioning operations), /internal
// (internal API), /hubs/provisioning (SignalR), /gms (firmware service and files), /mp/collect (analytics).
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Microsoft.AspNetCore.SignalR;

namespace ProvisioningBackend;

public static class Program
{
    public static void Main(string[] args) => Create(args).Run();

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Services.AddSignalR();
        builder.Services.AddSingleton(BackendState.Load(Path.Combine(AppContext.BaseDirectory, "backend-data.json")));

        var app = builder.Build();
        var state = app.Services.GetRequiredService<BackendState>();

        app.MapHub<ProvisioningHub>("/hubs/provisioning");
        MapProvisioningOperations(app, state);
        MapInternalApi(app, state);
        MapFirmwareService(app.MapGroup("/gms"), state);
        MapAnalytics(app, state);
        return app;
    }

    private static void MapProvisioningOperations(WebApplication app, BackendState state)
    {
        var open = app.MapGroup("/ops/api");
        open.MapGet("/clientaccess/token", (string code) =>
        {
            var (token, errorCode, organization, roomName) = state.IssueToken(code);
            return Results.Ok(new
            {
                isCodeValid = token is not null,
                errorCode,
                tenantId = organization?.TenantId,
                organizationName = organization?.Name,
                roomName,
                jwtToken = token
            });
        });
        open.MapGet("/clientconfiguration", (string versionId) =>
        {
            if (!Version.TryParse(versionId, out var current))
            {
                return Results.BadRequest();
            }

            var versions = state.Data.ClientVersions;
            var newer = current < Version.Parse(versions.Latest);
            return Results.Ok(new
            {
                currentVersion = versionId,
                latestVersion = versions.Latest,
                isCurrentVersionDeprecated = current < Version.Parse(versions.MinimumSupported),
                isNewerVersionAvailable = newer,
                latestVersionDownloadLink = newer ? versions.LatestDownloadLink : null
            });
        });
        // Lets a test or a person see which log events arrived.
        open.MapGet("/clientlogs", () => state.LogEvents());

        var secured = app.MapGroup("/ops/api").RequireToken(state);
        secured.MapPost("/clientlogs", (JsonElement[] events) =>
        {
            state.AddLogEvents(events);
            return Results.Ok();
        });
        secured.MapGet("/certificates/{serialNumber}", (string serialNumber, HttpContext context) =>
        {
            var organization = context.Organization();
            var device = state.CertifyDevice(organization, serialNumber);
            return Results.Ok(new
            {
                deviceCertificate = CreateCertificatePem(device.DeviceId),
                dpsIdScope = organization.DpsIdScope,
                deviceId = device.DeviceId
            });
        });
        secured.MapPost("/devices/claim", async (ClaimDeviceBody body, HttpContext context, IHubContext<ProvisioningHub> hub) =>
        {
            if (!state.ClaimDevice(context.Organization(), body.Device.DeviceId))
            {
                return Results.NotFound();
            }

            await hub.Clients.Group(body.Device.DeviceId).SendAsync("Device_created", body.Device.DeviceId);
            return Results.NoContent();
        });
        secured.MapGet("/devices/{id}/exists", (string id, HttpContext context) => state.DeviceExists(context.Organization(), id));
        secured.MapGet("/meetingrooms/availability", (string name, HttpContext context) =>
            state.RoomNameTaken(context.Organization(), name)
                ? Results.Ok(new { isValid = false, error = "MeetingRoomNameExists" })
                : Results.Ok(new { isValid = true }));
        secured.MapPost("/meetingrooms/join", (JoinRoomBody body, HttpContext context) =>
            state.JoinRoom(context.Organization(), body.RoomName, body.DeviceId, body.DeviceSerialNumber)
                ? Results.NoContent()
                : Results.NotFound());
    }

    private static void MapInternalApi(WebApplication app, BackendState state)
    {
        var secured = app.MapGroup("/internal/api").RequireToken(state);
        secured.MapGet("/signalr/url", (HttpRequest request) => Results.Json($"{request.Scheme}://{request.Host}/hubs/provisioning"));
        secured.MapGet("/signalr/token", (string userId) => Results.Json(state.IssueSignalRToken(userId)));
    }

    private static void MapFirmwareService(RouteGroupBuilder gms, BackendState state)
    {
        gms.MapGet("/api/public/firmwarereleases/{productId:int}", (int productId, int? vendorId) => Releases(state, productId));
        gms.MapGet("/api/public/firmwarereleases/{productId:int}/{firmwareVersion}/downloadlink",
            (int productId, string firmwareVersion, int? vendorId, HttpRequest request) =>
                Files(state, productId).Any(f => f.Release.Version == firmwareVersion)
                    ? Results.Ok(new { downloadLink = $"{request.Scheme}://{request.Host}/gms/files/{productId}/{firmwareVersion}.zip" })
                    : Results.NotFound());
        gms.MapGet("/files/{productId:int}/{version}.zip", (int productId, string version) =>
            Files(state, productId).FirstOrDefault(f => f.Release.Version == version) is { } file
                ? Results.File(file.Content, "application/zip")
                : Results.NotFound());
    }

    private static void MapAnalytics(WebApplication app, BackendState state)
    {
        app.MapPost("/mp/collect", (JsonElement payload) =>
        {
            state.AddAnalyticsEvent(payload);
            return Results.NoContent();
        });
        // Lets a test or a person see which analytics events arrived.
        app.MapGet("/mp/collect", () => state.AnalyticsEvents());
    }

    private static IEnumerable<FirmwareFile> Files(BackendState state, int productId) =>
        state.FirmwareFiles.Where(f => f.Release.ProductId == productId);

    private static IEnumerable<object> Releases(BackendState state, int productId) =>
        Files(state, productId).Select(f => new
        {
            firmwareVersion = f.Release.Version,
            sizeInKilobytes = (f.Content.Length + 1023) / 1024,
            md5Checksum = f.Md5Checksum,
            preloadCountConfigurations = f.Release.PreloadCountConfigurations,
            releaseDate = f.Release.ReleaseDate
        });

    private static string CreateCertificatePem(string deviceId)
    {
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var request = new CertificateRequest($"CN={deviceId}", key, HashAlgorithmName.SHA256);
        using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddMinutes(-5), DateTimeOffset.UtcNow.AddYears(1));
        return certificate.ExportCertificatePem();
    }

    /// <summary>Calls in the group need a bearer token issued for a provisioning code.</summary>
    private static RouteGroupBuilder RequireToken(this RouteGroupBuilder group, BackendState state) =>
        group.AddEndpointFilter(async (context, next) =>
        {
            var header = context.HttpContext.Request.Headers.Authorization.ToString();
            var organization = header.StartsWith("Bearer ", StringComparison.Ordinal)
                ? state.OrganizationForToken(header["Bearer ".Length..])
                : null;
            if (organization is null)
            {
                return Results.Unauthorized();
            }

            context.HttpContext.Items[nameof(OrganizationData)] = organization;
            return await next(context);
        });

    private static OrganizationData Organization(this HttpContext context) =>
        (OrganizationData)context.Items[nameof(OrganizationData)]!;

    private sealed record ClaimDeviceBody(DeviceData Device);

    private sealed record JoinRoomBody(string RoomName, string DeviceId, string DeviceSerialNumber);
}

/// <summary>Connections name their user with a token from /internal/api/signalr/token.</summary>
public sealed class ProvisioningHub(BackendState state) : Hub
{
    public override Task OnConnectedAsync()
    {
        var request = Context.GetHttpContext()!.Request;
        var token = request.Query["access_token"].ToString();
        if (token.Length == 0)
        {
            token = request.Headers.Authorization.ToString().Replace("Bearer ", string.Empty, StringComparison.Ordinal);
        }

        if (state.SignalRUser(token) is not { } userId)
        {
            Context.Abort();
            return Task.CompletedTask;
        }

        return Groups.AddToGroupAsync(Context.ConnectionId, userId);
    }
}
