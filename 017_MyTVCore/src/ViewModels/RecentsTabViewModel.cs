using MelviTra.Contracts.Core.Logging;
using MelviTra.QueuedTaskProcessor.Core;
using MyTV.Backend.Enums;
using MyTV.Core.Services;
using MyTV.DataModel;
using MyTV.ServiceModel;
using Humanizer;
using MoreLinq;
using MvvmCross.Commands;
using MvvmCross.Logging;
using System.Runtime.CompilerServices;
using MyTV.Core.Decorators;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using MelviTra.Zipper.Core;

namespace MyTV.Core.ViewModels
{
    public class RecentsTabViewModel : MvxNavigationViewModel
    {
        /// <summary>
        /// The body is empty and does not call the base, so the base ViewAppearing never runs for
        /// this tab.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewAppearing()
        {
        }
    }
}
