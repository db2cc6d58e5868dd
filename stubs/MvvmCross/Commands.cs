// Stand-in for MvvmCross's commands: written from the calls MyTV makes on them.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void Execute();
        bool CanExecute();
        void RaiseCanExecuteChanged();
    }

    public interface IMvxCommand<T> : IMvxCommand
    {
        void Execute(T parameter);
        bool CanExecute(T parameter);
    }

    public class MvxCommand : IMvxCommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Handlers are held strongly here and called on the thread that raises the event;
        /// MvvmCross's command base keeps CanExecuteChanged handlers through weak references and by
        /// default raises the event on the main thread.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute() => this.canExecute == null || this.canExecute();

        public bool CanExecute(object parameter) => this.CanExecute();

        public void Execute()
        {
            if (this.CanExecute())
            {
                this.execute();
            }
        }

        public void Execute(object parameter) => this.Execute();

        public void RaiseCanExecuteChanged() => this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public class MvxCommand<T> : IMvxCommand<T>
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(T parameter) => this.canExecute == null || this.canExecute(parameter);

        public bool CanExecute() => this.CanExecute(default(T));

        /// <summary>
        /// A parameter of another type becomes default(T) here, while MvvmCross casts it to T, so a
        /// mismatched type throws there.
        /// </summary>
        public bool CanExecute(object parameter) => this.CanExecute(parameter is T typed ? typed : default);

        public void Execute(T parameter)
        {
            if (this.CanExecute(parameter))
            {
                this.execute(parameter);
            }
        }

        public void Execute() => this.Execute(default(T));

        public void Execute(object parameter) => this.Execute(parameter is T typed ? typed : default);

        public void RaiseCanExecuteChanged() => this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Runs an asynchronous action; ExecuteAsync lets a caller await it. As MvvmCross's default
    /// (no concurrent executions), an execute while the action runs is ignored.
    /// </summary>
    public class MvxAsyncCommand : IMvxAsyncCommand
    {
        private readonly Func<Task> execute;
        private readonly Func<bool> canExecute;
        private int running;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// As in MvxCommand here, handlers are held strongly and raised on the calling thread, not
        /// weakly and on the main thread as in MvvmCross.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute() => this.running == 0 && (this.canExecute == null || this.canExecute());

        public bool CanExecute(object parameter) => this.CanExecute();

        public async Task ExecuteAsync()
        {
            if (!this.CanExecute() || Interlocked.Exchange(ref this.running, 1) == 1)
            {
                return;
            }

            this.RaiseCanExecuteChanged();
            try
            {
                await this.execute();
            }
            finally
            {
                this.running = 0;
                this.RaiseCanExecuteChanged();
            }
        }

        public async void Execute() => await this.ExecuteAsync();

        public void Execute(object parameter) => this.Execute();

        public void RaiseCanExecuteChanged() => this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
