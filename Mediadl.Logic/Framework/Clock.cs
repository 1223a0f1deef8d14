/*
 * IClock that returns DateTime.UtcNow afresh on each read.
 */
using System;

namespace Mediadl.Framework
{
    public class Clock : IClock
    {
        public DateTime UtcNow => DateTime.UtcNow;
    }
}
