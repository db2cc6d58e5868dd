using MelviTra.RestService;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.Core.Decorators;
using MyTV.ServiceModel;
using MvvmCross.AutoMapper;
using System;
using System.Linq;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Base recents view model class.
    /// </summary>
    public abstract partial class BaseRecentsViewModel<TDecorator> : MvvmCross.ViewModels.MvxNavigationViewModel where TDecorator : BaseChannelDecorator
    {
        /// <summary>
        /// Performs view preparation.
        /// </summary>
        public override void Prepare()
        {
            base.Prepare();

            // The decorators are built only once. A later Prepare on the same instance keeps the
            // existing collection, and each decorator holds its source channel.
            if (ChannelDecorators is null)
            {
                ChannelDecorators = DataModel.Recents.Channels.Select(t =>
                {
                    var result = t.MapTo<TDecorator>();
                    result.ObservableChannel = t;
                    return result;
                }).CreateFuzzyLoadingGroupCollection(this);
            }
        }

        /// <summary>
        /// Performs view appearing.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // Observing starts every time the view appears. The handler closes the screen if the
            // recents list becomes empty.
            Utils.ObserveValue(DataModel.Recents, OnDataModelChanged);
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
        private void OnDataModelChanged(object sender, EventArgs e)
        {
            // When no recents remain, the screen closes itself instead of showing an empty list.
            if (DataModel.Recents.Channels.Count == 0)
            {
                Close(this);
            }
        }
    }
}
