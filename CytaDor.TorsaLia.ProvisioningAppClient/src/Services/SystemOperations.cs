/*
 * Wraps process launch and application shutdown behind an interface; StartProcess goes through the
 * shell with the runas verb, which asks Windows to run the program elevated.
 */
using System.Diagnostics;
using System.Windows;

using CytaDor.TorsaLia.ProvisioningAppClient.Contracts.Services;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Services;


public class SystemOperations: ISystemOperations
{
    public void StartProcess(string fileName, string arguments)
    {
        Process.Start(new ProcessStartInfo
        {
            FileName = fileName,
            Arguments = arguments,
            UseShellExecute = true,
            Verb = "runas"
        });
    }


    public void ShutdownApplication()
    {
        Application.Current.Shutdown();
    }
}
