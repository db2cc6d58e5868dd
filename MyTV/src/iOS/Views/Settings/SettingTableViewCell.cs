/*
 * Settings row cell, set up the same way as MenuTableViewCell: it shows a MenuItem's title,
 * subtitle and icon resource.
 */
using MelviTra.Components.Apple.TableView.Cells;
using MvvmCross.Binding.BindingContext;
using UIKit;

namespace MyTV.iOS.Views.Settings
{
    public class SettingTableViewCell : BaseAvatarSubtitleTableViewCell
    {
        protected override void SetupViews()
        {
            base.SetupViews();
            // Icons are centred without scaling and tinted dark grey.
            AvatarImageView.ContentMode = UIViewContentMode.Center;
            AvatarImageView.ImageViewTintColor = UIColor.DarkGray;
        }

        protected override void SetupBindings()
        {
            // Base bindings come first, then the MenuItem fields are bound.
            base.SetupBindings();
            var set = this.CreateBindingSet<SettingTableViewCell, MelviTra.Components.ViewModels.MenuItem>();
            set.Bind(TitleLabel).To(vm => vm.Title);
            set.Bind(SubtitleLabel).To(vm => vm.Subtitle);
            set.Bind(AvatarImageView).For(x => x.ImageResourceName).To(vm => vm.Icon);
            set.Apply();
        }
    }
}
