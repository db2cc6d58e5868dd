/*
 * Collection cell for one downloaded movie, showing a thumbnail, title, file size and days left,
 * plus a switch that selects the item while editing. SetupViews adds the subviews, and
 * SetupBindings ties them to a MyDownloadViewModel. A tap anywhere on the cell flips that view
 * model's EditingSelected flag. UpdateConstraints lays the views out once but refreshes the switch
 * on every pass.
 */
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;
using CoreGraphics;
using MvvmCross.Binding.BindingContext;
using MyTV.Core.Decorators;
using MvvmCross.Commands;
using MyTV.DataModel.UICardEntities;
using FFImageLoading.Cross;
using MelviTra.Components.ViewModels;

namespace MyTV.iOS.Views.Downloads
{
    public partial class MovieDownloadCollectionViewCell : MvxCollectionViewCell
    {
        /// <summary>
        /// Bound to EditingMode, so the switch is visible only while editing.
        /// </summary>
        public bool Editing { set => ActionSwitch.Hidden = !value; }
        public bool EditingSelected { set => ActionSwitch.On = value; }

        public override void UpdateConstraints()
        {
            if (!constraintsSet)
            {
                // A local 16-point offset is used for every inset below except the switch's
                // 25-point right margin.
                var defaultOffset = 16f;
                ActivityIndicatorView.WithSameSize(ThumbnailPosterImageView);
                ActivityIndicatorView.WithSameCenter(ThumbnailPosterImageView);
                DownloadView.StretchToSuperview(edges: UIRectEdge.Left | UIRectEdge.Right);
                TitleLabel.AtLeftOf(DownloadView, defaultOffset);
                TitleLabel.Below(DownloadView, defaultOffset);
                TitleLabel.AtBottomOf(ContentView, defaultOffset);
                ThumbnailPosterImageView.AtLeftOf(ContentView, defaultOffset);
                ThumbnailPosterImageView.AtTopOf(ContentView, defaultOffset);
                ThumbnailPosterImageView.AtBottomOf(ContentView, defaultOffset);
                DownloadView.ToRightOf(ThumbnailPosterImageView);
                DownloadView.AtRightOf(ContentView, defaultOffset);
                DownloadSizeLabel.ToRightOf(TitleLabel);
                DownloadSizeLabel.WithSameVerticalCenter(TitleLabel);
                DayCounterLabel.ToRightOf(TitleLabel);
                DayCounterLabel.Below(DownloadSizeLabel);
                DayCounterLabel.WithSameLeft(DownloadSizeLabel);
                ActionSwitch.AtRightOf(ContentView, 25f);
                ActionSwitch.AtTopOf(ContentView, defaultOffset);
                ActionSwitch.AtBottomOf(ContentView, defaultOffset);
                constraintsSet = true;
            }
            // Runs on every constraint pass, not only the first, so the switch is refreshed each
            // time.
            ActionSwitch.Update();

            base.UpdateConstraints();
        }
        
        private void Setup()
        {

        }

        private void SetupViews()
        {
            AddSubviews(ThumbnailPosterImageView);
            AddSubviews(TitleLabel);
            DownloadView.AddSubviews(DownloadSizeLabel);
            DownloadView.AddSubviews(DayCounterLabel);
            AddSubviews(DownloadView);
            AddSubviews(ActionSwitch);
            ContentMode = UIViewContentMode.Center;
            ContentView.BackgroundColor = UIColor.Clear;
            BackgroundColor = UIColor.Clear;
            GradientLayer.NeedsDisplayOnBoundsChange = true;
            // Clipping is needed for the 5-point corner radius to trim the image itself.
            ThumbnailPosterImageView.Layer.CornerRadius = 5;
            ThumbnailPosterImageView.ClipsToBounds = true;
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet<MovieDownloadCollectionViewCell, MelviTra.Components.ViewModels.MyDownloadViewModel>();
            set.Bind(ThumbnailPosterImageView).For(i => i.ImagePath).To(vm => vm.PosterUrl);
            set.Bind(ThumbnailPosterImageView).For(i => i.LoadingPlaceholderImagePath).To(vm => vm.DefaultImageName);
            set.Bind(TitleLabel).To(vm => vm.Title);
            // Title and size labels are bound to Gone while EditingMode is true, so in edit mode
            // they drop out of the layout beside the switch.
            set.Bind(TitleLabel).For("Gone").To(vm => vm.EditingMode);
            set.Bind(DownloadSizeLabel).To(vm => vm.FileSize);
            set.Bind(DownloadSizeLabel).For("Gone").To(vm => vm.EditingMode);
            set.Bind(DayCounterLabel).To(vm => vm.DaysRemainingToExpire);
            set.Bind(this).For(v => v.Editing).To(vm => vm.EditingMode);
            set.Bind(this).For(v => v.EditingSelected).To(vm => vm.EditingSelected);
            set.Apply();
            // The recognizer sits on the whole cell, so a tap anywhere toggles selection.
            this.AddGestureRecognizer(new UITapGestureRecognizer(ToggleEditingSelected));
        }

        private void ToggleEditingSelected()
        {
            // Does nothing unless the data context is a MyDownloadViewModel. Otherwise it flips
            // EditingSelected and sets the switch directly with animation; for example, false
            // becomes true and the switch slides on.
            if (DataContext is MyDownloadViewModel vm)
            {
                vm.EditingSelected = !vm.EditingSelected;
                ActionSwitch.SetState(vm.EditingSelected, true);
            }
        }
    }
}
