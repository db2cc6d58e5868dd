/*
 * Shows the streaming settings screen with the view model's settings name as its title and the
 * theme's background colour; it adds no controls or bindings.
 */
namespace MyTV.iOS.Views.Settings
{
    using MelviTra.Contracts.Apple;
    using MelviTra.Contracts.Core.Components;
    using CoreGraphics;
    using MvvmCross.Platforms.Ios.Presenters.Attributes;
    using MvvmCross.Platforms.Ios.Views;
    using MyTV.Core.ViewModels;
    using UIKit;

    public class SettingsStreamingViewController : MvxViewController<SettingsStreamingViewModel>
    {
        public override void LoadView()
        {
            base.LoadView();

            ITheme theme = this.Theme();
            // LoadView reads the view model, so it must be set before the view loads.
            this.Title = this.ViewModel.SettingsName;
            this.View.BackgroundColor = theme.ColorBackground;
        }
    }
}
