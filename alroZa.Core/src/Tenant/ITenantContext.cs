/*
 * Exposes a tenant identifier as a string; ITenantScope declares the setter counterpart.
 */
namespace alroZa.Core.Tenant
{
    public interface ITenantContext
    {
        string TenantId { get; }
    }
}
