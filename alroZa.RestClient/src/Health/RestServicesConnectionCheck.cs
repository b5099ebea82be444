/*
 * Health check that tests the connection to each registered REST service in turn through the
 * health REST client and reports one status per service. An exception from a test is logged with
 * the service name and counts as not connected. Because of this, one failing service does not stop
 * the checks for the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using alroZa.Core.Logging;
using alroZa.Core.Monitoring;

namespace alroZa.RestClient.Health;

internal class RestServicesConnectionCheck : IHealthCheck
{
    private readonly IRestService[] _services;
    private readonly IHealthRestClient _restClient;
    private readonly ILog _log;

    public RestServicesConnectionCheck(IEnumerable<IRestService> services, IHealthRestClient restClient, ILog log)
    {
        _restClient = restClient;
        _log = log;
        _services = services.ToArray();
    }

    public async Task PerformChecks(ICheckFeedback feedback)
    {
        foreach (var service in _services)
        {
            var nameOfStatusCheck = "Connection to " + service.Name + " is OK";
            // Stays false when TestConnection throws.
            var isConnected = false;
            try
            {
                isConnected = await _restClient.TestConnection(service).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _log.ForContext(nameof(nameOfStatusCheck), nameOfStatusCheck)
                    .ForContext("serviceName", service.Name)
                    .Error(e, "Exception occured while executing HealthCheck");
            }
            
            feedback.ReportStatus(nameOfStatusCheck, isConnected);
        }
    }
}
