using System.Linq;
using System.Threading.Tasks;
using MyTV.Backend.Parser.Contracts;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Enums;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MyTV.ServiceModel;
using System;

namespace MyTV.Core.ViewModels
{
	public class TvSerieChannelEpisodesViewModel : BaseChannelsViewModel<TvSerieChannelEpisodeDecorator>, IMvxViewModel<TvSerieChannelDecorator>, IMvxViewModel, ICloseable
	{
		#region Properties

		public TvSerieChannelDecorator SerieDecorator { get; private set; }

		/// <summary>
		/// Closes the episodes screen.
		/// </summary>
		public IMvxCommand CloseCommand { get; }

		/// <summary>
		/// Plays an episode in the fullscreen player.
		/// </summary>
		public IMvxAsyncCommand<TvSerieChannelEpisodeDecorator> PlayCommand { get; }

		#endregion

		#region Constructors

		private readonly ISerieParser serieParser;

		public TvSerieChannelEpisodesViewModel(IChannelQuery channelQuery, IChannelCommand channelCommand, ISerieParser serieParser)
			: base(ChannelType.TvSerie, channelQuery, channelCommand)
		{
			this.serieParser = serieParser;
			CloseCommand = new MvxAsyncCommand(() => NavigationService.Close(this));
			PlayCommand = new MvxAsyncCommand<TvSerieChannelEpisodeDecorator>(episode => NavigationService.Navigate<MyTVFullscreenPlayerViewModel, PlayerInfoDecorator>(new PlayerInfoDecorator
			{
				Playlist = episode.Playlist ?? new Playlist { Id = Section.PlaylistId },
				Section = Section,
				Channel = episode.Channel,
				MediaUri = new Uri(episode.Url)
			}));
		}

		/// <summary>
		/// The list's section is the serie's: the one its channel is stored in.
		/// </summary>
		public void Prepare(TvSerieChannelDecorator parameter)
		{
			base.Prepare(new Section { Id = parameter.Channel.SectionId });

			// The list is filled from Episodes, so adding or removing later in one list does not
			// show in the other. Episodes must not be null.
			this.ChannelDecorators.AddRange(parameter.Episodes);

			this.SerieDecorator = parameter;
		}

		/// <summary>
		/// The episodes come with the serie of a section; a serie opened from the favourites,
		/// recents or search comes alone, and its stored episodes are read by its name.
		/// </summary>
		public override async Task Initialize()
		{
			if (this.ChannelDecorators.Count > 0)
				return;

			var episodes = await ChannelQuery.GetTvSeriesByTitleAsync(serieParser.Parse(SerieDecorator.Name).Name);
			SerieDecorator.Episodes = episodes.Select(episode => new TvSerieChannelEpisodeDecorator { Channel = episode }).ToList();
			this.ChannelDecorators.AddRange(SerieDecorator.Episodes);
		}

		#endregion
	}
}
