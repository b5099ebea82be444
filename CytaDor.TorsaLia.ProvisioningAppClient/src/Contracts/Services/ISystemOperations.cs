namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

/// <summary>
/// Starts processes and shuts the application down.
/// </summary>
public interface ISystemOperations
{
    void StartProcess(string fileName, string arguments);

    void ShutdownApplication();
}
