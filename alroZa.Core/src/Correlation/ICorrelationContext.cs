/*
 * Read-only view of the current correlation id, null until one is set.
 */
namespace alroZa.Core.Correlation;

internal interface ICorrelationContext
{
    string? CorrelationId { get; }
}
