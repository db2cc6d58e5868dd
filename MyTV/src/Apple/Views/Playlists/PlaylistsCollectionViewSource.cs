/*
 * Collection source for the playlists list, which holds a command for a "more" row action.
 */
namespace MyTV.Apple.Views.Playlists
{
    using MelviTra.Components.Apple.CollectionView.Sources;
    using MvvmCross.Commands;

    using UIKit;

    public class PlaylistsCollectionViewSource : LoadableEntityCollectionViewSource
    {
        #region Public Properties

        /// <summary>
        /// Public set, private get: owners inject the command, but only this source can read it.
        /// </summary>
        public IMvxCommand MoreRowCommand { set; private get; }

        #endregion
    }
}
