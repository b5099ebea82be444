/*
 * Handle returned by ILog.StartTiming; StopTiming closes the timed operation.
 */
namespace alroZa.Core.Logging
{
    public interface ITimingLog
    {
        void StopTiming();
    }
}
