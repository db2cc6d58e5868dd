/*
 * Navigation controller that applies the theme's colours to its navigation bar when its view
 * loads. The theme is resolved lazily on first use. Each constructor only creates the Lazy
 * wrapper, so the IoC container need not hold ITheme until ViewDidLoad.
 */
using System;
using System.Runtime.CompilerServices;
using MelviTra.Contracts.Apple.Extensions;
using MelviTra.Contracts.Core.Delegates;
using MvvmCross;
using MvvmCross.Platforms.Ios.Views;
using UIKit;
using ITheme = MelviTra.Contracts.Core.Components.ITheme;

namespace MelviTra.Components.Apple.Views
{
    public class NavigationController : MvxNavigationController
    {
        #region Fields

        /// <summary>
        /// Created in every constructor; its value is resolved on first access through Theme and
        /// then reused.
        /// </summary>
        private readonly Lazy<ITheme> lazyTheme;

        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NavigationController()
        {
            // The method group is passed rather than invoked, so nothing is resolved during
            // construction.
            this.lazyTheme = new Lazy<ITheme>(Mvx.IoCProvider.Resolve<ITheme>);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NavigationController(UIViewController rootViewController)
            : base(rootViewController)
        {
            this.lazyTheme = new Lazy<ITheme>(Mvx.IoCProvider.Resolve<ITheme>);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NavigationController(Foundation.NSCoder coder)
            : base(coder)
        {
            this.lazyTheme = new Lazy<ITheme>(Mvx.IoCProvider.Resolve<ITheme>);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NavigationController(string nibName, Foundation.NSBundle bundle)
            : base(nibName, bundle)
        {
            this.lazyTheme = new Lazy<ITheme>(Mvx.IoCProvider.Resolve<ITheme>);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NavigationController(Type navigationBarType, Type toolbarType)
            : base(navigationBarType, toolbarType)
        {
            this.lazyTheme = new Lazy<ITheme>(Mvx.IoCProvider.Resolve<ITheme>);
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDidLoad()
        {
            // Makes the bar opaque, so BarTintColor shows as the theme's background colour without
            // blending in the content behind.
            this.NavigationBar.Translucent = false;
            // TintColor colours the bar's buttons and BarTintColor fills the bar itself. The title
            // text below uses BarColor too, matching the buttons.
            this.NavigationBar.TintColor = this.Theme.BarColor.Value;
            this.NavigationBar.BarTintColor = this.Theme.BackgroundColor.Value;
            this.NavigationBar.BackgroundColor = this.Theme.BackgroundColor.Value;
            this.NavigationBar.SetTitleTextAttributes(new UITextAttributes()
            {
                TextColor = this.Theme.BarColor.Value,
            });
            // BackItem is null when no item lies below the top one, so the call is skipped then.
            // Otherwise the two delegates switch the bar tint between BarSelectedColor and
            // BarColor.
            this.NavigationBar.BackItem?.SetBackButtonTitle(
                selectedChangedEvent: delegate
                {
                    this.NavigationBar.TintColor = this.Theme.BarSelectedColor.Value;
                },
                unselectedChangedEvent: delegate
                {
                    this.NavigationBar.TintColor = this.Theme.BarColor.Value;
                });

            // Runs after all styling, so the bar is already themed when the base logic runs.
            base.ViewDidLoad();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The first access resolves ITheme from the container; later accesses reuse that instance.
        /// </summary>
        private ITheme Theme => this.lazyTheme.Value;

        #endregion
    }
}
