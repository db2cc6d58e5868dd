/*
 * Shared base for the channel list screens: an MvvmCross view controller for a channels view model
 * over a channel decorator type. Each subclass must supply its bindings and its constraints, and
 * both run when the view loads.
 */
using MelviTra.Interfaces.Apple;
using MyTV.Apple.Extensions;
using MyTV.Core.Decorators;
using MyTV.Core.ViewModels;
using Foundation;
using UIKit;
using MyTV.iOS.TableViews.Headers;
using MyTV.iOS;
using MelviTra.Components.Apple.Shared.Helpers;
using MyTV.Core.Constants;
using MyTV.ServiceModel;
using MyTV.Core.Enums;
using MyTV.Core.Localization;
using System.Runtime.CompilerServices;
using MelviTra.ViewModels.Core;
using MvvmCross.Presenters.Attributes;
using MyTV.Core.ViewModels.Entities;
using MelviTra.Contracts.Core.Apple;
using MelviTra.Components.Apple.Shared.Sources.TableViews;
using MvvmCross.Platforms.Ios.Binding.Views;
using MelviTra.Components.Apple.Shared.Sources.CollectionViews;
using MelviTra.Components.Apple.Shared.Extensions;
using MvvmCross.Platforms.Ios.Views;
using MvvmCross.Platforms.Ios.Views.Presenters;
using MyTV.Apple.ViewPresenters;
using MyTV.iOS.Views.Channels;
using MelviTra.Components.Apple.Shared.Sources.TableViews.Cells;
using MyTV.iOS.Helpers;
using MyTV.iOS.Cells;
using EventKit;
using EventKitUI;
using MyTV.Core.Services.Apple;
using MelviTra.FileSystem.Apple;
using MyTV.Apple.Core;

namespace MyTV.Apple.Views.Channels
{
    public abstract class BaseChannelsViewController<TModel, TDecorator>
        : MvxViewController<TModel>
        where TModel : BaseChannelsViewModel<TDecorator>
        where TDecorator : BaseChannelDecorator
    {
        /// <summary>
        /// Called once per view load, before SetupConstraints.
        /// </summary>
        protected abstract void SetupBindings();

        protected abstract void SetupConstraints();

        public override void ViewDidLoad()
        {
            // Both hooks run after LoadView, so they can use views a subclass created there, and
            // before base.ViewDidLoad; bindings come first, then constraints.
            SetupBindings();
            SetupConstraints();

            base.ViewDidLoad();
        }
    }
}
