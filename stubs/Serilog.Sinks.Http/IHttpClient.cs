// Stand-in for the Serilog.Sinks.Http package, which is not served: the client through which batches are posted.
using Microsoft.Extensions.Configuration;

namespace Serilog.Sinks.Http;

public interface IHttpClient : IDisposable
{
    void Configure(IConfiguration configuration);

    Task<HttpResponseMessage> PostAsync(string requestUri, Stream contentStream, CancellationToken cancellationToken);
}
