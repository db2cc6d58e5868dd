/*
 * Collection source for the EPG grid. It re-raises each scroll callback from the collection view
 * as its own DidScroll event.
 */
namespace MyTV.Apple.Views.EPG
{
    using System;

    using MelviTra.Components.Apple.CollectionView.Sources;
    using MelviTra.Components.Apple.Support.DragAndDrop;
    using MelviTra.Contracts.Apple;

    using Foundation;

    using MyTV.Backend.Enums;
    using MyTV.Core.Decorators.EPG;

    using UIKit;

    public class EPGGridViewSource : LoadableEntityCollectionViewSource
    {
        #region Public Events

        /// <summary>
        /// Raised on every scroll callback. The arguments carry no data, so subscribers must read
        /// the scroll position from the view themselves.
        /// </summary>
        public event EventHandler DidScroll;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The null-conditional invoke makes scrolling a no-op when nothing has subscribed.
        /// </summary>
        public override void Scrolled(UIScrollView scrollView)
        {
            this.DidScroll?.Invoke(this, new EventArgs());
        }

        #endregion
    }
}
