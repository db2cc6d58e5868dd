/*
 * Row of info, audio tracks and subtitle buttons held in a stack view pinned to the left, top and
 * bottom edges. Setup sets the default alpha, the constraints and three tap handlers, and each tap
 * runs the matching command when one is bound.
 */
using UIKit;
using CoreGraphics;
using Cirrious.FluentLayouts.Touch;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Ios.Binding.Views;

namespace MelviTra.Player.iOS.Views
{
    public partial class PlayerInfoActionView : MvxView
    {
        // MARK: - Constants

        private static readonly CGRect ButtonFrame = new CGRect(CGPoint.Empty, new CGSize(width: UIConstants.PlayerInfoActionWidth, height: UIConstants.PlayerInfoActionHeight));

        // MARK: - View model commands

        public IMvxCommand InfoCommand { set; private get; }
        public IMvxCommand AudioTracksCommand { set; private get; }
        /// <summary>
        /// Unlike the other two commands, SubtitleCommand can be read publicly but set only within
        /// its assembly.
        /// </summary>
        public IMvxCommand SubtitleCommand { internal set; get; }

        // MARK: - Overrides

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
        }

        // MARK: - Private methods

        private void Setup()
        {
            Alpha = UIConstants.ViewDefaultAlpha;

            SetupConstraints();
            SetupInfoButton();
            SetupAudioTracksButton();
            SetupSubtitlesButton();
        }

        private void SetupConstraints()
        {
            // No right or width constraint is set, so the stack view's width comes from its
            // arranged content.
            _stackView.AtLeftTo(this, UIConstants.PaddingNone);
            _stackView.AtTopTo(this, UIConstants.PaddingNone);
            _stackView.AtBottomTo(this, UIConstants.PaddingNone);
        }

        private void SetupInfoButton()
        {
            // Commands are read at tap time, so binding after Setup still takes effect; while a
            // command is null the tap does nothing.
            _infoButton.TouchUpInside += (sender, args) => InfoCommand?.Execute();
        }

        private void SetupAudioTracksButton()
        {
            _audioTracksButton.TouchUpInside += (sender, args) => AudioTracksCommand?.Execute();
        }

        private void SetupSubtitlesButton()
        {
            _subtitlesButton.TouchUpInside += (sender, args) => SubtitleCommand?.Execute();
        }
    }
}
