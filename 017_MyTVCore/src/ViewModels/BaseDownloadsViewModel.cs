using MelviTra.ServiceModel.Core.Enums;
using MelviTra.RestService;
using MelviTra.ServiceModel.Core;
using MyTV.Core.Contracts;
using MyTV.ServiceModel;
using System;
using System.Timers;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Base downloads view model class.
    /// </summary>
    public abstract partial class BaseDownloadsViewModel<TDecorator> : MvvmCross.ViewModels.MvxNavigationViewModel<Playlist> where TDecorator : class, IDownloadItemDecorator
    {
        /// <summary>
        /// Gets the playlist.
        /// </summary>
        /// <value>The playlist.</value>
        protected Playlist Playlist { get; private set; }

        /// <summary>
        /// Sets if is editing.
        /// </summary>
        /// <value>If is editing.</value>
        public bool IsEditing { set => SetIsEditing(value); }

        /// <summary>
        /// Performs view preparation.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        public override void Prepare(Playlist parameter)
        {
            base.Prepare(parameter);

            // The parameter must not be null, since its Title is read straight away.
            Playlist = parameter;
            Title = Playlist.Title;
        }

        /// <summary>
        /// Performs view preparation.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();

            // The parameterless Prepare clears all download notifications each time the screen is
            // prepared.
            NotificationService.RemoveDownloadNotifications();
        }

        /// <summary>
        /// Performs view appearing.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // Observing starts on every appearance. OnDataModelChanged removes itself from
            // DataModel.PlaylistChanged the first time it runs.
            Utils.ObserveValue(Playlist, OnDataModelChanged);
        }

        /// <summary>
        /// Performs view destroy.
        /// </summary>
        /// <param name="viewFinishing">If set to <c>true</c> view finishing.</param>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
            {
                // Playlist is cleared only when the view is finishing, so a view recreated after a
                // destroy that is not finishing still has it.
                Playlist = null;
            }

            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// Raises the data model changed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnDataModelChanged(object sender, EventArgs e)
        {
            DataModel.PlaylistChanged -= OnDataModelChanged;
        }
    }
}
