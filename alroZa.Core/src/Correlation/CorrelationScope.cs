/*
 * Keeps a correlation id per dependency injection scope as a property named "correlationid" on the
 * injected scope context. Reading never creates one, so CorrelationId stays null until
 * EnsureCorrelationInScope has run in that scope.
 */
using alroZa.Core.IoC;
using alroZa.Core.Logging;
using alroZa.Core.ScopeContext;

namespace alroZa.Core.Correlation;

[RegisterAsSingletonInScope]
internal class CorrelationScope : ICorrelationScope, ICorrelationContext
{
    internal const string CorrelationIdContextPropertyName = "correlationid";
    private readonly IScopeContext _scopeContext;

    public CorrelationScope(IScopeContext scopeContext)
    {
        _scopeContext = scopeContext;
    }

    public string? CorrelationId
    {
        get
        {
            if (_scopeContext.TryGetProperty(CorrelationIdContextPropertyName, out var scopeProperty))
            {
                return scopeProperty.PropertyValue;
            }

            return null;
        }
    }

    public void EnsureCorrelationInScope()
    {
        if (!_scopeContext.TryGetProperty(CorrelationIdContextPropertyName, out _))
        {
            // A new GUID string is stored only when none exists, so repeated calls keep the first
            // id.
            _scopeContext.SetProperty(CorrelationIdContextPropertyName, Guid.NewGuid().ToString());
        }
    }
}
