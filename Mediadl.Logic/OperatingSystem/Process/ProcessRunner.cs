using System.Diagnostics;

namespace Mediadl.OperatingSystem.Process
{
    public interface IProcessRunner
    {
        System.Diagnostics.Process Start(ProcessStartInfo startInfo);
    }

    public class ProcessRunner : IProcessRunner
    {
        /// <summary>
        /// The callers were written for .NET Framework, where ProcessStartInfo shell-executes by
        /// default (so a URL opens in the browser). .NET does not, so a start that redirects nothing
        /// goes through the shell here.
        /// </summary>
        public System.Diagnostics.Process Start(ProcessStartInfo startInfo)
        {
            if (!startInfo.RedirectStandardInput && !startInfo.RedirectStandardOutput && !startInfo.RedirectStandardError)
            {
                startInfo.UseShellExecute = true;
            }

            return System.Diagnostics.Process.Start(startInfo);
        }
    }
}
