/*
 * Navigation controller that paints its navigation bar with a bundled background image. It does so
 * when its view loads and again alongside any size transition while it is on screen. The theme is
 * resolved from the MvvmCross IoC container only on first access of Theme. Every constructor
 * builds the same Lazy wrapper, so each construction path leaves it set.
 */
using UIKit;
using MelviTra.Components.Apple.Views;
using MelviTra.Contracts.Core.Components;
using ObjCRuntime;
using MelviTra.Components.Apple.Extensions;
using CoreGraphics;
using System;
using Foundation;
using System.Runtime.CompilerServices;
using MvvmCross;

namespace MyTV.Apple.Shared.Views
{
    public class MyTVNavigationController : NavigationController
    {
        /// <summary>
        /// Lazy defers resolving ITheme until Theme is first read, so creating the controller does
        /// not require the container to hold a theme yet; its default thread-safe mode resolves
        /// once.
        /// </summary>
        readonly Lazy<ITheme> lazyTheme;
        ITheme Theme => lazyTheme.Value;

        /// <summary>
        /// Each constructor passes its arguments to the matching NavigationController constructor
        /// and sets lazyTheme; a new constructor must do the same, or reading Theme would throw on
        /// a null field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyTVNavigationController()
        {
            lazyTheme = new Lazy<ITheme>(() => Mvx.IoCProvider.Resolve<ITheme>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyTVNavigationController(UIViewController rootViewController) : base(rootViewController)
        {
            lazyTheme = new Lazy<ITheme>(() => Mvx.IoCProvider.Resolve<ITheme>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyTVNavigationController(NSCoder coder) : base(coder)
        {
            lazyTheme = new Lazy<ITheme>(() => Mvx.IoCProvider.Resolve<ITheme>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyTVNavigationController(string nibName, NSBundle bundle) : base(nibName, bundle)
        {
            lazyTheme = new Lazy<ITheme>(() => Mvx.IoCProvider.Resolve<ITheme>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyTVNavigationController(Type navigationBarType, Type toolbarType) : base(navigationBarType, toolbarType)
        {
            lazyTheme = new Lazy<ITheme>(() => Mvx.IoCProvider.Resolve<ITheme>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // The image is applied once here; size transitions reapply it in
            // ViewWillTransitionToSize.
            SetNavigationBarBackgroundColor();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewWillTransitionToSize(CGSize toSize, IUIViewControllerTransitionCoordinator coordinator)
        {
            base.ViewWillTransitionToSize(toSize, coordinator);
            // ViewIfLoaded is null before the view loads, so this check never forces a load; a
            // loaded view with no window is off screen, and only an on-screen controller reapplies
            // the image.
            var isCurrent = ViewIfLoaded?.Window != null;
            if (isCurrent)
            {
                // The image is set inside the animation block so the change tracks the resize; the
                // completion block does nothing.
                coordinator.AnimateAlongsideTransition(x => { SetNavigationBarBackgroundColor(); }, x => { });
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetNavigationBarBackgroundColor()
        {
            // FromFile reads the image from the app bundle on every call without caching, and
            // Default metrics apply it to the standard bar height.
            NavigationBar.SetBackgroundImage(
                                             UIImage.FromFile("com_blue.png"),
                                             UIBarMetrics.Default
                                            );
        }
    }
}
