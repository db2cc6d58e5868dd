/*
 * Shows downloaded movies in a collection view, with an edit mode that displays a toolbar for
 * cancelling, sharing and deleting the selected items. A long press either ends editing or starts
 * it with the pressed item. A plain tap opens the selected download: .ts files through the system
 * URL handler, and any other type in a Quick Look preview. Bindings to EditManager.IsEditing drive
 * the toolbar, the right navigation button and the toolbar's accessibility. OnEditingChanged
 * adjusts the bottom inset and clears the selection when editing ends. The list is reloaded each
 * time the view appears, and editing is stopped when the view disappears.
 */
using System.Linq;
using CoreGraphics;
using System;
using Foundation;
using System.Collections.Generic;
using UIKit;
using MelviTra.Components.Apple.CollectionView;
using MelviTra.Components.Apple.CollectionView.Sources;
using MelviTra.Contracts.Core.Views;
using MelviTra.FileSystem;
using MvvmCross;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Ios.Presenters.Attributes;
using MvvmCross.Platforms.Ios.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.WeakSubscription;
using MyTV.Core;
using MyTV.Core.ViewModels;
using MyTV.Core.ApiClient.Service;
using MyTV.Core.Decorators;
using MyTV.Backend.Enums;
using MyTV.Apple.Views.Channels;

namespace MyTV.iOS.Views.Downloads
{
    [MvxTabPresentation(WrapInNavigationController = false)]
    public class MovieDownloadsViewController : MvxViewController<VodDownloadsViewModel>, IMvxTabBarItemViewController
    {
        private UICollectionView collectionView;
        private UIToolbar collectionToolbar;
        private UIBarButtonItem collectionCancelEditingItem;
        private UIBarButtonItem collectionShareItem;
        private UIBarButtonItem collectionDeleteItem;
        private UIBarButtonItem startEditingItem;

        public string TabName => "POSTER_DOWNLOADS_TAB_TITLE";
        public string TabIconName => "TabFilm";
        public string TabSelectedIconName => "TabFilmSelected";

        public override void LoadView()
        {
            base.LoadView();

            collectionView = new UICollectionView(CGRect.Empty, new VodChannelCollectionVerticalLayout())
            {
                BackgroundColor = Theme.PrimaryBackgroundColor
            };

            collectionToolbar = new UIToolbar(CGRect.Empty)
            {
                TintColor = Theme.PrimaryForegroundColor
            };

            // Each item is stored in its field by the assignment inside the array, so the fields
            // are set before SetItems runs; the toolbar shows cancel, share and delete in that
            // order.
            collectionToolbar.SetItems(new[]
            {
                // Cancel
                collectionCancelEditingItem = new UIBarButtonItem(UIBarButtonSystemItem.Cancel)
                {
                    TintColor = Color.PrimaryForegroundColor.ToNativeColor()
                }.Tap((s, e) =>
                {
                    ViewModel.EditManager.StopEditingCommand.Execute();
                }),

                // Share
                collectionShareItem = new UIBarButtonItem(UIBarButtonSystemItem.Action)
                {
                    TintColor = Color.PrimaryForegroundColor.ToNativeColor()
                }.Tap((s, e) =>
                {
                    // ShareDownloadedItem turns the lazy path query into an array before editing
                    // is stopped, so the selection is read first.
                    ShareDownloadedItem(ViewModel.SelectedItems.Select(d => d.Model.Path));
                    ViewModel.EditManager.StopEditingCommand.Execute();
                }),

                // Delete
                collectionDeleteItem = new UIBarButtonItem(UIBarButtonSystemItem.Trash)
                {
                    TintColor = Color.PrimaryForegroundColor.ToNativeColor()
                }.Tap((s, e) =>
                {
                    // The text provider is resolved on every tap, just before the alert's strings
                    // are looked up.
                    var resourcLoader = Mvx.IoCProvider.Resolve<IMvxTextProvider>();
                    var alertController = UIAlertController.Create(
                          resourcLoader.GetText("DELETE_ALL_MOVIES_DOWNLOADED_REQ"),
                          resourcLoader.GetText("DELETE_ALL_MOVIES_DOWNLOADED_DSC"),
                          UIAlertControllerStyle.Alert);

                    // NO uses the cancel style and has no handler, so nothing is changed.
                    alertController.AddAction(UIAlertAction.Create(resourcLoader.GetText("NO"), UIAlertActionStyle.Cancel, null));
                    alertController.AddAction(UIAlertAction.Create(resourcLoader.GetText("YES"), UIAlertActionStyle.Default, (action) =>
                    {
                        // The selected items are removed from the download store, a badge update
                        // is published for the Downloads page, and the same items are removed from
                        // the shown list. Editing is stopped last, because the two removals still
                        // read the selection.
                        DownloadsService.RemoveAll(ViewModel.SelectedItems.Select(_ => _.Model));
                        this.PublishMessage(new UpdateBadgeEvent(this)
                        {
                            Page = PageType.Downloads
                        });
                        ViewModel.GroupedDownloads.RemoveAll(d => ViewModel.SelectedItems.Contains(d));
                        ViewModel.EditManager.StopEditingCommand.Execute();
                    }));

                    PresentViewController(alertController, true, null);
                }),
            }, false);

            // The toolbar items start hidden from accessibility, and the bindings below make them
            // accessible only while editing.
            collectionCancelEditingItem.IsAccessibilityElement = false;
            collectionShareItem.IsAccessibilityElement = false;
            collectionDeleteItem.IsAccessibilityElement = false;

            // The collection view is the root view, so the toolbar added in SetupConstraints
            // becomes a subview of it.
            View = collectionView;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            SetupBindings();
            // SetupConstraints runs after the bindings and is where the toolbar is added to the
            // view.
            SetupConstraints();
        }

        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);
            // The downloads list is reloaded on every appearance, so it matches the download store
            // each time the tab is shown.
            ViewModel.GroupedDownloads.Reload(MelviTra.Contracts.Core.Types.ReloadType.Cancel);
        }

        public override void ViewDidDisappear(bool animated)
        {
            base.ViewDidDisappear(animated);
            // Leaving the screen ends edit mode, so it always reopens outside editing.
            ViewModel.EditManager.StopEditingCommand.Execute();
        }

        private void SetupBindings()
        {
            var set = this.CreateBindingSet<MovieDownloadsViewController, VodDownloadsViewModel>();

            var resourceLoader = Mvx.IoCProvider.Resolve<IMvxTextProvider>();
            // This Edit button is the right navigation item until the binding at the end swaps it
            // based on the editing state.
            startEditingItem = new UIBarButtonItem(UIBarButtonSystemItem.Edit)
            {
                TintColor = Color.PrimaryForegroundColor.ToNativeColor()
            }.Tap((s, e) =>
            {
                ViewModel.EditManager.StartEditingCommand.Execute();
            });

            NavigationItem.RightBarButtonItem = startEditingItem;

            // UICollectionView tap isn't working when MvxCollectionViewSource Selection is activated, 
            // so a UITapGestureRecognizer is registered manually to open the selected item.
            var collectionViewSource = new LoadableEntityCollectionViewSource(collectionView, VodChannelCollectionViewCell.Key);
            collectionViewSource.EnableSelection = false;
            collectionViewSource.AddTabBarVerticalSpace();

            collectionView.AddGestureRecognizer(
                new UILongPressGestureRecognizer(gesture =>
                {
                    if (ViewModel.IsEditing)
                    {
                        ViewModel.EditManager.StopEditingCommand.Execute();
                    }
                    else
                    {
                        // This local is the gesture's view and hides the field of the same name.
                        var collectionView = (UICollectionView)gesture.View;
                        var indexPath = collectionView.IndexPathForItemAtPoint(gesture.LocationInView(collectionView));
                        // A press on empty space gives no index path and does nothing.
                        if (indexPath != null)
                        {
                            // Only the row indexes GroupedDownloads; the section is not used.
                            ViewModel.StartEditingCommand.Execute(ViewModel.GroupedDownloads[indexPath.Row]);
                        }
                    }
                }));

            collectionView.AddGestureRecognizer(new UITapGestureRecognizer(() =>
            {
                // With no selected item path, the tap is ignored.
                if (collectionViewSource.SelectedItemPath != null) {
                    var decorator = (VodChannelDecorator)collectionViewSource.GetItemAt(collectionViewSource.SelectedItemPath);
                    switch (DownloadsService.GetFileType(decorator.Model.Path))
                    {
                        case MyTV.Backend.Enums.FileType.Ts:
                            // A .ts file is handed to the system as a file URL built by
                            // FileSystem.GetUrl.
                            UIApplication.SharedApplication.OpenUrl(new NSUrl(FileSystem.GetUrl(decorator.Model.Path)));
                            break;
                        default:
                            // Quick Look gets every downloaded path and starts at the tapped row,
                            // so the user can page through all of them.
                            QuickLookController.Instance.Show(this, ViewModel.GroupedDownloads.Select(d =>  d.Model.Path), index: collectionViewSource.SelectedItemPath.Row);
                            break;
                    }
                }
            }));

            set.Bind(collectionViewSource).To(vm => vm.GroupedDownloads);

            // The collection view and the loading layout found by its tag take opposite hidden
            // states, so only one shows: the list when it has items, the loading layout otherwise.
            set.Bind(collectionView).For(tv => tv.Hidden).To(vm => vm.LoadingViewModel.HasItems).WithConversion<InvertedBoolConverter>();
            set.Bind(View.WithTag(LoadableViewModel.LoadingLayoutTagId)).For(tv => tv.Hidden).To(vm => vm.LoadingViewModel.HasItems);

            // The toolbar and its subview tagged 1 are hidden whenever editing is off.
            set.Bind(collectionToolbar).For(t => t.Hidden).To(vm => vm.EditManager.IsEditing).WithConversion<InvertedBoolConverter>();
            set.Bind(collectionToolbar.WithTag(1)).For(v => v.Hidden).To(vm => vm.EditManager.IsEditing).WithConversion<InvertedBoolConverter>();

            set.Bind(NavigationItem).For(nav => nav.Title).To(vm => vm.Name);
            // Based on IsEditing, the right navigation item switches between startEditingItem and
            // no item.
            set.Bind(NavigationItem).For(nav => nav.RightBarButtonItem).To(vm => vm.EditManager.IsEditing).WithConversion<BoolValueConverter<UIBarButtonItem>>(startEditingItem, null);

            set.Bind(collectionCancelEditingItem).For(c => c.IsAccessibilityElement).To(vm => vm.EditManager.IsEditing);
            set.Bind(collectionShareItem).For(c => c.IsAccessibilityElement).To(vm => vm.EditManager.IsEditing);
            set.Bind(collectionDeleteItem).For(c => c.IsAccessibilityElement).To(vm => vm.EditManager.IsEditing);

            // Editing changes also reach OnEditingChanged directly, for the inset and selection
            // work that bindings cannot do.
            ViewModel.EditManager.EditingChangedEvent += OnEditingChanged;

            set.Apply();
        }

        private void SetupConstraints()
        {
            this.View.WithSameCenterX(collectionView);
            this.View.WithSameCenterY(collectionView);
            this.View.WithSameWidth(collectionView);
            this.View.WithSameHeight(collectionView);

            // The toolbar is pinned to the root view's full width and bottom, and it is hidden
            // until editing starts.
            View.AddSubview(collectionToolbar);
            collectionToolbar.WithSameWidth(View);
            collectionToolbar.WithSameCenterX(View);
            collectionToolbar.WithSameBottom(View);
        }

        private void ShareDownloadedItem(IEnumerable<string> filePaths)
        {
            // Paths containing ".ts" anywhere are skipped; for example, "movie.ts" is left out of
            // the share and "movie.mp4" is kept. If every path is skipped, an empty array is
            // shared.
            var filenameUrls = filePaths
                .Where(p => !p.Contains(".ts"))
                .Select(p =>
                {
                string path = FileSystem.GetUrl(p);
                return NSUrl.FromFilename(path);
                 }).ToArray();

            var activityController = new UIActivityViewController(filenameUrls, null)
            {
                TintColor = Theme.PrimaryForegroundColor
            };

            // The sheet is shown without animation; where it appears as a popover, it is anchored
            // to the whole collection view.
            NavigationController.CurrentViewController.PresentViewController(activityController, false, null);
            if (activityController.PopoverPresentationController != null)
            {
                activityController.PopoverPresentationController.SourceView = collectionView;
                activityController.PopoverPresentationController.SourceRect = collectionView.Bounds;
            }
        }
        private void OnEditingChanged(object sender, bool args)
        {
            if (args)
            {
                // While editing, the bottom inset equals the toolbar height, so the last items can
                // scroll above the toolbar.
                collectionView.ContentInset = new UIEdgeInsets(0, 0, collectionToolbar.Frame.Height, 0);
            }
            else
            {
                collectionView.ContentInset = UIEdgeInsets.Zero;
                // When editing ends, the inset is reset and any remaining selection in EditManager
                // is cleared, so the next edit session starts empty.
                if (ViewModel.EditManager.SelectedItems.Any())
                {
                    ViewModel.EditManager.SelectedItems.Clear();
                }
            }
        }        
    }
}
