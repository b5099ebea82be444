/*
 * Source name and environment only, with no level, unlike the global sink settings.
 */
namespace alroZa.Core.Logging
{
    public interface ISelfLogSinkProviderSettings
    {
        string LogSourceName { get; }
        string Environment { get; }
    }
}
