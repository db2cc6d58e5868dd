using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.ServiceModel;
using MvvmCross.AutoMapper;
using System.Linq;
using MyTV.Core.Decorators;
using MelviTra.RestService;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Base favorites view model class.
    /// </summary>
    public abstract partial class BaseFavoritesViewModel<TDecorator> : MvvmCross.ViewModels.MvxNavigationViewModel where TDecorator : BaseChannelDecorator
    {
        /// <summary>
        /// Performs view preparation.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();

            // The decorators are built only once. A later Prepare on the same instance keeps the
            // existing collection. Each decorator also keeps its source channel as
            // ObservableChannel.
            if (ChannelDecorators is null)
            {
                ChannelDecorators = DataModel.Favorites.Channels.Select(t =>
                {
                    var result = t.MapTo<TDecorator>();
                    result.ObservableChannel = t;
                    return result;
                }).CreateFuzzyLoadingGroupCollection(this);

                // Favourites notifications are cleared only when the list is first built.
                NotificationService.RemoveFavoritesNotifications();
            }
        }

        /// <summary>
        /// Performs view appearing.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();

            Utils.ObserveValue(DataModel.Favorites, OnDataModelChanged);
        }

        /// <summary>
        /// Performs view destroy.
        /// </summary>
        /// <param name="viewFinishing">If set to <c>true</c> view finishing.</param>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
            {
                // Each decorator is disposed before the collection is dropped. The check lets a
                // destroy without a built list go through.
                if (!ChannelDecorators.IsNullOrEmpty()) ChannelDecorators.Current.ForEach(t => t.Dispose());
                ChannelDecorators = null;
            }

            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// Raises the data model changed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void OnDataModelChanged(object sender, System.EventArgs e)
        {
            // When no favourites remain, the screen closes itself instead of showing an empty
            // list.
            if (DataModel.Favorites.Channels.Count == 0)
            {
                Close(this);
            }
        }
    }
}
