/*
 * Serilog enricher for events that carry an AggregateException: it adds a property named
 * "AggregateException" holding one structure of ClassName, Message and StackTrace for each inner
 * exception.
 */
using Serilog.Core;
using Serilog.Events;

namespace alroZa.Core.Logging.Enrichers;

internal class AggregateExceptionEnricher : ILogEventEnricher
{
    /// <inheritdoc />
    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        ArgumentNullException.ThrowIfNull(logEvent, nameof(logEvent));
        ArgumentNullException.ThrowIfNull(propertyFactory, nameof(propertyFactory));

        if (logEvent.Exception is AggregateException aggregateException)
        {
            var values = new List<LogEventPropertyValue>();

            // Only the direct inner exceptions are listed. A nested AggregateException becomes a
            // single entry, and null entries are skipped.
            foreach (var ex in aggregateException.InnerExceptions)
            {
                if (ex != null)
                {
                    var className = new LogEventProperty("ClassName", new ScalarValue(ex.GetType().FullName));
                    var message = new LogEventProperty("Message", new ScalarValue(ex.Message));
                    var stackTrace = new LogEventProperty("StackTrace", new ScalarValue(ex.StackTrace));

                    var innerType = new StructureValue(new[] { className, message, stackTrace });

                    values.Add(innerType);
                }
            }

            var exceptions = new LogEventProperty(nameof(AggregateException), new SequenceValue(values));

            // A property with this name that is already on the event is kept. An empty inner list
            // still adds an empty sequence.
            logEvent.AddPropertyIfAbsent(exceptions);
        }
    }
}
