/*
 * Builds a modal form sheet where the user enters four playlist fields: name, URL, username and
 * password. LoadView creates only the root view and a scroll view. ViewDidLoad then runs a fixed
 * sequence: title, Cancel and Done bar items, the content view layout, four label-and-field rows,
 * their constraints, and finally the bindings that carry field text and placeholders to and from
 * the view model. Each later step reads fields assigned by an earlier one, so the order cannot be
 * shuffled. The Return key walks focus from one field to the next; Done acts only through its
 * bound command, and Cancel closes the sheet directly.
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
using AutoMapper;
using Foundation;
using MyTV.Apple.Extensions.Controllers;
using MyTV.Apple.Shared.Mappers;
using MyTV.Core.ViewModels;
using MyTV.iOS.Extensions;
using MyTV.iOS.Styles;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using System;
using System.Runtime.CompilerServices;
using UIKit;

namespace MyTV.iOS.Views.Playlists
{
    [MvxModalPresentation(WrapInNavigationController = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet)]
    public partial class AddPlaylistXtreamCodesViewController : MvxViewController<AddPlaylistXtreamCodesViewModel>
    {
        // Services and Components
        private ITheme theme;
        private IMapper mapper;

        // UI
        private UIBarButtonItem closeBarButtonItem;
        /// <summary>
        /// Unlike the other forms, Done has no Clicked handler here, so its action comes only from
        /// the command bound in SetupBindings.
        /// </summary>
        private UIBarButtonItem doneBarButtonItem;

        /// <summary>
        /// Only added to View here; the rows go into ContentView, which SetupContentViewsLayout
        /// provides.
        /// </summary>
        private UIScrollView scrollView;

        /// <summary>
        /// The name row's views. The stack view is positioned in SetupConstraints, and the text
        /// field is bound in SetupBindings and starts the Return focus chain.
        /// </summary>
        private UIStackView playlistNameStackView;
        private UILabel playlistNameLabel;
        private UITextField playlistNameTextField;

        /// <summary>
        /// The URL row's views. Its text field is the second link in the focus chain and is bound
        /// to BaseUrlTextString.
        /// </summary>
        private UIStackView playlistUrlStackView;
        private UILabel playlistUrlLabel;
        private UITextField playlistUrlTextField;

        /// <summary>
        /// The username row's views. Its field is bound to UsernameTextString.
        /// </summary>
        private UIStackView playlistUsernameStackView;
        private UILabel playlistUsernameLabel;
        private UITextField playlistUsernameTextField;

        /// <summary>
        /// The password row's views. Its field ends the focus chain and is bound to
        /// PasswordTextString.
        /// </summary>
        private UIStackView playlistPasswordStackView;
        private UILabel playlistPasswordLabel;
        private UITextField playlistPasswordTextField;

        /// <summary>
        /// Creates nothing but the root view and the scroll view. ContentView, the rows and their
        /// constraints are all built later in ViewDidLoad.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void LoadView()
        {
            // DefaultTheme is read directly from ThemeFactory here, while ViewDidLoad reads
            // resources through the Theme property.
            this.View = new UIView { BackgroundColor = ThemeFactory.DefaultTheme.BackgroundColorSecondary }; // Main container

            this.scrollView = this.View.AddSubview<UIScrollView>();
        }

        /// <summary>
        /// The calls below build on one another. Rows need ContentView, constraints need every row,
        /// and bindings need the bar item and text fields to be assigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Setup UI
            this.Title = this.Theme.AddPlaylistXtreamCodesResources.InitialViewTitle;
            // Both bar items must exist before SetupBindings, which binds doneBarButtonItem.
            this.closeBarButtonItem = this.NavigationItem.SetLeftBarButtonItem<IBarButtonItem>(bbi =>
            {
                // The Cancel title comes from the shared CommonResources rather than the Xtream
                // Codes resources.
                bbi.SetTitle(UIControlState.Normal, this.Theme.CommonResources.Cancel);
                // OnCloseClicked is the only Clicked handler attached in this controller.
                bbi.Clicked += this.OnCloseClicked;
            });
            // Only a title is set in this lambda. The returned item is stored so that
            // SetupBindings can bind it to the view model command.
            this.doneBarButtonItem = this.NavigationItem.SetRightBarButtonItem<IBarButtonItem>(bbi =>
            {
                bbi.SetTitle(UIControlState.Normal, this.Theme.CommonResources.Done);
            });

            // The four row setups below add their stack views to ContentView.
            this.SetupContentViewsLayout(); // Must be setup before the ContentViews

            // Call order only sets subview order; the vertical placement comes from the anchors in
            // SetupConstraints.
            this.SetupPlaylistNameViews();
            this.SetupPlaylistUrlViews();
            this.SetupPlaylistUsernameViews();
            this.SetupPlaylistPasswordViews();

            // This must follow all four row setups, because each row's top anchor points at the
            // bottom anchor of the row above it.
            this.SetupConstraints();

            // Setup Bindings
            this.SetupBindings();
        }

        #region UI

        /// <summary>
        /// Adds the top row to ContentView: a vertical stack with the name label above the name
        /// text field, both styled through ApplyType with the Name elements.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupPlaylistNameViews()
        {
            // The configure lambda runs on the new stack view, and the configured view is returned
            // and stored in playlistNameStackView.
            this.playlistNameStackView = this.ContentView.AddSubview<UIStackView>(subview =>
            {
                // Autoresizing masks are turned off so that only the anchors added in
                // SetupConstraints place the row.
                subview.TranslatesAutoresizingMaskIntoConstraints = false;
                subview.Axis = UILayoutConstraintAxis.Vertical;
                subview.Alignment = UIStackViewAlignment.Fill;
                subview.Distribution = UIStackViewDistribution.Fill;
                // The 5-point gap sits between the label and the text field, inside the row's
                // fixed RowHeight.
                subview.Spacing = 5;

                // The label's text and look come from the LblName element, applied within the
                // stack view.
                this.playlistNameLabel = subview.AddArrangedSubview<UILabel, ILabel>(lblSubview =>
                {
                    theme.AddPlaylistXtreamCodesResources.ApplyType(containingView: subview, label: lblSubview, addPlaylistXtreamCodesElement: AddPlaylistXtreamCodesElements.LblName);
                });
                // The text field is configured inside this lambda, so its handlers capture
                // tfSubview rather than the field, which is not assigned until the lambda returns.
                this.playlistNameTextField = subview.AddArrangedSubview<UITextField, ITextField>(tfSubview =>
                {
                    // The return key reads Done but moves focus to the URL field rather than
                    // closing the keyboard.
                    tfSubview.ShouldReturnOnReturnButtonPressed(replaceReturnButtonWithDoneButton: true);
                    // The handler receives the sender and event arguments, and both are ignored.
                    tfSubview.WhenReturnButtonPressed(textFieldEventHandler: (x, y) =>
                    {
                        // The later fields are assigned by the setups that follow. Each is read
                        // only when Return is pressed, after all four rows exist.
                        this.playlistUrlTextField.BecomeFirstResponder();
                    });

                    // Whatever ends editing, the keyboard is always dismissed.
                    tfSubview.WhenEditingEnds(textFieldEventHandler: (x, y) =>
                    {
                        // Dismiss the keyboard
                        tfSubview.ResignFirstResponder();
                    });
                    // Styling is applied after the return-key and editing handlers are attached.
                    theme.AddPlaylistXtreamCodesResources.ApplyType(containingView: subview, textField: tfSubview, addPlaylistXtreamCodesElement: AddPlaylistXtreamCodesElements.TxtName);
                });

            }, caller: this.ContentView);
        }

        /// <summary>
        /// Adds the second row, built like the name row but with the URL elements. Its Return key
        /// passes focus to the username field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupPlaylistUrlViews()
        {
            // The stack view and its arranged subviews are set up exactly as in the name row.
            this.playlistUrlStackView = this.ContentView.AddSubview<UIStackView>(subview =>
            {
                subview.TranslatesAutoresizingMaskIntoConstraints = false;
                subview.Axis = UILayoutConstraintAxis.Vertical;
                subview.Alignment = UIStackViewAlignment.Fill;
                subview.Distribution = UIStackViewDistribution.Fill;
                subview.Spacing = 5;

                // The label takes its text and style from the LblUrl element.
                this.playlistUrlLabel = subview.AddArrangedSubview<UILabel, ILabel>(lblSubview =>
                {
                    theme.AddPlaylistXtreamCodesResources.ApplyType(containingView: subview, label: lblSubview, addPlaylistXtreamCodesElement: AddPlaylistXtreamCodesElements.LblUrl);
                });
                // The text field is stored in playlistUrlTextField, which the name field's Return
                // handler reads.
                this.playlistUrlTextField = subview.AddArrangedSubview<UITextField, ITextField>(tfSubview =>
                {
                    // As in the name row, the key is shown as Done even though pressing it moves
                    // focus on.
                    tfSubview.ShouldReturnOnReturnButtonPressed(replaceReturnButtonWithDoneButton: true);
                    tfSubview.WhenReturnButtonPressed(textFieldEventHandler: (x, y) =>
                    {
                        // Focus moves on in the chain name → URL → username → password.
                        this.playlistUsernameTextField.BecomeFirstResponder();
                    });

                    // Moving focus to the next field ends editing here, and this handler then
                    // resigns the field.
                    tfSubview.WhenEditingEnds(textFieldEventHandler: (x, y) =>
                    {
                        // Dismiss the keyboard
                        tfSubview.ResignFirstResponder();
                    });
                    // TxtUrl styles this field. Its text is bound to BaseUrlTextString, not to a
                    // property named Url.
                    theme.AddPlaylistXtreamCodesResources.ApplyType(containingView: subview, textField: tfSubview, addPlaylistXtreamCodesElement: AddPlaylistXtreamCodesElements.TxtUrl);
                });

            }, caller: this.ContentView);
        }

        /// <summary>
        /// Adds the third row, for the username. Its Return key passes focus to the password field.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupPlaylistUsernameViews()
        {
            // Same vertical stack and 5-point spacing as the other rows.
            this.playlistUsernameStackView = this.ContentView.AddSubview<UIStackView>(subview =>
            {
                subview.TranslatesAutoresizingMaskIntoConstraints = false;
                subview.Axis = UILayoutConstraintAxis.Vertical;
                subview.Alignment = UIStackViewAlignment.Fill;
                subview.Distribution = UIStackViewDistribution.Fill;
                subview.Spacing = 5;

                this.playlistUsernameLabel = subview.AddArrangedSubview<UILabel, ILabel>(lblSubview =>
                {
                    // The label takes its text and style from the LblUsername element.
                    theme.AddPlaylistXtreamCodesResources.ApplyType(containingView: subview, label: lblSubview, addPlaylistXtreamCodesElement: AddPlaylistXtreamCodesElements.LblUsername);
                });
                // Stored in playlistUsernameTextField, which the URL field's Return handler reads.
                this.playlistUsernameTextField = subview.AddArrangedSubview<UITextField, ITextField>(tfSubview =>
                {
                    // The Done-style key here still advances focus rather than closing the form.
                    tfSubview.ShouldReturnOnReturnButtonPressed(replaceReturnButtonWithDoneButton: true);
                    tfSubview.WhenReturnButtonPressed(textFieldEventHandler: (x, y) =>
                    {
                        // The password field is the end of the focus chain.
                        this.playlistPasswordTextField.BecomeFirstResponder();
                    });

                    // Resigns the field whenever its editing ends, including when focus moves to
                    // the password field.
                    tfSubview.WhenEditingEnds(textFieldEventHandler: (x, y) =>
                    {
                        // Dismiss the keyboard
                        tfSubview.ResignFirstResponder();
                    });
                    // TxtUsername styles this field, and its text is bound to UsernameTextString.
                    theme.AddPlaylistXtreamCodesResources.ApplyType(containingView: subview, textField: tfSubview, addPlaylistXtreamCodesElement: AddPlaylistXtreamCodesElements.TxtUsername);
                });

            }, caller: this.ContentView);
        }

        /// <summary>
        /// Adds the last row, for the password. Its Return key ends the focus chain instead of
        /// moving on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupPlaylistPasswordViews()
        {
            // This stack view is the one pinned to ContentView's bottom in SetupConstraints.
            this.playlistPasswordStackView = this.ContentView.AddSubview<UIStackView>(subview =>
            {
                subview.TranslatesAutoresizingMaskIntoConstraints = false;
                subview.Axis = UILayoutConstraintAxis.Vertical;
                subview.Alignment = UIStackViewAlignment.Fill;
                subview.Distribution = UIStackViewDistribution.Fill;
                subview.Spacing = 5;

                // The label takes its text and style from the LblPassword element.
                this.playlistPasswordLabel = subview.AddArrangedSubview<UILabel, ILabel>(lblSubview =>
                {
                    theme.AddPlaylistXtreamCodesResources.ApplyType(containingView: subview, label: lblSubview, addPlaylistXtreamCodesElement: AddPlaylistXtreamCodesElements.LblPassword);
                });
                // Stored in playlistPasswordTextField, which the username field's Return handler
                // reads.
                this.playlistPasswordTextField = subview.AddArrangedSubview<UITextField, ITextField>(tfSubview =>
                {
                    // The last field keeps a plain Done key that only dismisses the keyboard; it
                    // does not submit the form.
                    tfSubview.SetChangeReturnKey(returnKeyType: UIReturnKeyType.Done);
                    // Resigning here ends editing, which also fires the WhenEditingEnds handler
                    // attached below.
                    tfSubview.WhenReturnButtonPressed(textFieldEventHandler: (x, y) =>
                    {
                        tfSubview.ResignFirstResponder();
                    });

                    tfSubview.WhenEditingEnds(textFieldEventHandler: (x, y) =>
                    {
                        // Dismiss the keyboard
                        tfSubview.ResignFirstResponder();
                    });
                    // TxtPassword styles this field, and its text is bound to PasswordTextString.
                    theme.AddPlaylistXtreamCodesResources.ApplyType(containingView: subview, textField: tfSubview, addPlaylistXtreamCodesElement: AddPlaylistXtreamCodesElements.TxtPassword);
                });

            }, caller: this.ContentView);
        }

        /// <summary>
        /// Rows stack top to bottom: name, URL, username, then password pinned to ContentView's
        /// bottom, which gives ContentView its height. With a RowHeight of 70 the content is 4 × 70
        /// = 280 points tall.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupConstraints()
        {
            // ContentView gets its own constraints first, before any row is anchored to it.
            this.SetupContentViewsConstraints();

            // PlaylistName
            this.playlistNameStackView.AddAnchoredConstraints(
                leadingTo: this.ContentView.LeadingAnchor,
                topTo: this.ContentView.TopAnchor,
                trailingTo: this.ContentView.TrailingAnchor,
                bottomTo: null
            );

            // PlaylistUrl
            this.playlistUrlStackView.AddAnchoredConstraints(
                leadingTo: this.ContentView.LeadingAnchor,
                topTo: this.playlistNameStackView.BottomAnchor,
                trailingTo: this.ContentView.TrailingAnchor,
                bottomTo: null
            );

            // PlaylistUsername
            this.playlistUsernameStackView.AddAnchoredConstraints(
                leadingTo: this.ContentView.LeadingAnchor,
                topTo: this.playlistUrlStackView.BottomAnchor,
                trailingTo: this.ContentView.TrailingAnchor,
                bottomTo: null
            );

            // PlaylistPassword
            this.playlistPasswordStackView.AddAnchoredConstraints(
                leadingTo: this.ContentView.LeadingAnchor,
                topTo: this.playlistUsernameStackView.BottomAnchor,
                trailingTo: this.ContentView.TrailingAnchor,
                bottomTo: this.ContentView.BottomAnchor
            );

            // Constraints: Rows
            this.playlistNameStackView.Constrain(nameof(this.playlistNameStackView.HeightAnchor),
                constant: Theme.AddPlaylistXtreamCodesResources.RowHeight);

            // Every row has the same fixed height from AddPlaylistXtreamCodesResources. Changing
            // RowHeight therefore changes all four rows and the total content height together.
            this.playlistUrlStackView.Constrain(nameof(this.playlistUrlStackView.HeightAnchor),
                constant: Theme.AddPlaylistXtreamCodesResources.RowHeight);

            // Same RowHeight constant as the other rows.
            this.playlistUsernameStackView.Constrain(nameof(this.playlistUsernameStackView.HeightAnchor),
                constant: Theme.AddPlaylistXtreamCodesResources.RowHeight);

            // This height, together with the bottom anchor, closes the chain that sets
            // ContentView's height.
            this.playlistPasswordStackView.Constrain(nameof(this.playlistPasswordStackView.HeightAnchor),
                constant: Theme.AddPlaylistXtreamCodesResources.RowHeight);
        }

        #endregion

        #region Bindings

        /// <summary>
        /// Declares every view-to-view-model link for the form in one binding set: the Done
        /// command, four text values and four placeholders.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupBindings()
        {
            // The view model type given here must match the controller's generic argument, so that
            // the lambdas below resolve against AddPlaylistXtreamCodesViewModel.
            var set = this.CreateBindingSet<AddPlaylistXtreamCodesViewController, AddPlaylistXtreamCodesViewModel>();

            // This binding is the only path from the Done button to the view model.
            set.Bind(this.doneBarButtonItem).To(bbi => bbi.AddPlaylistXtreamCodes);

            // A UITextField's default binding is its text, so edits flow into Name, Url, Username
            // and Password.
            set.Bind(this.playlistNameTextField).To(tf => tf.Name);
            // nameof yields only the member name, so each placeholder path is resolved on the view
            // model, not on Theme.
            set.Bind(this.playlistNameTextField).For(tf => tf.Placeholder).To(nameof(Theme.AddPlaylistXtreamCodesResources.NameTextFieldPlaceholder));

            // The URL field is bound to BaseUrlTextString, unlike the Url property used by the
            // other URL forms.
            set.Bind(this.playlistUrlTextField).To(tf => tf.BaseUrlTextString);
            set.Bind(this.playlistUrlTextField).For(tf => tf.Placeholder).To(nameof(Theme.AddPlaylistXtreamCodesResources.UrlTextFieldPlaceholder));

            // Username edits flow into UsernameTextString.
            set.Bind(this.playlistUsernameTextField).To(tf => tf.UsernameTextString);
            set.Bind(this.playlistUsernameTextField).For(tf => tf.Placeholder).To(nameof(Theme.AddPlaylistXtreamCodesResources.UsernameTextFieldPlaceholder));

            // Password edits flow into PasswordTextString.
            set.Bind(this.playlistPasswordTextField).To(tf => tf.PasswordTextString);
            set.Bind(this.playlistPasswordTextField).For(tf => tf.Placeholder).To(nameof(Theme.AddPlaylistXtreamCodesResources.PasswordTextFieldPlaceholder));

            // Apply is called once, after every binding in the set has been declared.
            set.Apply();
        }

        #endregion

        #region Events

        /// <summary>
        /// Attached to Cancel in ViewDidLoad. No command runs, so whatever the bindings have
        /// already written into the view model is left as it is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCloseClicked(object sender, EventArgs args)
        {
            // Cancel closes the sheet directly, without going through the view model.
            this.DismissViewController(animated: true, null);
        }

        #endregion
    }
}
