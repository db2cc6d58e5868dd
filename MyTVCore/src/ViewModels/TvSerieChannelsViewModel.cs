using System.Collections.Generic;
using System.Linq;
using MvvmCross.Commands;
using MyTV.Backend.Parser.Contracts;
using MyTV.Core.Decorators;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using PropertyChanged;

namespace MyTV.Core.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class TvSerieChannelsViewModel : BaseChannelsViewModel<TvSerieChannelDecorator>
    {
        private readonly ISerieParser serieParser;

        public TvSerieChannelsViewModel(IChannelQuery channelQuery, IChannelCommand channelCommand, ISerieParser serieParser)
            : base(ChannelType.TvSerie, channelQuery, channelCommand)
        {
            this.serieParser = serieParser;
            MoreCommand = new MvxCommand<TvSerieChannelDecorator>(DoMoreCommand);
            // The series are grouped again whenever the episodes listed change (load, refresh,
            // search).
            ChannelDecorators.CollectionChanged += (sender, e) => Decorators = GroupSeries();
        }

        #region Properties

        public string Title { get; private set; }

        /// <summary>
        /// One decorator a serie, holding its episodes.
        /// </summary>
        public List<TvSerieChannelDecorator> Decorators { get; private set; }

        /// <summary>
        /// Opens the episodes of a serie.
        /// </summary>
        public IMvxCommand<TvSerieChannelDecorator> MoreCommand { get; }

        #endregion

        #region Public methods

        public override void Prepare(Section section)
        {
            base.Prepare(section);

            Title = section.Name;
        }

        /// <summary>
        /// The list is only dropped when the view is finishing. A view that is rebuilt without
        /// finishing keeps its decorators without a reload.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
                Decorators = null;
        }

        #endregion

        #region Private methods

        private void DoMoreCommand(TvSerieChannelDecorator decorator)
        {
            NavigationService.Navigate<TvSerieChannelEpisodesViewModel, TvSerieChannelDecorator>(decorator);
        }

        /// <summary>
        /// Each distinct serie name becomes one decorator, kept in first-seen order: the first
        /// episode's, with all the serie's episodes.
        /// </summary>
        private List<TvSerieChannelDecorator> GroupSeries() =>
            ChannelDecorators
                .GroupBy(decorator => serieParser.Parse(decorator.Name).Name)
                .Select(serie =>
                {
                    var decorator = serie.First();
                    decorator.Episodes = serie.Select(episode => new TvSerieChannelEpisodeDecorator { Channel = episode.Channel }).ToList();
                    return decorator;
                })
                .ToList();

        #endregion
    }
}
