/*
 * Event data carrying an UpdateInfo; IsCritical reads through to it, so it throws when UpdateInfo
 * is null.
 */
using System;

namespace Mediadl.Logic.Updater.Models
{
    public class UpdateEventArgs : EventArgs
    {
        public UpdateEventArgs(UpdateInfo updateInfo)
        {
            UpdateInfo = updateInfo;
        }

        public UpdateInfo UpdateInfo { get; }

        public bool IsCritical => UpdateInfo.IsCritical;
    }
}
