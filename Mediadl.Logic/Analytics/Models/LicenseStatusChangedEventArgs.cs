/*
 * Event data carrying whether the program is licensed, set once when created.
 */
using System;

namespace Mediadl.Analytics.Models
{
    public class LicenseStatusChangedEventArgs : EventArgs
    {
        public LicenseStatusChangedEventArgs(bool isLicensed)
        {
            IsLicensed = isLicensed;
        }

        public bool IsLicensed { get; }
    }
}
