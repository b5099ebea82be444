/*
 * Health check that visits each registered REST service in turn. For each one it asks the
 * service's authentication settings whether they are configured correctly and reports one pass or
 * fail status, named after the service. The services are copied into an array once, at
 * construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using alroZa.Core.Monitoring;
using alroZa.RestClient.Authentication;

namespace alroZa.RestClient.Health;

internal class RestServicesConfigurationCheck : IHealthCheck
{
    private readonly IRestService[] _services;
    private readonly IHttpAuthenticationServices _authenticationServices;

    public RestServicesConfigurationCheck(IEnumerable<IRestService> services, IHttpAuthenticationServices authenticationServices)
    {
        _services = services.ToArray();
        _authenticationServices = authenticationServices;
    }

    public async Task PerformChecks(ICheckFeedback feedback)
    {
        foreach (var service in _services)
        {
            var isConfiguredCorrectly = await service.Authentication.IsConfiguredCorrectly(_authenticationServices).ConfigureAwait(false);
            feedback.ReportStatus("Configuration of " + service.Name + " connection is OK",
                isConfiguredCorrectly);
        }
    }
}
