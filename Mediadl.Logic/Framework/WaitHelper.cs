using System;
using System.Threading.Tasks;

namespace Mediadl.Framework
{
    public static class WaitHelper
    {
        /// <summary>
        /// Waits a random time between half a second and two seconds.
        /// </summary>
        public static Task WaitRandomAsync() => Task.Delay(Random.Shared.Next(500, 2000));
    }
}
