/*
 * Settings given to global sink providers; unlike ILogSettings, the level is already a
 * LogEventLevel.
 */
using Serilog.Events;

namespace alroZa.Core.Logging
{
    public interface ILogSinkProviderGlobalSettings
    {
        string LogSourceName { get; }
        string Environment { get; }
        LogEventLevel LogLevel { get; }
    }
}
