/*
 * Builds the service collection for a named service in a fixed order: it stores the name in a
 * static property, registers the assemblies, then the provider and scope-factory types, then the
 * caller's registrations, then the log settings, and last a ServiceNameProvider instance. Each
 * call overwrites the stored name, so ServiceName reports the name from the most recent call.
 */
using alroZa.Core.Logging;
using alroZa.Core.Settings;

namespace alroZa.Core.IoC;

/// <summary>
/// Please use <see cref="AlrozaServiceCollection"/>
/// </summary>
public static class AlrozaContainerFactory
{
    internal static string ServiceName { get; private set; } = string.Empty;

    /// <summary>
    /// An Action of IIoCContainer is accepted by the collection overload because Action is
    /// contravariant, so the delegate is passed on unchanged.
    /// </summary>
    internal static IAlrozaServiceCollection CreateContainer(string serviceName, Action<IIoCContainer>? iocRegistrations = null)
    {
        return CreateServiceCollection(serviceName, iocRegistrations);
    }

    internal static IAlrozaServiceCollection CreateServiceCollection(string serviceName, Action<AlrozaServiceCollection>? iocRegistrations = null)
    {
        // Set first so that the ServiceNameProvider added at the end carries this name.
        ServiceName = serviceName;
        var serviceCollection = new AlrozaServiceCollection();
        serviceCollection.RegisterAssemblies();

        serviceCollection.Register<IAlrozaServiceProvider, AlrozaServiceProvider>();
        serviceCollection.Register<IScopedAlrozaServiceProviderFactory, ScopedAlrozaServiceProviderFactory>();

        RegisterCustomRegistrationsWithAction(serviceCollection, iocRegistrations);
        RegisterLoggingFactory(serviceCollection, serviceName);

        serviceCollection.RegisterInstance(new ServiceNameProvider(ServiceName));

        return serviceCollection;
    }
    private static void RegisterCustomRegistrationsWithAction(AlrozaServiceCollection container, Action<AlrozaServiceCollection>? iocRegistrations)
    {
        if (iocRegistrations != null)
        {
            iocRegistrations(container);
        }
    }

    /// <summary>
    /// Registers logger setup, used by <see cref="Log"/>.
    /// </summary>
    /// <param name="serviceCollection"></param>
    /// <param name="serviceName"></param>
    private static void RegisterLoggingFactory(AlrozaServiceCollection serviceCollection, string serviceName)
    {
        LogSettingsRegistration.Register(serviceName, serviceCollection);
    }
}
