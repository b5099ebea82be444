/*
 * Collects property name, value and destructure-flag entries in insertion order, for the scope log
 * event enricher to apply to events. Nothing is ever removed.
 */
using alroZa.Core.IoC;

namespace alroZa.Core.Logging;

[RegisterAsSingletonInScope]
internal class ScopeLogEnrichment : IScopeLogEnrichment
{
    private readonly IList<IScopeLogEnrichmentProperty> _logEventProperties;

    public ScopeLogEnrichment()
    {
        _logEventProperties = new List<IScopeLogEnrichmentProperty>();
    }

    /// <inheritdoc />
    public void Enrich(string propertyName, object propertyValue, bool destructureObjects = false)
    {
        // A repeated name is stored again rather than replaced, so the later entry wins when the
        // entries are applied.
        _logEventProperties.Add(new ScopeLogEnrichmentProperty(propertyName, propertyValue, destructureObjects));
    }

    /// <summary>
    /// Gets all properties to enrich log events with
    /// </summary>
    /// <returns></returns>
    public IEnumerable<IScopeLogEnrichmentProperty> GetLogEventProperties()
    {
        // Returns the list itself, not a copy, so properties added later show up on the next
        // enumeration.
        return _logEventProperties;
    }


    [DoNotRegisterInIoc]
    private class ScopeLogEnrichmentProperty : IScopeLogEnrichmentProperty
    {
        /// <summary>
        /// Immutable holder whose values are fixed at construction.
        /// </summary>
        public ScopeLogEnrichmentProperty(string propertyName, object propertyValue, bool destructureObjects)
        {
            PropertyName = propertyName;
            PropertyValue = propertyValue;
            DestructureObjects = destructureObjects;
        }

        /// <inheritdoc />
        public string PropertyName { get; }

        /// <inheritdoc />
        public object PropertyValue { get; }

        /// <inheritdoc />
        public bool DestructureObjects { get; }
    }
}
