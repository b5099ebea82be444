/*
 * Callback passed to checks; each named status reports whether it matched expectations, with
 * severity defaulting to Unhealthy.
 */
using alroZa.Core.IoC;

namespace alroZa.Core.Monitoring
{
    [DoNotRegisterInIoc]
    public interface ICheckFeedback
    {
        void ReportStatus(string nameOfStatusCheck, bool isStatusAsExpected, HealthResult healthResult = HealthResult.Unhealthy);
    }
}
