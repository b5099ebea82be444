/*
 * Same signature as IHealthCheck, but a separate type with its own implementations.
 */
using alroZa.Core.IoC;
using System.Threading.Tasks;

namespace alroZa.Core.Monitoring
{
    [RegisterMultipleImplementationsInIoc]
    public interface ISmokeCheck
    {
        Task PerformChecks(ICheckFeedback feedback);
    }
}
