using System;
using Mediadl.OperatingSystem.Registry;

namespace Mediadl.Identification
{
    public interface IClientIdProvider
    {
        string GetClientId();
    }

    /// <summary>
    /// A random id made once and kept in the program's registry key, so it stays the same across
    /// runs. Where the registry cannot be written it lasts for this run only.
    /// </summary>
    public class ClientIdProvider : IClientIdProvider
    {
        private const string ClientIdRegistryName = "ClientId";

        private readonly IRegistryAppSettingsProvider _registryAppSettingsProvider;
        private readonly object _sync = new object();
        private string _clientId;

        public ClientIdProvider(IRegistryAppSettingsProvider registryAppSettingsProvider)
        {
            _registryAppSettingsProvider = registryAppSettingsProvider;
        }

        public string GetClientId()
        {
            lock (_sync)
            {
                if (_clientId != null)
                {
                    return _clientId;
                }

                var stored = _registryAppSettingsProvider.TryGetValue(ClientIdRegistryName);
                if (stored.IsFound && Guid.TryParse(stored.Value, out _))
                {
                    return _clientId = stored.Value;
                }

                _clientId = Guid.NewGuid().ToString();
                _registryAppSettingsProvider.TrySetValue(ClientIdRegistryName, _clientId);
                return _clientId;
            }
        }
    }
}
