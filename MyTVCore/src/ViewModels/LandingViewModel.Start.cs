using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelviTra.Contracts.Core.JobManager;
using MvvmCross;
using MvvmCross.ViewModels;
using MyTV.Core.Contracts;
using MyTV.Core.Decorators;
using MyTV.Core.Enums;
using MyTV.DataModel.Contracts;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Settings;

namespace MyTV.Core.ViewModels
{
	/// <summary>
	/// The start screen, which App registers as the first view model and the host shows as the
	/// window's root: it runs the start-up jobs before it appears. Its appearing logic stands in
	/// LandingViewModel.cs.
	/// </summary>
	public partial class LandingViewModel : MvxNavigationViewModel
	{
	    private readonly IJobManager jobManager;
	    private readonly INavigationManager navigationManager;
	    private readonly ISectionQuery sectionQuery;
	    private readonly IChannelQuery channelQuery;

	    /// <summary>
	    /// Set once the landing has gone home; it appears again only when navigation comes back to
	    /// it.
	    /// </summary>
	    private bool hasGoneHome;

	    public LandingViewModel(IJobManager jobManager, INavigationManager navigationManager, ISectionQuery sectionQuery, IChannelQuery channelQuery)
	    {
	        this.jobManager = jobManager;
	        this.navigationManager = navigationManager;
	        this.sectionQuery = sectionQuery;
	        this.channelQuery = channelQuery;
	    }

	    /// <summary>
	    /// Home opens on the menu's primary group, the playlists.
	    /// </summary>
	    public MenuItemGroup MainSection => MenuItemGroup.Primary;

	    public override Task Initialize() => Task.Run(this.jobManager.Register);

	    private bool IsFromNavigation() => this.hasGoneHome;

	    /// <summary>
	    /// Once the start-up jobs have run, the app goes home.
	    /// </summary>
	    private async Task DoSectionCommand(MenuItemGroup section)
	    {
	        this.hasGoneHome = true;
	        await this.navigationManager.NavigateHomeAsync();
	    }

	    /// <summary>
	    /// The live channels of the playlist stored last, section by section.
	    /// </summary>
	    private async Task<List<LiveChannelDecorator>> GetLiveChannelDecoratorsAsync()
	    {
	        var decorators = new List<LiveChannelDecorator>();
	        if (!Guid.TryParse(Settings.Instance.LastKnownPlaylistId, out var playlistId))
	        {
	            return decorators;
	        }

	        foreach (var section in await this.sectionQuery.GetAllAsync(ChannelType.Live, playlistId: playlistId))
	        {
	            foreach (var channel in await this.channelQuery.GetLivesInSectionAsync(section.Id.Value))
	            {
	                var decorator = Mvx.IoCProvider.IoCConstruct<LiveChannelDecorator>();
	                decorator.Channel = channel;
	                decorator.Section = section;
	                decorators.Add(decorator);
	            }
	        }

	        return decorators;
	    }
	}
}
