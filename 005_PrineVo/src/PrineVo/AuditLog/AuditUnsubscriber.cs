/*
 * Wraps one observer and the shared set it was added to, so disposing the handle takes that
 * observer out of the set.
 */
using System;
using System.Collections.Generic;

namespace PrineVo.AuditLog
{
    public sealed class AuditUnsubscriber<EntityTableType> : IDisposable
    {
        private readonly ISet<IObserver<EntityTableType>> _observers;
        private readonly IObserver<EntityTableType> _observer;

        internal AuditUnsubscriber(ISet<IObserver<EntityTableType>> observers, IObserver<EntityTableType> observer)
        {
            _observers = observers;
            _observer = observer;
        }
        /// <summary>
        /// ISet.Remove leaves the set unchanged when the observer is already gone, so calling
        /// Dispose more than once has no further effect.
        /// </summary>
        public void Dispose() => _observers.Remove(_observer);
    }
}
