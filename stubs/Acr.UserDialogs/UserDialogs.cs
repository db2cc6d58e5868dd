// Stand-in for Acr.UserDialogs: the phone's toasts, alerts, loading overlay, action sheets,
// confirmations and prompts, written from MyTV's calls. With no screen, each toast and alert is
// kept in Shown, in order, for the host to print; the user's answers to the others are taken from
// Answers, in order.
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
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);
        Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default, CancellationToken? cancelToken = null);
    }

    public enum InputType
    {
        Default,
        Password
    }

    /// <summary>
    /// The prompt's answer: whether the user confirmed it, and the text typed.
    /// </summary>
    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            this.Ok = ok;
            this.Text = text;
        }

        public bool Ok { get; }

        public string Text { get; }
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

        /// <summary>
        /// What the user answers next, oldest first: the button tapped in an action sheet or a
        /// confirmation (its text), or the text typed in a prompt (null cancels it). A dialog with
        /// no answer left, or with an answer it has no button for, is cancelled.
        /// </summary>
        public ConcurrentQueue<string> Answers { get; } = new ConcurrentQueue<string>();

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

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var answer = this.Answers.TryDequeue(out var text) ? text : null;
            return Task.FromResult(answer != null && (answer == destructive || Array.IndexOf(buttons, answer) >= 0) ? answer : cancel);
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            var answer = this.Answers.TryDequeue(out var text) ? text : null;
            return Task.FromResult(answer != null && answer == (okText ?? "Ok"));
        }

        public Task<PromptResult> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholder = "", InputType inputType = InputType.Default, CancellationToken? cancelToken = null)
        {
            var answer = this.Answers.TryDequeue(out var text) ? text : null;
            return Task.FromResult(new PromptResult(answer != null, answer ?? string.Empty));
        }
    }
}
