/*
 * Presents a modal form sheet inside a navigation controller, where a playlist is entered as a
 * name, a code and a password. ViewDidLoad adds Cancel and Done bar buttons and sets up a
 * scrolling content area. It then builds one vertical stack per field, each a label over a text
 * field, chains the stacks from top to bottom and binds each field's text and placeholder to the
 * view model. Pressing Return moves focus from the name field to the code field and then to the
 * password field, whose Done key only closes the keyboard. Cancel dismisses the sheet; Done has a
 * command binding and also a click handler that runs EditCommand.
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
using MyTV.Apple.Extensions.Controllers;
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
    public partial class AddPlaylistCodeViewController : MvxViewController<AddPlaylistCodeViewModel>
    {
        // Services and Components
        private ITheme theme;

        // UI
        private UIBarButtonItem closeBarButtonItem;
        /// <summary>
        /// Done bar button, bound to the view model's EditPlaylistCommand in SetupBindings and also
        /// wired to OnDoneClicked.
        /// </summary>
        private UIBarButtonItem doneBarButtonItem;

        /// <summary>
        /// Created empty in LoadView; the field rows are added to ContentView rather than directly
        /// to this view.
        /// </summary>
        private UIScrollView scrollView;

        /// <summary>
        /// Name row: a vertical stack that holds the name label above its text field.
        /// </summary>
        private UIStackView playlistNameStackView;
        private UILabel playlistNameLabel;
        private UITextField playlistNameTextField;

        /// <summary>
        /// Code row, laid out like the name row; its text field receives focus when Return is
        /// pressed in the name field.
        /// </summary>
        private UIStackView playlistCodeStackView;
        private UILabel playlistCodeLabel;
        private UITextField playlistCodeTextField;

        /// <summary>
        /// Password row, the last in the focus chain; its Return key is shown as Done and only
        /// hides the keyboard.
        /// </summary>
        private UIStackView playlistPwdStackView;
        private UILabel playlistPwdLabel;
        private UITextField playlistPwdTextField;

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
            this.Title = this.Theme.AddPlaylistCodeResources.InitialViewTitle;
            // SetLeftBarButtonItem creates the item, lets the lambda set its title and click
            // handler, and returns it so it can be stored in the field.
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

            // The rows must be built before SetupConstraints, which reads all three stack views;
            // their vertical order comes from the anchors set there, not from the order of these
            // calls.
            this.SetupPlaylistNameViews();
            this.SetupPlaylistCodeViews();
            this.SetupPlaylistPwdViews();

            // Runs after every row exists, because it anchors each row to the bottom of the row
            // above it.
            this.SetupConstraints();

            // Setup Bindings
            this.SetupBindings();
        }

        #region UI

        /// <summary>
        /// Builds the name row: a label and a text field stacked vertically 5 points apart, both
        /// styled through the theme's AddPlaylistCode resources.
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
                    theme.AddPlaylistCodeResources.ApplyType(containingView: subview, label: lblSubview, addPlaylistCodeElement: AddPlaylistCodeElements.LblName);
                });
                this.playlistNameTextField = subview.AddArrangedSubview<UITextField, ITextField>(tfSubview =>
                {
                    // Sets up the Return key, shown as Done, before the handler that reacts to it
                    // is registered.
                    tfSubview.ShouldReturnOnReturnButtonPressed(replaceReturnButtonWithDoneButton: true);
                    tfSubview.WhenReturnButtonPressed(textFieldEventHandler: (x, y) =>
                    {
                        // Moves focus to the code field; that field is created later in
                        // SetupPlaylistCodeViews, but this handler reads it only when Return is
                        // pressed, after all setup has finished.
                        this.playlistCodeTextField.BecomeFirstResponder();
                    });

                    // Runs whenever editing ends, including when focus moves on, so this field
                    // always gives up first responder afterwards.
                    tfSubview.WhenEditingEnds(textFieldEventHandler: (x, y) =>
                    {
                        // Dismiss the keyboard
                        tfSubview.ResignFirstResponder();
                    });
                    theme.AddPlaylistCodeResources.ApplyType(containingView: subview, textField: tfSubview, addPlaylistCodeElement: AddPlaylistCodeElements.TxtName);
                });

            }, caller: this.ContentView);
        }

        /// <summary>
        /// Builds the code row in the same way as the name row, using the code label and text field
        /// elements.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupPlaylistCodeViews()
        {
            this.playlistCodeStackView = this.ContentView.AddSubview<UIStackView>(subview =>
            {
                subview.TranslatesAutoresizingMaskIntoConstraints = false;
                subview.Axis = UILayoutConstraintAxis.Vertical;
                subview.Alignment = UIStackViewAlignment.Fill;
                subview.Distribution = UIStackViewDistribution.Fill;
                subview.Spacing = 5;

                this.playlistCodeLabel = subview.AddArrangedSubview<UILabel, ILabel>(lblSubview =>
                {
                    theme.AddPlaylistCodeResources.ApplyType(containingView: subview, label: lblSubview, addPlaylistCodeElement: AddPlaylistCodeElements.LblCode);
                });
                this.playlistCodeTextField = subview.AddArrangedSubview<UITextField, ITextField>(tfSubview =>
                {
                    tfSubview.ShouldReturnOnReturnButtonPressed(replaceReturnButtonWithDoneButton: true);
                    tfSubview.WhenReturnButtonPressed(textFieldEventHandler: (x, y) =>
                    {
                        // Passes focus on to the password field, the last field in the chain.
                        this.playlistPwdTextField.BecomeFirstResponder();
                    });

                    tfSubview.WhenEditingEnds(textFieldEventHandler: (x, y) =>
                    {
                        // Dismiss the keyboard
                        tfSubview.ResignFirstResponder();
                    });
                    theme.AddPlaylistCodeResources.ApplyType(containingView: subview, textField: tfSubview, addPlaylistCodeElement: AddPlaylistCodeElements.TxtCode);
                });

            }, caller: this.ContentView);
        }

        /// <summary>
        /// Builds the password row; unlike the other two rows, its Return key only closes the
        /// keyboard.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupPlaylistPwdViews()
        {
            this.playlistPwdStackView = this.ContentView.AddSubview<UIStackView>(subview =>
            {
                subview.TranslatesAutoresizingMaskIntoConstraints = false;
                subview.Axis = UILayoutConstraintAxis.Vertical;
                subview.Alignment = UIStackViewAlignment.Fill;
                subview.Distribution = UIStackViewDistribution.Fill;
                subview.Spacing = 5;

                this.playlistPwdLabel = subview.AddArrangedSubview<UILabel, ILabel>(lblSubview =>
                {
                    theme.AddPlaylistCodeResources.ApplyType(containingView: subview, label: lblSubview, addPlaylistCodeElement: AddPlaylistCodeElements.LblPwd);
                });
                this.playlistPwdTextField = subview.AddArrangedSubview<UITextField, ITextField>(tfSubview =>
                {
                    // The Return key is set to Done directly because no field follows this one.
                    tfSubview.SetChangeReturnKey(returnKeyType: UIReturnKeyType.Done);
                    tfSubview.WhenReturnButtonPressed(textFieldEventHandler: (x, y) =>
                    {
                        tfSubview.ResignFirstResponder();
                    });

                    tfSubview.WhenEditingEnds(textFieldEventHandler: (x, y) =>
                    {
                        // Dismiss the keyboard
                        tfSubview.ResignFirstResponder();
                    });
                    theme.AddPlaylistCodeResources.ApplyType(containingView: subview, textField: tfSubview, addPlaylistCodeElement: AddPlaylistCodeElements.TxtPwd);
                });

            }, caller: this.ContentView);
        }

        /// <summary>
        /// Places the rows as a vertical chain: name pinned to the content top, code under name,
        /// and password under code and pinned to the content bottom, so the content height follows
        /// from the three rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupConstraints()
        {
            // Constrains the content area first, since every row below is anchored to it.
            this.SetupContentViewsConstraints();

            // PlaylistName
            this.playlistNameStackView.AddAnchoredConstraints(
                leadingTo: this.ContentView.LeadingAnchor,
                topTo: this.ContentView.TopAnchor,
                trailingTo: this.ContentView.TrailingAnchor,
                bottomTo: null
            );

            // PlaylistCode
            this.playlistCodeStackView.AddAnchoredConstraints(
                leadingTo: this.ContentView.LeadingAnchor,
                topTo: this.playlistNameStackView.BottomAnchor,
                trailingTo: this.ContentView.TrailingAnchor,
                bottomTo: null
            );

            // PlaylistPwd
            this.playlistPwdStackView.AddAnchoredConstraints(
                leadingTo: this.ContentView.LeadingAnchor,
                topTo: this.playlistCodeStackView.BottomAnchor,
                trailingTo: this.ContentView.TrailingAnchor,
                bottomTo: this.ContentView.BottomAnchor
            );

            // Constraints: Rows
            this.playlistNameStackView.Constrain(nameof(this.playlistNameStackView.HeightAnchor),
                constant: Theme.AddPlaylistCodeResources.RowHeight);

            // Each row gets the same fixed height from RowHeight; the anchor is passed to
            // Constrain by its property name through nameof.
            this.playlistCodeStackView.Constrain(nameof(this.playlistCodeStackView.HeightAnchor),
                constant: Theme.AddPlaylistCodeResources.RowHeight);

            this.playlistPwdStackView.Constrain(nameof(this.playlistPwdStackView.HeightAnchor),
                constant: Theme.AddPlaylistCodeResources.RowHeight);
        }

        #endregion

        #region Bindings

        /// <summary>
        /// Collects every binding for this controller; none of them takes effect until Apply runs
        /// at the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupBindings()
        {
            var set = this.CreateBindingSet<AddPlaylistCodeViewController, AddPlaylistCodeViewModel>();

            // Binds the Done button to EditPlaylistCommand, in addition to its Clicked handler.
            set.Bind(this.doneBarButtonItem).To(bbi => bbi.EditPlaylistCommand);

            // Two-way text binding for the name; on the next line the placeholder is bound to a
            // path built with nameof, which gives only the last member name,
            // NameTextFieldPlaceholder.
            set.Bind(this.playlistNameTextField).To(tf => tf.Name);
            set.Bind(this.playlistNameTextField).For(tf => tf.Placeholder).To(nameof(Theme.AddPlaylistCodeResources.NameTextFieldPlaceholder));

            // Code text binds to Code, and its placeholder binds to CodeTextFieldPlaceholder,
            // resolved against the view model.
            set.Bind(this.playlistCodeTextField).To(tf => tf.Code);
            set.Bind(this.playlistCodeTextField).For(tf => tf.Placeholder).To(nameof(Theme.AddPlaylistCodeResources.CodeTextFieldPlaceholder));

            // Password text binds to Pwd, and its placeholder binds to PwdTextFieldPlaceholder.
            set.Bind(this.playlistPwdTextField).To(tf => tf.Pwd);
            set.Bind(this.playlistPwdTextField).For(tf => tf.Placeholder).To(nameof(Theme.AddPlaylistCodeResources.PwdTextFieldPlaceholder));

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
            this.ViewModel.EditCommand.Execute();
        }

        #endregion
    }
}
