/*
 * Sets up the SDK and starts Wi-Fi scans for a device, each scan returning an IDisposable that the
 * caller holds and disposes.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Services
{
    public interface ISdkService : IDisposable
    {
        Task                    Initialize();
        Task<IDisposable> ScanWifi( string serialNumber );
    }
}
