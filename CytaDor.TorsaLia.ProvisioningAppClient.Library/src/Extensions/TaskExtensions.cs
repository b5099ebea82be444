using System;
using System.Threading.Tasks;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Library.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Explicitly ignores the result of a task. 
        /// This method swallows all exceptions, with the expectation that any faults have been handled previously.
        /// </summary>
        /// <param name="task">The task to be "ignored", typically resulting from an intentionally unawaited async call.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public static void Forget(this Task task)
        {
            // A null task would otherwise reach the await in ForgetAwaited.
            ArgumentNullException.ThrowIfNull(task);

            // Only care about tasks that might be faulted so we don't end up
            // creating an unnecessary state machine.
            if (!task.IsCompleted || task.IsFaulted)
            {
                // use "_" (Discard operation) to remove the warning
                _ = ForgetAwaited(task);
            }

            // Local function so that we don't create the state machine unless needed.
            static async Task ForgetAwaited(Task task)
            {
                // Catching here observes the exception, so a faulted task never raises an
                // unobserved task exception.
                try
                {
                    // No need to resume on the original SynchronizationContext, so use ConfigureAwait(false)
                    await task.ConfigureAwait(false);
                }
                catch
                {
                    // Nothing to do here
                }
            }
        }
    }
}
