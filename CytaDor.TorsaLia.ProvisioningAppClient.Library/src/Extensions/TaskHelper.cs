/*
 * Runs an async delegate on the thread pool and drops its outcome, including any exception,
 * through Forget.
 */
using System;
using System.Threading.Tasks;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions
{
    public static class TaskHelper
    {
        public static void RunAndForget(Func<Task> action)
        {
            Task.Run(async () => await action()).Forget();
        }
    }
}
