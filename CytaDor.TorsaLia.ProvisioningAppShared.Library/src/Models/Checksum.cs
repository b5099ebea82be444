/*
 * Wraps a checksum string in a record with value-based equality.
 */
namespace CytaDor.TorsaLia.ProvisioningAppShared.Library.Models;

public record Checksum(string Value)
{
    public string Value { get; init; } = Value;
}
