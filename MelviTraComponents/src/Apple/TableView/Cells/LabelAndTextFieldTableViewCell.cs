/*
 * Concrete table cell showing a label and a text field side by side in a horizontal stack inside
 * the content view's margins. The first UpdateConstraints call creates both views and the stack,
 * then styles and constrains them once. After that, the TitleLabel and TextField setters swap in
 * caller-supplied views, removing the previous view and appending the new one to the stack. Unlike
 * the abstract cells here, it has no binding hook.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MelviTra.Contracts.Apple.Extensions;
using MelviTra.Contracts.Core.Components;
using CoreGraphics;
using Foundation;
using MvvmCross;
using MvvmCross.Binding.Bindings;
using UIKit;

namespace MelviTra.Components.Apple.TableView.Cells
{
    public class LabelAndTextFieldTableViewCell : BaseMinimumHeightTableViewCell
    {
        #region Fields

        private UIKit.UILabel titleLabel;
        private UIKit.UITextField textField;
        private UIKit.UIStackView stackView;
        /// <summary>
        /// Set after the first Setup. The setters below depend on that pass, because it creates
        /// stackView.
        /// </summary>
        private bool constraintsSetup;

        #endregion

        #region Constructors

        /// <summary>
        /// Each constructor only forwards to the base; every view is created later, in Setup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LabelAndTextFieldTableViewCell(string bindingText)
            : base(bindingText)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LabelAndTextFieldTableViewCell(IEnumerable<MvxBindingDescription> bindingDescriptions)
            : base(bindingDescriptions)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LabelAndTextFieldTableViewCell(string bindingText, CGRect frame)
            : base(bindingText, frame)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LabelAndTextFieldTableViewCell(IEnumerable<MvxBindingDescription> bindingDescriptions, CGRect frame)
            : base(bindingDescriptions, frame)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LabelAndTextFieldTableViewCell(nint handle)
            : base(handle)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LabelAndTextFieldTableViewCell(string bindingText, nint handle)
            : base(bindingText, handle)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LabelAndTextFieldTableViewCell(IEnumerable<MvxBindingDescription> bindingDescriptions, nint handle)
            : base(bindingDescriptions, handle)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LabelAndTextFieldTableViewCell(
            string bindingText,
            UITableViewCellStyle cellStyle,
            NSString cellIdentifier,
            UITableViewCellAccessory tableViewCellAccessory = UITableViewCellAccessory.None)
            : base(bindingText, cellStyle, cellIdentifier, tableViewCellAccessory)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LabelAndTextFieldTableViewCell(
            IEnumerable<MvxBindingDescription> bindingDescriptions,
            UITableViewCellStyle cellStyle,
            NSString cellIdentifier,
            UITableViewCellAccessory tableViewCellAccessory = UITableViewCellAccessory.None)
            : base(bindingDescriptions, cellStyle, cellIdentifier, tableViewCellAccessory)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set-only. The first UpdateConstraints must have run, because stackView is null until
        /// then and the new label is appended to it.
        /// </summary>
        public UIKit.UILabel TitleLabel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (this.titleLabel is not null)
                {
                    // Taken out of the stack and its arrangement before the new label is appended at the end.
                    this.titleLabel.RemoveFromSuperview();
                }

                // The new label keeps its own font and colour; the theme styling in SetupViews was
                // applied only to the label created in Setup.
                this.titleLabel = value;

                // Worked order: the stack starts as [label, field]. Setting TitleLabel gives
                // [field, newLabel], which puts the label after the field. Setting TextField next
                // gives [newLabel, newField].
                this.stackView.AddArrangedSubview(this.titleLabel);
            }
        }

        public UIKit.UITextField TextField
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Same remove-then-append pattern as TitleLabel, so the new field always lands at
                // the end of the arranged views.
                if (this.textField is not null)
                {
                    this.textField.RemoveFromSuperview();
                }

                this.textField = value;

                this.stackView.AddArrangedSubview(this.textField);
            }
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UpdateConstraints()
        {
            // Layout can call this repeatedly; the flag keeps the views from being created and
            // added again.
            if (!this.constraintsSetup)
            {
                this.Setup();

                this.constraintsSetup = true;
            }

            base.UpdateConstraints();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Setup()
        {
            this.titleLabel = new UIKit.UILabel();
            this.textField = new UIKit.UITextField();
            // Arranged order is label then field, so on the horizontal axis the label is on the
            // leading side.
            this.stackView = new UIKit.UIStackView(new UIKit.UIView[] { this.titleLabel, this.textField });

            // No binding step follows, unlike in the abstract cells of this namespace.
            this.SetupViews();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupViews()
        {
            var theme = Mvx.IoCProvider.Resolve<ITheme>();

            // Turned off so that only the stack's arrangement and explicit constraints place the
            // view, not its autoresizing mask.
            this.titleLabel.TranslatesAutoresizingMaskIntoConstraints = false;
            this.titleLabel.Font = theme.RegularFont;
            this.titleLabel.TextColor = theme.DarkColor.Value;
            // A hugging priority of 500 is above UIKit's 250 default for views made in code, which
            // the field keeps. The label therefore stays as wide as its text and the field takes
            // the remaining width.
            this.titleLabel.SetContentHuggingPriority(500, UILayoutConstraintAxis.Horizontal);

            this.textField.TranslatesAutoresizingMaskIntoConstraints = false;
            this.textField.BorderStyle = UITextBorderStyle.RoundedRect;
            this.textField.TextColor = theme.DarkColor.Value;
            this.textField.ReturnKeyType = UIReturnKeyType.Done;
            // With this on, the keyboard's Done key stays disabled while the field is empty.
            this.textField.EnablesReturnKeyAutomatically = true;

            this.stackView.TranslatesAutoresizingMaskIntoConstraints = false;
            this.stackView.Spacing = theme.RegularPadding;
            this.stackView.Axis = UILayoutConstraintAxis.Horizontal;
            this.stackView.Alignment = UIStackViewAlignment.Center;
            this.stackView.Distribution = UIStackViewDistribution.Fill;
            // Arranged views are inset by the stack's own layout margins as well as by the content
            // view's margins.
            this.stackView.LayoutMarginsRelativeArrangement = true;

            // Constraints use the content view's margin guide rather than its edges, so the stack
            // respects the cell's layout margins.
            var marginGuide = this.ContentView.LayoutMarginsGuide;
            this.ContentView.AddSubview(this.stackView);
            // Top gets +RegularPadding and bottom gets -RegularPadding, so both move inward. With
            // a padding of 8, the stack starts 8 points below the top margin and ends 8 above the
            // bottom margin. Leading and trailing sit exactly on the margins.
            this.ContentView.AddConstraints(new[]
            {
                this.stackView.TopAnchor.ConstraintEqualTo(marginGuide.TopAnchor, theme.RegularPadding),
                this.stackView.BottomAnchor.ConstraintEqualTo(marginGuide.BottomAnchor, -theme.RegularPadding),
                this.stackView.LeadingAnchor.ConstraintEqualTo(marginGuide.LeadingAnchor),
                this.stackView.TrailingAnchor.ConstraintEqualTo(marginGuide.TrailingAnchor),
            });
        }

        #endregion
    }
}
