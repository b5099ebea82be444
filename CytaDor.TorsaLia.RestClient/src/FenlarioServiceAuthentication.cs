/*
 * Exposes three HTTP authentications, one per authentication type, each a managed identity
 * authentication built from the shared settings and log.
 */
using alroZa.Core.Logging;
using alroZa.RestClient.Authentication;

namespace CytaDor.TorsaLia.RestClient;

internal class FenlarioServiceAuthentication : IFenlarioServiceAuthentication
{
    private readonly IFenlarioServiceAuthenticationSettings _settings;
    private readonly ILog _log;

    public FenlarioServiceAuthentication(IFenlarioServiceAuthenticationSettings settings, ILog log)
    {
        _settings = settings;
        _log = log;
    }

    /// <summary>
    /// Each get creates a new instance, so settings are read and the debug line is logged on every
    /// access rather than once.
    /// </summary>
    public HttpAuthentication HttpAuthentication =>
        new FenlarioManagedIdentityHttpAuthentication(_settings, _log, AuthenticationType.TorsaLia);

    public HttpAuthentication HttpGlobalAuthentication =>
        new FenlarioManagedIdentityHttpAuthentication(_settings, _log, AuthenticationType.TorsaLiaGlobal);

    public HttpAuthentication HttpCustomerAuthentication =>
        new FenlarioManagedIdentityHttpAuthentication(_settings, _log, AuthenticationType.TorsaLiaCustomer);
}
