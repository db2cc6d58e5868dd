/*
 * Registers the shared services by mapping each contract to its implementation, in groups for
 * utilities, REST services, the data model, the queued task processor, the player, AutoMapper,
 * parsers, jobs and the realtime service. Most entries are lazy singletons, which MvvmCross builds
 * by constructor injection on first resolve and then shares. The order among lazy entries only
 * matters once something is resolved, since their dependencies are looked up then. A few entries
 * use a factory or a ready instance, and three view model contracts are per-resolve types.
 */
using System;
using System.Collections.Generic;
using MelviTra.Contracts.Core.RestService;
using MelviTra.Player.Core;
using MelviTra.RestService.Core;
using AutoMapper;
using MvvmCross.Localization;
using MyTV.Backend.Parser.Contracts;
using MyTV.Core.Contracts;
using MvvmCross;
using MvvmCross.IoC;
using MyTV.Backend.Enums;
using MyTV.RestService;
using Acr.UserDialogs;
using Humanizer;
using MyTV.Backend.ServiceModel;
using MvvmCross.Plugin.Messenger;
using MyTV.Backend.Parser;
using MyTV.Backend.Parser.Validators;
using Newtonsoft.Json;
using MyTV.DataModel.Contracts;
using MyTV.DataModel.Queries;
using MyTV.DataModel.Commands;
using MelviTra.Contracts.Core.DataModel;
using MyTV.DataModel.AutoMapper.Profiles;
using MyTV.DataModel.Config;
using MyTV.DataModel.Managers;
using MelviTra.NotificationService.Core;
using MelviTra.Contracts.Core.JobManager;
using MyTV.Core.Jobs;
using MelviTra.Contracts.Core.Zipper;
using MelviTra.Zipper.Core;
using MyTV.Core.Localization;
using MyTV.Core.Handlers;
using MyTV.RealtimeService.Contracts;
using MyTV.RestService.Contracts;
using MyTV.ServiceModel.Settings;
using Flurl.Http.Configuration;
using MelviTra.Contracts.Core.Player;
using MelviTra.Player.Core.Config;
using MelviTra.Player.Core.ViewModels;
using MelviTra.Contracts.Core.QueuedTaskProcessor;
using MelviTra.QueuedTaskProcessor.Core;
using MelviTra.Contracts.Core.ServiceDesk;

namespace MyTV.Core
{
    /// <summary>
    /// Registers the shared services with the MvvmCross IoC provider. Each platform subclass adds
    /// its own in RegisterNative.
    /// </summary>
    public abstract class IoCRegistry : IIocRegistry
    {
        /// <summary>
        /// The groups run in a fixed order. A group that resolves a type while registering needs an
        /// earlier group to have registered it already.
        /// </summary>
        public void RegisterCore(IMvxIoCProvider iocProvider,
            IEnumerable<Type> additionalProfiles = null)
        {
            // Utilities come first: the crash reporter, the text provider, the player helper,
            // navigation, the service desk and the download pieces.
            IoCRegistry.RegisterUtils(iocProvider);
            // REST-side services and the M3U resolver and validator.
            IoCRegistry.RegisterServices(iocProvider);
            // The database manager and its config, then one query and one command singleton for
            // each stored entity.
            IoCRegistry.RegisterDataModel(iocProvider);
            IoCRegistry.RegisterQueuedTaskProcessor(iocProvider);
            IoCRegistry.RegisterPlayer(iocProvider);
            // The caller's profile types, which may be null, go only to the AutoMapper
            // registration.
            IoCRegistry.RegisterAutoMapper(iocProvider, additionalProfiles);
            // M3U and XMLTV parsers and validators, and the cross-EPG source parser.
            IoCRegistry.RegisterParsers(iocProvider);
            IoCRegistry.RegisterJobs(iocProvider);
            // Last group: the realtime service and its wrapper.
            IoCRegistry.RegisterRealtimeService(iocProvider);
        }

        /// <summary>
        /// Platform-specific registrations. RegisterCore does not call this, so the caller has to
        /// call it separately.
        /// </summary>
        public abstract void RegisterNative(IMvxIoCProvider iocProvider);

        /// <summary>
        /// The configuration is built here, during RegisterCore, while the mapper itself is only
        /// created when IMapper is first resolved.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterAutoMapper(IMvxIoCProvider iocProvider,
            IEnumerable<Type> additionalProfiles)
        {
            // Profile types are added to this configuration now, so a profile that fails to build
            // throws from RegisterCore rather than at first resolve.
            var configuration = new MapperConfiguration(cfg =>
            {
                // Maps go by members alone: AutoMapper 10's search of LINQ's methods for a source
                // member fails on this runtime.
                cfg.ShouldMapMethod = method => false;
                // AddMaps scans the assembly that holds PlaylistProfile for every profile in it,
                // so those profiles need no listing; additionalProfiles add profiles by type.
                cfg.AddMaps(typeof(PlaylistProfile).Assembly);
                // A null additionalProfiles becomes an empty array, so no extra profiles are
                // added.
                foreach (var profile in additionalProfiles ?? Array.Empty<Type>())
                {
                    cfg.AddProfile(profile);
                }
            });
            // The factory runs once, on first resolve; every later resolve of IMapper returns that
            // same mapper.
            iocProvider.RegisterSingleton<IMapper>(() => configuration.CreateMapper());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterRealtimeService(IMvxIoCProvider iocProvider)
        {
            // RealtimeService is registered under its contract only.
            iocProvider.LazyConstructAndRegisterSingleton<IRealtimeService, RealtimeService.RealtimeService>();
            // The wrapper is registered under its own class, so consumers resolve it by that type
            // and get one shared instance.
            iocProvider.LazyConstructAndRegisterSingleton<RealtimeService.RealtimeServiceWrapper, RealtimeService.RealtimeServiceWrapper>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterServices(IMvxIoCProvider iocProvider)
        {
            // The mapping and the config are built from the API root setting when first resolved.
            iocProvider.RegisterSingleton<IMyTVServiceMapping>(() => new MyTVServiceMapping(Settings.Instance.ApiRoot));
            // The REST config is a separate singleton from the mapping, built from the same
            // ApiRoot setting at its own first resolve.
            iocProvider.RegisterSingleton<IRestServiceConfig>(() => new MyTVRestServiceConfig(Settings.Instance.ApiRoot));
            // Flurl's default client factory, registered under Flurl's IHttpClientFactory
            // contract.
            iocProvider.LazyConstructAndRegisterSingleton<IHttpClientFactory, DefaultHttpClientFactory>();
            // Customizes the HTTP client the REST service uses.
            iocProvider.LazyConstructAndRegisterSingleton<IRestServiceHttpClientCustomizer, MyTVRestServiceClientCustomizer>();
            // The REST service itself; its dependencies are resolved when it is first built.
            iocProvider.LazyConstructAndRegisterSingleton<IMyTVRestService, MyTVRestService>();
            iocProvider.LazyConstructAndRegisterSingleton<IM3UResolver, M3UResolver>();
            iocProvider.LazyConstructAndRegisterSingleton<IM3UValidator, M3UValidator>();
        }

        /// <summary>
        /// Queries and commands are registered as separate singletons for each entity.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterDataModel(IMvxIoCProvider iocProvider)
        {
            // The database manager and its config are listed first in this group; with lazy
            // construction, the order here only affects readability.
            iocProvider.LazyConstructAndRegisterSingleton<IDatabaseManagerConfig, DatabaseManagerConfig>();
            iocProvider.LazyConstructAndRegisterSingleton<IDatabaseManager, SqliteDatabaseManager>();

            iocProvider.LazyConstructAndRegisterSingleton<IPlaylistQuery, PlaylistQuery>();
            iocProvider.LazyConstructAndRegisterSingleton<ISectionQuery, SectionQuery>();
            iocProvider.LazyConstructAndRegisterSingleton<IChannelQuery, ChannelQuery>();
            iocProvider.LazyConstructAndRegisterSingleton<IProgrammeQuery, ProgrammeQuery>();
            iocProvider.LazyConstructAndRegisterSingleton<IRecentQuery, RecentQuery>();
            iocProvider.LazyConstructAndRegisterSingleton<ISettingQuery, SettingQuery>();
            iocProvider.LazyConstructAndRegisterSingleton<ILockedItemQuery, LockedItemQuery>();
            iocProvider.LazyConstructAndRegisterSingleton<IDownloadItemQuery, DownloadItemQuery>();
            // Movie info and country have a query here but no command.
            iocProvider.LazyConstructAndRegisterSingleton<IMovieInfoQuery, MovieInfoQuery>();
            iocProvider.LazyConstructAndRegisterSingleton<ICountryQuery, CountryQuery>();
            iocProvider.LazyConstructAndRegisterSingleton<IBackgroundTaskQuery, BackgroundTaskQuery>();

            // Commands pair with the queries above, entity by entity, except movie info and
            // country.
            iocProvider.LazyConstructAndRegisterSingleton<IPlaylistCommand, PlaylistCommand>();
            iocProvider.LazyConstructAndRegisterSingleton<ISectionCommand, SectionCommand>();
            iocProvider.LazyConstructAndRegisterSingleton<IChannelCommand, ChannelCommand>();
            iocProvider.LazyConstructAndRegisterSingleton<IProgrammeCommand, ProgrammeCommand>();
            iocProvider.LazyConstructAndRegisterSingleton<IRecentCommand, RecentCommand>();
            iocProvider.LazyConstructAndRegisterSingleton<ISettingCommand, SettingCommand>();
            iocProvider.LazyConstructAndRegisterSingleton<ILockedItemCommand, LockedItemCommand>();
            iocProvider.LazyConstructAndRegisterSingleton<IDownloadItemCommand, DownloadItemCommand>();
            iocProvider.LazyConstructAndRegisterSingleton<IBackgroundTaskCommand, BackgroundTaskCommand>();
        }

        /// <summary>
        /// The shared player config, manager and remote player discoverer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterPlayer(IMvxIoCProvider iocProvider)
        {
            // The platform registers the video view the player draws into, and may replace the
            // config with its own options.
            iocProvider.LazyConstructAndRegisterSingleton<IPlayerConfig, PlayerConfig>();
            iocProvider.LazyConstructAndRegisterSingleton<IPlayerManager, PlayerManager>();
            // Looks for remote players as a shared singleton.
            iocProvider.LazyConstructAndRegisterSingleton<IRemotePlayerDiscoverer, RemotePlayerDiscoverer>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterQueuedTaskProcessor(IMvxIoCProvider iocProvider)
        {
            // One queued task processor is shared by everything that resolves it.
            iocProvider.LazyConstructAndRegisterSingleton<IQueuedTaskProcessor, QueuedTaskProcessor>();
        }

        /// <summary>
        /// Mixed utilities, including the crash reporter and the download helper defined in this
        /// document.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterUtils(IMvxIoCProvider iocProvider)
        {
            iocProvider.LazyConstructAndRegisterSingleton<IZipper, Zipper>();
            iocProvider.LazyConstructAndRegisterSingleton<ICrashReporter, CrashReporter>();
            // Unlike the lazy entries, this text provider is created immediately, reading its
            // strings from the LangResources resource manager.
            iocProvider.RegisterSingleton<IMvxTextProvider>(new MvxResxTextProvider(LangResources.ResourceManager));
            iocProvider.LazyConstructAndRegisterSingleton<IPlayerHelper, PlayerHelper>();
            // RegisterType gives a new view model on each resolve; FullscreenPlayerViewModel backs
            // both the audio track and the subtitle contracts, so resolving both gives two
            // separate instances.
            iocProvider.RegisterType<IAudioTracksViewModel, FullscreenPlayerViewModel>();
            iocProvider.RegisterType<ISubtitlesViewModel, FullscreenPlayerViewModel>();
            // The mini player view model backs the Chromecast discoverer contract, also as a new
            // instance on each resolve.
            iocProvider.RegisterType<IChromecastDiscovererViewModel, MiniPlayerViewModel>();
            // The guide updater; Constants.ProgrammeUpdaterBatchSize sets how many programmes it
            // handles per batch.
            iocProvider.LazyConstructAndRegisterSingleton<IProgrammeUpdater, ProgrammeUpdater>();
            iocProvider.LazyConstructAndRegisterSingleton<IPlaylistRetriever, PlaylistRetriever>();
            iocProvider.LazyConstructAndRegisterSingleton<IServiceDeskConfig, ServiceDeskConfig>();
            // The concrete service desk from MelviTra.ServiceDesk.Core, configured through the
            // ServiceDeskConfig registered above.
            iocProvider.LazyConstructAndRegisterSingleton<IServiceDesk, MelviTra.ServiceDesk.Core.JiraServiceDesk>();
            iocProvider.LazyConstructAndRegisterSingleton<INavigationManager, NavigationManager.NavigationManager>();
            iocProvider.LazyConstructAndRegisterSingleton<IDownloadService, DownloadService>();
            iocProvider.LazyConstructAndRegisterSingleton<IDownloadManager, DownloadManager>();
            // DownloadManagerHelper builds DownloadingItems and stores the download queue; as a
            // singleton it shares one set of channel and download item queries and commands.
            iocProvider.LazyConstructAndRegisterSingleton<IBackgroundDownloadManagerHelper, DownloadManagerHelper>();
            iocProvider.LazyConstructAndRegisterSingleton<IDownloadProgressHandler, DownloadProgressHandler>();
        }

        /// <summary>
        /// Parsers and validators for playlists and programme guides.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterParsers(IMvxIoCProvider iocProvider)
        {
            iocProvider.LazyConstructAndRegisterSingleton<IM3UTypeResolver, M3UTypeResolver>();
            // Consumers of IEnumerable<IM3UParser> receive this one array, built on first resolve,
            // holding M3UParser then M3UPlusParser in that order.
            iocProvider.RegisterSingleton<IEnumerable<IM3UParser>>(() => new IM3UParser[] { new M3UParser(), new M3UPlusParser() });
            // The parser resolver is built by constructor injection, so it can take the parser
            // array above.
            iocProvider.LazyConstructAndRegisterSingleton<IM3UParserResolver, M3UParserResolver>();
            iocProvider.LazyConstructAndRegisterSingleton<ISerieParser, SerieParser>();
            iocProvider.LazyConstructAndRegisterSingleton<INameParser, NameParser>();
            iocProvider.LazyConstructAndRegisterSingleton<IXmltvChannelValidator, XmltvChannelValidator>();
            iocProvider.LazyConstructAndRegisterSingleton<IXmltvProgrammeValidator, XmltvProgrammeValidator>();
            iocProvider.LazyConstructAndRegisterSingleton<IXmltvChannelParser, XmltvChannelParser>();
            iocProvider.LazyConstructAndRegisterSingleton<IXmltvProgrammeParser, XmltvProgrammeParser>();
            iocProvider.LazyConstructAndRegisterSingleton<IXmltvParser, XmltvParser>();
            iocProvider.LazyConstructAndRegisterSingleton<ICrossEpgSourceParser, CrossEpgSourceParser>();
        }

        /// <summary>
        /// Background job support.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterJobs(IMvxIoCProvider iocProvider)
        {
            // A single job resolver is shared by every job.
            iocProvider.LazyConstructAndRegisterSingleton<IJobResolver, JobResolver>();
        }
        
        /// <summary>
        /// Protected, so only platform subclasses create a registry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected IoCRegistry()
        {
        }
    }
}
