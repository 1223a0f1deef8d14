/*
 * Supplies the application's name from ConfigurationTokens, its version from the entry assembly's
 * name, and the running executable's path from Environment.ProcessPath.
 */
using System;
using System.Reflection;
using Mediadl.Analytics.Providers;
using Mediadl.Common;

namespace Mediadl.Logic.ApplicationInfo
{
    public interface IApplicationInfoProvider : IAppNameProvider, IAppVersionProvider
    {
        /// <summary>
        /// Full path of the running executable.
        /// </summary>
        string GetLocation();
    }

    public class ApplicationInfoProvider : IApplicationInfoProvider
    {
        public string GetAppName() => ConfigurationTokens.ApplicationName;

        /// <summary>
        /// When GetEntryAssembly returns null, this library's own assembly version is reported
        /// instead.
        /// </summary>
        public Version GetAppVersion() => (Assembly.GetEntryAssembly() ?? typeof(ApplicationInfoProvider).Assembly).GetName().Version;

        public string GetLocation() => Environment.ProcessPath;
    }
}
