// Stand-in for the Serilog.Sinks.EventLog package, which is not served; kept tiny. On Windows it writes each event
// to the Windows event log through the given source (which must exist, as with manageEventSource: false); where
// the Windows event log is not available it writes the same text to standard error.
using System.Diagnostics;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Display;

namespace Serilog;

public static class EventLogLoggerConfigurationExtensions
{
    public static LoggerConfiguration EventLog(this LoggerSinkConfiguration sinkConfiguration, string source,
        string eventLogName, bool manageEventSource, string outputTemplate, IFormatProvider formatProvider) =>
        sinkConfiguration.Sink(new EventLogSink(source, new MessageTemplateTextFormatter(outputTemplate, formatProvider)));

    private sealed class EventLogSink(string source, MessageTemplateTextFormatter formatter) : ILogEventSink
    {
        public void Emit(LogEvent logEvent)
        {
            using var writer = new StringWriter();
            formatter.Format(logEvent, writer);

            if (OperatingSystem.IsWindows())
            {
                var type = logEvent.Level >= LogEventLevel.Error ? EventLogEntryType.Error
                    : logEvent.Level == LogEventLevel.Warning ? EventLogEntryType.Warning
                    : EventLogEntryType.Information;
                System.Diagnostics.EventLog.WriteEntry(source, writer.ToString(), type);
            }
            else
            {
                Console.Error.Write($"{source}: {writer}");
            }
        }
    }
}
