/*
 * Search screen for TV series channels. It binds the generic channel search base to
 * TvSerieChannelsViewModel and TvSerieChannelDecorator. Its lifecycle, transition, binding and
 * constraint overrides forward to the base class. LoadView is the only override that does its own
 * work first: it calls Setup before the base builds the view.
 */
namespace MyTV.Apple.Views.Channels
{
    using CoreGraphics;

    using Foundation;

    using MyTV.Core.Decorators;
    using MyTV.Core.ViewModels;
    using MyTV.Apple.Views.Channels;
    using UIKit;

    public class TvSerieChannelsViewController : BaseSearchChannelsViewController<TvSerieChannelsViewModel, TvSerieChannelDecorator>
    {
        #region Methods

        /// <summary>
        /// Setup is called before base.LoadView, so whatever it prepares is ready before the base
        /// class creates the view hierarchy.
        /// </summary>
        public override void LoadView()
        {
            this.Setup();

            base.LoadView();
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
        }

        public override void ViewWillTransitionToSize(CGSize toSize, IUIViewControllerTransitionCoordinator coordinator)
        {
            base.ViewWillTransitionToSize(toSize, coordinator);
        }

        protected override void SetupBindings()
        {
            base.SetupBindings();
        }

        protected override void SetupConstraints()
        {
            base.SetupConstraints();
        }

        #endregion
    }
}
