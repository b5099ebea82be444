/*
 * Runs a caller's action on a service resolved from a new child scope, so each call gets its own
 * scoped services. The generic method creates the scope and pushes the scope's log enricher onto
 * the Serilog log context. It then sets the tenant (when one is given) and the correlation,
 * resolves T and awaits the action. The scope is disposed asynchronously when the action finishes
 * or throws. The result-less overload wraps the action so that it returns a placeholder object,
 * then delegates to the generic method.
 */
using alroZa.Core.IoC;
using alroZa.Core.IoC.Exceptions;
using alroZa.Core.Logging.Enrichers;
using alroZa.Core.Tenant;
using Serilog.Context;

namespace alroZa.ShellHost;

[RegisterAsGlobalSingleton]
internal class AlrozaActionExecutor : IAlrozaActionExecutor
{
    private readonly IScopedAlrozaServiceProviderFactory _container;

    public AlrozaActionExecutor(IScopedAlrozaServiceProviderFactory container)
    {
        _container = container;
    }

    #region Static methods

    private static void SetupTenantScope(IAlrozaServiceProvider scope, string? tenantId)
    {
        // A null or empty tenant id leaves the scope's tenant untouched rather than setting an
        // empty one.
        if (!string.IsNullOrEmpty(tenantId))
        {
            scope.Resolve<ITenantScope>().SetTenantIdForCurrentScope(tenantId);
        }
    }

    private static void SetupCorrelationContext(IAlrozaServiceProvider scope)
    {
        scope.Resolve<Core.Correlation.ICorrelationScope>().EnsureCorrelationInScope();
    }

    #endregion

    #region Interface implementations

    public async Task ExecuteActionInSubContainerAsync<T>(Func<T, Task> action, CancellationToken cancellationToken, string? tenantId = null)
    {
        await ExecuteActionInSubContainerAsync<T, object>(
            async arg =>
            {
                await action(arg);
                // Placeholder result that lets the result-less overload reuse the generic path;
                // the caller discards it.
                return new object();
            },
            cancellationToken,
            tenantId: tenantId
        );
    }

    public async Task<TR> ExecuteActionInSubContainerAsync<T, TR>(Func<T, Task<TR>> action, CancellationToken cancellationToken, string? tenantId = null)
    {
        // The await using disposes the scope after the action completes, including when it throws.
        await using var serviceScope = _container.CreateServiceScope();
        var scope = serviceScope.GetServiceProvider();
        var enricher = scope.Resolve<IScopeLogEventEnricher>();

        // The enricher is removed from the log context when this block exits, so it only applies
        // to entries written during the action.
        using (LogContext.Push(enricher))
        {
            // Tenant and correlation are set before T is resolved, so both are already in place
            // when the action runs.
            SetupTenantScope(scope, tenantId);
            SetupCorrelationContext(scope);

            var t = scope.Resolve<T>();

            return await action(t);
        }
    }

    #endregion
}
