/*
 * Abstracts finding the current process and the processes with a given name, both returned as
 * NativeProcessInfo values.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Activation
{
    public interface IProcessAdapter
    {
        NativeProcessInfo GetCurrentProcess();
        NativeProcessInfo[] GetProcessesByName( string processName );
    }
}
