using System;
using System.Collections.Generic;
using MelviTra.Components.Apple.Constants;
using MelviTra.Components.Constants;
using CoreGraphics;
using Foundation;
using MvvmCross.Binding.Bindings;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace MelviTra.Components.Apple.TableView.Cells
{
    /// <summary>
    /// Label description table view cell
    /// </summary>
    public class LabelDescriptionTableViewCell : BaseMinimumHeightTableViewCell
    {

        #region Fields

        /// <summary>
        /// Title label
        /// </summary>
        UILabel titleLabel = new UILabel();

        /// <summary>
        /// Description label
        /// </summary>
        UILabel descriptionLabel = new UILabel();

        /// <summary>
        /// Stack view
        /// </summary>
        UIStackView stackView;

        /// <summary>
        /// Constraints have been setup
        /// </summary>
        bool constraintsSetup;

        #endregion

        #region Properties

        /// <summary>
        /// Sets the title label
        /// </summary>
        /// <value>The title label</value>
        public UILabel TitleLabel { set { titleLabel = value; constraintsSetup = false; UpdateConstraints(); } }

        /// <summary>
        /// Sets the description label
        /// </summary>
        /// <value>The description label</value>
        public UILabel DescriptionLabel { set { descriptionLabel = value; constraintsSetup = false; UpdateConstraints(); } }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MelviTra.Components.Apple.TableView.Cells.LabelDescriptionTableViewCell"/> class.
        /// </summary>
        /// <param name="bindingText">Binding text</param>
        public LabelDescriptionTableViewCell(string bindingText) : base(bindingText) => Setup();

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MelviTra.Components.Apple.TableView.Cells.LabelDescriptionTableViewCell"/> class.
        /// </summary>
        /// <param name="bindingDescriptions">Binding Descriptions</param>
        public LabelDescriptionTableViewCell(IEnumerable<MvxBindingDescription> bindingDescriptions) : base(bindingDescriptions) => Setup();

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MelviTra.Components.Apple.TableView.Cells.LabelDescriptionTableViewCell"/> class.
        /// </summary>
        /// <param name="bindingText">Binding text</param>
        /// <param name="frame">Frame</param>
        public LabelDescriptionTableViewCell(string bindingText, CGRect frame) : base(bindingText, frame) => Setup();

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MelviTra.Components.Apple.TableView.Cells.LabelDescriptionTableViewCell"/> class.
        /// </summary>
        /// <param name="bindingDescriptions">Binding Descriptions</param>
        /// <param name="frame">Frame</param>
        public LabelDescriptionTableViewCell(IEnumerable<MvxBindingDescription> bindingDescriptions, CGRect frame)
            : base(bindingDescriptions, frame)
            => Setup();

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MelviTra.Components.Apple.TableView.Cells.LabelDescriptionTableViewCell"/> class.
        /// </summary>
        /// <param name="handle">Handle</param>
        public LabelDescriptionTableViewCell(IntPtr handle) : base(handle) => Setup();

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MelviTra.Components.Apple.TableView.Cells.LabelDescriptionTableViewCell"/> class.
        /// </summary>
        /// <param name="bindingText">Binding text</param>
        /// <param name="handle">Handle</param>
        public LabelDescriptionTableViewCell(string bindingText, IntPtr handle) : base(bindingText, handle) => Setup();

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MelviTra.Components.Apple.TableView.Cells.LabelDescriptionTableViewCell"/> class.
        /// </summary>
        /// <param name="bindingDescriptions">Binding Descriptions</param>
        /// <param name="handle">Handle</param>
        public LabelDescriptionTableViewCell(IEnumerable<MvxBindingDescription> bindingDescriptions, IntPtr handle)
            : base(bindingDescriptions, handle)
            => Setup();

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MelviTra.Components.Apple.TableView.Cells.LabelDescriptionTableViewCell"/> class.
        /// </summary>
        /// <param name="bindingText">Binding text</param>
        /// <param name="cellStyle">Cell style</param>
        /// <param name="cellIdentifier">Cell identifier</param>
        /// <param name="tableViewCellAccessory">Table view cell accessory</param>
        public LabelDescriptionTableViewCell(string bindingText, UITableViewCellStyle cellStyle, NSString cellIdentifier,
            UITableViewCellAccessory tableViewCellAccessory = UITableViewCellAccessory.None) : base(bindingText, cellStyle,
            cellIdentifier, tableViewCellAccessory)
            => Setup();

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MelviTra.Components.Apple.TableView.Cells.LabelDescriptionTableViewCell"/> class.
        /// </summary>
        /// <param name="bindingDescriptions">Binding Descriptions</param>
        /// <param name="cellStyle">Cell style</param>
        /// <param name="cellIdentifier">Cell identifier</param>
        /// <param name="tableViewCellAccessory">Table view cell accessory</param>
        public LabelDescriptionTableViewCell(IEnumerable<MvxBindingDescription> bindingDescriptions,
            UITableViewCellStyle cellStyle, NSString cellIdentifier,
            UITableViewCellAccessory tableViewCellAccessory = UITableViewCellAccessory.None)
            : base(bindingDescriptions, cellStyle, cellIdentifier, tableViewCellAccessory)
            => Setup();

        #endregion

        #region Methods

        /// <summary>
        /// Updates the constraints
        /// </summary>
        public override void UpdateConstraints()
        {
            // Every constructor reaches this method through Setup, so the first call builds the
            // views. Later calls from layout only run the base pass, so the views are not rebuilt
            // on each layout pass.
            if (constraintsSetup)
            {
                base.UpdateConstraints();
            }
            else
            {
                // The border is cleared each time, before the views are built.
                Layer.BorderColor = ColorConstants.Clear;
                Layer.BorderWidth = 0f;

                stackView?.RemoveFromSuperview();
                // SetupViews always creates a new stackView. Detaching the previous one first
                // keeps ContentView from holding two stacks.
                SetupViews();

                // This is set only after the views are built. If SetupViews throws, the next
                // UpdateConstraints call tries the setup again.
                constraintsSetup = true;
            }
        }

        /// <summary>
        /// Setup
        /// </summary>
        void Setup()
        {
            // Sets all the auto layout dimensions.
            UpdateConstraints();
        }

        /// <summary>
        /// Setups the views
        /// </summary>
        void SetupViews()
        {
            // This inner vertical stack holds the title and the description, aligned to the
            // leading edge. FillEqually gives both labels the same height, so a one-line title
            // gets as much room as a longer description.
            var descriptionStackView = new UIStackView
            {
                Axis = UILayoutConstraintAxis.Vertical,
                Alignment = UIStackViewAlignment.Leading,
                Spacing = SpacingConstants.ExtraSmall,
                Distribution = UIStackViewDistribution.FillEqually
            };

            // The order of arranged subviews is the visual order: the title sits above the
            // description.
            descriptionStackView.AddArrangedSubview(titleLabel);
            descriptionStackView.AddArrangedSubview(descriptionLabel);

            // With Fill alignment, the inner stack spans the full width of this outer stack.
            stackView = new UIStackView
            {
                Axis = UILayoutConstraintAxis.Vertical,
                Alignment = UIStackViewAlignment.Fill,
                Distribution = UIStackViewDistribution.Fill
            };

            stackView.AddArrangedSubview(descriptionStackView);

            // Subviews go into ContentView, not the cell itself, so UIKit can shrink them when it
            // shows editing controls or an accessory.
            ContentView.Add(stackView);

            stackView.TranslatesAutoresizingMaskIntoConstraints = false;
            NSLayoutConstraint.ActivateConstraints(new[]
            {
                stackView.TopAnchor.ConstraintEqualTo(ContentView.LayoutMarginsGuide.TopAnchor),
                stackView.BottomAnchor.ConstraintEqualTo(ContentView.LayoutMarginsGuide.BottomAnchor),
                stackView.LeadingAnchor.ConstraintEqualTo(ContentView.LayoutMarginsGuide.LeadingAnchor),
                stackView.TrailingAnchor.ConstraintEqualTo(ContentView.LayoutMarginsGuide.TrailingAnchor)
            });
        }

        #endregion

    }
}
