/*
 * Live tab: a sections list that, when its view model raises Closed, moves to the first section of
 * type Channels.
 */
using System;
using System.Linq;
using MelviTra.Contracts.Core.Localizations;
using MyTV.Core.Decorators;
using MyTV.Core.ViewModels;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using MvvmCross.ViewModels;

namespace MyTV.Apple.Views.Sections
{
    [MvxTabPresentation(WrapInNavigationController = false)]
    public class LiveSectionsViewController : BaseSectionsViewController<LiveSectionsViewModel>, IMvxTabBarItemViewController
    {
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            ViewModel.Closed += OnClosed;
        }

        /// <summary>
        /// Finds the first section decorator whose section type is Channels. It does nothing if
        /// there is none, and otherwise navigates to that decorator as a view model.
        /// </summary>
        private void OnClosed(object s, EventArgs e)
        {
            var liveChannelsViewModel = ViewModel.Sections.FirstOrDefault(
                viewModel => viewModel is BaseSectionDecorator sectionViewModel &&
                sectionViewModel.Section.Type == MyTV.Core.Enums.SectionType.Channels
            );

            if (liveChannelsViewModel is null)
            {
                return;
            }

            ViewModel.NavigationService.Navigate(liveChannelsViewModel as IMvxViewModel);
        }

        #region IMvxTabBarItemViewController

        /// <summary>
        /// The tab title is localized, and the two icon names select the normal and the selected
        /// tab images.
        /// </summary>
        public string TabName => MyTVLocalized.LiveTabBarItem;

        public string TabIconName => "tab-live";

        public string TabSelectedIconName => "tab-live-selected";

        #endregion
    }
}
