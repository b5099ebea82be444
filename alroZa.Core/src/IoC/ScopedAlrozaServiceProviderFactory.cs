/*
 * Opens a new dependency injection scope from the injected provider and wraps it, so callers
 * receive an IAlrozaServiceScope.
 */
using Microsoft.Extensions.DependencyInjection;

namespace alroZa.Core.IoC;

[DoNotRegisterInIoc]
internal class ScopedAlrozaServiceProviderFactory : IScopedAlrozaServiceProviderFactory
{
    private readonly IServiceProvider _serviceProvider;

    public ScopedAlrozaServiceProviderFactory(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public IAlrozaServiceScope CreateServiceScope()
    {
        var scopeFactory = _serviceProvider.GetService<IServiceScopeFactory>();

        // Each call creates an independent scope; the caller owns it and must dispose it to
        // release the scoped services it created.
        var scope = scopeFactory != null ? scopeFactory.CreateScope() : _serviceProvider.CreateScope();

        return new AlrozaServiceScope(scope);
    }
}
