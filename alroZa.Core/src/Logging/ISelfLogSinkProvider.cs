/*
 * Contract for configuring sinks on a Serilog LoggerConfiguration from settings that carry no
 * level.
 */
using alroZa.Core.IoC;
using Serilog;

namespace alroZa.Core.Logging
{
    [RegisterMultipleImplementationsInIoc]
    public interface ISelfLogSinkProvider
    {
        LoggerConfiguration ConfigureSinks(LoggerConfiguration logConfig, ISelfLogSinkProviderSettings logSettings);
    }
}
