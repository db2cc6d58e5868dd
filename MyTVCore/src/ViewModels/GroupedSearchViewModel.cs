/*
 * Gives the search screen the grouped recents behaviour as it is. The subclass declares no members
 * of its own, so it inherits the view-destroy unsubscription, the five-second change filter and
 * the stream-search playback of GroupedRecentsViewModel, and any change there changes this screen
 * too.
 */
using System.Runtime.CompilerServices;
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using MelviTra.Contracts.Core;
using MelviTra.Contracts.Core.WeakEvents;
using MelviTra.DataModel.Core;
using MelviTra.Player.Core;
using MelviTra.Player.Core.PlayerBuilder;
using MelviTra.Player.Core.ServiceModel;
using MelviTra.RestService.Core;
using MelviTra.ServiceDesk.Core;
using MelviTra.ServiceModel.Core;
using MyTV.Backend.ServiceModel.Response.Domain;
using MyTV.Core.Decorators;
using MyTV.Core.Messages;
using MyTV.RestService;
using MyTV.DataModel;
using MyTV.ServiceModel;
using MyTV.ServiceModel.Enums;
using MyTV.ServiceModel.Extensions;
using MyTV.ServiceModel.Settings;
using MyTV.ServiceModel.Request;
using MvvmCross.Commands.WeakSubscription;
using MvvmCross.Plugin.Messenger.WeakSubscription;
using MoreLinq;
using MyTV.Backend.Parser;
using MyTV.StreamHandling.Extraction.SeekableStream;
using MyTV.StreamHandling.Subtitles;
using MyTV.StreamHandling.Subtitles.Model;

namespace MyTV.Core.ViewModels
{
	public class GroupedSearchViewModel : GroupedRecentsViewModel
	{
    }
}
