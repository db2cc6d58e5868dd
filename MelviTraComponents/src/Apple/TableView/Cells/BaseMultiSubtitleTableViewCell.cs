/*
 * Extends the subtitle cell with a third label under the title and description. After the base
 * styles and pins its labels stack, the override creates this label, styles it like the
 * description and appends it to that stack.
 */
using System.Runtime.CompilerServices;
using MelviTra.Contracts.Apple.Extensions;
using MelviTra.Contracts.Core.Components;
using FFImageLoading.Cross;
using MvvmCross;

namespace MelviTra.Components.Apple.TableView.Cells
{
    public abstract class BaseMultiSubtitleTableViewCell : BaseSubtitleTableViewCell
    {
        #region Fields

        private UIKit.UILabel otherDescriptionLabel;

        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseMultiSubtitleTableViewCell(nint handle)
            : base(handle)
        {
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void SetupViews()
        {
            // LabelsStackView was created by the base Setup before this method runs, and this call
            // makes it vertical and pins it, which the append below relies on.
            base.SetupViews();

            var theme = Mvx.IoCProvider.Resolve<ITheme>();

            // Created here rather than in a constructor, so it is null until the first
            // UpdateConstraints. SetupBindings runs after this method and can already bind it.
            this.OtherDescriptionLabel = new UIKit.UILabel();
            this.OtherDescriptionLabel.Font = theme.RegularMediumFont;
            this.OtherDescriptionLabel.TextColor = theme.DarkColor.Value;

            // Appended last, so the vertical order is title, description, then this label.
            this.LabelsStackView.AddArrangedSubview(this.OtherDescriptionLabel);
        }

        #endregion

        #region Properties

        protected UIKit.UILabel OtherDescriptionLabel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.otherDescriptionLabel;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.otherDescriptionLabel = value;
            }
        }

        #endregion
    }
}
