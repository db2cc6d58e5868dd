/*
 * Builds a highlightable table cell showing a bold title over a description label in a vertical
 * stack. The theme is resolved once in the constructor and shared by the highlight methods and the
 * view setup. On the first UpdateConstraints the labels and stack are created, SetupViews styles
 * them and pins the stack to the content view, and then the subclass's SetupBindings runs.
 */
using System;
using System.Runtime.CompilerServices;
using MelviTra.Contracts.Apple.Extensions;
using MelviTra.Contracts.Core.Components;
using MelviTra.Contracts.Core.Delegates;
using CoreGraphics;
using Foundation;
using MvvmCross;

namespace MelviTra.Components.Apple.TableView.Cells
{
    public abstract class BaseSubtitleTableViewCell : BaseMinimumHeightTableViewCell, Contracts.Apple.IHighlightable
    {
        #region Fields

        /// <summary>
        /// Resolved in the constructor, so Focus and Unfocus work even before any view has been
        /// created.
        /// </summary>
        private ITheme theme;
        private UIKit.UILabel titleLabel;
        private UIKit.UILabel descriptionLabel;
        private UIKit.UIStackView labelsStackView;
        private bool constraintsSetup;

        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseSubtitleTableViewCell(nint handle)
            : base(handle)
        {
            // ITheme must be registered when the cell is constructed, earlier than in the other
            // cells here, which resolve it during their first layout.
            this.theme = Mvx.IoCProvider.Resolve<ITheme>();
        }

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected abstract void SetupBindings();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UpdateConstraints()
        {
            if (!this.constraintsSetup)
            {
                this.Setup();

                this.constraintsSetup = true;
            }

            base.UpdateConstraints();
        }

        /// <summary>
        /// Focus and Unfocus implement IHighlightable by switching only the cell's background
        /// colour between the theme's focussed and normal backgrounds; the labels are left as they
        /// are.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Focus()
        {
            this.BackgroundColor = this.theme.FocussedBackgroundColor.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Unfocus()
        {
            this.BackgroundColor = this.theme.BackgroundColor.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Setup()
        {
            this.titleLabel = new UIKit.UILabel();
            this.descriptionLabel = new UIKit.UILabel();
            // Title comes before description, so it is on top once SetupViews sets the vertical
            // axis.
            this.labelsStackView = new UIKit.UIStackView(new[] { this.titleLabel, this.descriptionLabel });

            // The order is create, then style and constrain, then bind. Subclasses such as
            // BaseMultiSubtitleTableViewCell append to LabelsStackView inside SetupViews, before
            // their bindings run.
            this.SetupViews();
            this.SetupBindings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SetupViews()
        {
            this.titleLabel.Font = this.theme.RegularMediumBoldFont;
            this.titleLabel.TextColor = this.theme.DarkColor.Value;
            this.descriptionLabel.Font = this.theme.RegularMediumFont;
            this.descriptionLabel.TextColor = this.theme.DarkColor.Value;

            this.labelsStackView.Spacing = this.theme.RegularPadding;
            this.labelsStackView.Axis = UIKit.UILayoutConstraintAxis.Vertical;
            this.labelsStackView.Distribution = UIKit.UIStackViewDistribution.Fill;
            this.labelsStackView.Alignment = UIKit.UIStackViewAlignment.Leading;
            // The arranged labels sit inside the stack's layout margins rather than on its edges.
            this.labelsStackView.LayoutMarginsRelativeArrangement = true;

            this.ContentView.AddSubviewWithAutomaticConstraints(this.labelsStackView);
            // Only the stack is constrained here; the stack itself positions the labels.
            this.ContentView.AddConstraints(
                this.labelsStackView.AnchorAllSidesToSuperView());
        }

        #endregion

        #region Properties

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

        /// <summary>
        /// Exposed so that subclasses can append more arranged views. It is null before the first
        /// UpdateConstraints.
        /// </summary>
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

        #endregion
    }
}
