using System;
using System.Collections.Generic;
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
using Newtonsoft.Json;
using MyTV.DataModel.Contracts;
using MelviTra.NotificationService.Core;
using MelviTra.Contracts.Core.Player;
using MelviTra.Player.Core.Config;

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
            IoCRegistry.RegisterUtils(iocProvider);
            IoCRegistry.RegisterServices(iocProvider);
            IoCRegistry.RegisterDataModel(iocProvider);
            IoCRegistry.RegisterQueuedTaskProcessor(iocProvider);
            IoCRegistry.RegisterPlayer(iocProvider);
            // The caller's profile types, which may be null, go only to the AutoMapper
            // registration.
            IoCRegistry.RegisterAutoMapper(iocProvider, additionalProfiles);
            IoCRegistry.RegisterParsers(iocProvider);
            IoCRegistry.RegisterJobs(iocProvider);
            IoCRegistry.RegisterRealtimeService(iocProvider);
        }

        /// <summary>
        /// Platform-specific registrations. RegisterCore does not call this, so the caller has to
        /// call it separately.
        /// </summary>
        public abstract void RegisterNative(IMvxIoCProvider iocProvider);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterAutoMapper(IMvxIoCProvider iocProvider,
            IEnumerable<Type> additionalProfiles)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterRealtimeService(IMvxIoCProvider iocProvider)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterServices(IMvxIoCProvider iocProvider)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterDataModel(IMvxIoCProvider iocProvider)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterPlayer(IMvxIoCProvider iocProvider)
        {
            // The platform registers the video view the player draws into, and may replace the
            // config with its own options.
            iocProvider.LazyConstructAndRegisterSingleton<IPlayerConfig, PlayerConfig>();
            iocProvider.LazyConstructAndRegisterSingleton<IPlayerManager, PlayerManager>();
            iocProvider.LazyConstructAndRegisterSingleton<IRemotePlayerDiscoverer, RemotePlayerDiscoverer>();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterQueuedTaskProcessor(IMvxIoCProvider iocProvider)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterUtils(IMvxIoCProvider iocProvider)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterParsers(IMvxIoCProvider iocProvider)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void RegisterJobs(IMvxIoCProvider iocProvider)
        {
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
