/*
 * Table cell for a channel picon, built on the MvvmCross bindable cell. Setup builds its views
 * before creating its bindings.
 */
namespace MyTV.Apple.Views.Channels
{
    using MelviTra.Player.Extensions;

    using CoreGraphics;

    using Foundation;

    using MvvmCross.Platforms.Ios.Binding.Views;

    using MyTV.Core.Decorators;

    using UIKit;

    public class ChannelPiconTableViewCell : MvxTableViewCell
    {
        #region Methods

        public override void UpdateConstraints()
        {
            base.UpdateConstraints();
        }

        /// <summary>
        /// The views are set up first, then the bindings, so the bindings are created after the
        /// views they may target.
        /// </summary>
        private void Setup()
        {
            this.SetupViews();
            this.SetupBindings();
        }

        private void SetupViews()
        {
        }

        private void SetupBindings()
        {
        }

        #endregion
    }
}
