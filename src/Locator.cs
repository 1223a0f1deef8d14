/*
 * Builds one dependency-injection container for the whole application and exposes it through the
 * static Locator.Current, which is created lazily on first use. The private constructor hands
 * RegisterDependencies to the container's Configure call, and that method runs each Register*
 * group once to bind interfaces to implementations, keyed variants, values read from other
 * services, and generated factories. Registrations given as lambdas run only when the container
 * first builds that service. They can therefore name services registered in later groups, as
 * RegisterApis does with IAppVersionProvider. After configuration, every public member passes its
 * lookup straight to the container, and GetService adapts it to IServiceProvider.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using FixerIO.Apis;
using GalaSoft.MvvmLight.Messaging;
using Grace.DependencyInjection;
using Grace.Factory;
using Mediadl.Analytics;
using Mediadl.Analytics.Amplitude;
using Mediadl.Analytics.Google;
using Mediadl.Analytics.Providers;
using Mediadl.Apis;
using Mediadl.Cloud;
using Mediadl.Cloud.Dropbox;
using Mediadl.Cloud.GoogleDrive;
using Mediadl.Cloud.OneDrive;
using Mediadl.Common;
using Mediadl.Framework;
using Mediadl.Framework.Logging;
using Mediadl.Framework.Providers;
using Mediadl.Framework.Scheduling;
using Mediadl.Framework.Wpf.Dialogs;
using Mediadl.Grace;
using Mediadl.Growth;
using Mediadl.Growth.Analytics;
using Mediadl.Growth.Audience;
using Mediadl.Growth.Checkers;
using Mediadl.Growth.Settings;
using Mediadl.ID3Tags;
using Mediadl.ID3Tags.PreviewDownloader;
using Mediadl.Identification;
using Mediadl.InApps.Paddle.Checkout;
using Mediadl.InApps.Paddle.LicenseChecker;
using Mediadl.InApps.Paddle.SubscriptionPrice;
using Mediadl.Interop.iTunes;
using Mediadl.Interop.iTunes.Checker;
using Mediadl.JsonStorage;
using Mediadl.Logic.Analytics;
using Mediadl.Logic.ApplicationInfo;
using Mediadl.Logic.Builders;
using Mediadl.Logic.Cleaner;
using Mediadl.Logic.Clipboard;
using Mediadl.Logic.CommandLine;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Download;
using Mediadl.Logic.Download.Factories;
using Mediadl.Logic.Download.Model.Decorators;
using Mediadl.Logic.Exceptions;
using Mediadl.Logic.Executor;
using Mediadl.Logic.InApps;
using Mediadl.Logic.InApps.Checkers;
using Mediadl.Logic.Info;
using Mediadl.Logic.License;
using Mediadl.Logic.Localization;
using Mediadl.Logic.MainWindowProvider;
using Mediadl.Logic.Navigation;
using Mediadl.Logic.Network;
using Mediadl.Logic.Notify;
using Mediadl.Logic.Parsers;
using Mediadl.Logic.Raffle;
using Mediadl.Logic.RegistrySettingsProvider;
using Mediadl.Logic.SearchPartners;
using Mediadl.Logic.Shutdown;
using Mediadl.Logic.Today;
using Mediadl.Logic.Updater;
using Mediadl.Logic.Updater.Builders;
using Mediadl.Logic.Updater.Checkers;
using Mediadl.Logic.UrlChecker;
using Mediadl.Logic.VideoDownloader;
using Mediadl.Logic.Workflow;
using Mediadl.Logic.XmlParser;
using Mediadl.MediaSources;
using Mediadl.MediaSources.Dailymotion;
using Mediadl.MediaSources.Dailymotion.Providers;
using Mediadl.MediaSources.Enums;
using Mediadl.MediaSources.Facebook;
using Mediadl.MediaSources.HttpProvider;
using Mediadl.MediaSources.Instagram;
using Mediadl.MediaSources.Soundcloud;
using Mediadl.MediaSources.Soundcloud.Providers;
using Mediadl.MediaSources.TikTok;
using Mediadl.MediaSources.TikTok.Api;
using Mediadl.MediaSources.Vimeo;
using Mediadl.MediaSources.Vimeo.Providers;
using Mediadl.MediaSources.YouTube;
using Mediadl.MediaSources.YouTube.Api;
using Mediadl.MediaSources.YouTube.Builders;
using Mediadl.MediaSources.YouTube.Logic;
using Mediadl.MediaSources.YouTube.Logic.Decipherers;
using Mediadl.MediaSources.YouTube.Parsers;
using Mediadl.OperatingSystem.Info;
using Mediadl.OperatingSystem.IO;
using Mediadl.OperatingSystem.Process;
using Mediadl.OperatingSystem.Registry;
using Mediadl.Providers;
using Mediadl.Settings;
using Mediadl.Settings.IsFirstRun;
using Mediadl.Storage;
using Mediadl.Storage.Builders;
using Mediadl.Ytdl;
using Mediadl.Ytdl.YtdlUpdater;
using MediaDownloader.Cloud;
using MediaDownloader.Controls.Subscribe;
using MediaDownloader.Dialogs.ConvertDialog;
using MediaDownloader.Dialogs.ErrorDialog.Logic;
using MediaDownloader.Localization;
using MediaDownloader.MainWindow;
using MediaDownloader.MainWindow.Logic;
using MediaDownloader.Notify.Logic;
using Paddle.Apis;

namespace MediaDownloader
{
    /// <summary>
    /// Only one instance exists: the constructor is private, and the only way to reach it is the
    /// Lazy field behind Current. Code that injects ILocatorService gets this same object, because
    /// RegisterCoreComponents returns this for that interface.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Locator : ILocatorService, IServiceProvider
    {
        /// <summary>
        /// The first read of Current runs the Lazy factory, which builds the container and runs
        /// every registration. Later reads return the same Locator. Lazy&lt;T&gt; built with only a
        /// factory uses its thread-safe mode, so two threads reading Current at the same time still
        /// construct one Locator.
        /// </summary>
        public static Locator Current => Lazy.Value;

        private static readonly Lazy<Locator> Lazy = new Lazy<Locator>(() => new Locator());
        /// <summary>
        /// The container belongs to this Locator and is never replaced. It is also passed directly
        /// to ViewService in RegisterCoreComponents, so that service resolves through the raw
        /// container and not through this wrapper.
        /// </summary>
        private readonly DependencyInjectionContainer _container;                                             
        
        private Locator()
        {
            _container = new DependencyInjectionContainer();                                             
            // Every registration is made inside this one Configure call. The container is
            // therefore fully set up before the constructor returns and before Current hands the
            // instance to anyone.
            _container.Configure(RegisterDependencies);
        }

        /// <summary>
        /// The order of these calls matters only for work done while registering, such as
        /// SecurityProtocolHelper.Setup at the start of RegisterApis, which runs before any other
        /// group. Lambda registrations are resolved later, so a group may depend on services that a
        /// later group registers.
        /// </summary>
        private void RegisterDependencies(IExportRegistrationBlock registration)
        {
            RegisterApis(registration);

            RegisterProviders(registration);

            RegisterAnalytics(registration);

            RegisterCoreComponents(registration);

            RegisterAutofactories(registration);

            RegisterLogging(registration);

            RegisterUpdateLogic(registration);

            RegisterUserLogic(registration);

            RegisterInAppLogic(registration);

            RegisterClouds(registration);

            RegisterGrowth(registration);

            RegisterLocalization(registration);

            RegisterMediaSources(registration);

            RegisterStorage(registration);

            RegisterAbTests(registration);

            RegisterViewModels(registration);                       
        }

        private void RegisterViewModels(IExportRegistrationBlock registration)
        {
            // Registered by its concrete class and not behind an interface, so consumers must ask
            // for MyFilesViewModel itself.
            registration.RegisterSingleton<MediaDownloader.Pages.MyFiles.MyFilesViewModel>();
        }

        private void RegisterAbTests(IExportRegistrationBlock registration)
        {           
        }

        private void RegisterMediaSources(IExportRegistrationBlock registration)
        {
            // These are the shared helpers that the media-source hosts and their parsers depend
            // on. Each is bound one interface to one implementation.
            registration.RegisterSingleton<IYtdlConfigurationProvider, YtdlConfigurationProvider>();
            registration.RegisterSingleton<IYtdlWrapperFactory, YtdlWrapperFactory>();
            registration.RegisterSingleton<INSigDecoder, NSigDecoder>();
            registration.RegisterSingleton<IJsAlgorithmProvider, JsAlgorithmProvider>();
            registration.RegisterSingleton<IDeciphererAlgorithmExtractor, DeciphererAlgorithmExtractor>();     
            registration.RegisterSingleton<IYouTubeUrlBuilder, YouTubeUrlBuilder>();
            registration.RegisterSingleton<IYouTubePlaylistProvider, YouTubePlaylistProvider>();
            registration.RegisterSingleton<IYouTubeChannelProvider, YouTubeChannelProvider>();
            registration.RegisterSingleton<IYouTubeSearchProvider, YouTubeSearchProvider>();
            registration.RegisterSingleton<IYouTubeSearchResultParser, YouTubeSearchResultParser>();
            registration.RegisterSingleton<IYouTubeParser, YouTubeParser>();
            registration.RegisterSingleton<IYouTubeTrackParser, YouTubeTrackParser>();
            registration.RegisterSingleton<IYouTubePlaylistParser, YouTubePlaylistParser>();
            registration.RegisterSingleton<IYouTubeChannelParser, YouTubeChannelParser>();
            registration.RegisterSingleton<IYouTubeQueryParser, YouTubeQueryParser>();      
            registration.RegisterSingleton<IYouTubeHttpClientFactory, YouTubeHttpClientFactory>();
            registration.RegisterSingleton<IYouTubeApiProvider, YouTubeApiProvider>();
            registration.RegisterSingleton<IYouTubeClientVersionProvider, YouTubeClientVersionProvider>();    
            registration.RegisterSingleton<IDeciphererAlgorithmCache, DeciphererAlgorithmCache>();
            registration.RegisterSingleton<IDeciphererAlgorithmProvider, DeciphererAlgorithmProvider>();
            registration.RegisterSingleton<IDecipherer, Decipherer>();
            registration.RegisterSingleton<IYouTubeMediaInfoProvider, YouTubeMediaInfoProvider>();
            registration.RegisterSingleton<IVideoDownloadInfoSelector, VideoDownloadInfoSelector>();
            registration.RegisterSingleton<ISourceMediaInfoProvider, SourceMediaInfoProvider>();
            registration.RegisterSingleton<IVimeoVideoInfoProvider, VimeoVideoInfoProvider>();
            registration.RegisterSingleton<IDailymotionMediaInfoProvider, DailymotionMediaInfoProvider>();
            registration.RegisterSingleton<ISoundcloudMediaInfoProvider, SoundcloudMediaInfoProvider>();     
            registration.RegisterSingleton<ITikTokProvider, TikTokProvider>();

            // All seven hosts share the IMediaSource interface and differ only by their
            // MediaSourceHostType key. A lookup must pass the matching key to get a particular
            // host, as the HostUrlResolver registration below does.
            registration.RegisterSingleton<IMediaSource, YoutubeHost>(MediaSourceHostType.Youtube);
            registration.RegisterSingleton<IMediaSource, VimeoHost>(MediaSourceHostType.Vimeo);
            registration.RegisterSingleton<IMediaSource, DailymotionHost>(MediaSourceHostType.Dailymotion);
            registration.RegisterSingleton<IMediaSource, SoundcloudHost>(MediaSourceHostType.Soundcloud);
            registration.RegisterSingleton<IMediaSource, InstagramHost>(MediaSourceHostType.Instagram);
            registration.RegisterSingleton<IMediaSource, FacebookHost>(MediaSourceHostType.Facebook);
            registration.RegisterSingleton<IMediaSource, TikTokHost>(MediaSourceHostType.TikTok);
            registration.RegisterSingleton<ICookieProvider, CookieProvider>();    
            // The resolver is built by hand so it receives each keyed host explicitly, in the
            // fixed order YouTube, Vimeo, Dailymotion, SoundCloud, Instagram, Facebook, TikTok.
            // That order must match the HostUrlResolver constructor. A new host needs both a keyed
            // IMediaSource registration above and a new argument here.
            registration.RegisterSingleton<IHostUrlResolver>(w => new HostUrlResolver(w.Locate<IMediaSource>(withKey: MediaSourceHostType.Youtube),
                                                                                      w.Locate<IMediaSource>(withKey: MediaSourceHostType.Vimeo),
                                                                                      w.Locate<IMediaSource>(withKey: MediaSourceHostType.Dailymotion),
                                                                                      w.Locate<IMediaSource>(withKey: MediaSourceHostType.Soundcloud),
                                                                                      w.Locate<IMediaSource>(withKey: MediaSourceHostType.Instagram),
                                                                                      w.Locate<IMediaSource>(withKey: MediaSourceHostType.Facebook),
                                                                                      w.Locate<IMediaSource>(withKey: MediaSourceHostType.TikTok)));
        }

        private void RegisterStorage(IExportRegistrationBlock registration)
        {
            // Storage services for media tasks and JSON files. None of them is built by hand, so
            // the container fills their constructor parameters from the other registrations.
            registration.RegisterSingleton<IMediaContextFactory, MediaContextFactory>();
            registration.RegisterSingleton<IMediaTaskRepository, MediaTaskRepository>();
            registration.RegisterSingleton<IRepositoryPathBuilder, RepositoryPathBuilder>();                                                    
            registration.RegisterSingleton<IJsonStorageProvider, JsonStorageProvider>();
            registration.RegisterSingleton<IMediaTaskConditionBuilder, MediaTaskConditionBuilder>();
        }

        private void RegisterLocalization(IExportRegistrationBlock registration)
        {
            // ITranslationService is also exposed as ILanguageProvider in RegisterAnalytics, so
            // both interfaces resolve to the one TranslationService instance.
            registration.RegisterSingleton<ICurrentUICultureProvider, CurrentUICultureProvider>();
            registration.RegisterSingleton<ITranslationService, TranslationService>();
            registration.RegisterSingleton<ILocalizationService, LocalizationService>();
        }

        private void RegisterApis(IExportRegistrationBlock registration)
        {
            // Runs immediately while the container is being configured, not when a client is
            // resolved. It has therefore already run before any API client below is constructed.
            SecurityProtocolHelper.Setup();

            // Built by hand so the client's constructor gets the IAppVersionProvider and the settings
            // that hold the services' base address. The provider is forwarded from
            // IApplicationInfoProvider in RegisterAnalytics.
            registration.RegisterSingleton<IMediadlApiClient>(s => new MediadlApiClient(s.Locate<IAppVersionProvider>(), s.Locate<IAppSettingsProvider>()));            
            // Each sub-API is exported as its own service, read from a property of the single
            // IMediadlApiClient instance. A consumer can then depend on ILicenseApi, for example,
            // without knowing about the client, and all nine sub-APIs come from the same client
            // object.
            registration.ExportFrom<IMediadlApiClient>()
                        .MemberAsSingleton<ICountryCodeApi>(m => m.CountryCodeApi)                        
                        .MemberAsSingleton<IExperimentApi>(m => m.ExperimentApi)
                        .MemberAsSingleton<IUpdateApi>(m => m.UpdateApi)
                        .MemberAsSingleton<IDateTimeApi>(m => m.DateTimeApi)                        
                        .MemberAsSingleton<IDecipherApi>(m => m.DecipherApi)
                        .MemberAsSingleton<IMoneyApi>(m => m.MoneyApi)
                        .MemberAsSingleton<ILicenseApi>(m => m.LicenseApi)
                        .MemberAsSingleton<IJsExecuteApi>(m => m.JsExecuteApi)
                        .MemberAsSingleton<IVideoCheckApi>(m => m.VideoCheckApi);

            // Google Analytics payload building and sending are registered here. The tracker that
            // uses them is registered in RegisterAnalytics.
            registration.RegisterSingleton<IGooglePayloadBuilder, GooglePayloadBuilder>();
            registration.RegisterSingleton<IGoogleAnalyticsApi, GoogleAnalyticsApi>();

            registration.RegisterSingleton<IPaddleApiClient, PaddleApiClient>();
            // Follows the same pattern as the Mediadl client: IPriceApi and IProductApi are
            // properties of the one registered Paddle client.
            registration.ExportFrom<IPaddleApiClient>()
                        .MemberAsSingleton<IPriceApi>(m => m.PriceApi)
                        .MemberAsSingleton<IProductApi>(m => m.ProductApi);

            // Created through a lambda with the parameterless constructor. Its only exported
            // sub-API is IConvertApi.
            registration.RegisterSingleton<IFixerIOApiClient>(s => new FixerIOApiClient());
            registration.ExportFrom<IFixerIOApiClient>()
                        .MemberAsSingleton<IConvertApi>(m => m.ConvertApi);

            registration.RegisterSingleton<IWorldTimeApi, WorldTimeApi>();
            registration.RegisterSingleton<IGitHubApi, GitHubApi>();
            registration.RegisterSingleton<IMyIpApi, MyIpApi>();
            registration.RegisterSingleton<IInstallPartnersApi, InstallPartnersApi>();

            registration.RegisterSingleton<ITikTokApiClient, TikTokApiClient>();
            // The TikTok embed API is read from the registered TikTok client. TikTokProvider in
            // RegisterMediaSources can therefore take ITikTokEmbedApi directly.
            registration.ExportFrom<ITikTokApiClient>()
                        .MemberAsSingleton<ITikTokEmbedApi>(m => m.TikTokEmbedApi);
        }

        private void RegisterInAppLogic(IExportRegistrationBlock registration)
        {
            registration.RegisterSingleton<IPaddleCheckoutUrlBuilder, PaddleCheckoutUrlBuilder>();
            registration.RegisterSingleton<IDownloadParameters, DownloadParameters>();
            registration.RegisterSingleton<ILicensingService, LicensingService>();
            registration.RegisterSingleton<IStatusEncryptor, StatusEncryptor>();
            registration.RegisterSingleton<IProductsLocalCache, UserSettingsCryptoProductsCache>();
            // This is a decorator chain. The Paddle checker, which uses the ILicenseApi exported
            // from the Mediadl client, is wrapped in a caching checker backed by
            // IProductsLocalCache. The inner Paddle checker is created with new and is not
            // registered, so only the wrapped version can be resolved.
            registration.RegisterSingleton<IInAppProductLicenseChecker>(s => new CachingInAppProductLicenseChecker(new PaddleInAppProductLicenseChecker(s.Locate<ILicenseApi>()), s.Locate<IProductsLocalCache>()));
            registration.RegisterSingleton<IPaddleCheckoutService, DefaultBrowserPaddleCheckoutService>();           
            // Registered with RegisterType, while its neighbours use RegisterSingleton.
            // SubscriptionPriceProvider is the singleton registration for subscription prices.
            registration.RegisterType<ISubscriptionPriceService, PaddleSubscriptionPriceService>();
            registration.RegisterSingleton<ISubscriptionPriceProvider, SubscriptionPriceProvider>();            
            registration.RegisterSingleton<ITrialCheckerProvider, TrialCheckerProvider>();
            registration.RegisterSingleton<IFreeSpaceChecker, FreeSpaceChecker>();
        }

        private void RegisterClouds(IExportRegistrationBlock registration)
        {
            // The three cloud clients share ICloudStorageApiClient and are told apart by the plain
            // string keys "OneDrive", "Dropbox" and "GoogleDrive". A keyed lookup has to use
            // exactly these strings.
            registration.RegisterSingleton<ICloudStorageApiClient, OneDriveStorageClient>("OneDrive");
            registration.RegisterSingleton<ICloudStorageApiClient, DropboxStorageClient>("Dropbox");
            // Google Drive is built by hand because its constructor takes
            // ConfigurationTokens.ApplicationName, which is not a registered service, together
            // with the settings and registry providers.
            registration.RegisterSingleton<ICloudStorageApiClient>(s => new GoogleDriveStorageClient(ConfigurationTokens.ApplicationName, s.Locate<IAppSettingsProvider>(), s.Locate<IRegistryProvider>()), "GoogleDrive");
            registration.RegisterSingleton<ICloudStorageClientsFactory, CloudStorageClientsFactory>();
        }

        private void RegisterProviders(IExportRegistrationBlock registration)
        {
            // Wrappers for machine, registry, file-system and process information. The concrete
            // ApplicationInfoProvider registered here is also the object returned for
            // IAppNameProvider and IAppVersionProvider.
            registration.RegisterSingleton<IEntryAssemblyProvider, EntryAssemblyProvider>();
            registration.RegisterSingleton<IApplicationInfoProvider, ApplicationInfoProvider>();
            registration.RegisterSingleton<IRegistryProvider, RegistryProvider>();
            registration.RegisterSingleton<IRegistryAppSettingsProvider, RegistryAppSettingsProvider>();
            registration.RegisterSingleton<IAutoRunProvider, AutoRunProvider>();
            registration.RegisterSingleton<IHardwareParametersService, HardwareParametersService>();
            registration.RegisterSingleton<IClientIdProvider, ClientIdProvider>();
            registration.RegisterSingleton<IOSInfoProvider, OSInfoProvider>();
            registration.RegisterSingleton<IDiskFreeSpaceProvider, DiskFreeSpaceProvider>();
            registration.RegisterSingleton<IFileVersionInfoProvider, FileVersionInfoProvider>();
            registration.RegisterSingleton<IFileProvider, FileProvider>();
            registration.RegisterSingleton<IWebClientProvider, WebClientProvider>();
            registration.RegisterSingleton<IDirectoryProvider, DirectoryProvider>();
            registration.RegisterSingleton<IMediaTaskProvider, MediaTaskProvider>();
            registration.RegisterSingleton<IShutdownProvider, ShutdownProvider>();
            registration.RegisterSingleton<IRaffleProvider, RaffleProvider>();
            registration.RegisterSingleton<IVideoCheckProvider, VideoCheckProvider>();
        }

        private void RegisterAnalytics(IExportRegistrationBlock registration)
        {
            // These four lambdas only forward to a service registered elsewhere, so one object
            // answers to several interfaces. IAppNameProvider returns the same
            // ApplicationInfoProvider singleton, and ILicenseStatusProvider returns the
            // LicensingService from RegisterInAppLogic. The code compiles only because each
            // located interface converts implicitly to the interface being registered.
            registration.RegisterType<IAppNameProvider>(s => s.Locate<IApplicationInfoProvider>());
            registration.RegisterType<IAppVersionProvider>(s => s.Locate<IApplicationInfoProvider>());
            registration.RegisterType<ILanguageProvider>(s => s.Locate<ITranslationService>());
            registration.RegisterType<ILicenseStatusProvider>(s => s.Locate<ILicensingService>());

            // The Google and Amplitude trackers are separate singletons. GoogleAnalyticsTracker
            // depends on the Google API services registered in RegisterApis.
            registration.RegisterSingleton<IAnalyticsTracker, GoogleAnalyticsTracker>();
            registration.RegisterSingleton<IClientTracker, ClientTracker>();
            registration.RegisterSingleton<IExceptionTracker, ExceptionTracker>();
            registration.RegisterSingleton<IAmplitudeTracker, AmplitudeTracker>();
            registration.RegisterSingleton<IInstallerNameGrowthParametersAnalytics, InstallerNameGrowthParametersAnalytics>();
            registration.RegisterSingleton<ICollectionAnalyticsProvider, CollectionAnalyticsProvider>();
            registration.RegisterSingleton<IPropellerAdsClickIdProvider, PropellerAdsClickIdProvider>();
            registration.RegisterSingleton<IInstallPartnersProvider, InstallPartnersProvider>();
        }

        private void RegisterUpdateLogic(IExportRegistrationBlock registration)
        {
            // The update chain goes from XML parsing to version info, update info and the
            // needed-check, and ends in the checker and downloader.
            registration.RegisterSingleton<IXmlParser, XmlParser>();
            registration.RegisterSingleton<IVersionInfoBuilder, VersionInfoBuilder>();
            registration.RegisterSingleton<IUpdateInfoBuilder, UpdateInfoBuilder>();
            registration.RegisterSingleton<IUpdateNeededChecker, UpdateNeededChecker>();
            registration.RegisterSingleton<IUpdateChecker, UpdateChecker>();
            registration.RegisterSingleton<IFileDownloader, FileDownloader>();
            // Created through the generated UpdateCheckService.IFactory from
            // RegisterAutofactories, which passes
            // ConfigurationTokens.AutomaticUpdateCheckInterval. That value is not a service, so it
            // has to be supplied through the factory.
            registration.RegisterSingleton<IUpdateCheckService>(s => s.Locate<UpdateCheckService.IFactory>().Create(ConfigurationTokens.AutomaticUpdateCheckInterval));
            registration.RegisterSingleton<IYtdlUpdateChecker, YtdlUpdateChecker>();
            // Built the same way as IUpdateCheckService and with the same interval constant, but
            // through YtdlUpdateService.IFactory. Changing that constant changes both check
            // intervals together.
            registration.RegisterSingleton<IYtdlUpdateService>(s => s.Locate<YtdlUpdateService.IFactory>().Create(ConfigurationTokens.AutomaticUpdateCheckInterval));
            registration.RegisterSingleton<IUpdateProvider, UpdateProvider>();
        }

        private void RegisterLogging(IExportRegistrationBlock registration)
        {
            // ILoggerFactory and ILogger are registered separately. Code that asks for ILogger
            // directly gets one shared ConsoleLogger constructed with the name "unset".
            registration.RegisterSingleton<ILoggerFactory, ConsoleLoggerFactory>();
            registration.RegisterSingleton<ILogger>(s => new ConsoleLogger("unset"));
        }

        private void RegisterUserLogic(IExportRegistrationBlock registration)
        {
            registration.RegisterSingleton<IUrlBuilder, UrlBuilder>();
            registration.RegisterSingleton<IClientCountryProvider, ClientCountryProvider>();
            // Like ISubscriptionPriceService, this is registered with RegisterType, while the rest
            // of this group uses RegisterSingleton.
            registration.RegisterType<ILicenseParser, LicenseParser>();
            registration.RegisterSingleton<ICommandLineParametersParser, CommandLineParametersParser>();
            registration.RegisterSingleton<IVideoUrlChecker, VideoUrlChecker>();
            registration.RegisterSingleton<INotifyService, NotifyService>();
            registration.RegisterSingleton<IClipboardProvider, ClipboardProvider>();
            registration.RegisterSingleton<IClipboardChecker, ClipboardChecker>();
            registration.RegisterSingleton<IProcessRunner, ProcessRunner>();
            registration.RegisterSingleton<IShellExecutor, ShellExecutor>();
            // Any constructor parameter of type HttpMessageHandler is filled with an
            // HttpClientHandler.
            registration.RegisterType<HttpMessageHandler, HttpClientHandler>();
            registration.RegisterSingleton<IVideoDownloader, VideoDownloader.VideoDownloader>();           
            registration.RegisterSingleton<IMultiPartDownloadFactory, MultiPartDownloadFactory>();
            registration.RegisterSingleton<IDownloadTrackFactory, DownloadTrackFactory>();
            registration.RegisterSingleton<IAppleiTunesChecker, AppleiTunesChecker>();
            registration.RegisterSingleton<IAppleiTunesExporter, AppleiTunesExporter>();
            registration.RegisterSingleton<IOldInstallerCleaner, OldInstallerCleaner>();
            registration.RegisterSingleton<IDownloadExceptionHandler, DownloadExceptionHandler>();
            registration.RegisterSingleton<IID3TagsEditor, ID3TagsEditor>();
            registration.RegisterSingleton<IPreviewDownloader, PreviewDownloader>();
            registration.RegisterSingleton<IDownloadFileHelper, DownloadFileHelper>();
            // The download pipeline pieces registered here, including the multi-part and track
            // factories, the decorator factory, ID3 tagging and preview download, are all
            // singletons that share state across downloads.
            registration.RegisterSingleton<IDownloadProvider, DownloadProvider>();
            registration.RegisterSingleton<IMediaTaskDecoratorFactory, MediaTaskDecoratorFactory>();
            registration.RegisterSingleton<INodeFiller, NodeFiller>();
            registration.RegisterSingleton<IArtistParser, ArtistParser>();
            registration.RegisterSingleton<ISearchEngineQueryParser, SearchEngineQueryParser>();
            registration.RegisterSingleton<ISearchPartnersProvider, SearchPartnersProvider>();
        }
        
        private void RegisterGrowth(IExportRegistrationBlock registration)
        {
            // Growth state checks, audience limiting and division, hypothesis checkers and the
            // related settings and analytics. Each is bound to exactly one implementation.
            registration.RegisterSingleton<IGrowthStateChecker, GrowthStateChecker>();
            registration.RegisterSingleton<IAudienceLimiter, AudienceLimiter>();
            registration.RegisterSingleton<IGrowthAnalytics, GrowthAnalytics>();
            registration.RegisterSingleton<IGrowthSettingsProvider, GrowthSettingsProvider>();
            registration.RegisterSingleton<IAudienceGroupsDivider, AudienceGroupsDivider>();        
            registration.RegisterSingleton<IHypothesisCheckerBuilder, HypothesisCheckerBuilder>();
            registration.RegisterSingleton<IGrowthProvider, GrowthProvider>();
            registration.RegisterSingleton<IGrowthTokensChecker, GrowthTokensChecker>();
        }
                
        private void RegisterCoreComponents(IExportRegistrationBlock registration)
        {
            // Returns this Locator and not the container, so an injected ILocatorService goes
            // through the same forwarding members as Locator.Current.
            registration.RegisterSingleton<ILocatorService>(s => this);
            // One Messenger is shared by every consumer and by ViewService, so messages sent
            // through IMessenger reach all subscribers registered in this container.
            registration.RegisterSingleton<IMessenger, Messenger>();
            registration.RegisterSingleton<IClock, Clock>();
            registration.RegisterSingleton<IDispatcherHelper, DispatcherHelperAdapter>();
            // This is an open-generic export: asking for IScheduler<T> for any T builds a
            // Scheduler<T>. No singleton lifestyle is applied here, unlike the surrounding
            // registrations.
            registration.Export(typeof(Scheduler<>)).As(typeof(IScheduler<>));
            // ViewService receives the shared messenger and the raw container, which lets it
            // resolve view types itself.
            registration.RegisterSingleton<IViewService>(s => new ViewService(s.Locate<IMessenger>(), _container));
            // Registered as a concrete singleton, so MainWindowProvider and the other consumers
            // that ask for MainViewModel share one view model.
            registration.RegisterSingleton<MainViewModel>();
            registration.RegisterSingleton<IMainWindowProvider, MainWindowProvider>();
            registration.RegisterSingleton<INavigationServiceEx, NavigationService>();        
            registration.RegisterSingleton<IExceptionHandler, ExceptionHandler>();
            registration.RegisterSingleton<IGlobalExceptionHandler, GlobalExceptionHandler>();
            registration.RegisterSingleton<IIsFirstRunProvider, IsFirstRunProvider>();
            registration.RegisterSingleton<IOldSettingsProvider, OldSettingsProvider>();
            registration.RegisterSingleton<IAppSettingsProvider, AppSettingsProvider>();
            // Each settings section is exported as a singleton read from AppSettings on the
            // registered provider. Because the member expression runs once, an injected
            // ICommonSettings is the object that AppSettings.Common held at the first resolve.
            registration.ExportFrom<IAppSettingsProvider>()
                        .Member<ICommonSettings>(m => m.AppSettings.Common, c => c.Lifestyle.Singleton())
                        .Member<IPlayerSettings>(m => m.AppSettings.Player, c => c.Lifestyle.Singleton())
                        .Member<ICloudSettings>(m => m.AppSettings.Cloud, c => c.Lifestyle.Singleton())
                        .Member<IDownloadSettings>(m => m.AppSettings.Download, c => c.Lifestyle.Singleton())
                        .Member<ISubscriptionSettings>(m => m.AppSettings.Subscription, c => c.Lifestyle.Singleton());
            registration.RegisterSingleton<ITodayService, TodayService>();
            registration.RegisterSingleton<IRegistrySettingsProvider, RegistrySettingsProvider>();
            registration.RegisterSingleton<IYtdlBinariesProvider, YtdlBinariesProvider>();
        }

        private static void RegisterAutofactories(IExportRegistrationBlock registration)
        {
            // Generates factory implementations for interfaces whose Type.Name is exactly
            // "IFactory". Type.Name leaves out the declaring type, so a nested
            // UpdateCheckService.IFactory matches, but a generic IFactory<T>, whose name is
            // "IFactory`1", does not, and neither does IMyFactory. Those factories are what
            // RegisterUpdateLogic uses to create the update services.
            registration.ExportInterfaceFactories(type => type.Name == "IFactory");
        }

        /// <summary>
        /// From here on, each member passes its arguments unchanged to the container. Locator adds
        /// no caching, fallback or extra checks of its own.
        /// </summary>
        public bool CanLocate(Type type, ActivationStrategyFilter consider = null, object key = null) =>  ((ILocatorService)_container).CanLocate(type, consider, key);

        public object Locate(Type type) => ((ILocatorService)_container).Locate(type);

        public object LocateOrDefault(Type type, object defaultValue) => ((ILocatorService)_container).LocateOrDefault(type, defaultValue);

        public T Locate<T>() => ((ILocatorService)_container).Locate<T>();

        /// <summary>
        /// Returns the given default, default(T) when omitted, instead of throwing when T cannot be
        /// resolved.
        /// </summary>
        public T LocateOrDefault<T>(T defaultValue = default(T)) => ((ILocatorService)_container).LocateOrDefault(defaultValue);

        /// <summary>
        /// This overload accepts withKey, which selects a keyed registration such as a
        /// MediaSourceHostType host or a named cloud client.
        /// </summary>
        public object Locate(Type type, object extraData = null, ActivationStrategyFilter consider = null, object withKey = null, bool isDynamic = false) => _container.Locate(type, extraData, consider, withKey, isDynamic);

        public T Locate<T>(object extraData = null, ActivationStrategyFilter consider = null, object withKey = null, bool isDynamic = false) => _container.Locate<T>(extraData, consider, withKey, isDynamic);

        public System.Collections.Generic.List<object> LocateAll(Type type, object extraData = null, ActivationStrategyFilter consider = null, System.Collections.Generic.IComparer<object> comparer = null) => ((ILocatorService)_container).LocateAll(type, extraData, consider, comparer);

        /// <summary>
        /// This generic overload calls the container directly, whereas the non-generic LocateAll
        /// above goes through the container's ILocatorService view.
        /// </summary>
        public System.Collections.Generic.List<T> LocateAll<T>(Type type = null, object extraData = null, ActivationStrategyFilter consider = null, System.Collections.Generic.IComparer<T> comparer = null) => _container.LocateAll<T>(type, extraData, consider, comparer);

        /// <summary>
        /// Reports through the return value whether T could be resolved, and sets value to the
        /// located instance when it could.
        /// </summary>
        public bool TryLocate<T>(out T value, object extraData = null, ActivationStrategyFilter consider = null, object withKey = null, bool isDynamic = false) => ((ILocatorService)_container).TryLocate(out value, extraData, consider, withKey, isDynamic);

        public bool TryLocate(Type type, out object value, object extraData = null, ActivationStrategyFilter consider = null, object withKey = null, bool isDynamic = false) => ((ILocatorService)_container).TryLocate(type, out value, extraData, consider, withKey, isDynamic);

        public object LocateByName(string name, object extraData = null, ActivationStrategyFilter consider = null) => ((ILocatorService)_container).LocateByName(name, extraData, consider);

        public System.Collections.Generic.List<object> LocateAllByName(string name, object extraData = null, ActivationStrategyFilter consider = null) => ((ILocatorService)_container).LocateAllByName(name, extraData, consider);

        public bool TryLocateByName(string name, out object value, object extraData = null, ActivationStrategyFilter consider = null) => ((ILocatorService)_container).TryLocateByName(name, out value, extraData, consider);

        /// <summary>
        /// Uses LocateOrDefault with a null default, so an unregistered type gives null instead of
        /// throwing, as callers of IServiceProvider.GetService expect.
        /// </summary>
        public object GetService(Type serviceType) => ((ILocatorService)_container).LocateOrDefault(serviceType, null);
    }
}
