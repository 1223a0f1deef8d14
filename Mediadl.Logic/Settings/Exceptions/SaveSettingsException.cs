using System;

namespace Mediadl.Settings.Exceptions
{
    /// <summary>
    /// The settings file could not be written; InnerException is the I/O error.
    /// </summary>
    public class SaveSettingsException : Exception
    {
        public SaveSettingsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
