// Stand-in for the Serilog.Sinks.Http package, which is not served: how often a buffer file rolls.
namespace Serilog.Sinks.Http;

public enum BufferRollingInterval
{
    Day
}
