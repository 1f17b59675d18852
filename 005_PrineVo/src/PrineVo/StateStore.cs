/*
 * An in-process publish/subscribe hub keyed by the compile-time message type T. Subscribe stores
 * each handler in a per-type list and returns an Unsubscriber whose Dispose removes that handler.
 * Dispatch starts every handler in its own thread-pool task, so Dispatch returns before the
 * handlers run, multiple handlers may run at once in no set order, and handler exceptions are only
 * logged. Because the key is typeof(T), a message dispatched as a base type reaches only that base
 * type's subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PrineVo {
    public class StateStore : IStateStore, IDisposable {
        private readonly Dictionary<Type, List<Delegate>> _subscribers;

        public StateStore() {
            this._subscribers = new Dictionary<Type, List<Delegate>>();
        }

        /// <summary>
        /// Dispatches a message.
        /// </summary>
        /// <typeparam name="T">The type of message.</typeparam>
        /// <param name="message">The message to send out.</param>
        public void Dispatch<T>(T message) {
            // Null messages are dropped; for a value type T this check is never true.
            if (message == null) {
                return;
            }

            if (!_subscribers.ContainsKey(typeof(T))) {
                return;
            }

            if (_subscribers[typeof(T)] is not List<Delegate> delegates) return;

            // A single subscriber runs in one task, and several run in one task each. A count of 0
            // matches neither case and does nothing, and Unsubscribe removes empty lists anyway.
            switch (delegates.Count)
            {
                case 1:
                    Task.Factory.StartNew(() => {
                        try {
                            // Subscribe<T> stores a handler under typeof(T), so the cast back to
                            // Action<T> matches; a failed cast just returns.
                            if ((delegates[0] as Action<T>) is not { } action) return;
                            action(message);
                        } catch(Exception ex) {
                            Views.Msg.LogInfo("Error while publish {0}, {1}", ex.Message, ex.StackTrace);
                        }
                    });
                    break;
                case > 0: {
                    // Each loop iteration captures its own handler, so every task invokes the
                    // delegate it was started for.
                    foreach (var handler in delegates.Select(item => item as Action<T>)) {
                        Task.Factory.StartNew(() => {
                            try {
                                handler?.Invoke(message);
                            } catch(Exception ex) {
                                Views.Msg.LogInfo("Error while publish {0}, {1}", ex.Message, ex.StackTrace);
                            }
                        });
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// The same delegate is added only once per type; Contains uses delegate equality, so two
        /// separate lambdas with the same body count as two subscribers. An Unsubscriber is
        /// returned even when an error is logged.
        /// </summary>
        public IDisposable Subscribe<T>(Action<T> subscription) {
            try {
                var subscribers = _subscribers.ContainsKey(typeof(T)) ? _subscribers[typeof(T)] : new List<Delegate>();
                if (subscribers == null) {
                    subscribers = new List<Delegate>();
                }

                if (!subscribers.Contains(subscription)) {
                    subscribers.Add(subscription);
                }

                _subscribers[typeof(T)] = subscribers;

                return new Unsubscriber(() => {
                    Unsubscribe(subscription);
                });
            } catch (Exception ex) {
                Views.Msg.LogError(ex);
                return new Unsubscriber(() => {
                    Unsubscribe(subscription);
                });
            }
        }

        /// <summary>
        /// The type's entry is dropped when its list becomes empty, so Dispatch's ContainsKey check
        /// reflects whether any subscribers remain.
        /// </summary>
        private void Unsubscribe<T>(Action<T> subscription) {
            if (!_subscribers.ContainsKey(typeof(T))) {
                return;
            }

            var subscribers = _subscribers[typeof(T)];
            if (subscribers.Contains(subscription)) {
                subscribers.Remove(subscription);
            }

            if (subscribers.Count == 0) {
                _subscribers.Remove(typeof(T));
            }

        }

        /// <summary>
        /// Clears every subscription; Unsubscribers disposed afterwards find no entry for their
        /// type and return.
        /// </summary>
        public void Dispose() {
            _subscribers?.Clear();
        }
    }
}
