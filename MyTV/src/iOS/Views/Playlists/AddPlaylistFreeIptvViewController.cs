/*
 * Presents a modal form sheet for adding a free IPTV playlist from a name and a country.
 * ViewDidLoad adds Cancel and Done buttons, builds a name row and a country row inside a scrolling
 * content area, stacks them, and binds them to the view model. The country row shows the chosen
 * country in a label and carries a tap gesture that ends editing in the name field. A picker view
 * model is created next to that row and bound to the view model's country list, its selection and
 * its display name. Cancel dismisses the sheet and Done runs AddCommand.
 */
using MelviTra.Components.Apple.Button.Extensions;
using MelviTra.Components.Apple.Button.Extensions.Buttons;
using MelviTra.Components.Apple.Button.Styles.Buttons;
using MelviTra.Components.Apple.Label.Extensions;
using MelviTra.Components.Apple.Label.Extensions.Labels;
using MelviTra.Components.Apple.Label.Styles.Labels;
using MelviTra.Components.Apple.TextField.Extensions;
using MelviTra.Components.Apple.TextField.Extensions.TextFields;
using MelviTra.Components.Apple.TextField.Styles.TextFields;
using MelviTra.Contracts.Core.Components;
using Foundation;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Ios.Binding.Views;
using MyTV.Apple.Extensions.Controllers;
using MyTV.Core.ViewModels;
using MyTV.iOS.Extensions;
using MyTV.iOS.Styles;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using System;
using System.Runtime.CompilerServices;
using UIKit;

namespace MyTV.iOS.Views.Playlists
{
    [MvxModalPresentation(WrapInNavigationController = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet)]
    public partial class AddPlaylistFreeIptvViewController : MvxViewController<AddPlaylistFreeIptvViewModel>
    {
        // Services and Components
        private ITheme theme;

        // UI
        private UIBarButtonItem closeBarButtonItem;
        /// <summary>
        /// Done bar button, bound in SetupBindings to the view model's AddPlaylistFreeIptv and also
        /// wired to OnDoneClicked.
        /// </summary>
        private UIBarButtonItem doneBarButtonItem;

        private UIScrollView scrollView;

        /// <summary>
        /// Name row: a vertical stack that holds the name label above its text field.
        /// </summary>
        private UIStackView playlistNameStackView;
        private UILabel playlistNameLabel;
        private UITextField playlistNameTextField;

        /// <summary>
        /// Country row: a label with the heading and a second label with the chosen country, both
        /// inside one tappable stack.
        /// </summary>
        private UIStackView playlistCountryStackView;
        private UILabel playlistCountryLabel;
        /// <summary>
        /// Shows the selected country; its text is bound to the view model's CountryName.
        /// </summary>
        private UILabel playlistCountryValue;
        /// <summary>
        /// Created at the end of SetupPlaylistCountryViews; its items and selection are handled
        /// through pickerViewModel.
        /// </summary>
        private UIPickerView pickerView;
        /// <summary>
        /// Wraps pickerView; its ItemsSource, SelectedItem and ItemDisplayBinding are bound to the
        /// view model in SetupBindings.
        /// </summary>
        private MvxPickerViewModel pickerViewModel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void LoadView()
        {
            this.View = new UIView { BackgroundColor = ThemeFactory.DefaultTheme.BackgroundColorSecondary }; // Main container

            this.scrollView = this.View.AddSubview<UIScrollView>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Setup UI
            this.Title = this.Theme.AddPlaylistFreeIptvResources.InitialViewTitle;
            // SetLeftBarButtonItem creates the Cancel item, lets the lambda set its title and
            // handler, and returns it for the field.
            this.closeBarButtonItem = this.NavigationItem.SetLeftBarButtonItem<IBarButtonItem>(bbi =>
            {
                bbi.SetTitle(UIControlState.Normal, this.Theme.CommonResources.Cancel);
                bbi.Clicked += this.OnCloseClicked;
            });
            this.doneBarButtonItem = this.NavigationItem.SetRightBarButtonItem<IBarButtonItem>(bbi =>
            {
                bbi.SetTitle(UIControlState.Normal, this.Theme.CommonResources.Done);
                bbi.Clicked += this.OnDoneClicked;
            });

            this.SetupContentViewsLayout(); // Must be setup before the ContentViews

            // Both rows must exist before SetupConstraints anchors the country row under the name
            // row.
            this.SetupPlaylistNameViews();
            this.SetupPlaylistCountryViews();
            this.SetupConstraints();

            // Setup Bindings
            this.SetupBindings();
        }

        #region UI

        /// <summary>
        /// Builds the name row; because it is the only text field in this form, Return just closes
        /// the keyboard.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupPlaylistNameViews()
        {
            this.playlistNameStackView = this.ContentView.AddSubview<UIStackView>(subview =>
            {
                subview.TranslatesAutoresizingMaskIntoConstraints = false;
                subview.Axis = UILayoutConstraintAxis.Vertical;
                subview.Alignment = UIStackViewAlignment.Fill;
                subview.Distribution = UIStackViewDistribution.Fill;
                subview.Spacing = 5;

                this.playlistNameLabel = subview.AddArrangedSubview<UILabel, ILabel>(lblSubview =>
                {
                    theme.AddPlaylistFreeIptvResources.ApplyType(containingView: subview, label: lblSubview, addPlaylistFreeIptvElement: AddPlaylistFreeIptvElements.LblName);
                });
                this.playlistNameTextField = subview.AddArrangedSubview<UITextField, ITextField>(tfSubview =>
                {
                    tfSubview.ShouldReturnOnReturnButtonPressed(replaceReturnButtonWithDoneButton: true);
                    tfSubview.WhenReturnButtonPressed((x, y) =>
                    {
                        // Dismiss the keyboard
                        tfSubview.ResignFirstResponder();
                    });

                    tfSubview.WhenEditingEnds(textFieldEventHandler: (x, y) =>
                    {
                        // Dismiss the keyboard
                        tfSubview.ResignFirstResponder();
                    });
                    theme.AddPlaylistFreeIptvResources.ApplyType(containingView: subview, textField: tfSubview, addPlaylistFreeIptvElement: AddPlaylistFreeIptvElements.TxtName);
                });

            }, caller: this.ContentView);
        }

        /// <summary>
        /// Builds the country row and the picker; the tap gesture is created first so it can be
        /// attached while the stack view is being configured.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupPlaylistCountryViews()
        {
            var countryTapGesture = new UITapGestureRecognizer();
            // The lambda captures the recognizer and passes it to the handler, which receives the
            // same instance on every tap.
            countryTapGesture.AddTarget(() => OnPlaylistCountryClicked(countryTapGesture));

            this.playlistCountryStackView = this.ContentView.AddSubview<UIStackView>(subview =>
            {
                subview.TranslatesAutoresizingMaskIntoConstraints = false;
                subview.Axis = UILayoutConstraintAxis.Vertical;
                subview.Alignment = UIStackViewAlignment.Fill;
                subview.Distribution = UIStackViewDistribution.Fill;
                subview.Spacing = 5;
                // Tapping anywhere on the country row fires OnPlaylistCountryClicked through this
                // recognizer.
                subview.AddGestureRecognizer(countryTapGesture);

                this.playlistCountryLabel = subview.AddArrangedSubview<UILabel, ILabel>(lblSubview =>
                {
                    theme.AddPlaylistFreeIptvResources.ApplyType(containingView: subview, label: lblSubview, addPlaylistFreeIptvElement: AddPlaylistFreeIptvElements.LblCountry);
                });
                this.playlistCountryValue = subview.AddArrangedSubview<UILabel, ILabel>(lblSubview =>
                {
                    // The value label reuses the LblCountry element but overrides its style with
                    // the light-gray medium label style and turns on user interaction.
                    theme.AddPlaylistFreeIptvResources.ApplyType(
                        containingView: subview,
                        label: lblSubview, 
                        addPlaylistFreeIptvElement: AddPlaylistFreeIptvElements.LblCountry,
                        labelStyleKeyOverride: LabelStyleKey.LabelPhysicalFormLightGrayMedium,
                        user_interaction_enabled: true);
                });

            }, caller: this.ContentView);

            // The picker is created after the row, and its selection events arrive through
            // pickerViewModel rather than from the picker directly.
            this.pickerView = new UIPickerView();
            pickerViewModel = new MvxPickerViewModel(pickerView);
            // Selection changes raised by the wrapper are forwarded to
            // PickerViewSelectedItemChanged.
            pickerViewModel.SelectedItemChanged += PickerViewSelectedItemChanged;
        }

        /// <summary>
        /// Chains the two rows like the other playlist forms: name pinned to the content top,
        /// country beneath it and pinned to the content bottom.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupConstraints()
        {
            this.SetupContentViewsConstraints();

            // PlaylistName
            this.playlistNameStackView.AddAnchoredConstraints(
                leadingTo: this.ContentView.LeadingAnchor,
                topTo: this.ContentView.TopAnchor,
                trailingTo: this.ContentView.TrailingAnchor,
                bottomTo: null
            );

            // PlaylistCountry
            this.playlistCountryStackView.AddAnchoredConstraints(
                leadingTo: this.ContentView.LeadingAnchor,
                topTo: this.playlistNameStackView.BottomAnchor,
                trailingTo: this.ContentView.TrailingAnchor,
                bottomTo: this.ContentView.BottomAnchor
            );

            // Constraints: Rows
            this.playlistNameStackView.Constrain(nameof(this.playlistNameStackView.HeightAnchor),
                constant: Theme.AddPlaylistFreeIptvResources.RowHeight);

            // Both rows take the same fixed height, RowHeight, from the free IPTV resources.
            this.playlistCountryStackView.Constrain(nameof(this.playlistCountryStackView.HeightAnchor),
                constant: Theme.AddPlaylistFreeIptvResources.RowHeight);
        }

        #endregion

        #region Bindings

        /// <summary>
        /// Binds the name text and placeholder, the country label, and the picker's items,
        /// selection and display text; Apply at the end activates all of them at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupBindings()
        {
            var set = this.CreateBindingSet<AddPlaylistFreeIptvViewController, AddPlaylistFreeIptvViewModel>();

            set.Bind(this.doneBarButtonItem).To(bbi => bbi.AddPlaylistFreeIptv);

            set.Bind(this.playlistNameTextField).To(tf => tf.Name);
            // The placeholder path resolves to UsernameTextFieldPlaceholder, because nameof keeps
            // only the last member name.
            set.Bind(this.playlistNameTextField).For(tf => tf.Placeholder).To(nameof(Theme.AddPlaylistFreeIptvResources.UsernameTextFieldPlaceholder));

            set.Bind(this.playlistCountryValue).To(lbl => lbl.CountryName);

            // ItemsSource comes from AllCountriesAndSubdiv, and the next binding keeps
            // SelectedItem and SelectedCountryAndSubdiv in step.
            set.Bind(this.pickerViewModel).For(p => p.ItemsSource).To(vm => vm.AllCountriesAndSubdiv);

            set.Bind(this.pickerViewModel).For(p => p.SelectedItem).To(vm => vm.SelectedCountryAndSubdiv);

            // The text the picker shows for each item is bound to the view model's CountryName.
            set.Bind(this.pickerViewModel).For(p => p.ItemDisplayBinding).To(vm => vm.CountryName);

            set.Apply();
        }

        #endregion

        #region Events

        /// <summary>
        /// Closes the form sheet without running any view model command.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCloseClicked(object sender, EventArgs args)
        {
            this.DismissViewController(animated: true, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDoneClicked(object sender, EventArgs args)
        {
            this.ViewModel.AddCommand.Execute();
        }

        /// <summary>
        /// Tapping the country row ends editing in the name field, which closes its keyboard.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPlaylistCountryClicked(UITapGestureRecognizer x)
        {
            this.playlistNameTextField.ResignFirstResponder();
        }

        /// <summary>
        /// Raised by pickerViewModel when the selection changes; it resigns first responder on the
        /// country value label.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickerViewSelectedItemChanged(object sender, EventArgs args)
        {
            this.playlistCountryValue.ResignFirstResponder();
        }

        #endregion
    }
}
