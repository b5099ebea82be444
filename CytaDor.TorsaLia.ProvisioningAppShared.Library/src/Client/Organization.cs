/*
 * Immutable positional record holding a tenant's ID, name, JWT and provisioning code, plus a room
 * name that defaults to null.
 */
namespace CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;

public record Organization (string TenantId, string Name, string JwtToken, string ProvisioningCode, string? RoomName = null);
