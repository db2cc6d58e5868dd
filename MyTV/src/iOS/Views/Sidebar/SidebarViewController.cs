using MvvmCross.Plugin.Sidebar.Views;
using SidebarNavigation;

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
    public class SidebarViewController : MvxSidebarViewController
    {
        /// <summary>
        /// Only forwards to base, so the plugin's default sidebar setup applies. Settings like
        /// those in the example above would go here.
        /// </summary>
        protected override void ConfigureSideMenu(SidebarController sidebarController)
        {
            base.ConfigureSideMenu(sidebarController);
        }
    }
}
