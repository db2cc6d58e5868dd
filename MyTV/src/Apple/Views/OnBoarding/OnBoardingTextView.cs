/*
 * Onboarding bubble whose main view is one label, added in the constructor and laid out when the
 * base class's first constraints pass calls ConfigureMainView.
 */
using UIKit;
using MelviTra.Components.Apple.Shared.Helpers;
using MyTV.Core.Enums;

namespace MyTV.Apple.Views.OnBoarding
{
    public class OnBoardingTextView
        : BaseOnBoardingChildView
    {
        readonly UILabel label;
        public override string Identifier => nameof(OnBoardingTextView);
        protected override UIView MainView => label;

        public OnBoardingTextView(OnBoardingTargetDirection direction)
            : base(direction)
        {
            label = new UILabel
            {
                TranslatesAutoresizingMaskIntoConstraints = false
            };
            AddSubview(label);
        }

        protected override void ConfigureMainView()
        {
            // 20-point side insets, flush top and bottom; the right offset is negative to move
            // that edge inward.
            label.AutoPinEdge(ALEdge.Left, ALEdge.Left, this, 20);
            label.AutoPinEdge(ALEdge.Top, ALEdge.Top, this);
            label.AutoPinEdge(ALEdge.Right, ALEdge.Right, this, -20);
            label.AutoPinEdge(ALEdge.Bottom, ALEdge.Bottom, this);
        }
    }
}
