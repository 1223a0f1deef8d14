using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Mediadl.Framework;
using Mediadl.Logic.Notify;
using Mediadl.Logic.UrlChecker;

namespace Mediadl.Logic.Clipboard
{
    /// <summary>
    /// Watches the clipboard for media links and offers to convert them (the tray link popup).
    /// </summary>
    public interface IClipboardChecker
    {
        void Start();
    }

    public class ClipboardChecker : IClipboardChecker
    {
        private static readonly TimeSpan CheckInterval = TimeSpan.FromSeconds(1);
        private readonly IClipboardProvider _clipboardProvider;
        private readonly IVideoUrlChecker _videoUrlChecker;
        private readonly INotifyService _notifyService;
        private RepeatableExecutor _executor;
        private string _prevText;

        public ClipboardChecker(IClipboardProvider clipboardProvider, IVideoUrlChecker videoUrlChecker, INotifyService notifyService)
        {
            _clipboardProvider = clipboardProvider;
            _videoUrlChecker = videoUrlChecker;
            _notifyService = notifyService;
        }

        /// <summary>Called on the UI thread: the clipboard is read there, and the popup is built there.</summary>
        public void Start()
        {
            _executor = new RepeatableExecutor(() => _ = CheckClipboardAsync(), CheckInterval);
            _executor.Start();
        }

        /// <summary>
        /// One poll: a text that differs from the previous poll's and is a convertible link goes to
        /// the notify service. The continuation stays on the caller's (UI) thread.
        /// </summary>
        public async Task CheckClipboardAsync()
        {
            try
            {
                // Reads throw while another process holds the clipboard; the next tick tries again.
                if (!_clipboardProvider.ContainsText())
                    return;
                var text = _clipboardProvider.GetText();
                if (text == _prevText)
                    return;
                _prevText = text;

                var checkResult = await _videoUrlChecker.CheckUrlAsync(text.Trim());
                if (checkResult != null)
                    _notifyService.NotifyConvertibleLink(checkResult);
            }
            catch (Exception e)
            {
                Trace.TraceWarning($"Clipboard check failed: {e.Message}");
            }
        }
    }
}
