using System;

namespace PrineVo {
    /// <summary>
    /// Message bus contract of StateStore: messages are keyed by their static type.
    /// </summary>
    public interface IStateStore {
        void Dispatch<T>(T message);

        /// <summary>
        /// Disposing the returned handle removes the subscription.
        /// </summary>
        IDisposable Subscribe<T>(Action<T> subscription);
    }
}
