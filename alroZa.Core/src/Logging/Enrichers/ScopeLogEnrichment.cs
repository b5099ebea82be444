/*
 * Checks its arguments, then forwards each property to the internal Logging.IScopeLogEnrichment,
 * whose stored list the scope log event enricher reads.
 */
using alroZa.Core.IoC;

namespace alroZa.Core.Logging.Enrichers;

[RegisterAsSingletonInScope]
internal class ScopeLogEnrichment : IScopeLogEnrichment
{
    private readonly Logging.IScopeLogEnrichment _logInternal;

    public ScopeLogEnrichment(Logging.IScopeLogEnrichment logInternal)
    {
        _logInternal = logInternal;
    }

    /// <inheritdoc />
    public void Enrich(string propertyName, object value, bool destructureObjects)
    {
        Arg.NotNullOrEmpty(propertyName, nameof(propertyName));
        // A null value throws here, before anything is stored.
        ArgumentNullException.ThrowIfNull(value, nameof(value));

        _logInternal.Enrich(propertyName, value, destructureObjects);
    }
}
