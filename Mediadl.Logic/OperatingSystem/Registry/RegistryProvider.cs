using System;
using Mediadl.Framework;
using Microsoft.Win32;

namespace Mediadl.OperatingSystem.Registry
{
    /// <summary>
    /// Reads and writes string values under a full key path ("HKEY_CURRENT_USER\Software\..."). Never
    /// throws: off Windows, or when the registry refuses, a value is not found and a write fails.
    /// </summary>
    public interface IRegistryProvider
    {
        TryGetResult<string> TryGetValue(string keyPath, string valueName);

        bool TrySetValue(string keyPath, string valueName, string value);

        bool TryDeleteValue(string keyPath, string valueName, bool throwOnMissingValue);
    }

    public class RegistryProvider : IRegistryProvider
    {
        public TryGetResult<string> TryGetValue(string keyPath, string valueName)
        {
            if (!System.OperatingSystem.IsWindows())
            {
                return TryGetResult<string>.NotFound();
            }

            try
            {
                var value = Microsoft.Win32.Registry.GetValue(keyPath, valueName, null);
                return value == null ? TryGetResult<string>.NotFound() : TryGetResult<string>.Found(value.ToString());
            }
            catch (Exception)
            {
                return TryGetResult<string>.NotFound();
            }
        }

        public bool TrySetValue(string keyPath, string valueName, string value)
        {
            if (!System.OperatingSystem.IsWindows())
            {
                return false;
            }

            try
            {
                Microsoft.Win32.Registry.SetValue(keyPath, valueName, value);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// With throwOnMissingValue a missing value counts as a failure (false); without, as done.
        /// </summary>
        public bool TryDeleteValue(string keyPath, string valueName, bool throwOnMissingValue)
        {
            if (!System.OperatingSystem.IsWindows())
            {
                return false;
            }

            try
            {
                var separator = keyPath.IndexOf('\\');
                var root = separator < 0 ? keyPath : keyPath.Substring(0, separator);
                var subKeyPath = separator < 0 ? string.Empty : keyPath.Substring(separator + 1);
                var rootKey = root == RegistryRootTokens.HKEY_CURRENT_USER ? Microsoft.Win32.Registry.CurrentUser
                    : throw new ArgumentException($"Unsupported registry root: {root}", nameof(keyPath));
                using (RegistryKey key = rootKey.OpenSubKey(subKeyPath, true))
                {
                    if (key == null)
                    {
                        return !throwOnMissingValue;
                    }

                    key.DeleteValue(valueName, throwOnMissingValue);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
