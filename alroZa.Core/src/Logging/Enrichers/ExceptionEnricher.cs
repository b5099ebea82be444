/*
 * Serilog enricher that copies the top-level exception of any event into a structured "Exception"
 * property with its type name, message and stack trace. Inner exceptions are not included.
 */
using Serilog.Core;
using Serilog.Events;

namespace alroZa.Core.Logging.Enrichers;

internal class ExceptionEnricher : ILogEventEnricher
{
    /// <inheritdoc />
    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        ArgumentNullException.ThrowIfNull(logEvent, nameof(logEvent));
        ArgumentNullException.ThrowIfNull(propertyFactory, nameof(propertyFactory));

        if (logEvent.Exception != null)
        {
            var className = new LogEventProperty("ClassName", new ScalarValue(logEvent.Exception.GetType().FullName));
            var message = new LogEventProperty("Message", new ScalarValue(logEvent.Exception.Message));
            // StackTrace is null for an exception that was never thrown, which gives a null
            // scalar.
            var stackTrace = new LogEventProperty("StackTrace", new ScalarValue(logEvent.Exception.StackTrace));

            var exception = new LogEventProperty("Exception", new StructureValue(new[] { className, message, stackTrace }));

            logEvent.AddPropertyIfAbsent(exception);
        }
    }
}
