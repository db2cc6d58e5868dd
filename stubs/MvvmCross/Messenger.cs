// Stand-in for MvvmCross's Messenger plugin: written from the calls MyTV makes on it.
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            this.Sender = sender;
        }

        public object Sender { get; }
    }

    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action unsubscribe;

        public MvxSubscriptionToken(Action unsubscribe)
        {
            this.unsubscribe = unsubscribe;
        }

        public void Dispose() => this.unsubscribe();
    }

    public interface IMvxMessenger
    {
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
    }

    /// <summary>
    /// Delivers each published message to the subscribers of its type, at once, on the publishing
    /// thread (the host has one thread). The token holds the subscription: disposing it ends it.
    /// </summary>
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly ConcurrentDictionary<MvxSubscriptionToken, (Type Type, Action<MvxMessage> Deliver)> subscriptions =
            new ConcurrentDictionary<MvxSubscriptionToken, (Type, Action<MvxMessage>)>();

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            foreach (var subscription in this.subscriptions.Values.Where(s => s.Type.IsInstanceOfType(message)).ToList())
            {
                subscription.Deliver(message);
            }
        }

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            MvxSubscriptionToken token = null;
            token = new MvxSubscriptionToken(() => this.subscriptions.TryRemove(token, out _));
            this.subscriptions[token] = (typeof(TMessage), m => deliveryAction((TMessage)m));
            return token;
        }

        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage =>
            this.Subscribe(deliveryAction);
    }
}
