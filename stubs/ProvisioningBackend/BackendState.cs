// Stand-in for the provisioning backend, the firmware service and the analytics collector, which are not
// served: their state, seeded from backend-data.json and kept in memory while the process runs.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json;

namespace ProvisioningBackend;

public sealed record BackendData(ClientVersions ClientVersions, List<OrganizationData> Organizations,
    List<ProvisioningCodeData> ProvisioningCodes, List<FirmwareReleaseData> FirmwareReleases);

public sealed record ClientVersions(string Latest, string MinimumSupported, string LatestDownloadLink);

public sealed record OrganizationData(string TenantId, string Name, string DpsIdScope, List<RoomData> Rooms);

public sealed record RoomData(string Name, List<DeviceData> Devices);

public sealed record DeviceData(string DeviceId, string SerialNumber);

public sealed record ProvisioningCodeData(string Code, string TenantId, string? RoomName, DateTimeOffset ExpiresUtc);

public sealed record PreloadCountData(int PreloadCount, string Os, string TransportType);

public sealed record FirmwareReleaseData(int ProductId, string Version, DateTimeOffset ReleaseDate,
    List<PreloadCountData> PreloadCountConfigurations);

public sealed record FirmwareFile(FirmwareReleaseData Release, byte[] Content, string Md5Checksum);

public sealed class BackendState
{
    private readonly object _lock = new();
    private readonly Dictionary<string, OrganizationData> _organizationsByToken = new();
    private readonly Dictionary<string, string> _userIdsBySignalRToken = new();
    private readonly Dictionary<string, (string TenantId, DeviceData Device)> _certifiedDevices = new();
    private readonly Dictionary<string, string> _tenantsByCreatedDeviceId;
    private readonly List<JsonElement> _logEvents = new();
    private readonly List<JsonElement> _analyticsEvents = new();

    public BackendState(BackendData data)
    {
        Data = data;
        _tenantsByCreatedDeviceId = data.Organizations
            .SelectMany(o => o.Rooms.SelectMany(r => r.Devices).Select(d => (d.DeviceId, o.TenantId)))
            .ToDictionary(d => d.DeviceId, d => d.TenantId);
        FirmwareFiles = data.FirmwareReleases.Select(CreateFirmwareFile).ToList();
    }

    public BackendData Data { get; }

    public IReadOnlyList<FirmwareFile> FirmwareFiles { get; }

    public static BackendState Load(string path) =>
        new(JsonSerializer.Deserialize<BackendData>(File.ReadAllText(path), JsonSerializerOptions.Web)!);

    /// <summary>Unknown codes are invalid; a known code past its expiry is expired.</summary>
    public (string? Token, string? ErrorCode, OrganizationData? Organization, string? RoomName) IssueToken(string code)
    {
        var provisioningCode = Data.ProvisioningCodes.FirstOrDefault(c => c.Code == code);
        if (provisioningCode is null)
        {
            return (null, "ProvisioningCodeInvalid", null, null);
        }

        if (provisioningCode.ExpiresUtc <= DateTimeOffset.UtcNow)
        {
            return (null, "ProvisioningCodeExpired", null, null);
        }

        var organization = Data.Organizations.Single(o => o.TenantId == provisioningCode.TenantId);
        var token = RandomNumberGenerator.GetHexString(48);
        lock (_lock)
        {
            _organizationsByToken[token] = organization;
        }

        return (token, null, organization, provisioningCode.RoomName);
    }

    public OrganizationData? OrganizationForToken(string token)
    {
        lock (_lock)
        {
            return _organizationsByToken.GetValueOrDefault(token);
        }
    }

    public string IssueSignalRToken(string userId)
    {
        var token = RandomNumberGenerator.GetHexString(48);
        lock (_lock)
        {
            _userIdsBySignalRToken[token] = userId;
        }

        return token;
    }

    public string? SignalRUser(string token)
    {
        lock (_lock)
        {
            return _userIdsBySignalRToken.GetValueOrDefault(token);
        }
    }

    /// <summary>A serial number keeps the device id it was first given.</summary>
    public DeviceData CertifyDevice(OrganizationData organization, string serialNumber)
    {
        lock (_lock)
        {
            var known = organization.Rooms.SelectMany(r => r.Devices).FirstOrDefault(d => d.SerialNumber == serialNumber)
                        ?? _certifiedDevices.Values.Where(d => d.TenantId == organization.TenantId)
                            .Select(d => d.Device).FirstOrDefault(d => d.SerialNumber == serialNumber);
            var device = known ?? new DeviceData("DEV-" + RandomNumberGenerator.GetHexString(12), serialNumber);
            _certifiedDevices[device.DeviceId] = (organization.TenantId, device);
            return device;
        }
    }

    /// <summary>Only a device certified for the organization can be claimed; claiming creates it.</summary>
    public bool ClaimDevice(OrganizationData organization, string deviceId)
    {
        lock (_lock)
        {
            if (!_certifiedDevices.TryGetValue(deviceId, out var certified) || certified.TenantId != organization.TenantId)
            {
                return false;
            }

            _tenantsByCreatedDeviceId[deviceId] = organization.TenantId;
            return true;
        }
    }

    public bool DeviceExists(OrganizationData organization, string deviceId)
    {
        lock (_lock)
        {
            return _tenantsByCreatedDeviceId.GetValueOrDefault(deviceId) == organization.TenantId;
        }
    }

    public bool RoomNameTaken(OrganizationData organization, string name)
    {
        lock (_lock)
        {
            return FindRoom(organization, name) is not null;
        }
    }

    /// <summary>Creates the room when the name is new and moves the device into it.</summary>
    public bool JoinRoom(OrganizationData organization, string roomName, string deviceId, string serialNumber)
    {
        if (!DeviceExists(organization, deviceId))
        {
            return false;
        }

        lock (_lock)
        {
            foreach (var room in organization.Rooms)
            {
                room.Devices.RemoveAll(d => d.DeviceId == deviceId);
            }

            var target = FindRoom(organization, roomName);
            if (target is null)
            {
                target = new RoomData(roomName, new List<DeviceData>());
                organization.Rooms.Add(target);
            }

            target.Devices.Add(new DeviceData(deviceId, serialNumber));
            return true;
        }
    }

    public void AddLogEvents(IEnumerable<JsonElement> events) => Add(_logEvents, events);

    public IReadOnlyList<JsonElement> LogEvents() => Snapshot(_logEvents);

    public void AddAnalyticsEvent(JsonElement payload) => Add(_analyticsEvents, new[] { payload });

    public IReadOnlyList<JsonElement> AnalyticsEvents() => Snapshot(_analyticsEvents);

    private static RoomData? FindRoom(OrganizationData organization, string name) =>
        organization.Rooms.FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));

    private void Add(List<JsonElement> list, IEnumerable<JsonElement> items)
    {
        lock (_lock)
        {
            list.AddRange(items.Select(i => i.Clone()));
        }
    }

    private IReadOnlyList<JsonElement> Snapshot(List<JsonElement> list)
    {
        lock (_lock)
        {
            return list.ToList();
        }
    }

    /// <summary>A small zip per release; its checksum is Base64(MD5), as the client compares it.</summary>
    private static FirmwareFile CreateFirmwareFile(FirmwareReleaseData release)
    {
        using var buffer = new MemoryStream();
        using (var zip = new ZipArchive(buffer, ZipArchiveMode.Create))
        {
            var entry = zip.CreateEntry("firmware.bin");
            entry.LastWriteTime = release.ReleaseDate;
            using var writer = new StreamWriter(entry.Open());
            writer.Write($"firmware {release.Version} for product {release.ProductId}");
        }

        var content = buffer.ToArray();
        return new FirmwareFile(release, content, Convert.ToBase64String(MD5.HashData(content)));
    }
}
