/*
 * Builds a .NET generic host from an alroZa service collection, which is created for the given
 * shell host name with optional extra registrations. The host's default builder first receives the
 * descriptors copied from that collection. A second step then scans every registration whose
 * service type is a concrete class. Any such class implementing IHostedService or IHostLifetime
 * must be a singleton and is re-registered under that interface, so the host finds it. Scope
 * validation stays off through the public entry point; the internal overloads let the caller turn
 * it on.
 */
using System.Globalization;
using alroZa.Core.IoC;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace alroZa.ShellHost
{
    [DoNotRegisterInIoc]
    public static class AlrozaShellHost
    {
        public static IHostBuilder CreateBuilder(string shellHostName, string[]? args = null)
        {
            // The public path always disables scope validation and passes no extra registrations.
            return CreateBuilder(shellHostName, false, args);
        }

        internal static IHostBuilder CreateBuilder(string shellHostName, bool validateScopes, string[]? args = null, Action<AlrozaServiceCollection>? iocRegistrations = null)
        {
            var container = AlrozaContainerFactory.CreateServiceCollection(shellHostName, iocRegistrations);
            return CreateServiceHost(container, validateScopes, args);
        }

        internal static IHostBuilder CreateServiceHost(IAlrozaServiceCollection container, bool validateScopes, string[]? args = null)
        {
            return Host
                .CreateDefaultBuilder(args)
                .ConfigureServices(container.CopyServiceDescriptorsToServiceCollection)
                .ConfigureServices(services =>
                {
                    // ToArray takes a snapshot because the loop adds descriptors to services, and
                    // enumerating a collection while it is being modified would throw.
                    var classCollections = services.Where(w => w is {ServiceType.IsClass: true, ServiceType.IsAbstract: false}).ToArray();

                    foreach (var current in classCollections)
                    {
                        EnsureGlobalSingletonAndRegisterInterface<IHostedService>(services, current);
                        EnsureGlobalSingletonAndRegisterInterface<IHostLifetime>(services, current);
                    }
                })
                .UseDefaultServiceProvider((context, options) => { options.ValidateScopes = validateScopes; });
        }

        private static void EnsureGlobalSingletonAndRegisterInterface<T>(IServiceCollection services, ServiceDescriptor current)
        {
            var serviceType = typeof(T);
            // This checks the interfaces of the registered service type, not of the implementation
            // type, so the class must be registered as itself.
            if (current.ServiceType.GetInterfaces().Contains(serviceType))
            {
                // A transient or scoped hosted service throws NotSupportedException at
                // configuration time; the message names the global singleton attribute.
                if (current.Lifetime != ServiceLifetime.Singleton)
                {
                    throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, "Class must be marked with '{0}': {1}", nameof(RegisterAsGlobalSingletonAttribute), current.ServiceType));
                }

                // The factory forwards to the class registration, so resolving the interface
                // returns the same singleton instance instead of building a second one.
                services.Add(
                    ServiceDescriptor.Describe(
                        serviceType,
                        x => x.GetService(current.ServiceType) ?? throw new NotSupportedException($"Could not get service of type {current.ServiceType}"),
                        ServiceLifetime.Singleton
                    )
                );
            }
        }
    }
}
