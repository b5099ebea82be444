namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

/// <summary>
/// Downloads and runs the installer of a newer version of the application.
/// </summary>
public interface IApplicationUpdaterService
{
    Task PerformUpdate(string downloadUrl);
}
