/*
 * Presents a modal form sheet, registered for EditPlaylistUrlViewModel, where a playlist's name
 * and URL are changed. ViewDidLoad adds Cancel and Done bar buttons, then builds a name row and a
 * URL row from the edit-specific theme resources. It stacks the rows in a scrolling content area
 * and binds both fields to the view model. Return in the name field moves focus to the URL field,
 * and that field's Done key closes the keyboard. Cancel dismisses the sheet, while Done has a
 * command binding and a click handler that runs EditCommand.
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
    [MvxModalPresentation(WrapInNavigationController = true, ModalPresentationStyle = UIModalPresentationStyle.FormSheet, ViewModelType = typeof(EditPlaylistUrlViewModel))]
    public partial class EditPlaylistUrlViewController : MvxViewController<EditPlaylistUrlViewModel>
    {
        // Services and Components
        private ITheme theme;

        // UI
        private UIBarButtonItem closeBarButtonItem;
        /// <summary>
        /// Done bar button, bound to EditPlaylistUrl in SetupBindings and also wired to
        /// OnDoneClicked, which runs EditCommand.
        /// </summary>
        private UIBarButtonItem doneBarButtonItem;

        /// <summary>
        /// Created empty in LoadView; the rows are added to ContentView rather than directly to
        /// this view.
        /// </summary>
        private UIScrollView scrollView;

        /// <summary>
        /// Name row: a vertical stack that holds the name label above its text field.
        /// </summary>
        private UIStackView playlistNameStackView;
        private UILabel playlistNameLabel;
        private UITextField playlistNameTextField;

        /// <summary>
        /// URL row, second in the focus chain and the last field of the form.
        /// </summary>
        private UIStackView playlistUrlStackView;
        private UILabel playlistUrlLabel;
        private UITextField playlistUrlTextField;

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
            this.Title = this.Theme.EditPlaylistUrlResources.InitialViewTitle;
            // The helper creates the bar button, lets the lambda set its title and click handler,
            // then returns it for the field.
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

            // Both rows are built in order before SetupConstraints, which reads both stack views.
            this.SetupPlaylistNameViews();
            this.SetupPlaylistUrlViews();

            this.SetupConstraints();

            // Setup Bindings
            this.SetupBindings();
        }

        #region UI

        /// <summary>
        /// Builds the name row; its label and field styles come from EditPlaylistUrlResources, not
        /// from the add-form resources.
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
                    theme.EditPlaylistUrlResources.ApplyType(containingView: subview, label: lblSubview, editPlaylistUrlElement: EditPlaylistUrlElements.LblName);
                });
                this.playlistNameTextField = subview.AddArrangedSubview<UITextField, ITextField>(tfSubview =>
                {
                    tfSubview.ShouldReturnOnReturnButtonPressed(replaceReturnButtonWithDoneButton: true);
                    // Pressing Return in the name field moves focus straight on to the URL field.
                    tfSubview.WhenReturnButtonPressed(textFieldEventHandler: (x, y) =>
                    {
                        // The URL field is created later in SetupPlaylistUrlViews; this handler
                        // reads it only on a key press, after all setup has finished.
                        this.playlistUrlTextField.BecomeFirstResponder();
                    });

                    // Runs whenever editing ends, so the field always resigns first responder once
                    // focus leaves it.
                    tfSubview.WhenEditingEnds(textFieldEventHandler: (x, y) =>
                    {
                        // Dismiss the keyboard
                        tfSubview.ResignFirstResponder();
                    });
                    theme.EditPlaylistUrlResources.ApplyType(containingView: subview, textField: tfSubview, editPlaylistUrlElement: EditPlaylistUrlElements.TxtName);
                });

            }, caller: this.ContentView);
        }

        /// <summary>
        /// Builds the URL row; its Return key is set to Done and only closes the keyboard.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupPlaylistUrlViews()
        {
            this.playlistUrlStackView = this.ContentView.AddSubview<UIStackView>(subview =>
            {
                subview.TranslatesAutoresizingMaskIntoConstraints = false;
                subview.Axis = UILayoutConstraintAxis.Vertical;
                subview.Alignment = UIStackViewAlignment.Fill;
                subview.Distribution = UIStackViewDistribution.Fill;
                subview.Spacing = 5;

                this.playlistUrlLabel = subview.AddArrangedSubview<UILabel, ILabel>(lblSubview =>
                {
                    theme.EditPlaylistUrlResources.ApplyType(containingView: subview, label: lblSubview, editPlaylistUrlElement: EditPlaylistUrlElements.LblUrl);
                });
                this.playlistUrlTextField = subview.AddArrangedSubview<UITextField, ITextField>(tfSubview =>
                {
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
                    theme.EditPlaylistUrlResources.ApplyType(containingView: subview, textField: tfSubview, editPlaylistUrlElement: EditPlaylistUrlElements.TxtUrl);
                });

            }, caller: this.ContentView);
        }

        /// <summary>
        /// Name row at the content top, URL row directly below it and pinned to the content bottom,
        /// with each row fixed at RowHeight.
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

            // PlaylistUrl
            this.playlistUrlStackView.AddAnchoredConstraints(
                leadingTo: this.ContentView.LeadingAnchor,
                topTo: this.playlistNameStackView.BottomAnchor,
                trailingTo: this.ContentView.TrailingAnchor,
                bottomTo: this.ContentView.BottomAnchor
            );

            // Constraints: Rows
            this.playlistNameStackView.Constrain(nameof(this.playlistNameStackView.HeightAnchor),
                constant: Theme.EditPlaylistUrlResources.RowHeight);

            // Both rows share the same RowHeight from EditPlaylistUrlResources.
            this.playlistUrlStackView.Constrain(nameof(this.playlistUrlStackView.HeightAnchor),
                constant: Theme.EditPlaylistUrlResources.RowHeight);
        }

        #endregion

        #region Bindings

        /// <summary>
        /// Text of both fields binds to Name and Url, so values from the view model appear in the
        /// fields and edits flow back; the placeholders bind to the plain property names that
        /// nameof returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupBindings()
        {
            var set = this.CreateBindingSet<EditPlaylistUrlViewController, EditPlaylistUrlViewModel>();

            // The Done button is bound to EditPlaylistUrl, in addition to its Clicked handler.
            set.Bind(this.doneBarButtonItem).To(bbi => bbi.EditPlaylistUrl);

            set.Bind(this.playlistNameTextField).To(tf => tf.Name);
            set.Bind(this.playlistNameTextField).For(tf => tf.Placeholder).To(nameof(Theme.EditPlaylistUrlResources.NameTextFieldPlaceholder));

            set.Bind(this.playlistUrlTextField).To(tf => tf.Url);
            set.Bind(this.playlistUrlTextField).For(tf => tf.Placeholder).To(nameof(Theme.EditPlaylistUrlResources.UrlTextFieldPlaceholder));

            set.Apply();
        }

        #endregion

        #region Events

        /// <summary>
        /// Closes the sheet without running EditCommand.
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
