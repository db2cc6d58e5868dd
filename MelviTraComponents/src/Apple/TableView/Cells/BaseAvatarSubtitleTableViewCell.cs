/*
 * Builds a table cell with an avatar image on one side and a vertical stack of a title label over
 * a description label on the other. The constructor creates nothing. The first UpdateConstraints
 * call creates the views, SetupViews styles and pins them, and then the subclass's SetupBindings
 * runs, once per cell. Subclasses supply the avatar edge length and the bindings. They reach the
 * views through protected properties whose setters are private.
 */
using System.Runtime.CompilerServices;
using MelviTra.Contracts.Apple.Extensions;
using MelviTra.Contracts.Core.Components;
using FFImageLoading.Cross;
using MvvmCross;

namespace MelviTra.Components.Apple.TableView.Cells
{
    public abstract class BaseAvatarSubtitleTableViewCell : BaseMinimumHeightTableViewCell
    {
        #region Fields

        private MvxCachedImageView imageView;
        private UIKit.UILabel titleLabel;
        private UIKit.UILabel descriptionLabel;
        private UIKit.UIStackView labelsStackView;
        private UIKit.UIStackView containerStackView;
        /// <summary>
        /// Set after the first Setup so that later constraint passes do not build and add a second
        /// set of views.
        /// </summary>
        private bool constraintsSetup;

        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseAvatarSubtitleTableViewCell(nint handle) : base(handle)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called once, right after SetupViews, so every view already exists and is styled when
        /// bindings attach to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected abstract void SetupBindings();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UpdateConstraints()
        {
            // Layout can call this many times, and the flag limits view creation to the first
            // call. Until that call, every view property returns null.
            if (!this.constraintsSetup)
            {
                this.Setup();

                this.constraintsSetup = true;
            }

            // Runs after Setup so that the constraints just added take part in this same pass.
            base.UpdateConstraints();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Setup()
        {
            this.imageView = new MvxCachedImageView();
            this.titleLabel = new UIKit.UILabel();
            this.descriptionLabel = new UIKit.UILabel();
            // The array order sets the arranged order, so with the vertical axis set in SetupViews
            // the title sits above the description.
            this.labelsStackView = new UIKit.UIStackView(new[] { this.titleLabel, this.descriptionLabel });
            // The avatar comes first, so on the horizontal axis it is on the leading side of the
            // labels block.
            this.containerStackView = new UIKit.UIStackView(new UIKit.UIView[] { this.imageView, this.labelsStackView });

            // SetupViews must run after all five views exist, because it reads each of them, and
            // before SetupBindings.
            this.SetupViews();
            this.SetupBindings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SetupViews()
        {
            // The theme comes from the MvvmCross IoC container on each call, so ITheme must be
            // registered before the cell's first constraint pass.
            var theme = Mvx.IoCProvider.Resolve<ITheme>();

            this.titleLabel.Font = theme.RegularMediumBoldFont;
            this.titleLabel.TextColor = theme.DarkColor.Value;
            this.descriptionLabel.Font = theme.RegularMediumFont;
            this.descriptionLabel.TextColor = theme.DarkColor.Value;

            this.labelsStackView.Spacing = theme.RegularPadding;
            this.labelsStackView.Axis = UIKit.UILayoutConstraintAxis.Vertical;
            this.labelsStackView.Distribution = UIKit.UIStackViewDistribution.Fill;
            // Leading alignment keeps each label at its own width, aligned to the leading edge,
            // instead of stretching it across the stack.
            this.labelsStackView.Alignment = UIKit.UIStackViewAlignment.Leading;
            this.containerStackView.Axis = UIKit.UILayoutConstraintAxis.Horizontal;
            this.containerStackView.Distribution = UIKit.UIStackViewDistribution.Fill;
            // On a horizontal stack, Center alignment centres the avatar and the labels block
            // vertically against each other when their heights differ.
            this.containerStackView.Alignment = UIKit.UIStackViewAlignment.Center;
            this.containerStackView.Spacing = theme.RegularPadding;
            // Arranged views are laid out inside the container's layout margins rather than flush
            // with its edges.
            this.containerStackView.LayoutMarginsRelativeArrangement = true;

            this.ContentView.AddSubviewWithAutomaticConstraints(this.containerStackView);
            // The width and height helpers both take AvatarSize, so a subclass returning 48 gets a
            // 48 by 48 avatar whatever the loaded image's own size.
            this.ContentView.AddConstraints(
                this.containerStackView.AnchorAllSidesToSuperView(),
                this.imageView.AnchorWidthTo(this.AvatarSize),
                this.imageView.AnchorHeightTo(this.AvatarSize));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read only inside SetupViews, so a value that changes after the first constraint pass
        /// does not resize an existing cell's avatar.
        /// </summary>
        protected abstract int AvatarSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }

        /// <summary>
        /// Null before the first UpdateConstraints, so subclasses normally use it from
        /// SetupBindings or later.
        /// </summary>
        protected MvxCachedImageView AvatarView
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.imageView;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.imageView = value;
            }
        }

        protected UIKit.UILabel TitleLabel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.titleLabel;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.titleLabel = value;
            }
        }

        protected UIKit.UILabel DescriptionLabel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.descriptionLabel;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.descriptionLabel = value;
            }
        }

        protected UIKit.UIStackView LabelsStackView
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.labelsStackView;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.labelsStackView = value;
            }
        }

        protected UIKit.UIStackView ContainerStackView
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.containerStackView;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.containerStackView = value;
            }
        }

        #endregion
    }
}
