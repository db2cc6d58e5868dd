using System;
using CoreGraphics;
using MvvmCross.Commands;
using MvvmCross.Platforms.Ios.Views;
using MvvmCross.Plugin.Sidebar.Views;
using MvvmCross.ViewModels;
using MyTV.iOS.Extensions;
using SidebarNavigation;
using UIKit;
using Foundation;
using ObjCRuntime;

namespace MyTV.iOS.Views.Sidebar
{
    /// <summary>
    /// Sidebar view controller.
    /// This binding is mostly just to encapsulate all the sidebar logic in a ViewController
    /// so that it can be used in any pattern the developer sees fit.
    /// </summary>
    /// <example>
    /// <code lang="xaml">
    /// <![CDATA[
    /// var sidebar = new SidebarController(this, _leftMenu, _myContentView);
    /// sidebar.MenuWidth = menuWidth;
    /// sidebar.ReopenOnRotate = false;
    /// sidebar.MenuLocation = SidebarController.MenuLocations.Left;
    /// sidebar.HasShadowing = true;
    /// sidebar.ShadowOpacity = 0.5f;
    /// sidebar.ShadowRadius = 2.5f;
    /// sidebar.ShadowColor = UIColor.FromWhiteAlpha(0.08f, 1.0f);
    /// sidebar.MenuAnimationDuration = 0.2f;
    /// sidebar.PanGestureEnabled = true;
    /// sidebar.HasDarkOverlay = false;
    /// sidebar.MenuOverContent = overContent;
    /// sidebar.MenuWillOpen += () => {
    /// // perform additional logic here
    /// };
    /// ]]>
    /// </code>
    /// </example>
    public abstract class BaseSidebarViewController<TViewModel> : MvxViewController<TViewModel>, IMvxSidebarMenu where TViewModel : class, IMvxViewModel
    {
        /// <summary>
        /// Abstract base for sidebar menu controllers; the virtual members supply the sidebar
        /// settings, and subclasses override what they need.
        /// </summary>
        readonly UIImage menuImage;

        readonly UIColor backColor;

        /// <summary>
        /// Gets the menu button image.
        /// </summary>
        /// <value>The menu button image.</value>
        public virtual UIImage MenuButtonImage => menuImage;

        /// <summary>
        /// Gets a value indicating whether the sidebar is animated.
        /// Defaults to true.
        /// </summary>
        /// <value>Defaults to <c>true</c></value>
        public virtual bool AnimateMenu => true;

        /// <summary>
        /// Gets the opacity of the Dark Overlay.
        /// Defaults to 0.4f
        /// </summary>
        /// <value>The dark overlay alpha.</value>
        /// <value>Defaults to <c>0.4f</c></value>
        public virtual float DarkOverlayAlpha => 0.4f;

        /// <summary>
        /// Gets a value indicating whether we should have a dark overlay.
        /// </summary>
        /// <value><c>true</c> if has dark overlay; otherwise, <c>false</c>.</value>
        public virtual bool HasDarkOverlay => false;

        // Shadow properties

        /// <summary>
        /// Gets a value indicating whether this instance has shadowing.
        /// </summary>
        /// <value><c>true</c> if has shadowing; otherwise, <c>false</c>.</value>
        public virtual bool HasShadowing => false;

        /// <summary>
        /// Gets the the shadow opacity for the sliding sidebar.
        /// </summary>
        /// <value>The shadow opacity for the sliding sidebar</value>
        public virtual float ShadowOpacity => 0.8f;

        /// <summary>
        /// Gets the shadow radius.
        /// </summary>
        /// <value>The shadow radius.</value>
        public virtual float ShadowRadius => 2.5f;

        /// <summary>
        /// Gets the color of the shadow.
        /// </summary>
        /// <value>The color of the shadow.</value>
        public virtual UIColor ShadowColor => null;

        /// <summary>
        /// Gets a value indicating whether we should disable the inhering pan gestures of the sidebar.
        /// </summary>
        /// <value><c>true</c> if disable pan gesture; otherwise, <c>false</c>.</value>
        public virtual bool DisablePanGesture => false;

        /// <summary>
        /// Gets a value indicating whether we should reopen on rotation.
        /// Usually, for example if the menu is over the content and there's a popover with this menu, we want to reopen the menu after rotation
        /// </summary>
        /// <value><c>true</c> if reopen on rotate; otherwise, <c>false</c>.</value>
        public virtual bool ReopenOnRotate => false;

        /// <summary>
        /// Gets the width of the menu.
        /// </summary>
        /// <value>The width of the menu.</value>
        public int MenuWidth => (int)(UIScreen.MainScreen.Bounds.Width * 0.25);

        /// <summary>
        /// Menus the will open.
        /// </summary>
        public virtual void MenuWillOpen()
        {
            // The menu callbacks only write to the console, so overrides need not call base.
            Console.WriteLine($"Log: {nameof(MenuWillOpen)}");
        }

        /// <summary>
        /// Menus the did open.
        /// </summary>
        public virtual void MenuDidOpen()
        {
            Console.WriteLine($"Log: {nameof(MenuDidOpen)}");
        }

        /// <summary>
        /// Menus the will close.
        /// </summary>
        public virtual void MenuWillClose()
        {
            Console.WriteLine($"Log: {nameof(MenuWillClose)}");
        }

        /// <summary>
        /// Menus the did close.
        /// </summary>
        public virtual void MenuDidClose()
        {
            Console.WriteLine($"Log: {nameof(MenuDidClose)}");
        }

        /// <summary>
        /// Brings the sidebar width in line with MenuWidth, a quarter of the screen width (1024 pt
        /// gives 256). This does nothing unless the navigation controller's parent is an
        /// MvxSidebarViewController.
        /// </summary>
        private void AdjustMenuWidthIfNeeded()
        {
            var sideBar = (NavigationController?.ParentViewController as MvxSidebarViewController)?.LeftSidebarController;
            if (sideBar == null)
            {
                return;
            }

            // Both sides are compared as truncated ints: 834 pt gives 208.5, which becomes 208, so
            // a width of 208.5 already counts as equal.
            var currentWidth = (int)sideBar.MenuWidth;
            if (currentWidth != MenuWidth)
            {
                // The width is set on the main thread because the sidebar is UIKit state.
                InvokeOnMainThread(() => sideBar.MenuWidth = MenuWidth);
            }
        }
    }
}
