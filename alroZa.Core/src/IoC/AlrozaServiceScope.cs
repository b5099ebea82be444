/*
 * Wraps an IServiceScope so that disposing this object disposes the scope, and with it the
 * services the scope's provider created. Async disposal sets _disposed before awaiting, so later
 * async calls do nothing.
 */
using Microsoft.Extensions.DependencyInjection;

namespace alroZa.Core.IoC;

[DoNotRegisterInIoc]
internal class AlrozaServiceScope : IAlrozaServiceScope
{
    private readonly IServiceScope _serviceScope;
    private bool _disposed;

    public AlrozaServiceScope(IServiceScope serviceScope)
    {
        _serviceScope = serviceScope;
    }

    public void Dispose()
    {
        if (!_disposed)
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public async ValueTask DisposeAsync()
    {
        if (!_disposed)
        {
            _disposed = true;
            await DisposeAsync(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Each call wraps the same scope provider in a new adapter, so services resolved through any
    /// of them share the scope's instances.
    /// </summary>
    public IAlrozaServiceProvider GetServiceProvider()
    {
        return new AlrozaServiceProvider(_serviceScope.ServiceProvider);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            _serviceScope?.Dispose();
        }
    }

    protected virtual async ValueTask DisposeAsync(bool disposing)
    {
        if (disposing)
        {
            // Disposes the scope asynchronously only when it implements IAsyncDisposable, which
            // lets async-disposable services inside it be released.
            if (_serviceScope is IAsyncDisposable asyncDisposable)
            {
                await asyncDisposable.DisposeAsync();
            }
        }
    }
}
