/*
 * Holds the show info for one series episode. Each non-null assignment derives the episode's
 * poster, backdrop and title from that info.
 */
using System.Linq;
using MyTV.Backend.ServiceModel;

namespace MyTV.Core.Decorators
{
	public partial class TvSerieChannelEpisodeDecorator : BaseChannelDecorator
    {
		private TvShowInfo movieInfo;
		/// <summary>
		/// The info of the show the episode belongs to.
		/// </summary>
		public TvShowInfo MovieInfo
		{
			set
			{
				movieInfo = value;

				// Null is stored but keeps the earlier poster, backdrop and title.
				if (movieInfo is null)
					return;

				PosterUrl = movieInfo.ImageUrls?.FirstOrDefault();
				HasPoster = !string.IsNullOrWhiteSpace(PosterUrl);

				BackdropUrl = movieInfo.BackdropUrls is string[] backdrop && backdrop.Length > 0
					? backdrop[0]
					: null;
				HasBackdropUrl = !string.IsNullOrWhiteSpace(BackdropUrl);

				BackdropRawUrl = BackdropUrl;

				// Falls back to the channel's own Name when the show info has no name.
				Title = movieInfo.Name ?? Name;
			}
		}

		public bool HasPoster { get; private set; }
		public bool HasBackdropUrl { get; private set; }

		public string Title { get; private set; }
		public string PosterUrl { get; private set; }
		public string BackdropUrl { get; private set; }
		public string BackdropRawUrl { get; private set; }
	}
}
