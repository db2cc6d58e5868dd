/*
 * Builds a table cell holding one bold title label, inset from the content view's edges by the
 * theme's regular padding. On the first UpdateConstraints call it creates the label, lets
 * SetupViews style and constrain it, then calls the subclass's SetupBindings. A flag keeps this
 * from happening again. Subclasses may override SetupViews and must implement SetupBindings.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using MelviTra.Contracts.Apple.Extensions;
using MelviTra.Contracts.Core.Components;
using CoreGraphics;
using Foundation;
using MvvmCross;
using MvvmCross.Binding.Bindings;
using UIKit;

namespace MelviTra.Components.Apple.TableView.Cells
{
    public abstract class BaseSingleLabelTableViewCell : BaseMinimumHeightTableViewCell
    {
        #region Fields

        private UIKit.UILabel titleLabel;
        /// <summary>
        /// Guards Setup so that repeated constraint passes do not add a second label to the content
        /// view.
        /// </summary>
        private bool constraintsSetup;

        #endregion

        #region Constructors

        /// <summary>
        /// Each overload forwards its arguments unchanged to BaseMinimumHeightTableViewCell; none
        /// of them creates views.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseSingleLabelTableViewCell(string bindingText)
            : base(bindingText)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseSingleLabelTableViewCell(IEnumerable<MvxBindingDescription> bindingDescriptions)
            : base(bindingDescriptions)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseSingleLabelTableViewCell(string bindingText, CGRect frame)
            : base(bindingText, frame)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseSingleLabelTableViewCell(IEnumerable<MvxBindingDescription> bindingDescriptions, CGRect frame)
            : base(bindingDescriptions, frame)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseSingleLabelTableViewCell(string bindingText, nint handle)
            : base(bindingText, handle)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseSingleLabelTableViewCell(IEnumerable<MvxBindingDescription> bindingDescriptions, nint handle)
            : base(bindingDescriptions, handle)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseSingleLabelTableViewCell(
            string bindingText,
            UITableViewCellStyle cellStyle,
            NSString cellIdentifier,
            UITableViewCellAccessory tableViewCellAccessory = UITableViewCellAccessory.None)
            : base(bindingText, cellStyle, cellIdentifier, tableViewCellAccessory)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseSingleLabelTableViewCell(
            IEnumerable<MvxBindingDescription> bindingDescriptions,
            UITableViewCellStyle cellStyle,
            NSString cellIdentifier,
            UITableViewCellAccessory tableViewCellAccessory = UITableViewCellAccessory.None)
            : base(bindingDescriptions, cellStyle, cellIdentifier, tableViewCellAccessory)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseSingleLabelTableViewCell(nint handle)
            : base(handle)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs once, after SetupViews, so TitleLabel is styled and already in the view hierarchy
        /// when bindings target it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected abstract void SetupBindings();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UpdateConstraints()
        {
            // Until this first pass has run, TitleLabel returns null.
            if (!this.constraintsSetup)
            {
                this.Setup();

                this.constraintsSetup = true;
            }

            base.UpdateConstraints();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Setup()
        {
            // The label must exist before SetupViews, which sets its font and colour and adds it
            // to the content view.
            this.titleLabel = new UIKit.UILabel();

            this.SetupViews();
            this.SetupBindings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void SetupViews()
        {
            // Resolved from the MvvmCross container on each call, including when an override calls
            // this base version.
            var theme = Mvx.IoCProvider.Resolve<ITheme>();

            this.titleLabel.Font = theme.RegularMediumBoldFont;
            this.titleLabel.TextColor = theme.DarkColor.Value;

            // All four edge constraints take the same RegularPadding value, so the label gets the
            // same inset on every side.
            this.ContentView.AddSubviewWithAutomaticConstraints(this.titleLabel);
            this.ContentView.AddConstraints(
                this.titleLabel.AnchorBottomToSuperView(padding: theme.RegularPadding),
                this.titleLabel.AnchorTopToSuperView(padding: theme.RegularPadding),
                this.titleLabel.AnchorLeftToSuperView(padding: theme.RegularPadding),
                this.titleLabel.AnchorRightToSuperView(padding: theme.RegularPadding));
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter is public, unlike in the subtitle cells, so code outside a subclass can read
        /// the label. It is null before the first UpdateConstraints.
        /// </summary>
        public UIKit.UILabel TitleLabel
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

        #endregion
    }
}
