/*
 * Shows a channel list for zapping in a blurred panel that covers the right quarter of the view,
 * and reports each tapped channel through the MvvmCross messenger. Setup resolves the services,
 * builds the nesting of table inside vibrancy view inside blur view inside this view, and hooks
 * row selection, and SetupConstraints then lays that nesting out. Setting CurrentChannel fills the
 * list through ReloadData, and the selected row is highlighted. CurrentSection is only stored, and
 * it is attached to every ZappingMessage sent on selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelviTra.Components.Apple.TableView.Cells;
using MelviTra.Components.Apple.TableView.Sources;
using MelviTra.Contracts.Core.Player;
using CoreGraphics;
using Foundation;
using MyTV.Core.Constants;
using MyTV.Core.Decorators;
using MyTV.Core.Models;
using MyTV.DataModel.Contracts;
using MyTV.iOS.Views.Cells.TVGuide;
using MyTV.ServiceModel;
using MvvmCross.Platforms.Ios.Binding.Views;
using MvvmCross.Plugin.Messenger;
using UIKit;
using Layout = MelviTra.Components.Apple.Constants.Layout;
using Localizations = MelviTra.Contracts.Core.Localizations.Localizations;

namespace MyTV.Apple.Shared.Views.Zapping
{
    public class MyTVZappingView : MvxView
    {
        private readonly UIBlurEffect blurVisualEffect = UIBlurEffect.FromStyle(UIBlurEffectStyle.Dark);
        private UIVisualEffectView blurView;
        private UIVisualEffectView vibrancyView;
        private LoadableEntityTableViewSource tableViewSource;
        private UITableView tableView;
        private IPlayerManager playerManager;
        private IChannelQuery channelQuery;
        /// <summary>
        /// The channel set through CurrentChannel; ReloadData compares against its Id to find the
        /// row to select.
        /// </summary>
        private Channel currentChannel;
        /// <summary>
        /// Stored only so OnChannelSelected can put it into the published message; setting it does
        /// not reload the list.
        /// </summary>
        private Section currentSection;

        public Channel CurrentChannel
        {
            set
            {
                currentChannel = value;
                // Each assignment reloads, including one that repeats the same channel.
                ReloadData();
            }
        }

        public Section CurrentSection
        {
            set
            {
                currentSection = value;
            }
        }

        public MyTVZappingView()
        {
            Setup();
            SetupConstraints();
        }

        public MyTVZappingView(NSCoder coder)
            : base(coder)
        {
            Setup();
            SetupConstraints();
        }

        public MyTVZappingView(CGRect frame)
            : base(frame)
        {
            Setup();
            SetupConstraints();
        }

        public MyTVZappingView(IntPtr handle)
            : base(handle)
        {
            Setup();
            SetupConstraints();
        }

        /// <summary>
        /// Builds the list again from every channel the query returns and then selects and centres
        /// the row whose Id matches the current channel. It does nothing until a current channel
        /// has been set.
        /// </summary>
        private async void ReloadData()
        {
            if (currentChannel is null)
            {
                return;
            }

            var channelContentModel = new List<LiveChannelDecorator>();
            var channels = await channelQuery.GetAllAsync();

            foreach (var c in channels)
            {
                channelContentModel.Add(new LiveChannelDecorator(c));
            }

            // When no channel matches, FirstOrDefault gives null and IndexOf then returns -1,
            // because the list holds only newly made decorators, so the selection step below is
            // skipped.
            var channel = channelContentModel.FirstOrDefault(c => c.Channel.Id == currentChannel.Id);
            var index = channelContentModel.IndexOf(channel);
            tableViewSource.ItemsSource = channelContentModel;
            tableView.ReloadData();

            // For example, a match at position 12 of 40 selects row 12 of section 0 and scrolls it
            // to the vertical middle without animation.
            if (index >= 0)
            {
                var indexPath = NSIndexPath.FromItemSection(index, 0);
                tableView.SelectRow(indexPath, false, UITableViewScrollPosition.Middle);
                tableView.ScrollToRow(indexPath, UITableViewScrollPosition.Middle, false);
            }
        }

        private void Setup()
        {
            // Both services come from the shared MvvmCross IoC container when the view is built,
            // not when it is used.
            playerManager = MelviTra.Contracts.Core.Mvx.IoC.Resolve<IPlayerManager>();
            channelQuery = MelviTra.Contracts.Core.Mvx.IoC.Resolve<IChannelQuery>();

            blurView = new UIVisualEffectView(blurVisualEffect)
            {
                Alpha = 0.9f,
                TranslatesAutoresizingMaskIntoConstraints = false
            };

            tableView = new UITableView()
            {
                RowHeight = EPGGuideCell.RowHeight,
                SeparatorColor = MyTV.Core.Constants.Color.CellSeparator,
                SeparatorInset = new UIEdgeInsets(0, Layout.DefaultMyTvCellLeftOffset, 0, 0),
                BackgroundColor = Color.EpgBackground,
                TranslatesAutoresizingMaskIntoConstraints = false,
                Hidden = true,
                AllowsSelection = true
            };
            // Rows are bound with the EPG guide cell binder. The empty state is given a callback
            // that does nothing.
            tableViewSource = new LoadableEntityTableViewSource(
                tableView,
                new EPGGuideCell.Binder(),
                new EmptyState(() => { })
            );
            tableViewSource.RowSelected += OnChannelSelected;
            tableView.Source = tableViewSource;

            vibrancyView = new UIVisualEffectView(UIVibrancyEffect.FromBlurEffect(blurVisualEffect))
            {
                TranslatesAutoresizingMaskIntoConstraints = false,
            };

            // The table goes into the vibrancy view's ContentView, which in turn goes into the
            // blur's ContentView, so the table is drawn over the blur.
            vibrancyView.ContentView.AddSubview(tableView);

            blurView.ContentView.AddSubview(vibrancyView);

            Add(blurView);
        }

        private void SetupConstraints()
        {
            blurView.TopAnchor.ConstraintEqualTo(TopAnchor).Active = true;
            blurView.RightAnchor.ConstraintEqualTo(RightAnchor).Active = true;
            blurView.BottomAnchor.ConstraintEqualTo(BottomAnchor).Active = true;

            // The panel is a quarter of this view's width and stays pinned to the right edge. The
            // vibrancy view and the table below fill it completely.
            blurView.WidthAnchor.ConstraintEqualTo(WidthAnchor, 0.25f).Active = true;

            vibrancyView.TopAnchor.ConstraintEqualTo(blurView.TopAnchor).Active = true;
            vibrancyView.RightAnchor.ConstraintEqualTo(blurView.RightAnchor).Active = true;
            vibrancyView.BottomAnchor.ConstraintEqualTo(blurView.BottomAnchor).Active = true;
            vibrancyView.LeftAnchor.ConstraintEqualTo(blurView.LeftAnchor).Active = true;

            tableView.TopAnchor.ConstraintEqualTo(vibrancyView.TopAnchor).Active = true;
            tableView.RightAnchor.ConstraintEqualTo(vibrancyView.RightAnchor).Active = true;
            tableView.BottomAnchor.ConstraintEqualTo(vibrancyView.BottomAnchor).Active = true;
            tableView.LeftAnchor.ConstraintEqualTo(vibrancyView.LeftAnchor).Active = true;
        }

        /// <summary>
        /// Resolves the messenger on each tap and publishes a ZappingMessage that carries this
        /// view, the tapped channel decorator and the last section that was set.
        /// </summary>
        private void OnChannelSelected(LiveChannelDecorator channelDecorator)
        {
            MelviTra.Contracts.Core.Mvx.IoC.Resolve<IMvxMessenger>().Publish(new ZappingMessage(this, channelDecorator, currentSection));
        }
    }
}
