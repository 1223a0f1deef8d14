using System;
using System.Diagnostics;
using System.IO;
using Mediadl.Logic.Network;

namespace Mediadl.Logic.Executor
{
    public interface IShellExecutor
    {
        /// <summary>
        /// Opens a URL, document or folder the way Explorer would (a URL in the default browser). A
        /// relative path names a page of the services, under their base address.
        /// </summary>
        void Execute(string target);
    }

    public class ShellExecutor : IShellExecutor
    {
        private readonly IWebClientProvider _webClientProvider;

        public ShellExecutor(IWebClientProvider webClientProvider)
        {
            _webClientProvider = webClientProvider;
        }

        public void Execute(string target)
        {
            if (!Uri.IsWellFormedUriString(target, UriKind.Absolute) && !Path.IsPathRooted(target))
                target = _webClientProvider.GetServiceUri(target).ToString();
            using (Process.Start(new ProcessStartInfo(target) { UseShellExecute = true }))
            {
            }
        }
    }
}
