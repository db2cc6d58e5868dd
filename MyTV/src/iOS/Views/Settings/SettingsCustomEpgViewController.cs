/*
 * Presents a modal form for a custom programme-guide source: a URL field, a compressed switch, a
 * sender field, and two value labels that each toggle a picker for file type and refresh rate.
 * LoadView builds every control inside one scroll view that stays hidden, and ViewDidLoad stacks
 * them top to bottom, binds them to the view model and then reveals the scroll view. Text fields,
 * the switch and the pickers write back to the view model; any picker change re-raises the file
 * type and refresh rate properties so both value labels redraw. A theme change reloads both
 * pickers.
 */
namespace MyTV.iOS.Views.Settings
{
    using MelviTra.Components.iOS.Helpers;
    using MelviTra.Contracts.Apple;
    using MelviTra.Contracts.Core.Components;
    using CoreGraphics;
    using Foundation;
    using MvvmCross.Platforms.Ios.Binding.Views;
    using MvvmCross.Platforms.Ios.Presenters.Attributes;
    using MvvmCross.Platforms.Ios.Views;
    using MyTV.Core.ViewModels;
    using System;
    using UIKit;

    /// <summary>
    /// Shown as a form sheet inside a navigation controller, which is what gives NavigationItem a
    /// bar for the close and done buttons.
    /// </summary>
    [MvxModalPresentation(ModalPresentationStyle = UIModalPresentationStyle.FormSheet, WrapInNavigationController = true)]
    public class SettingsCustomEpgViewController : MvxViewController<CustomEpgViewModel>
    {
        /// <summary>
        /// Read once in LoadView; every Setup method uses it, so they must run after it is
        /// assigned.
        /// </summary>
        private ITheme theme;

        private UIBarButtonItem closeBarButtonItem;
        private UIBarButtonItem doneBarButtonItem;

        private UIScrollView scrollView;
        private UIStackView senderStackView;
        private UILabel senderLabel;
        private UITextField senderTextField;
        private UIStackView urlStackView;
        private UILabel urlLabel;
        private UITextField urlTextField;
        private UIStackView refreshRateStackView;
        private UILabel refreshRateLabel;
        private UILabel refreshRateValue;
        private UIPickerView refreshRatePickerView;
        private MvxPickerViewModel refreshRatePickerViewModel;
        private UIStackView fileTypeStackView;
        private UILabel fileTypeLabel;
        private UILabel fileTypeValue;
        private UIPickerView fileTypePickerView;
        private MvxPickerViewModel fileTypePickerViewModel;
        private UIStackView isCompressedStackView;
        private UILabel isCompressedLabel;
        private UISwitch isCompressedSwitch;

        public override void LoadView()
        {
            base.LoadView();

            this.theme = this.Theme();
            // The title is read from the view model here, so the view model has to be set before
            // the view loads.
            this.Title = this.ViewModel.SettingsName;
            this.View.BackgroundColor = this.theme.ColorBackground;

            // Tapping anywhere on the background dismisses the keyboard; CancelsTouchesInView is
            // false so the same tap still reaches the switch and the tappable value labels.
            this.View.AddTapGestureRecognizer((x) =>
            {
                this.View.EndEditing(true);
            }).CancelsTouchesInView = false;

            // Navigation items
            this.closeBarButtonItem = new UIBarButtonItem(UIBarButtonSystemItem.Close);
            this.doneBarButtonItem = new UIBarButtonItem(UIBarButtonSystemItem.Done);
            this.NavigationItem.LeftBarButtonItem = this.closeBarButtonItem;
            this.NavigationItem.RightBarButtonItem = this.doneBarButtonItem;

            this.scrollView = new UIScrollView();
            // Hidden until ViewDidLoad has added constraints and bindings, so the unpositioned,
            // unbound controls are never visible.
            this.scrollView.Hidden = true;
            this.View.AddSubview(this.scrollView);

            // Each Setup method adds its stack to scrollView, so scrollView must exist first; the
            // on-screen order comes from SetupConstraints, not from this call order.
            this.SetupUrlViews();
            this.SetupSwitchViews();
            this.SetupSenderViews();
            this.SetupFileTypeViews();
            this.SetupRefreshRateViews();
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            this.SetupConstraints();
            this.SetupBindings();

            // Revealed only after constraints and bindings are in place.
            this.scrollView.Hidden = false;

            // Picker rows are drawn when reloaded, so after a theme change both pickers reload to
            // pick up new colours; their backgrounds follow the theme through bindings instead.
            this.Theme().ChangedTheme += (theme) =>
            {
                this.refreshRatePickerView.ReloadAllComponents();
                this.fileTypePickerView.ReloadAllComponents();
            };
        }


        /// <summary>
        /// Builds a vertical stack with the URL caption above a bordered text field that uses the
        /// URL keyboard with autocorrection and capitalisation off.
        /// </summary>
        private void SetupUrlViews()
        {
            this.urlStackView = new UIStackView();
            this.urlStackView.Axis = UILayoutConstraintAxis.Vertical;
            this.urlStackView.Distribution = UIStackViewDistribution.Fill;
            this.urlStackView.Alignment = UIStackViewAlignment.Leading;
            this.urlStackView.Spacing = Tokens.LevelThin;
            this.urlStackView.AccessibilityIdentifier = "SettingsCustomEpgView_UrlStackView";
            this.scrollView.AddSubview(this.urlStackView);

            this.urlLabel = new UILabel();
            this.urlLabel.Lines = 1;
            this.urlLabel.TextColor = this.theme.ColorForeground;
            this.urlLabel.Font = this.theme.FontTextBody;
            this.urlLabel.LineBreakMode = UILineBreakMode.TailTruncation;
            this.urlLabel.AccessibilityIdentifier = "SettingsCustomEpgView_UrlLabel";

            this.urlTextField = new UITextField();
            this.urlTextField.Font = this.theme.FontTextBody;
            this.urlTextField.TextColor = this.theme.ColorForeground;
            this.urlTextField.BorderStyle = UITextBorderStyle.Line;
            this.urlTextField.KeyboardType = UIKeyboardType.Url;
            this.urlTextField.PlaceholderTextColor = this.theme.ColorDescend;
            this.urlTextField.ClearButtonMode = UITextFieldViewMode.WhileEditing;
            this.urlTextField.AutocorrectionType = UITextAutocorrectionType.No;
            this.urlTextField.AutocapitalizationType = UITextAutocapitalizationType.None;
            this.urlTextField.AccessibilityIdentifier = "SettingsCustomEpgView_UrlTextField";

            this.urlStackView.AddArrangedSubview(this.urlLabel);
            this.urlStackView.AddArrangedSubview(this.urlTextField);
        }

        /// <summary>
        /// Builds a horizontal row with the compressed caption and a switch tinted with the accent
        /// colour, centred vertically.
        /// </summary>
        private void SetupSwitchViews()
        {
            this.isCompressedStackView = new UIStackView();
            this.isCompressedStackView.Axis = UILayoutConstraintAxis.Horizontal;
            this.isCompressedStackView.Distribution = UIStackViewDistribution.Fill;
            this.isCompressedStackView.Alignment = UIStackViewAlignment.Center;
            this.isCompressedStackView.AccessibilityIdentifier = "SettingsCustomEpgView_SwitchesStackView";
            this.scrollView.AddSubview(this.isCompressedStackView);

            this.isCompressedLabel = new UILabel();
            this.isCompressedLabel.Lines = 1;
            this.isCompressedLabel.TextColor = this.theme.ColorForeground;
            this.isCompressedLabel.Font = this.theme.FontTextBody;
            this.isCompressedLabel.LineBreakMode = UILineBreakMode.TailTruncation;
            this.isCompressedLabel.AccessibilityIdentifier = "SettingsCustomEpgView_SwitchesStackView_CompressedLabel";

            this.isCompressedSwitch = new UISwitch();
            this.isCompressedSwitch.OnTintColor = this.theme.ColorAccent;
            this.isCompressedSwitch.AccessibilityIdentifier = "SettingsCustomEpgView_SwitchesStackView_CompressedSwitch";

            this.isCompressedStackView.AddArrangedSubview(this.isCompressedLabel);
            this.isCompressedStackView.AddArrangedSubview(this.isCompressedSwitch);
        }

        /// <summary>
        /// Builds the sender caption and text field like the URL pair, but with the default
        /// keyboard and autocorrection left at its default.
        /// </summary>
        private void SetupSenderViews()
        {
            this.senderStackView = new UIStackView();
            this.senderStackView.Axis = UILayoutConstraintAxis.Vertical;
            this.senderStackView.Distribution = UIStackViewDistribution.Fill;
            this.senderStackView.Alignment = UIStackViewAlignment.Leading;
            this.senderStackView.Spacing = Tokens.LevelThin;
            this.senderStackView.AccessibilityIdentifier = "SettingsCustomEpgView_SenderStackView";
            this.scrollView.AddSubview(this.senderStackView);

            this.senderLabel = new UILabel();
            this.senderLabel.Lines = 1;
            this.senderLabel.TextColor = this.theme.ColorForeground;
            this.senderLabel.Font = this.theme.FontTextBody;
            this.senderLabel.LineBreakMode = UILineBreakMode.TailTruncation;
            this.senderLabel.AccessibilityIdentifier = "SettingsCustomEpgView_SenderLabel";

            this.senderTextField = new UITextField();
            this.senderTextField.Font = this.theme.FontTextBody;
            this.senderTextField.TextColor = this.theme.ColorForeground;
            this.senderTextField.BorderStyle = UITextBorderStyle.Line;
            this.senderTextField.KeyboardType = UIKeyboardType.Default;
            this.senderTextField.PlaceholderTextColor = this.theme.ColorDescend;
            this.senderTextField.ClearButtonMode = UITextFieldViewMode.WhileEditing;
            this.senderTextField.AutocapitalizationType = UITextAutocapitalizationType.None;
            this.senderTextField.AccessibilityIdentifier = "SettingsCustomEpgView_SenderTextField";

            this.senderStackView.AddArrangedSubview(this.senderLabel);
            this.senderStackView.AddArrangedSubview(this.senderTextField);
        }

        /// <summary>
        /// Builds a centred vertical stack of caption, current value and a picker that starts
        /// hidden; tapping the value shows or hides the picker.
        /// </summary>
        private void SetupFileTypeViews()
        {
            this.fileTypeStackView = new UIStackView();
            this.fileTypeStackView.Axis = UILayoutConstraintAxis.Vertical;
            this.fileTypeStackView.Distribution = UIStackViewDistribution.Fill;
            this.fileTypeStackView.Alignment = UIStackViewAlignment.Center;
            this.fileTypeStackView.Spacing = Tokens.LevelThin;
            this.fileTypeStackView.AccessibilityIdentifier = "SettingsCustomEpgView_FileTypeStackView";
            this.scrollView.AddSubview(this.fileTypeStackView);

            this.fileTypeLabel = new UILabel();
            this.fileTypeLabel.Lines = 1;
            this.fileTypeLabel.TextColor = this.theme.ColorForeground;
            this.fileTypeLabel.Font = this.theme.FontTextBody;
            this.fileTypeLabel.LineBreakMode = UILineBreakMode.TailTruncation;
            this.fileTypeLabel.AccessibilityIdentifier = "SettingsCustomEpgView_FileTypeStackView_Label";

            this.fileTypeValue = new UILabel();
            this.fileTypeValue.Lines = 1;
            this.fileTypeValue.TextColor = this.theme.ColorForeground;
            this.fileTypeValue.Font = this.theme.FontTextHeading01;
            this.fileTypeValue.LineBreakMode = UILineBreakMode.TailTruncation;
            this.fileTypeValue.AccessibilityIdentifier = "SettingsCustomEpgView_FileTypeStackView_Value";

            // Starts hidden, so the stack holds only the caption and value until the value is
            // tapped.
            this.fileTypePickerView = new UIPickerView();
            this.fileTypePickerView.Hidden = true;
            this.fileTypePickerView.BackgroundColor = this.theme.ColorBackground;
            this.fileTypePickerView.AccessibilityIdentifier = "SettingsCustomEpgView_FileTypeStackView_PickerView";

            this.fileTypeStackView.AddArrangedSubview(this.fileTypeLabel);
            this.fileTypeStackView.AddArrangedSubview(this.fileTypeValue);
            this.fileTypeStackView.AddArrangedSubview(this.fileTypePickerView);

            this.fileTypeValue.AddTapGestureRecognizer(FileTypeValueTapped);
        }

        /// <summary>
        /// Builds the refresh-rate caption, value and hidden picker the same way as the file-type
        /// group, with its own tap toggle.
        /// </summary>
        private void SetupRefreshRateViews()
        {
            this.refreshRateStackView = new UIStackView();
            this.refreshRateStackView.Axis = UILayoutConstraintAxis.Vertical;
            this.refreshRateStackView.Distribution = UIStackViewDistribution.Fill;
            this.refreshRateStackView.Alignment = UIStackViewAlignment.Center;
            this.refreshRateStackView.Spacing = Tokens.LevelThin;
            this.refreshRateStackView.AccessibilityIdentifier = "SettingsCustomEpgView_RefreshRateStackView";
            this.scrollView.AddSubview(this.refreshRateStackView);

            this.refreshRateLabel = new UILabel();
            this.refreshRateLabel.Lines = 1;
            this.refreshRateLabel.TextColor = this.theme.ColorForeground;
            this.refreshRateLabel.Font = this.theme.FontTextBody;
            this.refreshRateLabel.LineBreakMode = UILineBreakMode.TailTruncation;
            this.refreshRateLabel.AccessibilityIdentifier = "SettingsCustomEpgView_RefreshRateStackView_Label";

            this.refreshRateValue = new UILabel();
            this.refreshRateValue.Lines = 1;
            this.refreshRateValue.TextColor = this.theme.ColorForeground;
            this.refreshRateValue.Font = this.theme.FontTextHeading01;
            this.refreshRateValue.LineBreakMode = UILineBreakMode.TailTruncation;
            this.refreshRateValue.AccessibilityIdentifier = "SettingsCustomEpgView_RefreshRateStackView_Value";

            this.refreshRatePickerView = new UIPickerView();
            this.refreshRatePickerView.Hidden = true;
            this.refreshRatePickerView.BackgroundColor = this.theme.ColorBackground;
            this.refreshRatePickerView.AccessibilityIdentifier = "SettingsCustomEpgView_RefreshRateStackView_PickerView";

            this.refreshRateStackView.AddArrangedSubview(this.refreshRateLabel);
            this.refreshRateStackView.AddArrangedSubview(this.refreshRateValue);
            this.refreshRateStackView.AddArrangedSubview(this.refreshRatePickerView);

            this.refreshRateValue.AddTapGestureRecognizer(RefreshRateValueTapped);
        }


        /// <summary>
        /// Chains the groups down the scroll view: URL, compressed switch, sender, file type,
        /// refresh rate, each below the previous by LevelXThick.
        /// </summary>
        private void SetupConstraints()
        {
            // The scroll view has the same width as the view, which keeps content from scrolling
            // sideways.
            this.View.AddConstraints(new[]
            {
                this.scrollView.AtTopOf(this.View, Tokens.LevelThin),
                this.scrollView.AtLeadingOf(this.View),
                this.scrollView.AtTrailingOf(this.View),
                this.scrollView.AtBottomOf(this.View),
                this.scrollView.WithSameWidth(this.View),
            });

            this.scrollView.AddConstraints(new[]
            {
                this.urlStackView.AtTopOf(this.scrollView, Tokens.LevelDefault),
                this.urlStackView.AtLeadingOf(this.scrollView),
                this.urlStackView.AtTrailingOf(this.scrollView),
                this.urlStackView.WithSameWidth(this.scrollView),
            });

            // The switch row may be at most the scroll view's width minus twice LevelDefault; with
            // a LevelDefault of 16 and a width of 375 that leaves at most 343.
            this.scrollView.AddConstraints(new[]
            {
                this.isCompressedStackView.Below(this.urlStackView, Tokens.LevelXThick),
                this.isCompressedStackView.AtLeadingOf(this.scrollView),
                this.isCompressedStackView.AtTrailingOf(this.scrollView),
                NSLayoutConstraint.Create(this.isCompressedStackView, NSLayoutAttribute.Width, NSLayoutRelation.LessThanOrEqual, this.scrollView, NSLayoutAttribute.Width, 1f, -(this.theme.LevelDefault * 2))
            });

            this.scrollView.AddConstraints(new[]
            {
                this.senderStackView.Below(this.isCompressedStackView, Tokens.LevelXThick),
                this.senderStackView.AtLeadingOf(this.scrollView),
                this.senderStackView.AtTrailingOf(this.scrollView),
                this.senderStackView.WithSameWidth(this.scrollView),
            });

            // The file-type group is pinned at its sides but given no width constraint.
            this.scrollView.AddConstraints(new[]
            {
                this.fileTypeStackView.Below(this.senderStackView, Tokens.LevelXThick),
                this.fileTypeStackView.AtLeadingOf(this.scrollView),
                this.fileTypeStackView.AtTrailingOf(this.scrollView),
            });

            // Pinning the last group to the scroll view's bottom completes the top-to-bottom
            // chain, which is what gives the scroll view a content height.
            this.scrollView.AddConstraints(new[]
            {
                this.refreshRateStackView.Below(this.fileTypeStackView, Tokens.LevelXThick),
                this.refreshRateStackView.AtLeadingOf(this.scrollView),
                this.refreshRateStackView.AtTrailingOf(this.scrollView),
                this.refreshRateStackView.AtBottomOf(this.scrollView, Tokens.LevelThick),
            });
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet();

            // Navigation bindings
            set.Bind(this.closeBarButtonItem).To(vm => vm.CloseCommand);
            set.Bind(this.doneBarButtonItem).To(vm => vm.DoneCommand);

            // UI bindings
            set.Bind(this.urlLabel).For(control => control.Text).To(vm => vm.SettingsUrlLabel);
            set.Bind(this.urlTextField).For(control => control.Placeholder).To(vm => vm.SettingsUrlHintText);
            // With no For, the field's default binding target (its text) is bound to Url and edits
            // flow back to the view model.
            set.Bind(this.urlTextField).To(vm => vm.Url);

            set.Bind(this.isCompressedLabel).For(control => control.Text).To(vm => vm.SettingsIsCompressedLabel);
            // The switch position and IsCompressed update each other.
            set.Bind(this.isCompressedSwitch).For(control => control.On).To(vm => vm.IsCompressed);

            set.Bind(this.senderLabel).For(control => control.Text).To(vm => vm.SettingsSenderLabel);
            set.Bind(this.senderTextField).For(control => control.Placeholder).To(vm => vm.SettingsSenderHintText);
            set.Bind(this.senderTextField).To(vm => vm.Sender);

            set.Bind(this.refreshRateLabel).For(control => control.Text).To(vm => vm.SettingsRefreshRateLabel);
            // The value labels show the selected refresh rate and file type as text; the pickers
            // change these same properties.
            set.Bind(this.refreshRateValue).For(control => control.Text).To(vm => vm.RefreshRate);

            set.Bind(this.fileTypeLabel).For(control => control.Text).To(vm => vm.SettingsFileTypeLabel);
            set.Bind(this.fileTypeValue).For(control => control.Text).To(vm => vm.FileType);

            // Picker backgrounds follow the view model's theme colour rather than the value fixed
            // in LoadView.
            set.Bind(this.fileTypePickerView).For(control => control.BackgroundColor).To(vm => vm.Theme.ColorBackground);
            // The picker view model is created inside the binding call and kept in a field for the
            // SelectedItem binding, ItemDisplay and the event subscription below; its items come
            // from SettingsFileTypeCollection.
            set.Bind(this.fileTypePickerViewModel = new MvxPickerViewModel(this.fileTypePickerView))
                .To(vm => vm.SettingsFileTypeCollection);
            // The picker's selected item and FileType update each other, so a spin writes the view
            // model and a view-model change moves the picker.
            set.Bind(this.fileTypePickerViewModel)
                .For(control => control.SelectedItem)
                .To(vm => vm.FileType);
            // The collection must hold only CustomEpgFileType items. Any other item makes the
            // cast throw.
            this.fileTypePickerViewModel.ItemDisplay = (item) =>
            {
                var fileType = (Backend.Enums.CustomEpgFileType)item;

                return fileType.ToString();
            };

            set.Bind(this.refreshRatePickerView).For(control => control.BackgroundColor).To(vm => vm.Theme.ColorBackground);
            // Created and bound the same way as the file-type picker, with items from
            // SettingsRefreshRateCollection and the selection tied to RefreshRate.
            set.Bind(this.refreshRatePickerViewModel = new MvxPickerViewModel(this.refreshRatePickerView))
                .To(vm => vm.SettingsRefreshRateCollection);
            set.Bind(this.refreshRatePickerViewModel)
                .For(control => control.SelectedItem)
                .To(vm => vm.RefreshRate);
            // Same rule for refresh rates: every item must be a CustomEpgRefreshRate, or the cast
            // throws.
            this.refreshRatePickerViewModel.ItemDisplay = (item) =>
            {
                var refreshRate = (Backend.Enums.CustomEpgRefreshRate)item;

                return refreshRate.ToString();
            };

            // Nothing is bound until Apply runs, so every Bind call above must come before it.
            set.Apply();

            // Both pickers share one handler, attached after Apply.
            this.fileTypePickerViewModel.SelectedItemChanged += PickerViewSelectedItemChanged;
            this.refreshRatePickerViewModel.SelectedItemChanged += PickerViewSelectedItemChanged;
        }

        /// <summary>
        /// Raises change notifications for both FileType and RefreshRate whichever picker moved, so
        /// the two value labels re-read their properties; spinning the file-type picker writes
        /// FileType through its binding, and this handler then makes fileTypeValue show the new
        /// text.
        /// </summary>
        private void PickerViewSelectedItemChanged(object sender, EventArgs args)
        {
            this.ViewModel.RaisePropertyChanged(nameof(this.ViewModel.FileType));
            this.ViewModel.RaisePropertyChanged(nameof(this.ViewModel.RefreshRate));
        }

        /// <summary>
        /// Flips the picker's visibility; a hidden arranged subview takes no space in its stack, so
        /// the group grows when the picker appears and shrinks when it hides.
        /// </summary>
        private void FileTypeValueTapped(UITapGestureRecognizer recognizer)
        {
            this.fileTypePickerView.Hidden = !this.fileTypePickerView.Hidden;
        }

        /// <summary>
        /// Toggles the refresh-rate picker in the same way.
        /// </summary>
        private void RefreshRateValueTapped(UITapGestureRecognizer recognizer)
        {
            this.refreshRatePickerView.Hidden = !this.refreshRatePickerView.Hidden;
        }
    }
}
