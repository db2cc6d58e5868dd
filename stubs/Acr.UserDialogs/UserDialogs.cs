// Stand-in for Acr.UserDialogs: the phone's toasts, alerts and loading overlay, written from
// MyTV's calls. With no screen, each dialog is kept in Shown, in order, for the host to print.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        IDisposable Toast(string title, TimeSpan? dismissTimer = null);
        void ShowLoading(string title = null);
        void HideLoading();
        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        /// <summary>
        /// Every toast and alert shown, oldest first.
        /// </summary>
        public ConcurrentQueue<string> Shown { get; } = new ConcurrentQueue<string>();

        /// <summary>
        /// True while the loading overlay is up.
        /// </summary>
        public bool IsLoading { get; private set; }

        public IDisposable Toast(string title, TimeSpan? dismissTimer = null)
        {
            this.Shown.Enqueue(title);
            return new CancellationTokenSource();
        }

        public void ShowLoading(string title = null) => this.IsLoading = true;

        public void HideLoading() => this.IsLoading = false;

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            this.Shown.Enqueue(title == null ? message : $"{title}: {message}");
            return Task.CompletedTask;
        }
    }
}
