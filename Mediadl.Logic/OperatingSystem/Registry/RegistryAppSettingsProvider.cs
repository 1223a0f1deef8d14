using Mediadl.Common;
using Mediadl.Framework;

namespace Mediadl.OperatingSystem.Registry
{
    /// <summary>
    /// Named string values under the program's own key, HKEY_CURRENT_USER\&lt;RegistrySettingsSubKey&gt;.
    /// </summary>
    public interface IRegistryAppSettingsProvider
    {
        TryGetResult<string> TryGetValue(string valueName);

        bool TrySetValue(string valueName, string value);

        /// <summary>
        /// Removes the named value (the one TrySetValue wrote).
        /// </summary>
        bool TryDeleteKey(string valueName, bool throwOnMissingValue);
    }

    public class RegistryAppSettingsProvider : IRegistryAppSettingsProvider
    {
        private static readonly string KeyPath = RegistryRootTokens.HKEY_CURRENT_USER + "\\" + ConfigurationTokens.RegistrySettingsSubKey;

        private readonly IRegistryProvider _registryProvider;

        public RegistryAppSettingsProvider(IRegistryProvider registryProvider)
        {
            _registryProvider = registryProvider;
        }

        public TryGetResult<string> TryGetValue(string valueName) => _registryProvider.TryGetValue(KeyPath, valueName);

        public bool TrySetValue(string valueName, string value) => _registryProvider.TrySetValue(KeyPath, valueName, value);

        public bool TryDeleteKey(string valueName, bool throwOnMissingValue) =>
            _registryProvider.TryDeleteValue(KeyPath, valueName, throwOnMissingValue);
    }
}
