/*
 * Builds the live channel group and opens the main section each time the view appears, unless the
 * appearance comes from navigation. The _isLoading flag stops a second appearance from starting
 * this again while an earlier one is still awaiting the channel list or the section command.
 */
using MelviTra.Contracts.Core;
using MelviTra.Player.Core;
using MelviTra.RestService.Core;
using MelviTra.ServiceDesk.Core;
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using MyTV.Core.Decorators;
using MyTV.Core.Localization;
using MyTV.Core.Messages;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace MyTV.Core.ViewModels
{
	public partial class LandingViewModel : MvxNavigationViewModel
	{
	    private bool _isLoading;

	    public override async void ViewAppearing()
        {
            base.ViewAppearing();
            if (!IsFromNavigation())
            {
                if (!_isLoading)
                {
                    // Set before the first await and cleared only after DoSectionCommand
                    // completes, so overlapping appearances skip the block.
                    _isLoading = true;
                    var groupedDecorator =
                        new GroupedChannelsDecorator(await GetLiveChannelDecoratorsAsync(),
                            new Tuple<ChannelType, Section>(ChannelType.Live,
                                new Section()));
                    groupedDecorator.ItemsSource = new MvxObservableCollection<LiveChannelDecorator>(groupedDecorator.Items);
                    // A placeholder entry titled with live_tv sits at index 0,
                    // so the real live channels start at index 1.
                    groupedDecorator.ItemsSource.Insert(0, new LiveChannelDecorator(
                        new Programme {Title = LangResources.live_tv},
                        groupedDecorator.Properties));
                    // The group is marked selected before the main section command runs.
                    groupedDecorator.IsSelected = true;
                    await DoSectionCommand(MainSection);
                    _isLoading = false;
                }
            }
        }
	}
}
