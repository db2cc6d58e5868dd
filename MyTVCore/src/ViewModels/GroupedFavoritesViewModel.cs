/*
 * Keeps a grouped list of favourite channels in step with the favourites data model. On a change
 * event whose timer text shows at least five seconds, it rebuilds ItemsSource from the favourite
 * items, or empties it and clears the selection command when there are none. On view destruction
 * it stops listening to favourites changes and disposes every channel decorator and each group.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using AutoMapper;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using Xamarin.Essentials;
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
    public partial class GroupedFavoritesViewModel : MvxNavigationViewModel
    {
        public IMvxCommand<BaseChannelDecorator> SelectionChangedCommand { get; private set; } = null;

        public MvxObservableCollection<GroupedChannelsDecorator> ItemsSource { get; private set; } = 
            new MvxObservableCollection<GroupedChannelsDecorator>();
        
        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Unsubscribed first, so a later change event no longer reaches this view model once
            // its decorators have been disposed below.
            DataModelManager.Favourites.Changed -= OnDataModelChanged;
            
            foreach (var k in ItemsSource)
            {
                // Each group's child decorators are disposed before the group itself.
                foreach (var m in k.Items)
                {
                    m.Dispose();
                }
                k.Dispose();
            }
            
            base.ViewDestroy(viewFinishing);
        }

        private void OnDataModelChanged(object sender, System.EventArgs e)
        {
            // The seconds are read from the part after the first colon. For Text "1:07:30" that
            // part is "07", giving 7, which passes; "0:03" gives 3 and the change is ignored.
            if (int.TryParse(((EventTimerShort) e).Text.Split(':')[1], out int seconds) && seconds >= 5)
            {
                var favouriteChannels = DataModelManager.Favourites.Select(r => r.Item).ToList();
                // With no favourites the command is cleared and the existing ItemsSource is
                // emptied.
                if (favouriteChannels.Count == 0)
                {
                    SelectionChangedCommand = null;
                    ItemsSource.Clear();
                    return;
                }
                var channelDecorator = favouriteChannels.Select(i => GenericPlayer.GenerateChannelDecorator(i, UserSessionManager));
                // Unlike the empty case, which clears the current collection in place, this
                // assigns a new collection object with one decorator per favourite.
                ItemsSource = new MvxObservableCollection<GroupedChannelsDecorator>(channelDecorator);
            }   
        }
    }
}
