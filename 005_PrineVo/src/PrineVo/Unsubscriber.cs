using System;

namespace PrineVo {
    /// <summary>
    /// A class that provides automatic IDisposable implementation.
    /// 
    /// Lets you set a function that runs when Dispose is called.
    /// </summary>
    /// <remarks>
    /// Used primarily for our "Observable" classes to accept the subscriber function and to set a function to remove
    /// the subscriber from the list of subscribers. Anything we want to run on Dispose.
    /// </remarks>
    public class Unsubscriber : IDisposable {
        private Action disposeAction;

        internal Unsubscriber(Action action) {
            this.disposeAction = action;
        }
        /// <summary>
        /// Exceptions thrown by the action are swallowed, so Dispose never throws. Calling Dispose
        /// twice runs the action twice.
        /// </summary>
        public void Dispose() {
            try {
                disposeAction();
            } catch {
            }
        }
    }
}
