/*
 * Stores and reads the current tenant id as the "tenantid" property of the scope context, so it
 * follows that context's rules: per-scope storage, case-insensitive lookup, log enrichment and one
 * tenant per scope.
 */
using alroZa.Core.IoC;
using alroZa.Core.ScopeContext;

namespace alroZa.Core.Tenant;

[RegisterAsSingletonInScope]
internal class TenantScope : ITenantContext, ITenantScope
{
    private readonly IScopeContext _scopeContext;

    public TenantScope(IScopeContext scopeContext)
    {
        _scopeContext = scopeContext;
    }

    public string? TenantId
    {
        get
        {
            // Null means no tenant has been set in this scope.
            if (_scopeContext.TryGetProperty("tenantid", out var tenantIdProperty))
                return tenantIdProperty.PropertyValue;

            return null;
        }
    }

    public void SetTenantIdForCurrentScope(string tenantId)
    {
        ArgumentNullException.ThrowIfNull(tenantId);
        // A second call with a different tenant throws from the scope context; repeating the same
        // tenant is allowed.
        _scopeContext.SetProperty("tenantid", tenantId);
    }
}
