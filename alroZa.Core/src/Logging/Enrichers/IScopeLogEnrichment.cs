namespace alroZa.Core.Logging.Enrichers
{
    /// <summary>
    /// Public enrichment contract; a different internal interface with the same name lives in
    /// alroZa.Core.Logging.
    /// </summary>
    public interface IScopeLogEnrichment
    {
        void Enrich(string propertyName, object value, bool destructureObjects = false);
    }
}
