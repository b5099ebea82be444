namespace alroZa.Core.Logging
{
    /// <summary>
    /// Settings handed to scope-level sink providers.
    /// </summary>
    public interface ILogSinkProviderScopeSettings
    {
    }
}
