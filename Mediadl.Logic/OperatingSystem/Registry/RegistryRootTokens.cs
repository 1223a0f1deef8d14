namespace Mediadl.OperatingSystem.Registry
{
    /// <summary>
    /// Root names as Microsoft.Win32.Registry.GetValue/SetValue expect them at the start of a key path.
    /// </summary>
    public static class RegistryRootTokens
    {
        public const string HKEY_CURRENT_USER = "HKEY_CURRENT_USER";
    }
}
