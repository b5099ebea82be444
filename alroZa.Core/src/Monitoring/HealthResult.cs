/*
 * Severity of a failed check; Unhealthy is value 0 and ReportStatus's default.
 */
namespace alroZa.Core.Monitoring
{
    public enum HealthResult
    {
        Unhealthy,
        Degraded
    }
}
