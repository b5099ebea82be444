/*
 * Exposes the tenant id of the current identity, which may be null.
 */
namespace alroZa.Core.Identity;

internal interface IIdentityContext
{
    string? TenantId { get; }
}
