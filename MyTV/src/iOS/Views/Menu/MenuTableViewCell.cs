/*
 * Menu row cell that shows a MenuItem's title, subtitle and icon resource.
 */
using MelviTra.Components.Apple.TableView.Cells;
using MvvmCross.Binding.BindingContext;
using UIKit;

namespace MyTV.iOS.Views.Menu
{
    public class MenuTableViewCell : BaseAvatarSubtitleTableViewCell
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
            // Base bindings are applied first, then the title, subtitle and icon are bound to the
            // MenuItem.
            base.SetupBindings();
            var set = this.CreateBindingSet<MenuTableViewCell, MelviTra.Components.ViewModels.MenuItem>();
            set.Bind(TitleLabel).To(vm => vm.Title);
            set.Bind(SubtitleLabel).To(vm => vm.Subtitle);
            set.Bind(AvatarImageView).For(x => x.ImageResourceName).To(vm => vm.Icon);
            set.Apply();
        }
    }
}
