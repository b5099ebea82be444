/*
 * Lets callers make sure a correlation id exists in the current scope.
 */
namespace alroZa.Core.Correlation;

internal interface ICorrelationScope
{
    void EnsureCorrelationInScope();
}
