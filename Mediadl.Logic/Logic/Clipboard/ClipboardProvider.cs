namespace Mediadl.Logic.Clipboard
{
    /// <summary>
    /// Reads the text clipboard. Must be called on an STA thread; may throw while another process
    /// holds the clipboard.
    /// </summary>
    public interface IClipboardProvider
    {
        bool ContainsText();

        string GetText();
    }

    public class ClipboardProvider : IClipboardProvider
    {
        public bool ContainsText() => System.Windows.Clipboard.ContainsText();

        public string GetText() => System.Windows.Clipboard.GetText();
    }
}
