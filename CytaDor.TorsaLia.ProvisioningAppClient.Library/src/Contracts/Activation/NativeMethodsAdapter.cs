/*
 * Wraps the native console allocation call behind an interface and passes its success flag back to
 * the caller.
 */
using alroZa.Core.IoC;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Contracts.Activation
{
    [RegisterAsGlobalSingleton]
    internal class NativeMethodsAdapter : INativeMethodsAdapter
    {

        public bool ShowConsole()
        {
            return NativeMethods.AllocConsole();
        }
    }
}
