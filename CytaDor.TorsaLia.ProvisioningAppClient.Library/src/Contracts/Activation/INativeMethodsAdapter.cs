/*
 * Declares an adapter for showing a console and the kernel32 AllocConsole import, which returns
 * false when the process already has a console.
 */
namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Activation;

using System.Runtime.InteropServices;

internal interface INativeMethodsAdapter
{
    bool ShowConsole();
}

internal static class NativeMethods
{
    [DllImport("kernel32.dll")]
    public static extern bool AllocConsole();
}
