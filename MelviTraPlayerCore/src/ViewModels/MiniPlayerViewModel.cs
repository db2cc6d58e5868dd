using MelviTra.Contracts.Core.Player;
using MelviTra.ServiceModel.Core.EventArgs;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Runtime.CompilerServices;

namespace MelviTra.Player.Core.ViewModels
{
    /// <summary>
    /// Mini media player.
    /// </summary>
    /// <seealso cref="MvvmCross.ViewModels.MvxNavigationViewModel{T}" />
    public partial class MiniPlayerViewModel : MvxNavigationViewModel<Uri>
    {
        /// <summary>
        /// Gets or sets the media URI.
        /// </summary>
        /// <value>
        /// The media URI.
        /// </value>
        public virtual Uri MediaUri { [MethodImpl(MethodImplOptions.NoInlining)] protected set; get; }

        /// <summary>
        /// Gets or sets the play pause command.
        /// </summary>
        /// <value>
        /// The play pause command.
        /// </value>
        public IMvxCommand PlayPauseCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the stop command.
        /// </summary>
        /// <value>
        /// The stop command.
        /// </value>
        public IMvxCommand StopCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Gets or sets the close command.
        /// </summary>
        /// <value>
        /// The close command.
        /// </value>
        public IMvxCommand CloseCommand { [MethodImpl(MethodImplOptions.NoInlining)] set; get; }

        /// <summary>
        /// Prepares the view model with the media URI.
        /// </summary>
        /// <param name="parameter">The media URI.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Prepare(Uri parameter)
        {
            // A null URI is rejected here, so MediaUri is never null after Prepare.
            if (parameter == null)
                throw new InvalidOperationException("MissingParameter");

            MediaUri = parameter;
        }

        /// <summary>
        /// Does the play pause.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoPlayPause()
        {
            // IsPlaying is checked first. IsPaused comes from the Paused event and is cleared on
            // Stopped, so after a stop or before the first play the media is played again.
            if (PlayerManager.IsPlaying)
            {
                logger.LogDebug("IsPlaying, beginning to pause");

                PlayerManager.Pause();
            }
            else if (PlayerManager.IsPaused)
            {
                logger.LogDebug("IsPaused, beginning to play");

                PlayerManager.Resume();
            }
            else
            {
                logger.LogDebug("Neither playing nor paused, beginning to play");

                PlayerManager.Play(MediaUri);
            }
        }

        /// <summary>
        /// Does the stop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoStop()
        {
            PlayerManager.Stop();
        }
    }
}
