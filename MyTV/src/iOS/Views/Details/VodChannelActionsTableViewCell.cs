/*
 * Table cell with the play, reminder, trailer, download-or-cancel and favourite actions of a VOD
 * channel detail screen. Assigning any of the command properties binds a button's tap to the
 * matching command on the cell's VodChannelDetailBaseViewModel data context. SetupViews creates
 * the favourite and download controls, and SetupBindings drives their state from the view model.
 * UpdateConstraints lays the row out once.
 */
using CoreGraphics;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Ios.Binding.Views;
using System;
using UIKit;

// ReSharper disable PossibleNullReferenceException
namespace MyTV.iOS.Views.Details
{
    // ReSharper disable once InconsistentNaming
    public partial class VodChannelActionsTableViewCell : MvxTableViewCell
    {
        /// <summary>
        /// The assigned value is ignored. If the button has no tap recognizer, the ?. skips the
        /// binding silently.
        /// </summary>
        public IMvxCommand PlayCommand { set => PlayButton.GetTapGestureRecognizer()?.CreateBinding(this).To((Core.ViewModels.VodChannelDetailBaseViewModel vm) => vm.PlayCommand).Apply(); }
        public IMvxCommand ReminderCommand { set => ReminderButton.GetTapGestureRecognizer()?.CreateBinding(this).To((Core.ViewModels.VodChannelDetailBaseViewModel vm) => vm.ToggleReminderCommand).Apply(); }
        public IMvxCommand TrailerCommand { set => TrailerButton.GetTapGestureRecognizer()?.CreateBinding(this).To((Core.ViewModels.VodChannelDetailBaseViewModel vm) => vm.PlayTrailerCommand).Apply(); }
        /// <summary>
        /// Download and cancel-download both bind the CancelOrDownloadButton recognizer, each to
        /// its own view-model command.
        /// </summary>
        public IMvxCommand DownloadCommand { set => CancelOrDownloadButton.GetTapGestureRecognizer()?.CreateBinding(this).To((Core.ViewModels.VodChannelDetailBaseViewModel vm) => vm.DownloadCommand).Apply(); }
        public IMvxCommand CancelDownloadCommand { set => CancelOrDownloadButton.GetTapGestureRecognizer()?.CreateBinding(this).To((Core.ViewModels.VodChannelDetailBaseViewModel vm) => vm.CancelDownloadCommand).Apply(); }
        public IMvxCommand FavouriteCommand { set => FavouriteButton.GetTapGestureRecognizer()?.CreateBinding(this).To((Core.ViewModels.VodChannelDetailBaseViewModel vm) => vm.ToggleFavouriteCommand).Apply(); }
        
        public UIButton FavouriteButton { get; private set; }
        public UIButton DownloadButton { get; private set; }
        public UIView DownloadView { get; private set; }
        public MelviTra.Components.iOS.Views.ProgressRingView ProgressRingView { get; private set; }
        public UIActivityIndicatorView ActivityIndicatorView { get; private set; }

        /// <summary>
        /// The constraintsSet guard adds constraints only on the first pass, because UIKit may call
        /// UpdateConstraints repeatedly and each call would stack duplicates.
        /// base.UpdateConstraints is called last, as UIKit expects.
        /// </summary>
        public override void UpdateConstraints()
        {
			if (!constraintsSet)
			{
				ActivityIndicatorView.WithSameSize(DownloadButton);
				ActivityIndicatorView.WithSameCenter(DownloadButton);
				ProgressRingView.WithSameCenter(DownloadButton);
				// The row is built from the right: favourite is pinned to the right edge at half
				// the shared offset, and download sits to its left with the same size and vertical
				// centre.
				DownloadButton.WithSameSize(FavouriteButton);
				DownloadButton.ToLeftOf(FavouriteButton, defaultOffset / 2);
				DownloadButton.WithSameCenterY(FavouriteButton);
				FavouriteButton.AtTopOf(ContentView, defaultOffset / 2);
				FavouriteButton.AtBottomOf(ContentView, defaultOffset / 2);
				FavouriteButton.AtRightOf(ContentView, defaultOffset / 2);
				// Play takes the left edge, and the download area fills the gap between play and
				// favourite.
				PlayButton.AtLeftOf(ContentView, defaultOffset / 2);
				PlayButton.ToLeftOf(DownloadView);
				PlayButton.AtTopOf(ContentView, defaultOffset / 2);
				PlayButton.AtBottomOf(ContentView, defaultOffset / 2);
				DownloadView.WithSameSize(ReminderButton);
				DownloadView.WithSameSize(TrailerButton);
				DownloadView.ToLeftOf(FavouriteButton);
				DownloadView.ToRightOf(PlayButton);
				DownloadView.AtBottomOf(ContentView, defaultOffset / 2);
				DownloadView.AtTopOf(ContentView, defaultOffset / 2);
				// Reminder and trailer are chained between the cancel-or-download button and the
				// download button.
				ReminderButton.ToLeftOf(TrailerButton);
				ReminderButton.ToRightOf(CancelOrDownloadButton);
				TrailerButton.ToRightOf(ReminderButton);
				TrailerButton.ToLeftOf(DownloadButton);
				constraintsSet = true;
			}
			base.UpdateConstraints();
        }
        
        private void Setup()
        {
        }

        private void SetupViews()
        {
            FavouriteButton = new UIButton();
            DownloadButton = new UIButton();
            DownloadView = new UIView().Configure(x => x.BackgroundColor = UIColor.Clear);
            // DownloadView was just created with an empty frame, so the ring built from its Bounds
            // also starts with an empty frame.
            ProgressRingView = new MelviTra.Components.iOS.Views.ProgressRingView(frame: DownloadView.Bounds);
            ActivityIndicatorView = new UIActivityIndicatorView();
            ContentView.AddSubviews(FavouriteButton, DownloadButton, DownloadView);
        }

        private void SetupBindings()
        {
            // The bindings read the cell's data context as a VodChannelDetailBaseViewModel. Named
            // converters such as FavouriteState and DownloadState turn view-model values into
            // control state.
            var set = this.CreateBindingSet<VodChannelActionsTableViewCell, Core.ViewModels.VodChannelDetailBaseViewModel>();
            set.Bind(PhotoImageView).For(x => x.ImagePath).To(vm => vm.ServiceItem.ImageUrl).WithConversion("MediaUrl");
            set.Bind(PhotoImageView).For(x => x.LoadingPlaceholderImagePath).To(vm => vm.ServiceItem.TechnicalName).WithConversion("LocalImage");
            set.Bind(FavouriteButton).For(x => x.State).To(vm => vm.IsFavourite).WithConversion("FavouriteState");
            set.Bind(FavouriteButton).For(x => x.TintColor).To(vm => vm.IsFavourite).WithConversion("FavouriteColor");
            set.Bind(DownloadButton).For(x => x.State).To(vm => vm.DownloadStatus).WithConversion("DownloadState");
            set.Bind(DownloadButton).For(x => x.Hidden).To(vm => vm.ServiceItem.AccessType).WithConversion("DownloadVisibility");
            set.Bind(CancelOrDownloadButton).For(x => x.State).To(vm => vm.DownloadStatus).WithConversion("DownloadState");
            // Inverts IsBusy, so the spinner shows only while busy.
            set.Bind(ActivityIndicatorView).For(x => x.Hidden).To(vm => vm.IsBusy).WithConversion(new TypeSafeValueConverter<bool, bool>(busy => !busy));
            // Hidden for a null status or NOTDOWNLOADED, and shown for any other status.
            set.Bind(DownloadView).For(x => x.Hidden).To(vm => vm.DownloadStatus).WithConversion(new TypeSafeValueConverter<MelviTra.ServiceModel.Core.Enums.DownloadStatus?, bool>(x => x == null || x.Value == MelviTra.ServiceModel.Core.Enums.DownloadStatus.NOTDOWNLOADED));
            set.Bind(ProgressRingView).For(x => x.Progress).To(vm => vm.DownloadProgress);
            set.Apply();
        }
    }
}
