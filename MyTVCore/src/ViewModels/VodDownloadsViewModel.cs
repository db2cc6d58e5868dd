/*
 * Switches the films of the downloads section in and out of an editing mode in which they can be
 * selected. TriggerEditing sets IsEditing on every film, creates the cancel, share and
 * editing-toggle commands, and tells the view which films are involved through EditingStarted or
 * EditingEnded. The toggle turns editing on when no film is editing and off otherwise. Cancelling
 * clears both editing and selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using MelviTra.ServiceModel.Core;
using MelviTra.ServiceModel.Core.Enums;
using MoreLinq;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MyTV.Core.Decorators;
using MyTV.Core.Services.Contracts;
using MyTV.Core.ViewModels;
using MyTV.DataModel;
using MyTV.RestService;
using MyTV.ServiceModel;
using Xamarin.Essentials;
using IIdentifiable = MyTV.Core.Contracts.IIdentifiable;

namespace MyTV.Core.ViewModels
{
    public class VodDownloadsViewModel
        : BaseDownloadsViewModel<VodChannelDecorator>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TriggerEditing(bool editing)
        {
            // Without a section there is nothing to edit, and no event is raised.
            if(Section == null) return;
            Section
               .Channel
               .Where(c => c is IIdentifiable)
               .Select(c => (VodChannelDecorator)c)
               .ForEach(c => c.IsEditing = editing);
            // Created on every call, so these commands stay null until TriggerEditing first runs.
            CancelEditionCommand = new MvxCommand(DoHandleCancelEditingCommand);
            ShareCommand = new MvxCommand(DoHandleShareMovieCommand);
            EditingTrigger = new MvxCommand(DoHandleEditingTriggerCommand);
            
            // EditingStarted lists every film now editing. EditingEnded lists the films still
            // selected, because an ordinary end keeps the selection.
            if(editing) EditingStarted?.Invoke(this, Section.Channel.Where(c => c.IsEditing).Select(c => c as VodChannelDecorator));
            else EditingEnded?.Invoke(this, Section.Channel.Where(c => c is VodChannelDecorator d && d.IsSelected).Select(c => c as VodChannelDecorator));
        }

        public event EventHandler<IEnumerable<VodChannelDecorator>> ShareRequested;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoHandleShareMovieCommand() {}

        public event EventHandler<IEnumerable<VodChannelDecorator>> EditingStarted;

        public event EventHandler<IEnumerable<VodChannelDecorator>> EditingEnded;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoHandleCancelEditingCommand()
        {
            if(Section == null) return;
            Section
               .Channel
               .Where(c => c is IIdentifiable)
               .Select(c => (VodChannelDecorator)c)
               .ForEach(
                    c =>
                    {
                        c.IsEditing  = false;
                        c.IsSelected = false;
                    });
            // Every selection was just cleared, so EditingEnded carries an empty list here.
            EditingEnded?.Invoke(this, Section.Channel.Where(c => c is VodChannelDecorator d && d.IsSelected).Select(c => c as VodChannelDecorator));
        }

        /// <summary>
        /// If no film is editing, this calls TriggerEditing(true). If any film is editing, it calls
        /// TriggerEditing(false).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoHandleEditingTriggerCommand() => TriggerEditing(!Section
                                                                           .Channel
                                                                           .Any(
                                                                                c => c.IsEditing));
    }
}
