/*
 * Looks up an application-wide WPF resource by key in the current application's resource
 * dictionary.
 */
using System.Windows;

using alroZa.Core.IoC;

using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;
[RegisterAsGlobalSingleton]
public class ResourceProvider : IResourceProvider
{
    public object GetResource(string key) => Application.Current.Resources[key];
}
