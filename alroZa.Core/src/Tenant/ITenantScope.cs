/*
 * Declares setting a tenant identifier for the current scope.
 */
namespace alroZa.Core.Tenant
{
    public interface ITenantScope
    {
        void SetTenantIdForCurrentScope(string tenantId);
    }
}
