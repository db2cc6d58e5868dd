using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using MyTV.Core.Decorators;
using MyTV.ServiceModel;
using MvvmCross.Commands;
using System;
using System.Linq;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Base channels view model class.
    /// </summary>
    public abstract partial class BaseChannelsViewModel<TChannelDecorator> : BaseDownloadProgrammeViewModel<Section> where TChannelDecorator : BaseChannelDecorator
    {
        /// <summary>
        /// Gets the section.
        /// </summary>
        /// <value>The section.</value>
        public Section Section { get; private set; }

        /// <summary>
        /// Gets the delete channel command.
        /// </summary>
        /// <value>The delete channel command.</value>
        public IMvxCommand<TChannelDecorator> DeleteChannelCommand { get; protected set; }

        /// <summary>
        /// Performs view preparation.
        /// </summary>
        /// <param name="section">Section.</param>
        public override void Prepare(Section section)
        {
            base.Prepare(section);

            Section = section;
        }

        /// <summary>
        /// Performs view destroy.
        /// </summary>
        /// <param name="viewFinishing">If set to <c>true</c> view finishing.</param>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
            {
                // The handler is removed only when the view is finishing. It must be removed
                // before Section is set to null, because the handler reads Section.
                DataModel.Backups.DataModelChanged -= OnDataModelChanged;

                Section = null;
            }

            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// Raises the data model changed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        protected void OnDataModelChanged(object sender, EventArgs e)
        {
            // This finds the listed decorator whose Id matches the section. If none matches, the
            // change is ignored.
            var item = ChannelDecorators.Current.FirstOrDefault(t => t.Id == Section.Id);
            if (item != null)
            {
                // The channel, the favourite flag and the favourite button text are updated
                // together. This keeps the text in step with the flag.
                item.ObservableChannel = Section;
                item.IsFavourite = DataModel.FavoriteChannels.Exists(Section.Id);
                if (item.IsFavourite) item.FavouriteText = LanguageService.RemoveFavourite;
                else item.FavouriteText = LanguageService.AddFavourite;
            }
        }
    }
}
