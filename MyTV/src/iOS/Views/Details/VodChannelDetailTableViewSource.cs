/*
 * Table source for the VOD channel detail screen. It forwards command and state properties onto
 * its viewModel and configures each detail cell. The Configure methods hand the view model's
 * commands to the cells, whose setters turn them into tap bindings, and they style the title and
 * description labels. UpdateActionsTableViewCell copies the actions cell's progress and favourite
 * state back into the view model.
 */
using MvvmCross.Commands;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;
using Foundation;
using System;
using System.Linq;
using MelviTra.Components.Apple.TableView.Sources;
using CoreGraphics;
using MyTV.Core.Decorators;
using MelviTra.Components.Apple.TableView.Cells;

namespace MyTV.iOS.Views.Details
{
    public partial class VodChannelDetailTableViewSource : LoadableEntityTableViewSource
    {
        /// <summary>
        /// Each setter writes straight through to viewModel, so viewModel must be set before any of
        /// them is assigned.
        /// </summary>
        public IMvxCommand OpenPosterCommand { set => viewModel.OpenPosterCommand = value; }
        public IMvxCommand CloseCommand { set => viewModel.CloseCommand = value; }
        public IMvxCommand PlayCommand { set => viewModel.PlayCommand = value; }
        public IMvxCommand ReminderCommand { set => viewModel.ToggleReminderCommand = value; }
        public IMvxCommand TrailerCommand { set => viewModel.PlayTrailerCommand = value; }
        public IMvxCommand DownloadCommand { set => viewModel.DownloadCommand = value; }
        public IMvxCommand CancelDownloadCommand { set => viewModel.CancelDownloadCommand = value; }
        public IMvxCommand FavouriteCommand { set => viewModel.ToggleFavouriteCommand = value; }
        public MelviTra.ServiceModel.Core.Enums.DownloadStatus? DownloadStatus { set => viewModel.DownloadStatus = value; }
        public double DownloadProgress { set => viewModel.DownloadProgress = value; }
        public bool IsFavourite { set => viewModel.IsFavourite = value; }

        private void ConfigureCloseViewCell(VodChannelCloseTableViewCell cell) => cell.CloseCommand = viewModel.CloseCommand;

        private static void ConfigureTitleViewCell(BaseSingleLabelTableViewCell cell, VodChannelDecorator item)
        {
            cell.LabelText = item.Title;
            // Title text is fully opaque white, while the description uses 0.76 alpha to appear
            // dimmer.
            cell.MainLabel.TextColor = UIColor.White.GetColor(alpha: 1f);
            cell.MainLabel.Font = UIFont.FromName(name: "HelveticaNeue-Medium", size: 22f);
            cell.UpdateConstraints();
        }

        private static void ConfigureDescriptionViewCell(BaseSingleLabelTableViewCell cell, VodChannelDecorator item)
        {
            // Only the first TitleDescription entry is shown. An empty list gives a null label
            // text.
            cell.LabelText = item.TitleDescription.FirstOrDefault()?.Description;
            cell.MainLabel.TextColor = UIColor.White.GetColor(alpha: 0.76f);
            cell.MainLabel.Font = UIFont.FromName(name: "HelveticaNeue", size: 16f);
            cell.UpdateConstraints();
        }

        private void ConfigurePosterViewCell(VodChannelPosterTableViewCell cell, VodChannelDecorator item)
        {
            cell.OpenPosterCommand = viewModel.OpenPosterCommand;
        }

        private void ConfigureActionViewCell(VodChannelActionsTableViewCell cell)
        {
            // The cell's setters ignore these values and bind its buttons to the same-named
            // commands of the cell's own data context.
            cell.PlayCommand = viewModel.PlayCommand;
            cell.ReminderCommand = viewModel.ToggleReminderCommand;
            cell.TrailerCommand = viewModel.PlayTrailerCommand;
            cell.DownloadCommand = viewModel.DownloadCommand;
            cell.CancelDownloadCommand = viewModel.CancelDownloadCommand;
            cell.FavouriteCommand = viewModel.ToggleFavouriteCommand;
        }

        private void UpdateActionsTableViewCell(VodChannelActionsTableViewCell cell)
        {
            // Reads state back from the cell: the ring's progress and the favourite button's
            // Selected flag flow into the view model through this class's setters.
            DownloadProgress = cell.ProgressRingView.Progress;
            IsFavourite = cell.FavouriteButton.Selected;
        }
    }
}
