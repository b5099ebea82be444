/*
 * Keeps per-scope string properties that can be set once and are pushed into log enrichment as
 * they are set, so later log entries carry them. Names are lowercased into keys, so reads and
 * writes are case-insensitive. A property may be set again with the same value, but changing its
 * value throws. Writes are serialized by a lock; reads go straight to the concurrent dictionary
 * without it.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using alroZa.Core.IoC;
using alroZa.Core.Logging;

namespace alroZa.Core.ScopeContext;

[RegisterAsSingletonInScope]
internal class ScopeContext : IScopeContext
{
    /// <summary>
    /// Logging code builds its correlation-id property name from this prefix, so prefix filtering
    /// catches scope properties and the correlation id alike.
    /// </summary>
    internal const string ScopePropertyPrefix = "Scope-";

    private readonly IScopeLogEnrichment _logInternal;
    /// <summary>
    /// Keyed by the lowercased property name; each value keeps that lowercased key as its
    /// PropertyName.
    /// </summary>
    private readonly ConcurrentDictionary<string, IScopeContextProperty> _values;
    /// <summary>
    /// The dictionary alone cannot make "check existing value, then write and enrich" atomic, so
    /// writers take this lock.
    /// </summary>
    private readonly object _lock = new object();

    public ScopeContext(IScopeLogEnrichment logInternal)
    {
        _logInternal = logInternal;
        _values = new ConcurrentDictionary<string, IScopeContextProperty>();
    }

    public void SetProperty(string propertyName, string propertyValue)
    {
        Arg.NotNullOrEmpty(propertyName, nameof(propertyName));
        Arg.NotNullOrEmpty(propertyValue, nameof(propertyValue));

        lock (_lock)
        {
            var key = GenerateScopeContextPropertyKey(propertyName);

            // Setting "TenantId" to "a" and later "tenantid" to "b" throws, because both map to
            // key "tenantid".
            if (_values.ContainsKey(key))
            {
                if (_values[key].PropertyValue != propertyValue)
                {
                    throw new InvalidOperationException("Cannot change ScopeContext property '" + propertyName + "' from '" + _values[key].PropertyValue + "' to '" + propertyValue + "' as it would cause ambiguous logging");
                }
            }

            // Re-setting an identical value still overwrites the entry and enriches again, which
            // leaves the stored value unchanged.
            _values[key] = new ScopeContextProperty(key, propertyValue);
            // The enrichment name is the prefix plus the lowercased key, e.g. "TenantId" becomes
            // "Scope-tenantid".
            _logInternal.Enrich(ScopePropertyPrefix + key, propertyValue,
                        destructureObjects: false);
        }
    }

    public void SetProperty(string propertyName, DateTime propertyValue)
    {
        // The "F" digits drop trailing zero fractions and "K" appends "Z" for UTC, an offset for
        // local times and nothing for unspecified kinds. This text parses back through
        // PropertyValueAsDateTime with its kind kept.
        SetProperty(propertyName, propertyValue.ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFFK", CultureInfo.InvariantCulture));
    }

    public bool TryGetProperty(string propertyName, [MaybeNullWhen(false)] out IScopeContextProperty contextProperty)
    {
        // The lookup lowercases the name the same way SetProperty does, so any casing of the name
        // finds the stored property.
        return _values.TryGetValue(GenerateScopeContextPropertyKey(propertyName), out contextProperty);
    }

    public IEnumerable<IScopeContextProperty> GetProperties()
    {
        // Returns the dictionary's live value collection without taking the lock, so it may
        // reflect writes made after the call.
        return _values.Values;
    }

    private static string GenerateScopeContextPropertyKey(string propertyName)
    {
        return propertyName.ToLowerInvariant();
    }

    private class ScopeContextProperty : IScopeContextProperty
    {
        public ScopeContextProperty(string propertyName, string propertyValue)
        {
            PropertyName = propertyName;
            PropertyValue = propertyValue;
        }

        public string PropertyName { get; }

        public string PropertyValue { get; }

        public DateTime? PropertyValueAsDateTime
        {
            get
            {
                // Values that did not come from a DateTime, or do not parse, give null rather than
                // an exception.
                if (DateTime.TryParse(PropertyValue,
                                   CultureInfo.InvariantCulture,
                                   DateTimeStyles.RoundtripKind,
                                   out var date))
                    return date;
                return null;
            }
        }

        public override string ToString()
        {
            // Renders as "key => value", e.g. "tenantid => t1".
            return string.Format(CultureInfo.InvariantCulture, "{0} => {1}", PropertyName, PropertyValue);
        }
    }
}
