/*
 * Asynchronous check that reports findings through the supplied ICheckFeedback rather than a
 * return value.
 */
using alroZa.Core.IoC;
using System.Threading.Tasks;

namespace alroZa.Core.Monitoring
{
    [RegisterMultipleImplementationsInIoc]
    public interface IHealthCheck
    {
        Task PerformChecks(ICheckFeedback feedback);
    }
}
