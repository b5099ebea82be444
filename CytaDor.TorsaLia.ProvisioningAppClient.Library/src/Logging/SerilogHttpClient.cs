/*
 * Acts as the HTTP transport for the durable log sink, forwarding each batch of buffered events to
 * the provisioning app service instead of to a URL, so the request URI is ignored. Without a token
 * it answers 401 and sends nothing. An InvalidOperationException from the service is turned into a
 * 500 response. Any other exception reaches the caller.
 */
using alroZa.Core.IoC;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts;
using CytaDor.TorsaLia.ProvisioningAppClient.Library.MicroServices.ProvisioningApp;
using Microsoft.Extensions.Configuration;
using Serilog.Sinks.Http;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Logging
{
    [RegisterAsGlobalSingleton]
    public sealed class SerilogHttpClient : ISerilogHttpClient
    {
        private readonly Lazy<IProvisioningAppService> _appService;
        private readonly IAlrozaServiceProvider _alrozaServiceProvider;
        private readonly ITokenProvider _tokenProvider;

        /// <summary>
        /// Initiates a new instance of <see cref="SerilogHttpClient"/>.
        /// </summary>
        /// <param name="alrozaServiceProvider"><see cref="IAlrozaServiceProvider"/>.</param>
        /// <param name="tokenProvider"><see cref="ITokenProvider"/>.</param>
        public SerilogHttpClient(IAlrozaServiceProvider alrozaServiceProvider, ITokenProvider tokenProvider)
        {
            _alrozaServiceProvider = alrozaServiceProvider;
            // Resolved on the first post rather than in the constructor; Lazy's default mode runs
            // the resolve only once, even with concurrent posts.
            _appService = new Lazy<IProvisioningAppService>(() =>
            {
                return _alrozaServiceProvider.Resolve<IProvisioningAppService>();
            });
            _tokenProvider = tokenProvider;
        }

        /// <inheritdoc />
        public void Dispose()
        {

        }

        /// <inheritdoc />
        public void Configure(IConfiguration configuration)
        {
        }

        /// <inheritdoc />
        public async Task<HttpResponseMessage> PostAsync(string requestUri, Stream contentStream, CancellationToken cancellationToken)
        {
            //no token do not post logs
            if (_tokenProvider.Token == null)
            {
                // Returned without calling the service, so this batch is not sent.
                return new HttpResponseMessage(HttpStatusCode.Unauthorized);
            }
            try
            {
                // The buffered stream goes straight to the service, and the service's response is
                // returned unchanged.
                return await _appService.Value.LogEventsAsync(contentStream);
            }
            catch (InvalidOperationException)
            {
                return new HttpResponseMessage(HttpStatusCode.InternalServerError);
            }

        }
    }
}
