/*
 * Base controller for onboarding screens whose root view is a black OnBoardingView. The view is
 * created in LoadView and exposed to subclasses for placing onboarding child views.
 */
using MelviTra.Interfaces.Apple;
using MyTV.Apple.Extensions;
using MyTV.Apple.Helper;
using MyTV.Core.ViewModels;
using Foundation;
using MvvmCross.Platforms.Ios.Views;
using UIKit;
using MelviTra.Components.Apple.Shared.Helpers;
using MyTV.iOS;
using MyTV.Core.Enums;
using CoreAnimation;

namespace MyTV.Apple.Views.OnBoarding
{
    public abstract class BaseOnBoardingViewController<TViewModel>
        : MvxViewController<TViewModel>
        where TViewModel
        : BaseOnBoardingViewModel
    {
        /// <summary>
        /// Null until LoadView has run.
        /// </summary>
        protected OnBoardingView OnBoardingView { get; private set; }

        public override void LoadView()
        {
            OnBoardingView = new OnBoardingView
            {
                BackgroundColor = UIColor.Black
            };

            View = OnBoardingView;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);
        }

        protected override void Dispose(bool disposing)
        {
            // The view is disposed together with the controller, so it must not be used after this.
            if (disposing)
                OnBoardingView?.Dispose();
            // When disposing is false, as when called from the finalizer, only the base cleanup
            // runs and the view is left alone.
            base.Dispose(disposing);
        }
    }
}
