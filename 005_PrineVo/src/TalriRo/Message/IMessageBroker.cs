/*
 * Publish and subscribe contract keyed by the message type T, whose subscribers receive a
 * MessagePayload<T>; the broker is disposable.
 */
using System;

namespace TalriRo.Message
{
    public interface IMessageBroker:IDisposable
    {
        void Publish<T>(object source, T message);

        void Subscribe<T>(Action<MessagePayload<T>> subscription);

        void Unsubscribe<T>(Action<MessagePayload<T>> subscription);
    }
}
