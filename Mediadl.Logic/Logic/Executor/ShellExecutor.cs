using System.Diagnostics;

namespace Mediadl.Logic.Executor
{
    public interface IShellExecutor
    {
        /// <summary>
        /// Opens a URL, document or folder the way Explorer would (a URL in the default browser).
        /// </summary>
        void Execute(string target);
    }

    public class ShellExecutor : IShellExecutor
    {
        public void Execute(string target)
        {
            using (Process.Start(new ProcessStartInfo(target) { UseShellExecute = true }))
            {
            }
        }
    }
}
