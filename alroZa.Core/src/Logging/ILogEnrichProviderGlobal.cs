/*
 * Contract for adding enrichers to a Serilog LoggerConfiguration, returning it for chaining.
 */
using alroZa.Core.IoC;
using Serilog;

namespace alroZa.Core.Logging
{
    [RegisterMultipleImplementationsInIoc]
    public interface ILogEnrichProviderGlobal
    {
        LoggerConfiguration Enrich(LoggerConfiguration logConfig);
    }
}
