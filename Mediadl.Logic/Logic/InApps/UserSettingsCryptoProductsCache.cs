using Mediadl.Logic.InApps.Models;
using Mediadl.OperatingSystem.Registry;
using Newtonsoft.Json;

namespace Mediadl.Logic.InApps
{
    /// <summary>
    /// Keeps the last licence the server confirmed on this computer.
    /// </summary>
    public interface IProductsLocalCache
    {
        /// <summary>
        /// Null when nothing is kept or the kept value is unreadable.
        /// </summary>
        LicenseInfo Get();

        void Set(LicenseInfo licenseInfo);

        void Clear();
    }

    /// <summary>
    /// Stores the licence as encrypted JSON in the program's registry settings of the user.
    /// </summary>
    public class UserSettingsCryptoProductsCache : IProductsLocalCache
    {
        private const string ProductsRegistryValueName = "Products";

        private readonly IRegistryAppSettingsProvider _registryAppSettingsProvider;
        private readonly IStatusEncryptor _statusEncryptor;

        public UserSettingsCryptoProductsCache(IRegistryAppSettingsProvider registryAppSettingsProvider, IStatusEncryptor statusEncryptor)
        {
            _registryAppSettingsProvider = registryAppSettingsProvider;
            _statusEncryptor = statusEncryptor;
        }

        public LicenseInfo Get()
        {
            var stored = _registryAppSettingsProvider.TryGetValue(ProductsRegistryValueName);
            if (!stored.IsFound)
            {
                return null;
            }

            var json = _statusEncryptor.TryDecrypt(stored.Value);
            if (!json.IsFound)
            {
                return null;
            }

            try
            {
                return JsonConvert.DeserializeObject<LicenseInfo>(json.Value);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public void Set(LicenseInfo licenseInfo)
        {
            _registryAppSettingsProvider.TrySetValue(ProductsRegistryValueName, _statusEncryptor.Encrypt(JsonConvert.SerializeObject(licenseInfo)));
        }

        public void Clear()
        {
            _registryAppSettingsProvider.TryDeleteKey(ProductsRegistryValueName, false);
        }
    }
}
