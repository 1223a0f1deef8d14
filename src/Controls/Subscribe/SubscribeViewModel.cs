/*
 * Backs a subscription purchase dialog. On construction it records a show event, reads two A/B
 * test results, may start a 15-minute discount countdown, and loads prices for three plans
 * asynchronously. The countdown start time is kept encoded in the registry, so it persists across
 * dialogs, and a one-second timer refreshes TimerText and clears the stored time when the window
 * runs out. Subscribing sends a lock message with a fresh cancellation source and runs the Paddle
 * checkout. It then sends an unlock message whether the checkout returns or throws. Cleanup
 * detaches the free-downloads event, messenger registrations and timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using MediaDownloader.Controls.Subscribe.Messages;
using MediaDownloader.Controls.Subscribe.Models;
using Mediadl.Analytics.Amplitude;
using Mediadl.Analytics.Enums;
using Mediadl.Analytics.Models;
using Mediadl.Framework;
using Mediadl.Growth;
using Mediadl.Growth.Hypotheses.Abstract;
using Mediadl.InApps.Paddle.Checkout;
using Mediadl.InApps.Paddle.Models;
using Mediadl.InApps.Paddle.Models.Enums;
using Mediadl.InApps.Paddle.SubscriptionPrice;
using Mediadl.Logic.Analytics;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Download;
using Mediadl.Logic.Exceptions;
using Mediadl.Logic.Exceptions.Models;
using Mediadl.Logic.Localization;
using Mediadl.Logic.ViewModels;
using Mediadl.OperatingSystem.Registry;
using Timer = System.Timers.Timer;

namespace MediaDownloader.Controls.Subscribe
{
    public class SubscribeViewModel : FlvtoViewModel<SubscribeControl>
    {
        /// <summary>
        /// Registry value name for the encoded countdown start. When the countdown ends, the value
        /// is overwritten with an encoded DateTime.MinValue rather than deleted.
        /// </summary>
        private const string DiscountTimerStartRegistryKeyName = "18847-0374";
        /// <summary>
        /// Passed to checkout only when the countdown is visible and the chosen plan is
        /// OneMonthDiscount.
        /// </summary>
        private const string DiscountTimerCoupon = "MONMIN30";
        /// <summary>
        /// Percentage formatted into TestDiscountText while the countdown is visible.
        /// </summary>
        private const int DiscountPercent = 30;

        /// <summary>
        /// Length of the discount window, measured from the stored start time.
        /// </summary>
        private static readonly TimeSpan DiscountOfferTimeDuration = TimeSpan.FromMinutes(15);

        /// <summary>
        /// Plans whose prices are requested in InitializePrices; Prices holds whatever the provider
        /// returns for them.
        /// </summary>
        private static readonly IReadOnlyCollection<SubscriptionType> SubscriptionTypes = new[]
        {
            SubscriptionType.OneMonth,
            SubscriptionType.ThreeMonths,
            SubscriptionType.Year
        };

        private readonly IClientTracker _clientTracker;
        private readonly IDownloadParameters _downloadParameters;
        private readonly IExceptionHandler _exceptionHandler;
        /// <summary>
        /// Built with callbacks that set IsBusy to true and back to false. The TrackExecution
        /// scopes below use it to mark price loading and checkout as busy.
        /// </summary>
        private readonly ExecutionTracker _executionTracker;
        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly ISubscriptionPriceProvider _subscriptionPriceProvider;
        private readonly IAmplitudeTracker _amplitudeTracker;
        private readonly IPaddleCheckoutService _paddleCheckoutService;
        private readonly ITranslationService _translationService;
        private readonly IMessenger _messenger;
        private readonly IRegistryAppSettingsProvider _registryAppSettingsProvider;
        private readonly SubscribeLockTarget _subscribeLockTarget;

        private bool _isBusy;
        private bool _isPriceTest;
        private bool _isEnglishLanguage;
        private bool _isTrialVisible;
        private bool _isDiscountTimerVisible;
        /// <summary>
        /// Analytics dialog name. The constructor appends a suffix when one is given, so the suffix
        /// "Main" gives "BuyInAppDialog_Main".
        /// </summary>
        private readonly string _dialogName = "BuyInAppDialog";
        private bool _isDiscountTestGroup;

        private IReadOnlyCollection<SubscriptionPrice> _prices;
        private string _testDiscountText;
        private string _timerText;

        /// <summary>
        /// Set only in the constructor. It stays DateTime.MinValue outside the discount test group,
        /// or when nothing usable is stored.
        /// </summary>
        private readonly DateTime _discountTimerStartDateTime;
        private string _threeMonthsDiscountText;
        /// <summary>
        /// Created only when the countdown is shown, so it can be null; Cleanup checks for that.
        /// </summary>
        private readonly Timer _timer;
        private bool _is905TestGroup;
        /// <summary>
        /// Cancellation source of the running checkout. It is handed to lock-message receivers and
        /// reset to null after each attempt.
        /// </summary>
        private CancellationTokenSource _cts;
        private ICommand _subscribeCommand;
        private string _yearDiscountText;

        public override string SubHeader
        {
            get { return _translationService.Translate("Subscribe"); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set { Set(ref _isBusy, value); }
        }

        public IReadOnlyCollection<SubscriptionPrice> Prices
        {
            get { return _prices; }
            set { Set(ref _prices, value); }
        }

        public bool IsPriceTest
        {
            get { return _isPriceTest; }
            set { Set(ref _isPriceTest, value); }
        }

        public bool IsEnglishLanguage
        {
            get { return _isEnglishLanguage; }
            set { Set(ref _isEnglishLanguage, value); }
        }

        public string TestDiscountText
        {
            get { return _testDiscountText; }
            set { Set(ref _testDiscountText, value); }
        }

        public string ThreeMonthsDiscountText
        {
            get { return _threeMonthsDiscountText; }
            set { Set(ref _threeMonthsDiscountText, value); }
        }

        public string YearDiscountText
        {
            get { return _yearDiscountText; }
            set { Set(ref _yearDiscountText, value); }
        }

        public bool IsTrialVisible
        {
            set { Set(ref _isTrialVisible, value); }
            get { return _isTrialVisible; }
        }

        public bool IsDiscountTimerVisible
        {
            set { Set(ref _isDiscountTimerVisible, value); }
            get => _isDiscountTimerVisible;
        }

        /// <summary>
        /// Reads straight through to the download parameters. InstanceFreeDownloadsLeftChanged
        /// raises PropertyChanged for it so bindings refresh.
        /// </summary>
        public int ConversionsLeft => _downloadParameters.FreeDownloadsLeft;

        /// <summary>
        /// Created once on first access. The handler is an async lambda passed as an Action, so
        /// Execute returns before the checkout finishes.
        /// </summary>
        public ICommand SubscribeCommand => _subscribeCommand ??= new RelayCommand<SubscriptionType>(async s =>
            {
                await OnSubscribeAsync(s).ConfigureAwait(false);
            },
            false);

        public string TimerText
        {
            get => _timerText;
            set => Set(ref _timerText, value);
        }

        public bool IsDiscountTestGroup
        {
            get => _isDiscountTestGroup;
            set => Set(ref _isDiscountTestGroup, value);
        }

        public bool Is905TestGroup
        {
            get => _is905TestGroup;
            set => Set(ref _is905TestGroup, value);
        }

        public SubscribeViewModel(IClientTracker clientTracker,
            IDownloadParameters downloadParameters,
            IExceptionHandler exceptionHandler,
            IDispatcherHelper dispatcherHelper,
            ISubscriptionPriceProvider subscriptionPriceProvider,
            IAmplitudeTracker amplitudeTracker,
            IPaddleCheckoutService paddleCheckoutService,
            ITranslationService translationService,
            IGrowthProvider growthProvider,
            IMessenger messenger,
            ITrialCheckerProvider trialCheckerProvider,
            IRegistryAppSettingsProvider registryAppSettingsProvider,
            string dialogNameSuffix = null,
            SubscribeLockTarget subscribeLockTarget = SubscribeLockTarget.MainWindow)
        {
            if (!dialogNameSuffix.IsNullOrWhiteSpace())
            {
                _dialogName = $"{_dialogName}_{dialogNameSuffix}";
            }

            _clientTracker = clientTracker;
            _downloadParameters = downloadParameters;
            _exceptionHandler = exceptionHandler;
            _dispatcherHelper = dispatcherHelper;
            _subscriptionPriceProvider = subscriptionPriceProvider;
            _amplitudeTracker = amplitudeTracker;
            _paddleCheckoutService = paddleCheckoutService;
            _translationService = translationService;
            _messenger = messenger;
            _registryAppSettingsProvider = registryAppSettingsProvider;
            _subscribeLockTarget = subscribeLockTarget;

            // Must exist before InitializePrices runs, because that method opens a tracking scope
            // on it.
            _executionTracker = new ExecutionTracker(() => IsBusy = true, () => IsBusy = false);

            _clientTracker.TrackInAppEvent(_dialogName, "Show");

            // Detached again in Cleanup.
            _downloadParameters.FreeDownloadsLeftChanged += InstanceFreeDownloadsLeftChanged;

            var priceAbTestCheckResult = growthProvider.GetCheckResult("ab_test_10112");

            IsPriceTest = priceAbTestCheckResult.IsTestGroup();

            var culture = _translationService.GetCulture();
            IsEnglishLanguage = culture.TwoLetterISOLanguageName.IsEqualsIgnoreCase("en");

            var oneMonthAbTestCheckResult = growthProvider.GetCheckResult("ab_test_9052");

            // This flag and Is905TestGroup come from the same check result, so they always hold
            // the same value.
            IsDiscountTestGroup = oneMonthAbTestCheckResult.IsTestGroup();

            Is905TestGroup = oneMonthAbTestCheckResult.IsTestGroup();

            // A stored start later than now is reset to encoded MinValue and shows nothing. A past
            // start shows the countdown and starts the timer, whose first tick hides it if 15
            // minutes have already passed.
            if (IsDiscountTestGroup)
            {
                _discountTimerStartDateTime = GetAbTestOneMonthDiscountStartDateTime();

                // MinValue means no countdown: either free downloads remain and nothing was
                // stored, or the stored text did not parse.
                if (_discountTimerStartDateTime != DateTime.MinValue)
                {
                    if (_discountTimerStartDateTime > DateTime.Now)
                    {
                        _registryAppSettingsProvider.TrySetValue(DiscountTimerStartRegistryKeyName, EncryptDateTime(DateTime.MinValue));
                    }
                    else
                    {
                        IsDiscountTimerVisible = true;

                        // Remaining time is 15 minutes minus the elapsed time. A start 4 min 20 s
                        // ago leaves 10 min 40 s, shown as "10 : 40".
                        var differenceTime = DiscountOfferTimeDuration - (DateTime.Now - _discountTimerStartDateTime);

                        TimerText = $"{differenceTime.Minutes:D2} : {differenceTime.Seconds:D2}"; 

                        // A System.Timers.Timer firing every 1000 ms on a thread-pool thread. It
                        // runs until the window expires or Cleanup stops it.
                        _timer = new Timer(1000);
                        _timer.Elapsed += TimerOnElapsed;
                        _timer.Start();
                    }
                }
            }

            // When the trial offer is not shown, the provider is told that the default offer was
            // shown instead.
            IsTrialVisible = trialCheckerProvider.IsTrialReadyToShow();

            if (!IsTrialVisible)
            {
                trialCheckerProvider.SetDefaultOfferShown();
            }

            // Called without await because it is async void, so the constructor returns before
            // prices arrive; IsBusy covers the fetch.
            InitializePrices();
        }

        /// <summary>
        /// Once elapsed time reaches 15 minutes, this hides the countdown, stores encoded MinValue
        /// and stops the timer. Because the value now exists, later dialogs find it, parse
        /// MinValue, and never create a new start.
        /// </summary>
        private void TimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            var differenceTime = DateTime.Now - _discountTimerStartDateTime;

            if (differenceTime.TotalSeconds >= DiscountOfferTimeDuration.TotalSeconds)
            {
                IsDiscountTimerVisible = false;

                _registryAppSettingsProvider.TrySetValue(DiscountTimerStartRegistryKeyName, EncryptDateTime(DateTime.MinValue));

                _timer.Stop();

                return;
            }

            // Otherwise shows the remaining time. For example, 200 s elapsed leaves 700 s,
            // displayed as "11 : 40".
            differenceTime = DiscountOfferTimeDuration - differenceTime;

            TimerText = $"{differenceTime.Minutes:D2} : {differenceTime.Seconds:D2}"; 
        }

        /// <summary>
        /// Creates the start time only on first need. With no stored value and exactly zero free
        /// downloads, it stores and returns now. With downloads left, it stores nothing and returns
        /// MinValue, so a later dialog checks again.
        /// </summary>
        private DateTime GetAbTestOneMonthDiscountStartDateTime()
        {
            var registryData = _registryAppSettingsProvider.TryGetValue(DiscountTimerStartRegistryKeyName);

            if (!registryData.IsFound)
            {
                if (_downloadParameters.FreeDownloadsLeft != 0)
                {
                    return DateTime.MinValue;
                }

                var valueDateTime = DateTime.Now;

                var encodedDateTime = EncryptDateTime(valueDateTime);

                _registryAppSettingsProvider.TrySetValue(DiscountTimerStartRegistryKeyName, encodedDateTime);

                return valueDateTime;
            }

            // The stored text passes through the same XorWithSalt call used when writing, then is
            // parsed. Text that does not parse yields MinValue.
            var decodedData = CryptoHelper.XorWithSalt(registryData.Value);

            return !DateTime.TryParse(decodedData, out var valueDate)
                ? DateTime.MinValue
                : valueDate;
        }

        /// <summary>
        /// Formats with the culture-independent sortable "s" pattern before encoding, so
        /// DateTime.TryParse can read it back when the dialog opens again.
        /// </summary>
        private string EncryptDateTime(DateTime dateTime)
        {
            return CryptoHelper.XorWithSalt(dateTime.ToString("s"));
        }

        /// <summary>
        /// Fetches prices with ConfigureAwait(false), so the discount labels are computed off the
        /// UI thread. All results are published in one UI dispatch. Failures are reported in Local
        /// exception mode with a notification.
        /// </summary>
        private async void InitializePrices()
        {
            IReadOnlyCollection<SubscriptionPrice> prices;

            try
            {
                using (_executionTracker.TrackExecution())
                {
                    // The tracking scope covers only the fetch, so IsBusy turns false before the
                    // labels are built.
                    prices = await _subscriptionPriceProvider.GetSubscriptionPriceAsync(SubscriptionTypes).ConfigureAwait(false);
                }
                // A missing plan counts as price 0, which turns off any discount label that
                // depends on it.
                var oneMonthPrice = prices.FirstOrDefault(p => p.ProductType == SubscriptionType.OneMonth)?.Price ?? 0;

                var threeMonthsPrice = prices.FirstOrDefault(p => p.ProductType == SubscriptionType.ThreeMonths)?.Price ?? 0;

                var yearPrice = prices.FirstOrDefault(p => p.ProductType == SubscriptionType.Year)?.Price ?? 0;

                var threeMonthsDiscountText = string.Empty;
                var yearDiscountText = string.Empty;
                var testDiscountText = string.Empty;
                var noDiscountText = _translationService.Translate("NoDiscount");

                if (IsDiscountTimerVisible)
                {
                    testDiscountText = string.Format(_translationService.Translate("DiscountStringFormat"), DiscountPercent);
                }

                // Year saving against twelve monthly payments. Month 10 and year 84 give 100 -
                // 8400 / 120 = 30. The cast to int truncates, so 29.6 becomes 29.
                if (yearPrice > 0 && oneMonthPrice > 0 && yearPrice > oneMonthPrice)
                {
                    var toDiscountTranslation = _translationService.Translate("DiscountStringFormat");

                    yearDiscountText = string.Format(toDiscountTranslation,(int) (100 - (yearPrice * 100) / (12 * oneMonthPrice)));
                }

                // Three-month saving against three monthly payments. Month 10 and three months 24
                // give 100 - 2400 / 30 = 20.
                if (threeMonthsPrice > 0 && oneMonthPrice > 0 && threeMonthsPrice > oneMonthPrice)
                {
                    var toDiscountTranslation = _translationService.Translate("DiscountStringFormat");

                    threeMonthsDiscountText = string.Format(toDiscountTranslation,(int) (100 - (threeMonthsPrice * 100) / (3 * oneMonthPrice)));
                }

                // Setters run on the UI thread. While the countdown is visible, the three-month
                // label shows the NoDiscount text instead of its computed saving.
                _dispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    Prices = prices;
                    YearDiscountText = yearDiscountText;
                    ThreeMonthsDiscountText = IsDiscountTimerVisible ? noDiscountText : threeMonthsDiscountText;
                    TestDiscountText = testDiscountText;
                });
            }
            catch (Exception ex)
            {
                IsBusy = false;

                _exceptionHandler.HandleException(ex,
                    ExceptionType.Local,
                    notificationMode: NotificationMode.Notify);
            }
        }

        /// <summary>
        /// Raises the change notification on the UI thread through MVVM Light's static
        /// DispatcherHelper, not the injected helper.
        /// </summary>
        private void InstanceFreeDownloadsLeftChanged(object sender, EventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                RaisePropertyChanged(() => ConversionsLeft);
            });
        }

        /// <summary>
        /// Plans without a product id are ignored. Otherwise it records a click event, locks the
        /// target, runs checkout with an optional coupon, and unlocks on both the success and
        /// failure paths.
        /// </summary>
        private async Task OnSubscribeAsync(SubscriptionType subscriptionType)
        {
            if (!_subscriptionPriceProvider.ProductIds.ContainsKey(subscriptionType))
            {
                return;
            }

            var cAction = subscriptionType.GetEnumDescription();

            _clientTracker.TrackInAppEvent(_dialogName, cAction + " Click");

            var productId = _subscriptionPriceProvider.ProductIds[subscriptionType];

            using (_executionTracker.TrackExecution())
            {
                try
                {
                    _cts = new CancellationTokenSource();

                    // Receivers get _cts in the message and can cancel the checkout with it.
                    _messenger.Send(new SubscribeRequestLockMessage(_cts, _subscribeLockTarget));

                    var coupon = IsDiscountTimerVisible && subscriptionType == SubscriptionType.OneMonthDiscount ? DiscountTimerCoupon : null;

                    // Null when the loaded prices have no entry for this plan; it is passed to
                    // checkout unchanged.
                    var subscriptionPrice = Prices.FirstOrDefault(p => p.ProductType == subscriptionType);

                    await _paddleCheckoutService.CheckoutAsync(productId, subscriptionPrice, _cts.Token, coupon)
                        .ConfigureAwait(false);

                    IsBusy = false;

                    _messenger.Send(new SubscribeRequestUnlockMessage(_subscribeLockTarget));
                }
                catch (Exception ex)
                {
                    IsBusy = false;

                    _messenger.Send(new SubscribeRequestUnlockMessage(_subscribeLockTarget));

                    // Uses the handler's default options, unlike the Local notify mode used for
                    // price-load failures.
                    _exceptionHandler.HandleException(ex);
                }
                finally
                {
                    // Cleared after every attempt, so _cts is non-null only while a checkout is in
                    // progress.
                    _cts = null;
                }
            }
        }

        /// <summary>
        /// Undoes the constructor's subscriptions. Without it, the download parameters' event keeps
        /// a reference to this view model, and the timer keeps ticking.
        /// </summary>
        public override void Cleanup()
        {
            _messenger.Unregister(this);

            _downloadParameters.FreeDownloadsLeftChanged -= InstanceFreeDownloadsLeftChanged;

            if (_timer != null)
            {
                _timer.Stop();
                _timer.Elapsed -= TimerOnElapsed;
            }

            base.Cleanup();
        }

        /// <summary>
        /// Passes only the dialog-name suffix and lock target to the constructor's optional
        /// parameters.
        /// </summary>
        public interface IFactory
        {
            SubscribeViewModel Create(string dialogNameSuffix, SubscribeLockTarget subscribeLockTarget);
        }
    }
}
