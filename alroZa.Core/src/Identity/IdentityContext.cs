/*
 * Identity context whose tenant id is always null.
 */
namespace alroZa.Core.Identity;

internal class IdentityContext : IIdentityContext
{
    public string? TenantId => null;
}
