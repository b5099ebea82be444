// Stand-in for the Serilog.Sinks.Http package, which is not served: posts one batch of events through IHttpClient.
using System.Text;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;

namespace Serilog.Sinks.Http;

internal sealed class HttpBatchSink(string requestUri, ITextFormatter textFormatter, IBatchFormatter? batchFormatter,
    IHttpClient httpClient) : IBatchedLogEventSink
{
    /// <summary>Throws on a status other than 2xx, so that the batching keeps the batch and tries again.</summary>
    public async Task EmitBatchAsync(IReadOnlyCollection<LogEvent> batch)
    {
        var events = batch.Select(logEvent =>
        {
            using var writer = new StringWriter();
            textFormatter.Format(logEvent, writer);
            return writer.ToString();
        }).ToList();

        using var body = new StringWriter();
        if (batchFormatter is null)
        {
            body.Write($"[{string.Join(",", events)}]");
        }
        else
        {
            batchFormatter.Format(events, body);
        }

        using var content = new MemoryStream(Encoding.UTF8.GetBytes(body.ToString()));
        using var response = await httpClient.PostAsync(requestUri, content, CancellationToken.None).ConfigureAwait(false);
        if (!response.IsSuccessStatusCode)
        {
            throw new HttpRequestException($"Posting {batch.Count} log events returned {(int)response.StatusCode}.", null,
                response.StatusCode);
        }
    }

    public Task OnEmptyBatchAsync() => Task.CompletedTask;
}
