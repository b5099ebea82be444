/*
 * Wraps process lookups from System.Diagnostics behind an interface, reducing each process to a
 * record holding only its name.
 */
using System.Diagnostics;
using alroZa.Core.IoC;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Activation
{

    public record NativeProcessInfo(string ProcessName);

    [RegisterAsGlobalSingleton]
    internal class ProcessAdapter : IProcessAdapter
    {
        public NativeProcessInfo GetCurrentProcess()
        {
            var currentProcess = Process.GetCurrentProcess();

            return new NativeProcessInfo(currentProcess.ProcessName);
        }

        public NativeProcessInfo[] GetProcessesByName(string processName)
        {
            // Any match includes the calling process itself, so a lone running instance yields one
            // entry, not zero.
            return Process.GetProcessesByName(processName).Select(p => new NativeProcessInfo(p.ProcessName)).ToArray();
        }
    }
}
