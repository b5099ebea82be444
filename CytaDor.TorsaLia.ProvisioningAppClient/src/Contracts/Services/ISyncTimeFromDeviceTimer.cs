namespace CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

/// <summary>
/// Keeps the device's date and time in the application state current.
/// </summary>
public interface ISyncTimeFromDeviceTimer
{
    Task StartSyncingTime();

    void StopSyncingTime();
}
