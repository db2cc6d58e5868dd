/*
 * VOD tab: the shared sections list with a localized tab title and the normal and selected icon
 * names for the tab.
 */
using MelviTra.Contracts.Core.Localizations;
using MyTV.Core.ViewModels;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;

namespace MyTV.Apple.Views.Sections
{
    /// <summary>
    /// Shown as a tab of its own, not wrapped in a navigation controller.
    /// </summary>
    [MvxTabPresentation(WrapInNavigationController = false)]
    public class VodSectionsViewController : BaseSectionsViewController<VodSectionsViewModel>, IMvxTabBarItemViewController
    {
        #region IMvxTabBarItemViewController

        public string TabName => MyTVLocalized.VodTabBarItem;

        public string TabIconName => "tab-vod";

        public string TabSelectedIconName => "tab-vod-selected";

        #endregion
    }
}
