/*
 * Supplies one fixed service name, given at construction and never changed, as a global singleton.
 */
using alroZa.Core.IoC;

namespace alroZa.Core.Settings;

[RegisterAsGlobalSingleton]
internal class ServiceNameProvider : IServiceNameProvider
{
    public ServiceNameProvider(string serviceName)
    {
        ServiceName = serviceName;
    }

    public string ServiceName { get; }
}
