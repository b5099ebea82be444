using Serilog.Sinks.Http;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Logging
{
    /// <summary>
    /// The HTTP client through which the log shipping sink posts its batches.
    /// </summary>
    public interface ISerilogHttpClient : IHttpClient
    {
    }
}
