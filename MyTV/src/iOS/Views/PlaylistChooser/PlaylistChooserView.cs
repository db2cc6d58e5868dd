/*
 * Provides a full-size overlay with a dark blur that shows a table of playlists and fades in and
 * out. Nothing is built until the first ToggleVisibility call. Setup then adds the blur, a
 * vibrancy layer holding the table, and layout constraints, and leaves the view hidden, so the
 * first toggle always shows it. Choosing a playlist publishes a close message and passes the
 * chosen decorator to the playlist selector view model from the container.
 */
using MvvmCross;
using MvvmCross.Platforms.Ios.Binding.Views;
using MvvmCross.Plugin.Messenger;
using System;
using CoreGraphics;
using Foundation;
using MyTV.Core.Decorators;
using MyTV.Core.ViewModels;
using UIKit;

namespace MyTV.iOS.Views.PlaylistChooser
{
    /// <summary>
    /// Playlist chooser view.
    /// </summary>
    public class PlaylistChooserView : MvxView
    {
        /// <summary>
        /// One blur effect is shared by the blur view and by the vibrancy effect derived from it,
        /// so both match.
        /// </summary>
        private readonly UIBlurEffect blurVisualEffect = UIBlurEffect.FromStyle(UIBlurEffectStyle.Dark);
        private const double FadeOutDuration = 0.3f;
        private const double FadeInDuration = 0.3f;

        /// <summary>
        /// These stay null until the first Setup call. Setup treats a non-null blurView as "already
        /// built".
        /// </summary>
        private UIVisualEffectView blurView;
        private UIVisualEffectView vibrancyView;
        private UITableView tableView;

        /// <summary>
        /// Occurs when selection changed event.
        /// </summary>
        public event EventHandler SelectionChangedEvent;

        /// <summary>
        /// Gets the table view source.
        /// </summary>
        /// <value>The table view source.</value>
        public PlaylistChooserTableViewSource TableViewSource { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:MyTV.iOS.Views.PlaylistChooser.PlaylistChooserView"/> class.
        /// </summary>
        public PlaylistChooserView()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:MyTV.iOS.Views.PlaylistChooser.PlaylistChooserView"/> class.
        /// </summary>
        /// <param name="coder">Coder.</param>
        public PlaylistChooserView(NSCoder coder) : base(coder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:MyTV.iOS.Views.PlaylistChooser.PlaylistChooserView"/> class.
        /// </summary>
        /// <param name="frame">Frame.</param>
        public PlaylistChooserView(CGRect frame) : base(frame)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:MyTV.iOS.Views.PlaylistChooser.PlaylistChooserView"/> class.
        /// </summary>
        /// <param name="handle">Handle.</param>
        public PlaylistChooserView(IntPtr handle) : base(handle)
        {
        }

        /// <summary>
        /// Toggles the visibility of the view.
        /// </summary>
        public void ToggleVisibility()
        {
            // Setup needs a superview for its constraints, so the view must already be in a
            // hierarchy before the first toggle.
            Setup();

            // The current hidden state decides the direction: a hidden view fades in, and a
            // visible one fades out.
            var shouldShow = Hidden;
            if (shouldShow)
            {
                // The view is shown with zero alpha so the fade starts from fully transparent.
                Hidden = false;

                // Preparing container view.
                Alpha = 0.0f;
                tableView.Alpha = 0.0f;
            }

            // Animating.
            UIView.AnimateNotify(shouldShow ? FadeInDuration : FadeOutDuration, 0.0, UIViewAnimationOptions.CurveEaseInOut, () =>
            {
                Alpha = shouldShow ? 1.0f : 0.0f;
                tableView.Alpha = shouldShow ? 1.0f : 0.0f;
            }, completed =>
            {
                // Hidden is set only in the completion block, after the fade-out. The completed
                // flag is not checked.
                if (!shouldShow)
                {
                    Hidden = true;
                }
            });
        }

        private void Setup()
        {
            // Makes repeat calls do nothing, so toggling never adds subviews twice.
            if (blurView != null)
            {
                return;
            }

            // Adding blur.
            blurView = new UIVisualEffectView(blurVisualEffect)
            {
                Frame = Bounds
            };
            // The blur view is added first, so the vibrancy view added later lies above it.
            AddSubview(blurView);
            
            // Creating vibrancy effect.
            var vibrancyEffect = UIVibrancyEffect.FromBlurEffect(blurVisualEffect);
            // The blur and vibrancy views are sized once from the current Bounds and get no
            // constraints. Only this view and the table are constrained.
            vibrancyView = new UIVisualEffectView(vibrancyEffect)
            {
                Frame = Bounds
            };

            tableView = new UITableView
            {
                SeparatorStyle = UITableViewCellSeparatorStyle.None
            };
            tableView.Source = TableViewSource = new PlaylistChooserTableViewSource(tableView);
            // A selection made through the table source calls OnPlaylistSelected with the chosen
            // decorator.
            TableViewSource.TransitionConfiguration.ChangeAction = OnPlaylistSelected;
            vibrancyView.ContentView.AddSubview(tableView);

            AddSubview(vibrancyView);
            
            SetupConstraints();
            
            // Leaves the view hidden, so the toggle that triggered this call takes the fade-in
            // branch.
            Hidden = true;
        }

        private void OnPlaylistSelected(PlaylistDecorator decorator)
        {
            // Close page
            if (Mvx.IoCProvider.TryResolve<IMvxMessenger>(out var mvxMessenger))
            {
                // The close message is sent only when a messenger is registered, and it is sent
                // before the view model is updated.
                mvxMessenger.Publish(new PlaylistSelectorCloseMessage(this));
            }

            Mvx.IoCProvider.TryResolve<IPlaylistSelectorViewModel>(out var viewModel);
            // Passes the chosen playlist to the view model that the container returns.
            viewModel.PlaylistDecorator = decorator;
        }

        private void SetupConstraints()
        {
            // Turning this off lets the constraints below, rather than the autoresizing mask, set
            // the frame of this view and the table.
            this.TranslatesAutoresizingMaskIntoConstraints = false;
            tableView.TranslatesAutoresizingMaskIntoConstraints = false;

            // Pins this view to the left, right and top of its superview and gives it the same
            // height, with a multiplier of 1 and an offset of 0.
            this.Superview.AddConstraint(NSLayoutConstraint.Create(this, NSLayoutAttribute.Left, NSLayoutRelation.Equal, this.Superview, NSLayoutAttribute.Left, 1.0f, 0.0f));
            this.Superview.AddConstraint(NSLayoutConstraint.Create(this, NSLayoutAttribute.Right, NSLayoutRelation.Equal, this.Superview, NSLayoutAttribute.Right, 1.0f, 0.0f));
            this.Superview.AddConstraint(NSLayoutConstraint.Create(this, NSLayoutAttribute.Top, NSLayoutRelation.Equal, this.Superview, NSLayoutAttribute.Top, 1.0f, 0.0f));
            this.Superview.AddConstraint(NSLayoutConstraint.Create(this, NSLayoutAttribute.Height, NSLayoutRelation.Equal, this.Superview, NSLayoutAttribute.Height, 1.0f, 0.0f));

            // The table is constrained to the superview as well, not to the vibrancy view that
            // holds it, so it covers the same area as this view.
            this.Superview.AddConstraint(NSLayoutConstraint.Create(tableView, NSLayoutAttribute.Left, NSLayoutRelation.Equal, this.Superview, NSLayoutAttribute.Left, 1.0f, 0.0f));
            this.Superview.AddConstraint(NSLayoutConstraint.Create(tableView, NSLayoutAttribute.Right, NSLayoutRelation.Equal, this.Superview, NSLayoutAttribute.Right, 1.0f, 0.0f));
            this.Superview.AddConstraint(NSLayoutConstraint.Create(tableView, NSLayoutAttribute.Top, NSLayoutRelation.Equal, this.Superview, NSLayoutAttribute.Top, 1.0f, 0.0f));
            this.Superview.AddConstraint(NSLayoutConstraint.Create(tableView, NSLayoutAttribute.Height, NSLayoutRelation.Equal, this.Superview, NSLayoutAttribute.Height, 1.0f, 0.0f));
        }
    }
}
