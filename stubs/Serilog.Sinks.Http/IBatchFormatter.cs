// Stand-in for the Serilog.Sinks.Http package, which is not served: writes a batch of formatted events as one body.
namespace Serilog.Sinks.Http;

public interface IBatchFormatter
{
    void Format(IEnumerable<string> logEvents, TextWriter output);
}
