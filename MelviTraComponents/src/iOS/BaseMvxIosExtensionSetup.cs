/*
 * Abstract MvvmCross setup that keeps the app window, creates its view presenter lazily and adds
 * overridable hooks to the framework's start-up steps. The first-chance step registers iOS view
 * creators after the base work runs. The last-chance step registers platform properties before the
 * base work and registers the presenter singleton after it.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Core;
using MvvmCross.Platforms.Ios.Views;
using UIKit;
using MvvmCross.Platforms.Ios.Core;
using MvvmCross.Binding.Bindings.SourceSteps;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Binding.Bindings.Target;
using System.Reflection;
using MelviTra.Components.Apple.IoC;
using Components.iOS.Contracts;

namespace MelviTra.Components.iOS
{
    public abstract partial class BaseMvxIosExtensionSetup : MvxSetup
    {
        protected readonly UIWindow Window;

        IMvxIosExtensionViewPresenter presenter;

        protected BaseMvxIosExtensionSetup(UIWindow window) => Window = window;

        /// <summary>
        /// Created on first access and then cached; the cast throws InvalidCastException if
        /// CreateViewPresenter returns a presenter that does not implement the extension interface.
        /// </summary>
        protected IMvxIosExtensionViewPresenter Presenter => presenter ?? (presenter = (IMvxIosExtensionViewPresenter)CreateViewPresenter());

        /// <summary>
        /// Defaults to the assembly of the concrete setup subclass, because GetType returns the
        /// runtime type rather than this base class.
        /// </summary>
        protected virtual IEnumerable<Assembly> ValueConverterAssemblies => new[] { GetType().Assembly };

        protected virtual IEnumerable<Type> ValueConverterHolders => null;

        protected virtual void RegisterIosViewCreator(IMvxIosViewsContainer container)
        {

        }

        protected override void InitializeFirstChance(IMvxIoCProvider ioCProvider)
        {
            base.InitializeFirstChance(ioCProvider);
            // The views container is resolved only after base.InitializeFirstChance has run.
            RegisterIosViewCreator(ioCProvider.Resolve<IMvxIosViewsContainer>());
        }

        protected virtual void RegisterPlatformProperties()
        {

        }

        protected virtual void RegisterPresenter()
        {
            // The factory defers to Presenter, so the presenter is only built when the singleton
            // is first resolved.
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(() => Presenter);
        }

        protected override void InitializeLastChance(IMvxIoCProvider ioCProvider)
        {
            // Runs before the base last-chance work, so subclasses can register properties before
            // the framework finishes its setup.
            RegisterPlatformProperties();
            base.InitializeLastChance(ioCProvider);
            RegisterPresenter();
        }

        protected virtual void InitializeBindingBuilder(IMvxIoCProvider ioCProvider)
        {
            CreateBindingBuilder();
            var binding = ioCProvider.Resolve<IMvxBindingActioner>();

            // The binding actioner resolved above supplies the default factory method naming and
            // registration that are added to or overwrite the builder's entries.
            UpdateValueConverterContainer(ValueConverterAssemblies, ValueConverterHolders, ioCProvider.Resolve<IReloadableTypeFinder>(), ioCProvider.Resolve<IMvxValueConverterRegistry>(),
                                            builder => builder.AddOrOverwrite(binding.BmDefaultBindingFactoryMethodsNaming, binding.BmDefaultBindingFactoryMethodsRegistration));
        }

        protected virtual void RegisterBindingBuilderCallbacks()
        {

        }

        protected virtual void FillBindingNames()
        {

        }

        protected virtual void FillValueConverters()
        {

        }

        protected virtual void FillTargetFactories()
        {

        }
    }
}
