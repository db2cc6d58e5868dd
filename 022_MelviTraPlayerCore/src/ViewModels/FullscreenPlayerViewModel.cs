using MelviTra.Contracts.Core.Player;
using MelviTra.ServiceModel.Core.Enums;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using System;
using System.Runtime.CompilerServices;

namespace MelviTra.Player.Core.ViewModels
{
    /// <summary>
    /// Fullscreen player.
    /// </summary>
    /// <seealso cref="MelviTra.Player.Core.ViewModels.MiniPlayerViewModel" />
    public class FullscreenPlayerViewModel : MiniPlayerViewModel
    {
        /// <summary>
        /// Gets or sets the aspect ratio command.
        /// </summary>
        /// <value>
        /// The aspect ratio command.
        /// </value>
        public IMvxCommand AspectRatioCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the skip backward command.
        /// </summary>
        /// <value>
        /// The skip backward command.
        /// </value>
        public IMvxCommand SkipBackwardCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the skip forward command.
        /// </summary>
        /// <value>
        /// The skip forward command.
        /// </value>
        public IMvxCommand SkipForwardCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the audio tracks command.
        /// </summary>
        /// <value>
        /// The audio tracks command.
        /// </value>
        public IMvxCommand AudioTracksCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the information command.
        /// </summary>
        /// <value>
        /// The information command.
        /// </value>
        public IMvxCommand InfoCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the subtitle command.
        /// </summary>
        /// <value>
        /// The subtitle command.
        /// </value>
        public IMvxCommand SubtitleCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Does the switch aspect ratio.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoSwitchAspectRatio()
        {
            // Each call moves to the next AspectRatio value, wrapping after the last one.
            logger.LogDebug("DoSwitchAspectRatio");

            PlayerManager.CycleAspectRatios();
        }

        /// <summary>
        /// Does the skip backward command.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoSkipBackwardCommand()
        {
            // Back 180 seconds; Seek clamps at the start, so from 2:00 it lands at 0:00.
            PlayerManager.Seek(TimeSpan.FromSeconds(180), false);
        }

        /// <summary>
        /// Does the skip forward command.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoSkipForwardCommand()
        {
            // Forward 120 seconds using Seek's default direction; Seek keeps the result 100 ms
            // short of the end.
            PlayerManager.Seek(TimeSpan.FromSeconds(120));
        }
    }
}
