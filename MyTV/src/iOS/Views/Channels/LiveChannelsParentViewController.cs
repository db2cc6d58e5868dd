/*
 * Shows two child screens for live channels on top of each other at full size. A two-part
 * segmented control in the navigation title fades between them. The segment is built in LoadView,
 * but it is only placed in the title and set to "Jetzt" once the view model raises SetupCompleted.
 */
using MvvmCross;
using MvvmCross.Platforms.Ios.Views;
using MyTV.Core.ViewModels;
using MyTV.iOS.Extensions;
using System;
using UIKit;

namespace MyTV.iOS.Views.Channels
{
    public class LiveChannelsParentViewController : MvxViewController<LiveChannelsParentViewModel>
    {
        private UISegmentedControl segment;
        
        public override void LoadView()
        {
            base.LoadView();

            var mvxNavigationBarPresenter = Mvx.IoCProvider.Resolve<MyTVIosViewPresenter>();
            // Both children share this controller's view model. Their order in the array matches
            // the segment index: 0 is the overview ("Sender") and 1 is the home screen ("Jetzt").
            var viewControllers = new[] { mvxNavigationBarPresenter.CreateViewControllerForViewModel<LiveChannelsOverviewViewModel>(this.ViewModel), mvxNavigationBarPresenter.CreateViewControllerForViewModel<LiveChannelsHomeScreenViewModel>(this.ViewModel) };

            foreach (var controller in viewControllers)
            {
                AddChildViewController(controller);
                // The views are added in array order, so the home screen view sits above the
                // overview until an alpha change hides it.
                View.AddSubview(controller.View);
                controller.View.LayoutFullscreen();
                controller.DidMoveToParentViewController(this);
            }

            segment = new UISegmentedControl(new string[] { "Sender", "Jetzt" })
            {
                BackgroundColor = UIColor.FromRGB(0, 0, 0),
                Frame = new CoreGraphics.CGRect(0, 0, View.Bounds.Width / 2, 20)
            };
            segment.ValueChanged += OnSegmentControlValueChanged;
        }
        
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Subscribed after LoadView has created the segment, so the handler can use it.
            ViewModel.SetupCompleted += OnViewModelSetupCompleted;
        }

        private void OnViewModelSetupCompleted(Object s, EventArgs e)
        {
            NavigationItem.TitleView = segment;
            // UIKit does not raise ValueChanged for a change made in code, so no fade runs here.
            // The home screen, added last, is already on top.
            segment.SelectedSegment = 1;
        }

        private async void OnSegmentControlValueChanged(object s, EventArgs e)
        {
            var viewControllers = ChildViewControllers;
            for (var index = 0; index < viewControllers.Length; index++)
            {
                var view = viewControllers[index].View;
                var isSelected = index == segment.SelectedSegment;
                // Each fade is awaited in turn, so a switch between the two children takes 0.6 s
                // in total. For example, choosing 0 fades the overview in, then fades the home
                // screen out.
                await UIView.AnimateAsync(0.3, () => view.Alpha = isSelected ? 1 : 0);
            }
        }
    }
}
