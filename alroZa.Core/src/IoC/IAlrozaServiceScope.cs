using System;

namespace alroZa.Core.IoC;

/// <summary>
/// Wrapper around the service scope from Alroza IoC
/// See <see cref="IServiceScope"/> in Microsoft.Extensions.DependencyInjection for how scopes work
/// </summary>
[DoNotRegisterInIoc]
public interface IAlrozaServiceScope : IDisposable, IAsyncDisposable
{
    /// <summary>
    /// Get the service provider for the current scope
    /// </summary>
    IAlrozaServiceProvider GetServiceProvider();
}
