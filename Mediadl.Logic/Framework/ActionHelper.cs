using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Mediadl.Framework
{
    /// <summary>
    /// Runs a delegate and swallows any exception it throws (written to the debug output).
    /// </summary>
    public static class ActionHelper
    {
        public static void SafeCall(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
        }

        public static async Task SafeCallAsync(Func<Task> action)
        {
            try
            {
                await action().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
        }
    }
}
