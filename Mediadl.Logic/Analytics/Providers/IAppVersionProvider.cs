/*
 * Supplies the program version, sent with licence checks and analytics hits.
 */
using System;

namespace Mediadl.Analytics.Providers
{
    public interface IAppVersionProvider
    {
        Version GetAppVersion();
    }
}
