/*
 * Maps the configured level text to a Serilog level, ignoring case: "warning" gives Warning, and
 * text that does not parse, such as "loud", falls back to Information.
 */
using Serilog.Events;

namespace alroZa.Core.Logging;

internal static class LogSettingExtensions
{
    public static LogEventLevel GetLogLevel(this ILogSettings logSettings)
    {
        ArgumentNullException.ThrowIfNull(logSettings, nameof(logSettings));

        LogEventLevel logLevel = LogEventLevel.Information;

        if (Enum.TryParse(logSettings.LogLevel, true, out LogEventLevel parseResult))
        {
            logLevel = parseResult;
        }

        return logLevel;
    }
}
