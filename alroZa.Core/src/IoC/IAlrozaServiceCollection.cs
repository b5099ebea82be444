/*
 * Registration surface that also builds a root provider, copies its descriptors to another
 * collection and lists the registered service types.
 */
using Microsoft.Extensions.DependencyInjection;

namespace alroZa.Core.IoC;

internal interface IAlrozaServiceCollection : IIoCContainer
{
    IAlrozaRootServiceProvider GetServiceProvider(bool validateScope = false);

    void CopyServiceDescriptorsToServiceCollection(IServiceCollection container);

    IReadOnlyCollection<Type> GetRegistrations();
}
