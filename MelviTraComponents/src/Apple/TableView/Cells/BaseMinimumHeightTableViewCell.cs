/*
 * Abstract base for the table cells in this namespace. It adds a settable minimum height value to
 * the MvvmCross bindable table cell and forwards each constructor overload unchanged to
 * MvxTableViewCell.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CoreGraphics;
using Foundation;
using MvvmCross.Binding.Bindings;
using MvvmCross.Platforms.Ios.Binding.Views;
using UIKit;

namespace MelviTra.Components.Apple.TableView.Cells
{
    /// <summary>
    /// Holds no views of its own; each subclass in this namespace builds its subviews on its first
    /// UpdateConstraints call.
    /// </summary>
    public abstract class BaseMinimumHeightTableViewCell : MvxTableViewCell
    {
        #region Fields

        /// <summary>
        /// Written only through MinimumCellHeight; there is no getter, so callers can set the value
        /// but not read it back through this type.
        /// </summary>
        private double minimumCellHeight;

        #endregion

        #region Constructors

        /// <summary>
        /// The overloads pair either a binding text string or a list of binding descriptions with
        /// nothing extra, a frame, a native handle, or a cell style and reuse identifier.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseMinimumHeightTableViewCell()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseMinimumHeightTableViewCell(string bindingText)
            : base(bindingText)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseMinimumHeightTableViewCell(IEnumerable<MvxBindingDescription> bindingDescriptions)
            : base(bindingDescriptions)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseMinimumHeightTableViewCell(string bindingText, CGRect frame)
            : base(bindingText, frame)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseMinimumHeightTableViewCell(IEnumerable<MvxBindingDescription> bindingDescriptions, CGRect frame)
            : base(bindingDescriptions, frame)
        {
        }

        /// <summary>
        /// Takes the handle of an existing native cell object. BaseAvatarSubtitleTableViewCell and
        /// BaseSubtitleTableViewCell chain only to this overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseMinimumHeightTableViewCell(nint handle)
            : base(handle)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseMinimumHeightTableViewCell(string bindingText, nint handle)
            : base(bindingText, handle)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseMinimumHeightTableViewCell(IEnumerable<MvxBindingDescription> bindingDescriptions, nint handle)
            : base(bindingDescriptions, handle)
        {
        }

        /// <summary>
        /// The accessory defaults to None, so a caller passing only a style and identifier gets a
        /// cell with no accessory.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseMinimumHeightTableViewCell(
            string bindingText,
            UITableViewCellStyle cellStyle,
            NSString cellIdentifier,
            UITableViewCellAccessory tableViewCellAccessory = UITableViewCellAccessory.None)
            : base(bindingText, cellStyle, cellIdentifier, tableViewCellAccessory)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BaseMinimumHeightTableViewCell(
            IEnumerable<MvxBindingDescription> bindingDescriptions,
            UITableViewCellStyle cellStyle,
            NSString cellIdentifier,
            UITableViewCellAccessory tableViewCellAccessory = UITableViewCellAccessory.None)
            : base(bindingDescriptions, cellStyle, cellIdentifier, tableViewCellAccessory)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each assignment replaces the earlier value with no checks, so zero or negative heights
        /// are stored as given.
        /// </summary>
        public double MinimumCellHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => this.minimumCellHeight = value;
        }

        #endregion
    }
}
