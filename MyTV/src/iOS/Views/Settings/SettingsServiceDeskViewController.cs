/*
 * Collects a service-desk request in a scrollable form sheet. The form has a summary field, a
 * read-only app version field, a multi-line description and a sender e-mail field, plus Close and
 * Done bar buttons bound to view model commands. LoadView builds every view and keeps the scroll
 * view hidden. ViewDidLoad lays the four stacks out as one vertical chain, applies the bindings,
 * and only then shows the scroll view and the description. While the keyboard is up,
 * OnKeyboardChanged enlarges the scroll view's bottom inset so the lower fields can still be
 * reached.
 */
namespace MyTV.iOS.Views.Settings
{
    using MelviTra.Components.iOS.Controllers;
    using MelviTra.Components.iOS.Helpers;
    using MelviTra.Contracts.Apple;
    using MelviTra.Contracts.Core.Components;
    using MelviTra.DeviceInfo.iOS;
    using CoreGraphics;
    using Foundation;
    using MvvmCross.Platforms.Ios.Presenters.Attributes;
    using MyTV.Core.ViewModels;
    using System;
    using UIKit;

    /// <summary>
    /// Form sheet inside its own navigation controller. The keyboard-aware base class reports
    /// keyboard changes through OnKeyboardChanged, which adjusts the scroll insets.
    /// </summary>
    [MvxModalPresentation(ModalPresentationStyle = UIModalPresentationStyle.FormSheet, WrapInNavigationController = true)]
    public class SettingsServiceDeskViewController : BaseKeyboardViewController<ServiceDeskViewModel>
    {
        /// <summary>
        /// Read once at the start of LoadView, and every Setup method uses this copy. It must
        /// therefore be assigned before SetupSummaryViews and the other Setup methods run.
        /// </summary>
        private ITheme theme;

        private UIBarButtonItem closeBarButtonItem;
        private UIBarButtonItem doneBarButtonItem;

        private UIScrollView scrollView;
        private UIStackView summaryStackView;
        private UILabel summaryLabel;
        private UITextField summaryTextField;
        private UIStackView appVersionStackView;
        private UILabel appVersionLabel;
        private UITextField appVersionTextField;
        private UIStackView descriptionStackView;
        private UILabel descriptionLabel;
        private UITextView descriptionTextView;
        private UIStackView senderStackView;
        private UILabel senderLabel;
        private UITextField senderTextField;
        /// <summary>
        /// Starts false and is set to true the first time DescriptionTextViewStarted runs. Nothing
        /// resets it, so the description is cleared at most once for the life of this controller.
        /// </summary>
        private bool descriptionTextViewInitialCleanup;

        public override void LoadView()
        {
            base.LoadView();

            this.theme = this.Theme();
            // The title is read from the view model, so ViewModel has to be available already when
            // LoadView runs.
            this.Title = this.ViewModel.SettingsName;
            this.View.BackgroundColor = this.theme.ColorBackground;

            // Tapping outside a field ends editing. CancelsTouchesInView is false so taps still
            // reach the fields and the bar buttons.
            this.View.AddTapGestureRecognizer((x) =>
            {
                this.View.EndEditing(true);
            }).CancelsTouchesInView = false;

            // Navigation items
            this.closeBarButtonItem = new UIBarButtonItem(UIBarButtonSystemItem.Close);
            // Close sits on the left and Done on the right. Their commands are attached in
            // SetupBindings, so the buttons do nothing before bindings are applied.
            this.doneBarButtonItem = new UIBarButtonItem(UIBarButtonSystemItem.Done);
            this.NavigationItem.LeftBarButtonItem = this.closeBarButtonItem;
            this.NavigationItem.RightBarButtonItem = this.doneBarButtonItem;

            this.scrollView = new UIScrollView();
            // Hidden until constraints and bindings are applied in ViewDidLoad.
            this.scrollView.Hidden = true;
            this.View.AddSubview(this.scrollView);

            // The call order only sets the subview order. The on-screen order comes from the Below
            // chain in SetupConstraints, which here is the same: summary, app version,
            // description, sender.
            this.SetupSummaryViews();
            this.SetupAppVersionView();
            this.SetupDescriptionViews();
            this.SetupSenderViews();
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Constraints come first, then bindings, and only after both are the hidden views
            // revealed below. Reordering these would let the form appear unplaced or empty.
            this.SetupConstraints();
            this.SetupBindings();

            this.scrollView.Hidden = false;
            // The description text view also starts hidden. It is revealed together with the
            // scroll view, after the Text binding is applied.
            this.descriptionTextView.Hidden = false;
        }

        /// <summary>
        /// While the keyboard is up, the bottom inset is the keyboard height plus LevelDefault, so
        /// the lowest field can scroll clear of it. For example, 291 + 16 = 307. Otherwise the
        /// insets go back to zero.
        /// </summary>
        protected override void OnKeyboardChanged(bool visible, nfloat height)
        {
            // The base handler runs before the insets change. When visible is false, the height
            // argument is ignored and both insets go back to zero.
            base.OnKeyboardChanged(visible, height);

            if (visible)
            {
                this.scrollView.ContentInset = new UIEdgeInsets(0, 0, height + Tokens.LevelDefault, 0);
                // The scroll indicator gets the same bottom inset as the content, so the scroll
                // bar also stops above the keyboard.
                this.scrollView.ScrollIndicatorInsets = new UIEdgeInsets(0, 0, height + Tokens.LevelDefault, 0);
                // Returning here keeps the reset below from undoing the inset that was just set.
                return;
            }

            // Reached only when the keyboard is hidden. Zeroing both insets gives the form its
            // full height again.
            this.scrollView.ContentInset = new UIEdgeInsets(0, 0, 0, 0);
            this.scrollView.ScrollIndicatorInsets = new UIEdgeInsets(0, 0, 0, 0);
        }


        private void SetupSummaryViews()
        {
            // Vertical stack with the label above the field, leading-aligned, with LevelThin
            // between them. The app version, description and sender stacks use the same settings.
            this.summaryStackView = new UIStackView();
            this.summaryStackView.Axis = UILayoutConstraintAxis.Vertical;
            this.summaryStackView.Distribution = UIStackViewDistribution.Fill;
            this.summaryStackView.Alignment = UIStackViewAlignment.Leading;
            this.summaryStackView.Spacing = Tokens.LevelThin;
            this.summaryStackView.AccessibilityIdentifier = "SettingsServiceDeskView_SummaryStackView";
            this.scrollView.AddSubview(this.summaryStackView);

            this.summaryLabel = new UILabel();
            this.summaryLabel.Lines = 1;
            this.summaryLabel.TextColor = this.theme.ColorForeground;
            this.summaryLabel.Font = this.theme.FontTextBody;
            this.summaryLabel.LineBreakMode = UILineBreakMode.TailTruncation;
            this.summaryLabel.AccessibilityIdentifier = "HintView_HintStackView_BodyLabel";

            this.summaryTextField = new UITextField();
            this.summaryTextField.Font = this.theme.FontTextBody;
            this.summaryTextField.TextColor = this.theme.ColorForeground;
            this.summaryTextField.BorderStyle = UITextBorderStyle.Line;
            this.summaryTextField.KeyboardType = UIKeyboardType.Default;
            this.summaryTextField.PlaceholderTextColor = this.theme.ColorDescend;
            this.summaryTextField.ClearButtonMode = UITextFieldViewMode.WhileEditing;
            // The Done return key works together with the ShouldReturn handler below to close the
            // keyboard.
            this.summaryTextField.ReturnKeyType = UIReturnKeyType.Done;
            // UIKit shows an InputAccessoryView above the keyboard while this field has focus. The
            // bar is constructed with the root view and the summary field.
            this.summaryTextField.InputAccessoryView = new KeyboardNavigationBar(this.View, this.summaryTextField);
            // Done ends editing for the whole view and returns true, which dismisses the keyboard.
            this.summaryTextField.ShouldReturn = (x) =>
            {
                this.View.EndEditing(true);
                return true;
            };
            this.summaryTextField.AccessibilityIdentifier = "SettingsServiceDeskView_Summary_SummaryTextField";

            this.summaryStackView.AddArrangedSubview(this.summaryLabel);
            this.summaryStackView.AddArrangedSubview(this.summaryTextField);
        }

        private void SetupAppVersionView()
        {
            this.appVersionStackView = new UIStackView();
            this.appVersionStackView.Axis = UILayoutConstraintAxis.Vertical;
            this.appVersionStackView.Distribution = UIStackViewDistribution.Fill;
            this.appVersionStackView.Alignment = UIStackViewAlignment.Leading;
            this.appVersionStackView.Spacing = Tokens.LevelThin;
            this.appVersionStackView.AccessibilityIdentifier = "SettingsServiceDeskView_AppVersionStackView";
            this.scrollView.AddSubview(this.appVersionStackView);

            this.appVersionLabel = new UILabel();
            this.appVersionLabel.Lines = 1;
            this.appVersionLabel.TextColor = this.theme.ColorForeground;
            this.appVersionLabel.Font = this.theme.FontTextBody;
            this.appVersionLabel.LineBreakMode = UILineBreakMode.TailTruncation;
            this.appVersionLabel.AccessibilityIdentifier = "SettingsServiceDeskView_AppVersion_AppVersionLabel";

            // Styled like the summary field, with a line border and the theme font and colour, so
            // it looks like the other fields even though it cannot be edited.
            this.appVersionTextField = new UITextField();
            this.appVersionTextField.Font = this.theme.FontTextBody;
            this.appVersionTextField.TextColor = this.theme.ColorForeground;
            this.appVersionTextField.BorderStyle = UITextBorderStyle.Line;
            this.appVersionTextField.KeyboardType = UIKeyboardType.Default;
            this.appVersionTextField.ReturnKeyType = UIReturnKeyType.Done;
            // Read-only: interaction is off, so the field cannot take focus. Its text comes only
            // from the bound SettingsAppVersion.
            this.appVersionTextField.UserInteractionEnabled = false;
            this.appVersionTextField.InputAccessoryView = new KeyboardNavigationBar(this.View, this.summaryTextField);
            this.appVersionTextField.ShouldReturn = (x) =>
            {
                this.View.EndEditing(true);
                return true;
            };
            this.appVersionTextField.AccessibilityIdentifier = "SettingsServiceDeskView_AppVersion_AppVesionTextField";

            this.appVersionStackView.AddArrangedSubview(this.appVersionLabel);
            this.appVersionStackView.AddArrangedSubview(this.appVersionTextField);
        }

        /// <summary>
        /// The description is a multi-line UITextView. UITextView has no BorderStyle, so the border
        /// and corner radius are drawn on its layer.
        /// </summary>
        private void SetupDescriptionViews()
        {
            this.descriptionStackView = new UIStackView();
            this.descriptionStackView.Axis = UILayoutConstraintAxis.Vertical;
            this.descriptionStackView.Distribution = UIStackViewDistribution.Fill;
            this.descriptionStackView.Alignment = UIStackViewAlignment.Leading;
            this.descriptionStackView.Spacing = Tokens.LevelThin;
            this.descriptionStackView.AccessibilityIdentifier = "SettingsServiceDeskView_DescriptionStackView";
            this.scrollView.AddSubview(this.descriptionStackView);

            this.descriptionLabel = new UILabel();
            this.descriptionLabel.Lines = 1;
            this.descriptionLabel.TextColor = this.theme.ColorForeground;
            this.descriptionLabel.Font = this.theme.FontTextBody;
            this.descriptionLabel.LineBreakMode = UILineBreakMode.TailTruncation;
            this.descriptionLabel.AccessibilityIdentifier = "SettingsServiceDeskView_Description_DescriptionLabel";

            // Starts hidden and is shown in ViewDidLoad together with the scroll view, once the
            // Text binding is in place.
            this.descriptionTextView = new UITextView();
            this.descriptionTextView.Hidden = true;
            this.descriptionTextView.Font = this.theme.FontTextBody;
            this.descriptionTextView.TextColor = this.theme.ColorForeground;
            this.descriptionTextView.BackgroundColor = this.theme.ColorClear;
            this.descriptionTextView.KeyboardType = UIKeyboardType.Default;
            this.descriptionTextView.ReturnKeyType = UIReturnKeyType.Default;
            // Autocorrection is turned on for this free-text description. The e-mail field below
            // only turns off autocapitalisation.
            this.descriptionTextView.AutocorrectionType = UITextAutocorrectionType.Yes;
            // This assignment replaces the clear background set a few lines above, so the text
            // view is drawn on the theme background.
            this.descriptionTextView.BackgroundColor = this.theme.ColorBackground;
            // With ClearsOnInsertion off, inserting text adds to the existing content
            // instead of replacing it.
            this.descriptionTextView.ClearsOnInsertion = false;
            // The border is one point wide in the theme's secondary colour. The layer takes a Core
            // Graphics colour, so the UIColor is converted through CGColor.
            this.descriptionTextView.Layer.BorderWidth = 1;
            this.descriptionTextView.Layer.BorderColor = this.theme.ColorSecondary.CGColor;
            // Rounds the bordered corners by the theme's LevelXThin value, so the outline matches
            // the theme spacing.
            this.descriptionTextView.Layer.CornerRadius = this.theme.LevelXThin;
            this.descriptionTextView.InputAccessoryView = new KeyboardNavigationBar(this.View, this.summaryTextField);
            this.descriptionTextView.AccessibilityIdentifier = "SettingsServiceDeskView_Description_DescriptionTextView";

            this.descriptionStackView.AddArrangedSubview(this.descriptionLabel);
            // The label sits above the text view. The text view's height is fixed in
            // SetupConstraints, not here.
            this.descriptionStackView.AddArrangedSubview(this.descriptionTextView);
        }

        private void SetupSenderViews()
        {
            // Same stack settings as the other three groups. This one is last in the constraint
            // chain and gets pinned to the scroll view bottom.
            this.senderStackView = new UIStackView();
            this.senderStackView.Axis = UILayoutConstraintAxis.Vertical;
            this.senderStackView.Distribution = UIStackViewDistribution.Fill;
            this.senderStackView.Alignment = UIStackViewAlignment.Leading;
            this.senderStackView.Spacing = Tokens.LevelThin;
            this.senderStackView.AccessibilityIdentifier = "SettingsServiceDeskView_SenderStackView";
            this.scrollView.AddSubview(this.senderStackView);

            this.senderLabel = new UILabel();
            this.senderLabel.Lines = 1;
            this.senderLabel.TextColor = this.theme.ColorForeground;
            this.senderLabel.Font = this.theme.FontTextBody;
            this.senderLabel.LineBreakMode = UILineBreakMode.TailTruncation;
            this.senderLabel.AccessibilityIdentifier = "SettingsServiceDeskView_SenderStackView_SenderLabel";

            this.senderTextField = new UITextField();
            this.senderTextField.Font = this.theme.FontTextBody;
            this.senderTextField.TextColor = this.theme.ColorForeground;
            this.senderTextField.BorderStyle = UITextBorderStyle.Line;
            this.senderTextField.Hidden = false;
            // Email keyboard with no autocapitalisation, so a typed address is kept as entered.
            this.senderTextField.KeyboardType = UIKeyboardType.EmailAddress;
            this.senderTextField.ReturnKeyType = UIReturnKeyType.Done;
            this.senderTextField.ClearButtonMode = UITextFieldViewMode.WhileEditing;
            this.senderTextField.AutocapitalizationType = UITextAutocapitalizationType.None;
            this.senderTextField.InputAccessoryView = new KeyboardNavigationBar(this.View, this.summaryTextField);
            // Done on the e-mail keyboard ends editing for the whole view, as the summary field
            // does, and returning true lets the return key be processed.
            this.senderTextField.ShouldReturn = (x) =>
            {
                this.View.EndEditing(true);
                return true;
            };
            this.senderTextField.AccessibilityIdentifier = "SettingsServiceDeskView_SenderStackView_SenderTextField";

            this.senderStackView.AddArrangedSubview(this.senderLabel);
            this.senderStackView.AddArrangedSubview(this.senderTextField);
        }


        private void SetupConstraints()
        {
            // The scroll view fills the view below a LevelThin gap at the top. Equal width with
            // the view ties its frame width to the sheet width.
            this.View.AddConstraints(new[]
            {
                this.scrollView.AtTopOf(this.View, Tokens.LevelThin),
                this.scrollView.AtLeadingOf(this.View),
                this.scrollView.AtTrailingOf(this.View),
                this.scrollView.AtBottomOf(this.View),
                this.scrollView.WithSameWidth(this.View),
            });

            // Each stack is pinned leading and trailing and given the scroll view's width. That
            // makes the content exactly as wide as the scroll view, so nothing can scroll
            // sideways.
            this.scrollView.AddConstraints(new[]
            {
                this.summaryStackView.AtTopOf(this.scrollView, Tokens.LevelDefault),
                this.summaryStackView.AtLeadingOf(this.scrollView),
                this.summaryStackView.AtTrailingOf(this.scrollView),
                this.summaryStackView.WithSameWidth(this.scrollView),
            });

            // Each following stack sits LevelXThick below the one above. The chain starts at the
            // summary stack's top pin, which is LevelDefault below the scroll view top.
            this.scrollView.AddConstraints(new[]
            {
                this.appVersionStackView.Below(this.summaryStackView, Tokens.LevelXThick),
                this.appVersionStackView.AtLeadingOf(this.scrollView),
                this.appVersionStackView.AtTrailingOf(this.scrollView),
                this.appVersionStackView.WithSameWidth(this.scrollView),
            });

            // A scrolling UITextView has no intrinsic height, so the height is fixed at 100 points
            // in this group. Without it, the description could collapse inside its stack.
            this.scrollView.AddConstraints(new[]
            {
                this.descriptionStackView.Below(this.appVersionStackView, Tokens.LevelXThick),
                this.descriptionStackView.AtLeadingOf(this.scrollView),
                this.descriptionStackView.AtTrailingOf(this.scrollView),
                this.descriptionStackView.WithSameWidth(this.scrollView),
                this.descriptionTextView.Height().EqualTo(100)
            });

            // Pinning the last stack to the bottom closes the vertical chain and gives the scroll
            // view its content height.
            this.scrollView.AddConstraints(new[]
            {
                this.senderStackView.Below(this.descriptionStackView, Tokens.LevelXThick),
                this.senderStackView.AtLeadingOf(this.scrollView),
                this.senderStackView.AtTrailingOf(this.scrollView),
                this.senderStackView.AtBottomOf(this.scrollView, Tokens.LevelThick),
                this.senderStackView.WithSameWidth(this.scrollView),
            });
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet();

            // Navigation bindings
            set.Bind(this.closeBarButtonItem).To(vm => vm.CloseCommand);
            // Done runs DoneCommand on the view model. What it sends is decided there, from the
            // values the two-way bindings below keep up to date.
            set.Bind(this.doneBarButtonItem).To(vm => vm.DoneCommand);

            // UI bindings
            set.Bind(this.summaryLabel).For(control => control.Text).To(vm => vm.SettingsSummaryLabel);
            set.Bind(this.summaryTextField).For(control => control.Placeholder).To(vm => vm.SettingsDescriptionHintText);
            // With no For(), this binds the field's Text two-way to SettingsSummary.
            set.Bind(this.summaryTextField).To(vm => vm.SettingsSummary);

            set.Bind(this.appVersionLabel).For(control => control.Text).To(vm => vm.SettingsAppVersionLabel);
            set.Bind(this.appVersionTextField).For(control => control.Placeholder).To(vm => vm.SettingsDescriptionHintText);
            // The version field shows whatever SettingsAppVersion holds. UpdateAppVersion writes
            // that property from the running app's version.
            set.Bind(this.appVersionTextField).To(vm => vm.SettingsAppVersion);

            // The description label text comes from SettingsDescriptionLabel, as the other labels
            // take theirs from their own view model properties.
            set.Bind(this.descriptionLabel).For(control => control.Text).To(vm => vm.SettingsDescriptionLabel);
            // With no For(), this binds the view's Text two-way to SettingsDescription.
            set.Bind(this.descriptionTextView).To(vm => vm.SettingsDescription);

            set.Bind(this.senderLabel).For(control => control.Text).To(vm => vm.SettingsSenderLabel);
            set.Bind(this.senderTextField).For(control => control.Placeholder).To(vm => vm.SettingsSenderHintText);
            // Sender text is bound two-way to SettingsSender, so typing an address updates the
            // view model.
            set.Bind(this.senderTextField).To(vm => vm.SettingsSender);

            // All the bindings above take effect only here, after which ViewDidLoad reveals the
            // form.
            set.Apply();
        }

        /// <summary>
        /// Builds the version as Major.Minor.Patch, for example 2.4.1. The build number is not
        /// included.
        /// </summary>
        private void UpdateAppVersion(object sender, EventArgs args)
        {
            var appVersion = AppInfo.GetVersion();
            // The view model property is written, not the field. The Text binding on the version
            // field then carries the new value to the screen.
            this.ViewModel.SettingsAppVersion = $"{appVersion.Major}.{appVersion.Minor}.{appVersion.Patch}";
        }

        /// <summary>
        /// Clears the text only the first time through. The flag stops later calls from wiping what
        /// the user has typed.
        /// </summary>
        private void DescriptionTextViewStarted(object sender, EventArgs args)
        {
            if (!this.descriptionTextViewInitialCleanup)
            {
                // Clearing happens before the flag is set. If this method is not run again, the
                // text stays as the user types it.
                this.descriptionTextView.Text = "";
                this.descriptionTextViewInitialCleanup = true;
            }
        }
    }
}
