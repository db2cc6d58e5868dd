using MyTV.ServiceModel;

namespace MyTV.Core.Decorators
{
	public partial class TvSerieChannelEpisodeDecorator : BaseChannelDecorator
    {
		private MovieInfo movieInfo;
		public MovieInfo MovieInfo
		{
			// This setter dereferences Info without null checks, so any non-null MovieInfo must
			// carry Info.
			set
			{
				movieInfo = value;

				if (movieInfo is null)
					return;

				PosterUrl = movieInfo.Info.MoviePic;
				HasPoster = !string.IsNullOrWhiteSpace(PosterUrl);

				BackdropUrl = movieInfo.Info.Backdrops is string[] backdrop && backdrop.Length > 0
					? backdrop[0]
					: null;
				HasBackdropUrl = !string.IsNullOrWhiteSpace(BackdropUrl);

				BackdropRawUrl = BackdropUrl;

				Title = movieInfo.Info.Name ?? Name;
			}
		}
	}
}
