using Mediadl.Common;

namespace Mediadl.OperatingSystem.Registry
{
    /// <summary>
    /// Start with Windows: a value named after the program under the current user's Run key. The
    /// command holds ConfigurationTokens.AutoRunArgument, so that start leaves the program in the tray.
    /// </summary>
    public interface IAutoRunProvider
    {
        void Enable(string applicationPath);

        void Disable();
    }

    public class AutoRunProvider : IAutoRunProvider
    {
        private const string RunKeyPath = RegistryRootTokens.HKEY_CURRENT_USER + @"\Software\Microsoft\Windows\CurrentVersion\Run";

        private readonly IRegistryProvider _registryProvider;

        public AutoRunProvider(IRegistryProvider registryProvider)
        {
            _registryProvider = registryProvider;
        }

        public void Enable(string applicationPath) =>
            _registryProvider.TrySetValue(RunKeyPath, ConfigurationTokens.ApplicationName, $"\"{applicationPath}\" {ConfigurationTokens.AutoRunArgument}");

        public void Disable() => _registryProvider.TryDeleteValue(RunKeyPath, ConfigurationTokens.ApplicationName, false);
    }
}
