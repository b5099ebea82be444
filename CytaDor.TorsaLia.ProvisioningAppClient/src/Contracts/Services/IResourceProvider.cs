namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

/// <summary>
/// Reads application resources by key.
/// </summary>
public interface IResourceProvider
{
    object GetResource(string key);
}
