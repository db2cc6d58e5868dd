/*
 * Seek bar with a slider along its top and two labels beneath the slider: progress at the bottom
 * left and total at the bottom right, each inset PaddingDefault from its side.
 */
using UIKit;
using Cirrious.FluentLayouts.Touch;

using MelviTra.Components.iOS.Views;
using MvvmCross.Platforms.Ios.Binding.Views;

namespace MelviTra.Player.Apple.Views
{
    public class PlayerSliderView : MvxView
    {
        // MARK: - Public properties

        public UILabel ProgressLabel { get; private set; }
        public UILabel TotalLabel { get; private set; }
        public Slider Slider { get; private set; }

        // MARK: - Public methods

        public void LayoutForPortrait()
        {
        }

        public void LayoutForLandscape()
        {
        }

        private void Setup()
        {
            // The Below constraints set here put the top of each label at the bottom of the
            // slider.
            SetupConstraints();

            Alpha = UIConstants.ViewDefaultAlpha;
        }

        private void SetupConstraints()
        {
            Slider.AtTopTo(this);

            ProgressLabel.AtBottomTo(this, UIConstants.PaddingNone);
            ProgressLabel.AtLeftTo(this, UIConstants.PaddingDefault);

            TotalLabel.AtBottomTo(this, UIConstants.PaddingNone);
            // As elsewhere in these views, the right inset is passed negated so it mirrors the
            // left label's PaddingDefault.
            TotalLabel.AtRightTo(this, -UIConstants.PaddingDefault);

            ProgressLabel.Below(Slider);
            TotalLabel.Below(Slider);
        }
    }
}
