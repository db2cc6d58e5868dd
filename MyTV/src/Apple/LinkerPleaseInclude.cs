/*
 * Keeps UIKit, MvvmCross, LibVLCSharp and app service members that data binding reaches through
 * reflection from being removed when the iOS linker trims the app. The class carries Preserve with
 * AllMembers, so the linker keeps each Include overload. Each overload body touches the events,
 * property accessors, constructors or methods of one type, and that reference makes the linker
 * keep those members too. The overloads share no fields, and none depends on another or on call
 * order.
 */
using System;
using System.Windows.Input;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CoreGraphics;
using Foundation;
using UIKit;
using MvvmCross.Binding.BindingContext;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using MvvmCross.Platforms.Ios.Binding.Views;
using MvvmCross.Platforms.Ios.Views;
using MessageUI;
using MelviTra.ServiceModel.Core;
using MelviTra.Contracts.Core.PushService;
using MelviTra.Contracts.Core.Player;
using LibVLCSharp.Shared;
using MyTV.RealtimeService.Contracts;


namespace MyTV.Apple
{

    /// <summary>
    /// Without AllMembers only the type itself would be kept, and the overloads, with the
    /// references they carry, could be trimmed.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class LinkerPleaseInclude
    {
        #region BindingContext Views

        /// <summary>
        /// NoInlining keeps this body as a method of its own rather than copied into a caller;
        /// every overload in this class carries it for the same reason.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(MvxTaskBasedBindingContext c)
        {
            // GetType is enough to reference MvxTaskBasedBindingContext from kept code; with a
            // null argument this call would throw.
            c.GetType();
        }
        #endregion

        #region UIKit Stuff
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UIButton uiButton)
        {
            // The argument is replaced by a new button, so whatever the caller passes is ignored;
            // the handler captures this local, which keeps TouchUpInside's add accessor and
            // BackgroundColor's setter.
            uiButton = new UIButton();
            uiButton.TouchUpInside += (s, e) => { uiButton.BackgroundColor = null; };
            // Setting Enabled false and then true references its setter while leaving the new
            // button enabled.
            uiButton.Enabled = false;
            uiButton.Enabled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UIBarButtonItem barButton)
        {
            // References the constructor taking a title, style and handler; the handler reads and
            // rewrites Title, so both its getter and setter are kept while the text stays the
            // same.
            barButton = new UIBarButtonItem("Text", UIBarButtonItemStyle.Plain, (s, e) => { barButton.Title = barButton.Title + ""; });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UITextField textField)
        {
            textField = new UITextField();
            // Each of the four text events gets a handler that reads and rewrites Text, keeping
            // both Text accessors along with each event's add accessor.
            textField.ValueChanged += (sender, args) => { textField.Text = textField.Text + ""; };
            textField.EditingDidBegin += (sender, args) => { textField.Text = textField.Text + ""; };
            textField.EditingDidEnd += (sender, args) => { textField.Text = textField.Text + ""; };
            textField.EditingChanged += (sender, args) => { textField.Text = textField.Text + ""; };
            textField.Enabled = false;
            textField.Enabled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UITextView textView)
        {
            textView = new UITextView();
            textView.Started += (sender, args) => { textView.Text = textView.Text + ""; };
            // DidProcessEditing is reached through TextStorage, so the storage's event is kept as
            // well as the view's own Started and Changed events.
            textView.TextStorage.DidProcessEditing += (sender, e) => { textView.Text = textView.Text + ""; };
            textView.Changed += (sender, args) => { textView.Text = textView.Text + ""; };
            textView.Editable = false;
            textView.Editable = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UILabel label)
        {
            label = new UILabel();
            // One assignment references both Text's getter and AccessibilityLabel's setter.
            label.AccessibilityLabel = label.Text;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UIImageView imageView)
        {
            imageView = new UIImageView();
            // Same false-then-true pattern as Enabled above, ending with interaction on.
            imageView.UserInteractionEnabled = false;
            imageView.UserInteractionEnabled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UIProgressView progress)
        {
            progress = new UIProgressView();
            // Progress runs from 0 to 1; writing the empty end of that range is enough to
            // reference the setter.
            progress.Progress = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UISegmentedControl control)
        {
            control = new UISegmentedControl();
            // Assigning SelectedSegment to itself keeps its getter and setter without changing the
            // selection.
            control.ValueChanged += (sender, args) => { control.SelectedSegment = control.SelectedSegment; };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(MvxViewController vc)
        {
            // Unlike the overloads above, this one uses the passed controller, so a null argument
            // would throw here.
            vc.View = null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UIPageControl s)
        {
            // The passed control is used as is; the handler keeps CurrentPage's getter and setter.
            s.ValueChanged += (sender, args) => { s.CurrentPage = s.CurrentPage; };
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UISearchBar s)
        {
            // Three search bar events are kept, each handler reading and rewriting Text.
            s.SelectedScopeButtonIndexChanged += (sender, args) => { s.Text = s.Text + ""; };
            s.SearchButtonClicked += (sender, e) => { s.Text = s.Text + ""; };
            s.OnEditingStopped += (sender, e) => { s.Text = s.Text + ""; };
        }
        #endregion

        #region Base Foundation types
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(INotifyCollectionChanged changed)
        {
            // The interpolated string reads Action, both item lists and both starting indices, so
            // collection bindings can still read those event argument getters.
            changed.CollectionChanged += (s, e) => { var test = $"{e.Action}{e.NewItems}{e.NewStartingIndex}{e.OldItems}{e.OldStartingIndex}"; };
        }
        #endregion

        #region View ViewModel

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(DownloadProgress progress)
        {
            // The argument is replaced by a new DownloadProgress, keeping its parameterless
            // constructor and the add accessors of both change events.
            progress = new DownloadProgress();
            progress.DownloadProgressChanged += (s, e) => { };
            progress.DownloadStatusChanged += (s, e) => { };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(MediaPlayer mediaPlayer)
        {
            // References the MediaPlayer constructor that takes a LibVLC, then the time, length,
            // stopped, end-reached and playing events.
            mediaPlayer = new MediaPlayer(default(LibVLC));
            mediaPlayer.TimeChanged += (sender, args) => { };
            mediaPlayer.LengthChanged += (sender, args) => { };
            mediaPlayer.Stopped += (sender, args) => { };
            mediaPlayer.EndReached += (sender, args) => { };
            mediaPlayer.Playing += (sender, args) => { };
        }
        #endregion

        #region ViewModel MvxCommand

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(ICommand command)
        {
            // Calling CanExecute from the CanExecuteChanged handler keeps both members; the new
            // object is only a placeholder argument.
            command.CanExecuteChanged += (s, e) => { var x = command.CanExecute(new object()); };
        }
        #endregion

        #region Base Foundation types

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(MvxPropertyInjector injector)
        {
            // Only the parameterless constructor of MvxPropertyInjector is referenced.
            injector = new MvxPropertyInjector();
        }
        #endregion

        #region Base Foundation types

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(INotifyPropertyChanged changed)
        {
            changed.PropertyChanged += (sender, e) =>
            {
                // Reading PropertyName keeps that getter of the event arguments.
                var test = e.PropertyName;
            };
        }
        #endregion

        #region Base Foundation types

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(IPlayerManager playerManager)
        {
            // The same five playback events as MediaPlayer above, here on the IPlayerManager
            // interface.
            playerManager.MediaPlayerTimeChanged += (s, e) => { };
            playerManager.MediaPlayerLengthChanged += (s, e) => { };
            playerManager.MediaPlayerStopped += (sender, e) => { };
            playerManager.MediaPlayerEndReached += (sender, e) => { };
            playerManager.MediaPlayerPlaying += (sender, e) => { };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(IRemotePlayerDiscoverer remotePlayerDiscoverer)
        {
            remotePlayerDiscoverer.RemotePlayerDiscoveryComplete += (sender, e) => { };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UITabBarController controller)
        {
            controller.ViewControllerSelected += (sender, args) => { };

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UITabBar tabBar)
        {
            tabBar.ItemSelected += (sender, args) => { };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(IRealtimeService realtimeService)
        {
            // Adds handlers for both service events and references Start.
            realtimeService.ConnectionStatusChanged += (sender, args) => { };
            realtimeService.DownloadDeleted += (sender, args) => { };
            realtimeService.Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(IPushService pushService)
        {
            pushService.RegisterForRemoteNotifications("");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(IMvxViewModelLoader loader, IMvxViewDispatcher viewDispatcher, MvxIoCProvider ioCProvider)
        {
            // Only loader is used; viewDispatcher and ioCProvider appear solely as parameter
            // types, which references those types but none of their members.
            loader.LoadViewModel(null, null);
        }
        #endregion

        #region SwitchChanged
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UISwitch sw)
        {
            sw = new UISwitch();
            // Toggling On in the handler references its getter and setter on the newly created
            // switch.
            sw.ValueChanged += (sender, args) => { sw.On = !sw.On; };
        }
        #endregion

        #region StepperChanged
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UIStepper s)
        {
            // Incrementing Value references both accessors; the passed stepper is used, not a new
            // one.
            s.ValueChanged += (sender, args) => { s.Value = s.Value + 1; };
        }
        #endregion

        #region Picker
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UIDatePicker date)
        {
            // Date is assigned to itself, keeping its getter and setter unchanged.
            date.ValueChanged += (sender, args) => { date.Date = date.Date; };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UISlider slider)
        {
            slider.ValueChanged += (sender, args) => { slider.Value = slider.Value + 1; };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(MvxPickerViewModel pickerViewModel)
        {
            // Keeps the add accessor of the picker view model's ItemSelected event.
            pickerViewModel.ItemSelected += (sender, args) => { };
        }
        #endregion

        #region UICollectionView iOS

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UICollectionView s)
        {
            // Reassigning ContentOffset from Scrolled keeps its getter and setter; the table view
            // overload below does the same.
            s.Scrolled += (sender, args) => { s.ContentOffset = s.ContentOffset; };
        }
        #endregion

        #region UITableView iOS

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UITableView s)
        {
            s.Scrolled += (sender, args) => { s.ContentOffset = s.ContentOffset; };
        }
        #endregion

        #region UIScrollView
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(UIScrollView s)
        {
            // Six scroll and zoom events are kept, with handlers referencing ContentOffset or
            // ZoomScale accessors.
            s.ScrolledToTop += (sender, args) => { s.ContentOffset = s.ContentOffset; };
            s.Scrolled += (sender, args) => { s.ContentOffset = s.ContentOffset; };
            s.DraggingEnded += (sender, args) => { s.ContentOffset = s.ContentOffset; };
            s.ZoomingStarted += (sender, args) => { s.ZoomScale = s.ZoomScale; };
            s.ZoomingEnded += (sender, args) => { s.ZoomScale = s.ZoomScale; };
            s.DecelerationEnded += (sender, args) => { s.ContentOffset = s.ContentOffset; };
        }
        #endregion

        #region MessageUI
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Include(MFMailComposeViewController controller)
        {
            // Keeps the Finished event that reports how the mail composer was closed.
            controller.Finished += (sender, args) => { };
        }
        #endregion
    }
}
