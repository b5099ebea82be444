/*
 * Supplies UTC time through an interface, so callers can be given a fixed clock.
 */
using System;

namespace alroZa.Core.Time
{
    public interface ITimeService
    {
        DateTime UtcNow { get; }
    }
}
