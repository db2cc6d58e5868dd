/*
 * Configures MvvmCross for App on iOS. It loads the sidebar and visibility plugins, lets the
 * framework find the Core value converters, and fills the container. The navigation service is
 * registered as a lazy singleton, followed by the shared and then the iOS services from
 * IosIoCRegistry.
 */
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Ios.Core;
using MvvmCross.ViewModels;
using MvvmCross.ViewModels.Messages;
using MvvmCross.Views;
using MyTV.Core;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MelviTra.Contracts.Core.DeviceInfo;
using MelviTra.DeviceInfo.iOS;
using MyTV.Core.Objects;
using MyTV.Core.ValueConverters;

namespace MyTV.iOS
{
    /// <summary>
    /// Setup.
    /// </summary>
    public class Setup : MvxIosSetup<App>
    {
        public override void LoadPlugins(MvvmCross.Plugin.IMvxPluginManager pluginManager)
        {
            base.LoadPlugins(pluginManager);

            // Loaded after the base plugins, on the same plugin manager.
            pluginManager.EnsurePluginLoaded<MvvmCross.Plugin.Sidebar.Platforms.Ios.SidebarPlugin>();
            pluginManager.EnsurePluginLoaded<MvvmCross.Plugin.Visibility.Platforms.Ios.VisibilityPlugin>();
        }

        protected override IEnumerable<Assembly> ValueConverterAssemblies
        {
            get
            {
                var assemblies = base.ValueConverterAssemblies.ToList();
                // Adds the assembly that holds InvertedBooleanToBooleanValueConverter to the
                // assemblies searched for value converters. The base list is copied with ToList
                // first.
                assemblies.Add(typeof(MyTV.Core.ValueConverters.InvertedBooleanToBooleanValueConverter).Assembly);

                return assemblies;
            }
        }

        protected override List<System.Type> ValueConverterHolders
        {
            get
            {
                var holders = base.ValueConverterHolders;
                // Unlike ValueConverterAssemblies, this appends to the list that base returns, not
                // to a copy.
                holders.Add(typeof(MyTV.Core.ValueConverters.InvertedBooleanToBooleanValueConverter));

                return holders;
            }
        }

        protected override void RegisterDefaultSetupDependencies(IMvxIoCProvider iocProvider)
        {
            base.RegisterDefaultSetupDependencies(iocProvider);

            // The loader, dispatcher and IoC provider are resolved when the navigation service is
            // first requested, not at registration time.
            iocProvider.LazyConstructAndRegisterSingleton<IMvxNavigationService, IMvxViewModelLoader, IMvxViewDispatcher, IMvxIoCProvider>(
                (loader, dispatcher, ioc) => new MvxNavigationService(loader, dispatcher, ioc));

            // The shared services, then the platform's own.
            var registry = new IosIoCRegistry();
            registry.RegisterCore(iocProvider);
            // RegisterNative runs after RegisterCore, so if both register the same interface, the
            // native registration is the one that remains.
            registry.RegisterNative(iocProvider);
        }
    }
}
