using System;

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
        public void Start() => throw new NotImplementedException();
    }
}
