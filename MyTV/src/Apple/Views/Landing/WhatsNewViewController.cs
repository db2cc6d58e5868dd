/*
 * Builds a modal screen of two stacked text sections in code: a "What's New" heading over a
 * wrapping description, then an "Announcements" heading over another wrapping description.
 * LoadView creates the nested stack views and makes the outer stack the root view.
 * UpdateViewConstraints later pins that root into its superview's safe area and widens the gap
 * between the sections, both once. ViewDidLoad creates and applies a binding set for the view
 * model.
 */
using MelviTra.Components.Apple.Shared.Helpers;
using CoreGraphics;
using MyTV.Apple.Extensions;
using MyTV.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using UIKit;

namespace MyTV.Apple.Views.Landing
{
    /// <summary>
    /// Shown as a form sheet without a navigation controller, so there is no navigation bar.
    /// </summary>
    [MvxModalPresentation(ModalPresentationStyle = UIModalPresentationStyle.FormSheet, WrapInNavigationController = false)]
    public class WhatsNewViewController
        : MvxViewController<WhatsNewViewModel>
    {
        /// <summary>
        /// Outer vertical stack and root view. It holds the two section stacks in arrangement
        /// order.
        /// </summary>
        UIStackView containerStackView;

        /// <summary>
        /// First section: its stack and the two labels inside it.
        /// </summary>
        UIStackView whatsNewStackView;
        UILabel whatsNewTitle;
        UILabel whatsNewDescription;

        /// <summary>
        /// Second section, built the same way as the first.
        /// </summary>
        UIStackView announcementsStackView;
        UILabel announcementsTitle;
        UILabel announcementsDescription;

        UIButton doneButton;

        bool constraintSetup;

        /// <summary>
        /// The whole view tree is built before View is assigned, so both sections are already
        /// arranged inside the root. No constraints are added here; positioning waits for
        /// UpdateViewConstraints.
        /// </summary>
        public override void LoadView()
        {
            // This stack view becomes the root view, and UpdateViewConstraints attaches it to its
            // container. FillProportionally shares the height by each section's intrinsic height.
            containerStackView = new UIStackView
            {
                Axis = UILayoutConstraintAxis.Vertical,
                BackgroundColor = UIColor.White,
                Alignment = UIStackViewAlignment.Fill,
                Distribution = UIStackViewDistribution.FillProportionally,
                Spacing = 20,
                TranslatesAutoresizingMaskIntoConstraints = false,
            };
            {
                #region FirstSection
                // Splits the section's height between title and description by their intrinsic
                // heights, 10 points apart. Alignment Fill makes both labels as wide as the stack.
                whatsNewStackView = new UIStackView
                {
                    TranslatesAutoresizingMaskIntoConstraints = false,
                    Axis = UILayoutConstraintAxis.Vertical,
                    Alignment = UIStackViewAlignment.Fill,
                    Distribution = UIStackViewDistribution.FillProportionally,
                    Spacing = 10
                };
                {
                    whatsNewTitle = new UILabel
                    {
                        TranslatesAutoresizingMaskIntoConstraints = false,
                        TextAlignment = UITextAlignment.Left,
                        Font = UIFont.SystemFontOfSize(20, UIFontWeight.Medium),
                        Text = "What's New"
                    };

                    // Lines = 0 with word wrap lets the description take as many lines as it
                    // needs.
                    whatsNewDescription = new UILabel
                    {
                        TranslatesAutoresizingMaskIntoConstraints = false,
                        TextAlignment = UITextAlignment.Left,
                        LineBreakMode = UILineBreakMode.WordWrap,
                        Lines = 0
                    };
                }

                // Arranged order is display order, so the title sits above its description.
                whatsNewStackView.AddArrangedSubviews(whatsNewTitle, whatsNewDescription);
                containerStackView.AddArrangedSubview(whatsNewStackView);
                #endregion

                #region SecondSection
                announcementsStackView = new UIStackView
                {
                    TranslatesAutoresizingMaskIntoConstraints = false,
                    Axis = UILayoutConstraintAxis.Vertical,
                    Alignment = UIStackViewAlignment.Fill,
                    Distribution = UIStackViewDistribution.FillProportionally,
                    Spacing = 10
                };
                {
                    // No TextAlignment is set here, unlike the other labels, so this title keeps
                    // the label's default alignment.
                    announcementsTitle = new UILabel
                    {
                        TranslatesAutoresizingMaskIntoConstraints = false,
                        Font = UIFont.SystemFontOfSize(16, UIFontWeight.Semibold),
                        Text = "Announcements"
                    };

                    announcementsDescription = new UILabel
                    {
                        TranslatesAutoresizingMaskIntoConstraints = false,
                        TextAlignment = UITextAlignment.Left,
                        LineBreakMode = UILineBreakMode.WordWrap,
                        Lines = 0
                    };
                   
                }

                announcementsStackView.AddArrangedSubviews(announcementsTitle, announcementsDescription);
                // With only these two sections there is a single gap between them. The custom
                // spacing set later after whatsNewStackView replaces the container's 20 points
                // with 25 for that gap.
                containerStackView.AddArrangedSubview(announcementsStackView);
                #endregion
            }

            View = containerStackView;

            doneButton = new UIButton(UIButtonType.RoundedRect)
            {
                TranslatesAutoresizingMaskIntoConstraints = false
            };
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            var set = this.CreateBindingSet<WhatsNewViewController, WhatsNewViewModel>();
            {

            }
            set.Apply();
        }

        public override void UpdateViewConstraints()
        {
            base.UpdateViewConstraints();

            // UpdateViewConstraints runs many times, and the flag keeps these constraints from
            // being added more than once.
            if (!constraintSetup)
            {
                // The insets are 30 top, left and right and 0 bottom, in UIEdgeInsets order (top,
                // left, bottom, right).
                containerStackView.AutoPinEdgesToSuperviewSafeArea(15, new UIEdgeInsets(30, 30, 0, 30));

                // Places the announcements section 25 points below the what's new section.
                containerStackView.SetCustomSpacing(25, whatsNewStackView);

                // Set only after both steps complete. If either throws, the flag stays false and
                // the next pass tries again.
                constraintSetup = true;
            }
        }
    }
}
