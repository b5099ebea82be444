/*
 * Describes a client install by name, version, ids, token id, time zone, auto-update flag and
 * usage type, all nullable. The usage enum is written to JSON as its name (Personal or
 * MeetingRoom) rather than as 0 or 1.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CytaDor.TorsaLia.DeviceModels.Contracts.ExtendedDeviceProperties;

public class FenlarioClient
{
    public string? Client { get; set; }
    public string? ClientName { get; set; }
    public string? ClientVersion { get; set; }
    public string? ClientId { get; set; }
    public string? AccessTokenId { get; set; }
    public FenlarioClientUsageType? ClientUsage { get; set; }
    public string? IanaTimeZoneId { get; set; }
    public bool? AutoUpdate { get; set; }
}

[JsonConverter(typeof(StringEnumConverter))]
public enum FenlarioClientUsageType
{
    Personal,
    MeetingRoom
}
