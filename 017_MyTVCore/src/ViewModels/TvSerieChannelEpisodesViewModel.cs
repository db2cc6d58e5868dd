using MyTV.Backend.ServiceModel;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using MyTV.Core.Factories;
using MyTV.Core.ServiceProviders;
using MvvmCross.ViewModels;

namespace MyTV.Core.ViewModels
{
	public class TvSerieChannelEpisodesViewModel : BaseChannelsViewModel<TvSerieChannelEpisodeDecorator>, IMvxViewModel<TvSerieChannelDecorator>, IMvxViewModel, ICloseable
	{
		#region Properties

		public TvSerieChannelDecorator SerieDecorator { get; private set; }

		#endregion

		#region Constructors

		public void Prepare(TvSerieChannelDecorator parameter)
		{
			// Source is a new collection filled from Episodes, so adding or removing later in one
			// list does not show in the other. Episodes must not be null.
			this.Source = new MvxObservableCollection<TvSerieChannelEpisodeDecorator>(parameter.Episodes);

			this.SerieDecorator = parameter;
		}

		#endregion
	}
}
