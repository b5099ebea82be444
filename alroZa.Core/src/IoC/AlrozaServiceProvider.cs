/*
 * Adapts an IServiceProvider to the IAlrozaServiceProvider resolve calls; the attribute stops
 * assembly scanning from registering this class.
 */
using Microsoft.Extensions.DependencyInjection;

namespace alroZa.Core.IoC;

[DoNotRegisterInIoc]
internal class AlrozaServiceProvider : IAlrozaServiceProvider
{
    public AlrozaServiceProvider(IServiceProvider serviceProvider)
    {
        ServiceProvider = serviceProvider;
    }

    protected IServiceProvider ServiceProvider { get; }

    /// <summary>
    /// Uses GetService and throws its own InvalidOperationException on null, whereas Resolve(Type)
    /// relies on GetRequiredService to throw.
    /// </summary>
    public T Resolve<T>()
    {
        var instance = ServiceProvider.GetService<T>();
        if (instance == null)
        {
            throw new InvalidOperationException($"Resolved service {typeof(T)} does not exists");
        }

        return instance;
    }

    public object Resolve(Type type)
    {
        return ServiceProvider.GetRequiredService(type);
    }

    /// <summary>
    /// Returns an empty sequence when nothing is registered for T.
    /// </summary>
    public IEnumerable<T> ResolveAll<T>()
    {
        return ServiceProvider.GetServices<T>();
    }
}
