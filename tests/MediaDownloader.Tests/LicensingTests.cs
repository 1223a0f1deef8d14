/*
 * Checks the program's licensing, free-download limit, prices, checkout and A/B groups against the
 * service host stub, whose licence endpoint answers every non-blank key with isValid false. Each
 * test builds the program's classes directly with settings from the shared host fixture, so their
 * requests reach the stub. The registry and the shell are replaced by the in-memory fakes at the
 * end of the class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Mediadl.Apis;
using Mediadl.Framework;
using Mediadl.Growth;
using Mediadl.Identification;
using Mediadl.InApps.Paddle.Checkout;
using Mediadl.InApps.Paddle.LicenseChecker;
using Mediadl.InApps.Paddle.Models.Enums;
using Mediadl.InApps.Paddle.SubscriptionPrice;
using Mediadl.Logic.ApplicationInfo;
using Mediadl.Logic.Download;
using Mediadl.Logic.Executor;
using Mediadl.Logic.InApps;
using Mediadl.Logic.InApps.Checkers;
using Mediadl.Logic.InApps.Models;
using Mediadl.Logic.License;
using Mediadl.OperatingSystem.Registry;
using Mediadl.Settings;
using Newtonsoft.Json.Linq;
using Paddle.Apis;
using Xunit;

namespace MediaDownloader.Tests
{
    [Collection(ServiceHostCollection.Name)]
    public class LicensingTests
    {
        private readonly ServiceHostFixture _host;

        public LicensingTests(ServiceHostFixture host) => _host = host;

        /// <summary>
        /// The expected results show that surrounding whitespace and inner line breaks are removed
        /// while letter case is kept, and that null or a key with an underscore is not found.
        /// </summary>
        [Theory]
        [InlineData(" AB12-\r\ncd34 ", "AB12-cd34")]
        [InlineData(null, null)]
        [InlineData("AB12_CD34", null)]
        public void ParsesOnlyTheFormOfAKey(string input, string expected)
        {
            var result = new LicenseParser().TryParse(input);

            Assert.Equal(expected, result.IsFound ? result.Value : null);
        }

        [Fact]
        public async Task ServerRefusesKeysAndDropsTheKeptLicenceOfARefusedKey()
        {
            var cache = new UserSettingsCryptoProductsCache(new MemoryRegistry(), new StatusEncryptor());
            var service = CreateLicensingService(_host.CreateSettings(), cache);
            var changes = new List<bool>();
            service.StatusChanged += (s, e) => changes.Add(e.IsLicensed);
            // The cache starts with a licence for KEPT-1 that is valid for 30 more days, so the
            // service is licensed before any check.
            cache.Set(new LicenseInfo("KEPT-1", DateTime.UtcNow.AddDays(30), new SubscriptionInfo("c", "u")));

            // A refused key other than the cached one is a normal result, not a fault, and must
            // leave the cached licence, the licensed state and the event list untouched.
            var other = await service.CheckSubscriptionLicenseKeyAsync("OTHER-2");
            Assert.False(other.IsFaulted);
            Assert.False(other.Value);
            Assert.True(service.GetIsLicensed());
            Assert.Empty(changes);

            // Refusing the cached key itself clears the cache and raises StatusChanged exactly
            // once, with IsLicensed false.
            var kept = await service.CheckSubscriptionLicenseKeyAsync("KEPT-1");
            Assert.False(kept.Value);
            Assert.False(service.GetIsLicensed());
            Assert.Null(service.GetLicenseInfo());
            Assert.Equal(new[] { false }, changes);
        }

        [Fact]
        public async Task CheckFailsWhenTheServerCannotBeReached()
        {
            var settings = _host.CreateSettings();
            // No server is expected on port 1, so the check must end as a faulted result rather
            // than as a refusal.
            settings.AppSettings.Common.ServiceBaseAddress = "http://127.0.0.1:1/";
            var cache = new UserSettingsCryptoProductsCache(new MemoryRegistry(), new StatusEncryptor());

            var result = await CreateLicensingService(settings, cache).CheckSubscriptionLicenseKeyAsync("AB12-CD34");

            Assert.True(result.IsFaulted);
        }

        /// <summary>
        /// Null means no cached licence, -1 a licence that ended a day ago and 0 one that ends at
        /// the moment of setup; only the last is expected to count as licensed.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData(-1)]
        [InlineData(0)]
        public void FreeDownloadsRunOutForAnUnlicensedUserOnly(int? licenceDaysLeft)
        {
            var registry = new MemoryRegistry();
            var cache = new UserSettingsCryptoProductsCache(registry, new StatusEncryptor());
            if (licenceDaysLeft != null)
            {
                cache.Set(new LicenseInfo("AB12-CD34", DateTime.UtcNow.AddDays(licenceDaysLeft.Value), null));
            }

            var isLicensed = licenceDaysLeft == 0;
            var count = DownloadParameters.FreeDownloadsCount;
            var parameters = new DownloadParameters(CreateLicensingService(_host.CreateSettings(), cache), registry);
            var changes = 0;
            parameters.FreeDownloadsLeftChanged += (s, e) => changes++;
            // The loop checks before each of count + 1 completed downloads. For an unlicensed user
            // with a count of 3, the values seen are 3, 2, 1 and 0, IsSpeedFaked turns true only
            // at i = 3, and the extra call must not go below zero. For a licensed user the count
            // never moves.
            for (var i = 0; i <= count; i++)
            {
                Assert.Equal(isLicensed ? count : Math.Max(0, count - i), parameters.FreeDownloadsLeft);
                Assert.Equal(!isLicensed && i == count, parameters.IsSpeedFaked);
                parameters.CountCompletedDownload();
            }

            // A fresh instance over the same registry and cache must see the used-up count, so the
            // count lives outside the object.
            var restarted = new DownloadParameters(CreateLicensingService(_host.CreateSettings(), cache), registry);
            Assert.Equal(isLicensed ? count : 0, restarted.FreeDownloadsLeft);
            Assert.Equal(!isLicensed, restarted.IsSpeedFaked);
            // There is one change event per decrement, none for the extra call at zero and none at
            // all when licensed.
            Assert.Equal(isLicensed ? 0 : count, changes);
        }

        [Fact]
        public async Task PricesComeFromThePriceServiceAndCheckoutOpensItsPage()
        {
            var settings = _host.CreateSettings();
            var provider = new SubscriptionPriceProvider(new PaddleSubscriptionPriceService(new PaddleApiClient(settings).PriceApi));
            // The expected prices come from the test's own prices.json, indexed by the provider's
            // product id for each subscription type.
            var products = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "prices.json")))["products"];

            var prices = await provider.GetSubscriptionPriceAsync(Enum.GetValues<SubscriptionType>());

            Assert.Equal(Enum.GetValues<SubscriptionType>(), prices.Select(p => p.ProductType));
            Assert.All(prices, p => Assert.Equal((decimal)products[provider.ProductIds[p.ProductType]]["price"], p.Price));

            var opened = new List<string>();
            await new DefaultBrowserPaddleCheckoutService(new PaddleCheckoutUrlBuilder(settings), new Shell(opened))
                .CheckoutAsync(provider.ProductIds[SubscriptionType.OneMonthDiscount], prices.First(), default, "MONMIN30");
            // The fake shell records the opened address instead of launching a browser; the
            // address must be the stub's checkout page for the product, with the coupon in the
            // query.
            Assert.Equal(_host.BaseAddress + "checkout/mediadl-1-month?coupon=MONMIN30", opened.Single());
        }

        [Fact]
        public void TestGroupsSplitHalfAndHalfIndependentlyAndAreKept()
        {
            // The 200 fresh registries give 200 new clients, and the second GrowthProvider over
            // the same registry stands for a restart that must keep the group.
            var clients = Enumerable.Range(0, 200).Select(_ =>
            {
                var registry = new MemoryRegistry();
                var growth = new GrowthProvider(new ClientIdProvider(registry));
                return (Price: growth.GetCheckResult("ab_test_10112").IsTestGroup(),
                    Discount: growth.GetCheckResult("ab_test_9052").IsTestGroup(),
                    Restarted: new GrowthProvider(new ClientIdProvider(registry)).GetCheckResult("ab_test_9052").IsTestGroup());
            }).ToArray();

            Assert.All(clients, c => Assert.Equal(c.Discount, c.Restarted));
            Assert.InRange(clients.Count(c => c.Price), 60, 140);
            Assert.InRange(clients.Count(c => c.Discount), 60, 140);
            // Each of the two tests must put roughly half of the 200 clients (60 to 140) in its
            // test group, and the groups must differ for roughly half of them, which would not
            // happen if both tests split clients the same way.
            Assert.InRange(clients.Count(c => c.Price != c.Discount), 60, 140);
        }

        // As Locator builds ILicensingService.
        private static LicensingService CreateLicensingService(IAppSettingsProvider settings, IProductsLocalCache cache) =>
            new LicensingService(new CachingInAppProductLicenseChecker(new PaddleInAppProductLicenseChecker(
                new MediadlApiClient(new ApplicationInfoProvider(), settings).LicenseApi), cache), cache, new Clock());

        /// <summary>
        /// Setting a value stores even null but reports false for it; deleting ignores
        /// throwOnMissingValue and reports false for a missing name.
        /// </summary>
        private class MemoryRegistry : IRegistryAppSettingsProvider
        {
            private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

            public TryGetResult<string> TryGetValue(string valueName) =>
                _values.TryGetValue(valueName, out var value) ? TryGetResult<string>.Found(value) : TryGetResult<string>.NotFound();

            public bool TrySetValue(string valueName, string value) => (_values[valueName] = value) != null;

            public bool TryDeleteKey(string valueName, bool throwOnMissingValue) => _values.Remove(valueName);
        }

        private class Shell : IShellExecutor
        {
            private readonly List<string> _opened;

            public Shell(List<string> opened) => _opened = opened;

            public void Execute(string target) => _opened.Add(target);
        }
    }
}
