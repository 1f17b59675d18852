/*
 * Routes messages in-process from publishers to subscribers, chosen by the message's compile-time
 * type. Subscribe and Unsubscribe edit the per-type handler list under a lock, and Publish copies
 * that list under the same lock. Publish then runs the handlers on tasks without waiting for them,
 * and it logs any handler exception instead of passing it on. All callers share the lazily created
 * Default instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static PrineVo.Views;

namespace TalriRo.Message
{
    public class MessagePayload<T>
    {
        public object Source { get; private set; }
        public T Payload { get; private set; }
        public DateTime Time { get; private set; }

        /// <summary>
        /// Time is taken when the payload is built. In Publish that happens inside the started
        /// task, so Time marks when delivery began, not when Publish was called.
        /// </summary>
        public MessagePayload(T payload, object source)
        {
            Source = source;
            Payload = payload;
            Time = DateTime.UtcNow;
        }
    }

    public class MessageBroker : IMessageBroker, IDisposable
    {
        private static MessageBroker _instance;

        public static MessageBroker Default
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new MessageBroker();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Plain Dictionary and List, accessed only under a lock on the dictionary; publish iterates
        /// a copy of the list.
        /// </summary>
        private readonly Dictionary<Type, List<Delegate>> _subscribers;

        private MessageBroker()
        {
            _subscribers = new Dictionary<Type, List<Delegate>>();
        }

        public void Publish<T>(object source, T message)
        {
            // A null message or null source drops the message silently, as does a type that has no
            // subscribers.
            if (message is null || null == source) return;
            List<Delegate> delegates;
            lock (_subscribers)
            {
                if (!_subscribers.ContainsKey(typeof(T))) return;
                // The lookup uses typeof(T) exactly, so a handler subscribed for a base type does
                // not receive a message published under a derived type.
                delegates = _subscribers[typeof(T)]?.ToList();
            }

            if (delegates is null || delegates.Count == 0) return;

            if (delegates.Count == 1)
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var payload = new MessagePayload<T>(message, source);
                        // The cast holds because Subscribe<T> stores only
                        // Action<MessagePayload<T>> under typeof(T). A null result is skipped.
                        var d = delegates[0] as Action<MessagePayload<T>>;
                        if (d is null) return;
                        d(payload);
                    }
                    catch (Exception ex)
                    {
                        Msg.LogInfo("Error while publish {0}, {1}", ex.Message, ex.StackTrace);
                    }
                });
            }
            else
            {
                // With several handlers, all of them share one payload object and each handler
                // gets its own task, so they may run concurrently and in any order.
                Task.Factory.StartNew(() =>
                {
                    var payload = new MessagePayload<T>(message, source);
                    foreach (var handler in delegates.Select(item => item as Action<MessagePayload<T>>))
                    {
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                handler?.Invoke(payload);
                            }
                            catch (Exception ex)
                            {
                                Msg.LogInfo("Error while publish {0}, {1}", ex.Message, ex.StackTrace);
                            }
                        });
                    }
                });
            }
        }

        public void Subscribe<T>(Action<MessagePayload<T>> subscription)
        {
            lock (_subscribers)
            {
                var delegates = _subscribers.ContainsKey(typeof(T)) ? _subscribers[typeof(T)] : new List<Delegate>();
                // Subscribing the same delegate twice keeps one entry, since List.Contains
                // compares delegates by target and method.
                if (!delegates.Contains(subscription))
                {
                    delegates.Add(subscription);
                }

                _subscribers[typeof(T)] = delegates;
            }
        }

        public void Unsubscribe<T>(Action<MessagePayload<T>> subscription)
        {
            lock (_subscribers)
            {
                if (!_subscribers.ContainsKey(typeof(T))) return;

                var delegates = _subscribers[typeof(T)];
                if (delegates.Contains(subscription))
                {
                    delegates.Remove(subscription);
                }

                // An emptied list is removed, so Publish returns early at its key check.
                if (delegates.Count == 0)
                {
                    _subscribers.Remove(typeof(T));
                }
            }
        }

        public void Dispose()
        {
            _subscribers?.Clear();
        }
    }
}
