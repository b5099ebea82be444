// Stand-in for the Serilog.Sinks.Http package, which is not served. Events are batched in memory by Serilog's
// own batching (a batch leaves when it is full, when `period` has passed, and at once for the first event) and
// each batch is posted as one JSON array through the given IHttpClient; a failed post keeps its batch for the
// next attempt. Unlike the package, the buffer is not kept in files: the buffer file arguments are taken and not
// used, and the buffer is always flushed when the logger is disposed.
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Formatting;
using Serilog.Formatting.Json;
using Serilog.Sinks.Http;

namespace Serilog;

public static class LoggerSinkConfigurationExtensions
{
    public static LoggerConfiguration DurableHttpUsingTimeRolledBuffers(
        this LoggerSinkConfiguration sinkConfiguration,
        string requestUri,
        string bufferBaseFileName = "Buffer",
        BufferRollingInterval bufferRollingInterval = BufferRollingInterval.Day,
        long? bufferFileSizeLimitBytes = null,
        bool bufferFileShared = false,
        int? retainedBufferFileCountLimit = 31,
        int? logEventsInBatchLimit = 1000,
        TimeSpan? period = null,
        bool flushOnClose = true,
        ITextFormatter? textFormatter = null,
        IBatchFormatter? batchFormatter = null,
        LoggingLevelSwitch? levelSwitch = null,
        IHttpClient? httpClient = null)
    {
        ArgumentNullException.ThrowIfNull(httpClient);

        var sink = new HttpBatchSink(requestUri,
            textFormatter ?? new JsonFormatter(closingDelimiter: string.Empty, renderMessage: true), batchFormatter, httpClient);
        var batchingOptions = new BatchingOptions
        {
            BatchSizeLimit = logEventsInBatchLimit ?? 1000,
            BufferingTimeLimit = period ?? TimeSpan.FromSeconds(2)
        };
        return sinkConfiguration.Sink(sink, batchingOptions, levelSwitch: levelSwitch);
    }
}
