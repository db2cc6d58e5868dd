// Stand-in for the smaller MvvmCross parts MyTV calls: converters, text, dispatcher,
// presentation attributes and weak collection subscriptions. Written from MyTV's calls.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Threading.Tasks;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            this.Convert(value is TFrom from ? from : default, targetType, parameter, culture);

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();    }
}

namespace MvvmCross.Localization
{
    public interface IMvxTextProvider
    {
        string GetText(string name);
    }

    /// <summary>
    /// Reads the texts from the app's string resources, in the current UI culture.
    /// </summary>
    public class MvxResxTextProvider : IMvxTextProvider
    {
        private readonly System.Resources.ResourceManager resourceManager;

        public MvxResxTextProvider(System.Resources.ResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
        }

        public string GetText(string name) => this.resourceManager.GetString(name);
    }
}

namespace MvvmCross.Base
{
    public interface IMvxMainThreadAsyncDispatcher
    {
        Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true);
        Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true);
    }

    /// <summary>
    /// The host has no UI thread: each action runs at once on the caller's thread. An exception
    /// is swallowed when maskExceptions is set, as a UI dispatcher would.
    /// </summary>
    public class MvxMainThreadAsyncDispatcher : IMvxMainThreadAsyncDispatcher
    {
        public Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true) =>
            this.ExecuteOnMainThreadAsync(() =>
            {
                action();
                return Task.CompletedTask;
            }, maskExceptions);

        public async Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true)
        {
            try
            {
                await action().ConfigureAwait(false);
            }
            catch (Exception) when (maskExceptions)
            {
            }
        }
    }
}

namespace MvvmCross.Presenters.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public abstract class MvxBasePresentationAttribute : Attribute
    {
        public Type ViewModelType { get; set; }
    }
}

namespace MvvmCross.WeakSubscription
{
    /// <summary>
    /// Holds a CollectionChanged handler through a weak reference to its target, so the
    /// subscription keeps no subscriber alive; Dispose ends it.
    /// </summary>
    public sealed class MvxNotifyCollectionChangedEventSubscription : IDisposable
    {
        private readonly WeakReference<INotifyCollectionChanged> source;
        private readonly WeakReference<object> target;
        private readonly System.Reflection.MethodInfo method;

        public MvxNotifyCollectionChangedEventSubscription(INotifyCollectionChanged source, EventHandler<NotifyCollectionChangedEventArgs> handler)
        {
            this.source = new WeakReference<INotifyCollectionChanged>(source);
            this.target = new WeakReference<object>(handler.Target);
            this.method = handler.Method;
            source.CollectionChanged += this.OnCollectionChanged;
        }

        public void Dispose()
        {
            if (this.source.TryGetTarget(out var source))
            {
                source.CollectionChanged -= this.OnCollectionChanged;
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.target.TryGetTarget(out var target))
            {
                this.method.Invoke(target, new[] { sender, e });
            }
            else
            {
                this.Dispose();
            }
        }
    }

    public static class MvxWeakSubscriptionExtensions
    {
        public static MvxNotifyCollectionChangedEventSubscription WeakSubscribe(this INotifyCollectionChanged source, EventHandler<NotifyCollectionChangedEventArgs> eventHandler) =>
            new MvxNotifyCollectionChangedEventSubscription(source, eventHandler);
    }
}
