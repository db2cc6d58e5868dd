using MelviTra.RestService;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using MyTV.Core.Models;
using MyTV.ServiceModel;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Linq;

namespace MyTV.Core.ViewModels
{
    /// <summary>
    /// Base search view model class.
    /// </summary>
    public abstract partial class BaseSearchViewModel<TChannelDecorator> : BaseChannelsViewModel<TChannelDecorator> where TChannelDecorator : BaseChannelDecorator
    {
        /// <summary>
        /// Perform search item selected.
        /// </summary>
        /// <param name="searchItem">Search item.</param>
        private void DoSearchItemSelectedCommand(SearchItem searchItem)
        {
            // The search value is handled as a playlist, a programme or a channel. A value of any
            // other kind does nothing.
            if (searchItem.Value.IsPlaylist())
            {
                var channels = searchItem.Value.GetCachedRestDb<Section>().EmptyIfNull();
                Playlist playlist = null;
                // With no cached sections, the cached raw response is parsed. A Playlist is then
                // built, using the cached file name as its Id and the normalised cache date as
                // both its title and its date.
                if (channels.Count == 0)
                {
                    var cachedRestResult = searchItem.Value.GetCachedRestObject<string>();
                    var parser = new MyTV.Backend.Parser.Parser(ref cachedRestResult.Response);
                    channels = parser.Channels;
                    playlist = new Playlist
                    {
                        Id = cachedRestResult.CachedFileName,
                        Title = cachedRestResult.CachedDate.GetNormalizedDate(),
                        NormalisedDate = cachedRestResult.CachedDate.GetNormalizedDate()
                    };
                }
                // The search screen closes before the next screen is opened.
                Close(this);

                PowerManagerService.KeepScreenAlive = DataModel.Settings.KeepScreenAlive;

                // The built playlist is used when parsing was needed. Otherwise the cached
                // sections are cast to a Playlist.
                if (playlist != null) NavigationService.Navigate<IndexBySectionsViewModel, Playlist>(playlist);
                else NavigationService.Navigate<IndexBySectionsViewModel, Playlist>((Playlist)searchItem.Value.GetCachedRestDb<Section>());
            }
            else if (searchItem.Value.IsProgramme())
            {
                var data = RestService.GetObjectIfExists<TVProgrammeCategory>();
                if (data == null)
                {
                    Close(this);
                    // If the programme data cannot be loaded, the screen closes and the failure is
                    // logged instead of opening a detail view.
                    RestService.LogException(new Exception($"VIEWMODEL CORE: {GetType().Name} - PARSE ERROR"));
                }
                else
                {
                    var value = searchItem.Value;
                    // The search value is matched against each programme's Start, which acts as
                    // its key here.
                    var category = data.Categories.FirstOrDefault(t => t.Elements.Any(p => p.Start == value));
                    var programme = category.Elements.First(t => t.Start == searchItem.Value);
                    Close(this);
                    NavigationService.Navigate<ProgrammeDetailViewModel, TVProgramme>(programme);
                }
            }
            else if (searchItem.Value.IsChannel())
            {
                var id = searchItem.Value;
                // Ids with a .ts file name refer to downloaded recordings. These play directly
                // from DownloadedChannels.
                if (id.IsTsFileName())
                {
                    ChannelPlayerService.PlayChannel(DataModel.DownloadedChannels.Current.First(t => t.Id == searchItem.Value));
                }
                else
                {
                    // The latest playlist is used first. If there is none, the most recently
                    // inserted playlist is used. First throws when no playlists exist.
                    var playlist = DataModel.Lastest.Playlist ?? DataModel.Playlists.Current.OrderByDescending(t => t.InsertDate).First();
                    var channel = playlist.GetCachedRestDb<Section>().First(t => t.Id == searchItem.Value);
                    // A new decorator is built with the same favourite flag and text as a list
                    // row, so playback gets a fully set-up item.
                    var channelDecorator = Activator.CreateInstance<TChannelDecorator>();
                    channelDecorator.ObservableChannel = channel;
                    channelDecorator.IsFavourite = DataModel.FavoriteChannels.Exists(channel.Id);
                    if (channelDecorator.IsFavourite) channelDecorator.FavouriteText = LanguageService.RemoveFavourite;
                    else channelDecorator.FavouriteText = LanguageService.AddFavourite;

                    DoPlayChannelCommand(channelDecorator);
                }
            }
        }
    }
}
