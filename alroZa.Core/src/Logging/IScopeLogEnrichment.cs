/*
 * Internal enrichment contract pairing a write side, Enrich, with a read side,
 * GetLogEventProperties, whose items carry the three values Enrich accepts: name, value and
 * destructuring flag.
 */
using System.Collections.Generic;

namespace alroZa.Core.Logging
{
    internal interface IScopeLogEnrichment
    {
        void Enrich(string propertyName, object propertyValue, bool destructureObjects = false);

        IEnumerable<IScopeLogEnrichmentProperty> GetLogEventProperties();
    }

    internal interface IScopeLogEnrichmentProperty
    {
        string PropertyName { get; }

        object PropertyValue { get; }

        bool DestructureObjects { get; }
    }
}
