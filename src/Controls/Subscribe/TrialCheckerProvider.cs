/*
 * Counts, in the current user's registry settings, how many times the default offer has been
 * shown, and reports when enough showings have passed to offer the trial instead.
 */
using Mediadl.Common;
using Mediadl.Framework;
using Mediadl.JsonStorage;
using Mediadl.OperatingSystem.Registry;
using System;
using static Mediadl.Common.ConfigurationTokens;
using static Mediadl.OperatingSystem.Registry.RegistryRootTokens;

namespace MediaDownloader.Controls.Subscribe
{
    public class TrialCheckerProvider : ITrialCheckerProvider
    {
        /// <summary>
        /// The trial becomes ready once the stored count is 3 or more.
        /// </summary>
        private static readonly int DefaultOfferShowCountBeforeTrial = 3;
        private static readonly string RegistrySettingsKey = HKEY_CURRENT_USER + "\\" + RegistrySettingsSubKey;
        private static readonly string IsDefaultOfferShowRegKeyName = "29322-3102";

        private readonly IRegistryProvider _registryProvider;

        public TrialCheckerProvider(IRegistryProvider registryProvider)
        {
            _registryProvider = registryProvider;
        }

        public bool IsTrialReadyToShow()
        {
            return GetCountDefaultOfferShown() >= DefaultOfferShowCountBeforeTrial;
        }

        public void SetDefaultOfferShown()
        {
            var count = GetCountDefaultOfferShown();
            // Counting stops just past the threshold: a stored 3 becomes 4, while a stored 4 or
            // more is left unchanged, so the registry value stops growing.
            if (count > DefaultOfferShowCountBeforeTrial)
                return;
            count++;
            _registryProvider.TrySetValue(RegistrySettingsKey, IsDefaultOfferShowRegKeyName, count.ToString());
        }

        private int GetCountDefaultOfferShown()
        {
            // A missing value, or one that is not an integer, counts as 0, so a damaged entry
            // restarts the count.
            var showedValue = _registryProvider.TryGetValue(RegistrySettingsKey, IsDefaultOfferShowRegKeyName);
            if (showedValue.IsFound)
            {
                if (!int.TryParse(showedValue.Value, out int counter))
                    return 0;
                return counter;
            }
            return 0;
        }
    }
}
