/*
 * Current UTC time behind an interface, so that Scheduler's time source can be substituted.
 */
using System;

namespace Mediadl.Framework
{
    public interface IClock
    {
        DateTime UtcNow { get; }
    }
}
