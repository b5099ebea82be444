/*
 * Adds both exception enrichers to a logger configuration, so an AggregateException event gets
 * both properties.
 */
using Serilog;

namespace alroZa.Core.Logging.Enrichers;

internal class LogEnrichProviderGlobal : ILogEnrichProviderGlobal
{
    /// <inheritdoc />
    public LoggerConfiguration Enrich(LoggerConfiguration logConfig)
    {
        ArgumentNullException.ThrowIfNull(logConfig, nameof(logConfig));

        return logConfig
            .Enrich.With<ExceptionEnricher>()
            .Enrich.With<AggregateExceptionEnricher>();
    }
}
