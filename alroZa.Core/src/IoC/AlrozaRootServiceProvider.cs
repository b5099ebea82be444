using Microsoft.Extensions.DependencyInjection;

namespace alroZa.Core.IoC;

/// <summary>
/// The roots service provider used to build scopes, by DI in the app. <br/>
/// Please always inject <see cref="IAlrozaServiceScope"/> with the constructor parameter instead.
/// </summary>
internal class AlrozaRootServiceProvider : AlrozaServiceProvider, IAlrozaRootServiceProvider
{
    public AlrozaRootServiceProvider(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    /// <inheritdoc />
    public IAlrozaServiceScope CreateServiceScope()
    {
        // Each call creates a new scope; the caller owns it and must dispose it to release scoped
        // services.
        return new AlrozaServiceScope(ServiceProvider.CreateScope());
    }
}
