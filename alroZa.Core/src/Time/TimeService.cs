/*
 * Exposes the system clock's current UTC time behind an interface.
 */
namespace alroZa.Core.Time;

internal class TimeService : ITimeService
{
    public DateTime UtcNow => DateTime.UtcNow;
}
