/*
 * Serilog enricher that copies onto every event it sees the current scope's context properties
 * first, and then the properties gathered by scope log enrichment.
 */
using alroZa.Core.ScopeContext;
using Serilog.Core;
using Serilog.Events;

namespace alroZa.Core.Logging.Enrichers;

internal class ScopeLogEventEnricher : IScopeLogEventEnricher, ILogEventEnricher
{
    private readonly IScopeContext _scopeContext;
    private readonly Logging.IScopeLogEnrichment _scopeLogInternal;

    public ScopeLogEventEnricher(IScopeContext scopeContext, Logging.IScopeLogEnrichment scopeLogInternal)
    {
        _scopeContext = scopeContext;
        _scopeLogInternal = scopeLogInternal;
    }

    /// <inheritdoc />
    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        // adding properties from ScopeContext
        foreach (var scopeProperty in _scopeContext.GetProperties())
        {
            // AddOrUpdateProperty replaces any property with the same name, so the second loop
            // wins. For example, scope context UserId=1 followed by Enrich("UserId", 2) gives the
            // event UserId=2.
            logEvent.AddOrUpdateProperty(propertyFactory.CreateProperty(scopeProperty.PropertyName, scopeProperty.PropertyValue, false));
        }

        // adding properties from ScopeLogEnrichment
        foreach (var logEventProperty in _scopeLogInternal.GetLogEventProperties())
        {
            // Each gathered property keeps its own destructure flag, while scope context
            // properties are never destructured.
            logEvent.AddOrUpdateProperty(propertyFactory.CreateProperty(logEventProperty.PropertyName, logEventProperty.PropertyValue, logEventProperty.DestructureObjects));
        }
    }
}
