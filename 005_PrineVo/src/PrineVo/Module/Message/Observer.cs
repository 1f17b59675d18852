/*
 * Provides a small in-process observer pattern. Observable keeps a list of observers and fans out
 * Notify, Completed and Error calls to them. Subscribe returns an Unsubscriber that removes the
 * observer again when disposed. Observer<T> keeps that handle so it can leave through Unsubscribe
 * or Dispose.
 */
namespace PrineVo.Module.Message {
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public abstract class Observer<T> : IObserver<T>, IDisposable {
		private Unsubscriber<T> cancellation;

		public abstract void OnNext(T value);
		public abstract void OnError(Exception error);
		public abstract void OnCompleted();

		public void Subscribe(Observable<T> provider) {
			// A second call replaces the stored handle, so only the most recent subscription can
			// be cancelled through this observer.
			cancellation = provider.Subscribe(this);
		}

		public virtual void Unsubscribe() {
			cancellation?.Dispose();
		}

		public void Dispose() {
			cancellation?.Dispose();
		}
	}

	public class Observable<T> : IObservableRemover<T>, IObservable<T>, IDisposable {
		private List<IObserver<T>> observers = new List<IObserver<T>>();

		/// <summary>
		/// Notify, Completed and Error iterate a copy of the list, so an observer may unsubscribe
		/// from inside a callback without breaking the loop.
		/// </summary>
		public void Notify(T subject) {
			foreach (var observer in observers.ToList()) {
				observer.OnNext(subject);
			}
		}

		public Unsubscriber<T> Subscribe(IObserver<T> observer) {
			// Subscribing the same observer twice adds it once, but each call still returns its
			// own Unsubscriber.
			if (!observers.Contains(observer)) {
				observers.Add(observer);
			}
			return new Unsubscriber<T>(this, observer);
		}

		IDisposable IObservable<T>.Subscribe(IObserver<T> observer) {
			return Subscribe(observer);
		}

		public void Completed() {
			foreach (var observer in observers.ToList()) {
				observer.OnCompleted();
			}
		}

		public void Error(Exception e) {
			foreach (var observer in observers.ToList()) {
				observer.OnError(e);
			}
		}

		public void Dispose() {
		}


		public void Remove(IObserver<T> observer) {
			observers.Remove(observer);
		}
	}


	public class Unsubscriber<T> : IDisposable {
		private IObservableRemover<T> observable;
		private IObserver<T> observer;

		public Unsubscriber(IObservableRemover<T> observable, IObserver<T> observer) {
			this.observable = observable;
			this.observer = observer;
		}


		/// <summary>
		/// Removing an observer that is no longer in the list does nothing, so disposing twice is
		/// harmless.
		/// </summary>
		public void Dispose() {
			observable?.Remove(observer);
		}
	}
}
