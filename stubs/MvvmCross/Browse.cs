// Stand-in for MvvmCross's asynchronous command with a parameter: written from the calls the
// browse screens make on it (ExecuteAsync with the search text or the selected item).
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MvvmCross.Commands
{
    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync();
    }

    public interface IMvxAsyncCommand<T> : IMvxCommand<T>
    {
        Task ExecuteAsync(T parameter);
    }

    /// <summary>
    /// As MvvmCross's default (no concurrent executions), an execute while the action runs is
    /// ignored.
    /// </summary>
    public class MvxAsyncCommand<T> : IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> execute;
        private readonly Func<T, bool> canExecute;
        private int running;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(T parameter) => this.running == 0 && (this.canExecute == null || this.canExecute(parameter));

        public bool CanExecute() => this.CanExecute(default(T));

        public bool CanExecute(object parameter) => this.CanExecute(parameter is T typed ? typed : default);

        public async Task ExecuteAsync(T parameter)
        {
            if (!this.CanExecute(parameter) || Interlocked.Exchange(ref this.running, 1) == 1)
            {
                return;
            }

            this.RaiseCanExecuteChanged();
            try
            {
                await this.execute(parameter);
            }
            finally
            {
                this.running = 0;
                this.RaiseCanExecuteChanged();
            }
        }

        public async void Execute(T parameter) => await this.ExecuteAsync(parameter);

        public void Execute() => this.Execute(default(T));

        public void Execute(object parameter) => this.Execute(parameter is T typed ? typed : default);

        public void RaiseCanExecuteChanged() => this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
