/*
 * Contract for running an action on a service resolved from a new child scope, optionally for a
 * tenant, with or without a returned result.
 */
namespace alroZa.ShellHost;

public interface IAlrozaActionExecutor
{
    Task ExecuteActionInSubContainerAsync<T>(Func<T, Task> action, CancellationToken cancellationToken, string? tenantId = null);

    Task<TR> ExecuteActionInSubContainerAsync<T, TR>(Func<T, Task<TR>> action, CancellationToken cancellationToken, string? tenantId = null);
}
