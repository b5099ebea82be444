/*
 * Finds a registered REST service by exact, case-sensitive name. An unknown name throws
 * ArgumentException, and two services sharing a name make SingleOrDefault throw
 * InvalidOperationException.
 */
using System.Collections.Generic;
using System.Linq;

namespace alroZa.RestClient;

internal class RestServiceProvider : IRestServiceProvider
{
    private readonly IRestService[] _restServices;

    public RestServiceProvider(IEnumerable<IRestService> restServices)
    {
        _restServices = restServices.ToArray();
    }

    public IRestService GetRestServiceByName(string serviceName)
    {
        var restService = _restServices.SingleOrDefault(x => x.Name == serviceName);
        if (restService == null)
        {
            throw new ArgumentException("Could not find any IRestService implementation with the name " + serviceName);
        }

        return restService;
    }
}
