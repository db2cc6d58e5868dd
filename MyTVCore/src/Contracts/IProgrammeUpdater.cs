/*
 * Drives programme updates as a background task: forces an update, optionally for one section,
 * cancels or restarts, and reports its state through a property, an event and property change
 * notifications.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using MyTV.ServiceModel.Enums;

namespace MyTV.Core.Contracts
{
	public interface IProgrammeUpdater : INotifyPropertyChanged
	{
		Task ForceUpdateAsync(Guid? sectionId = default, CancellationToken token = default);
		void Cancel();
		void Restart();
		BackgroundTaskState BackgroundTaskState { get; }
		event EventHandler<BackgroundTaskState> BackgroundTaskStateChanged;
	}
}
