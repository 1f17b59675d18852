/*
 * Static front to one shared StateStore: typed messages are dispatched, and subscriptions return
 * disposables.
 */
using System;

namespace PrineVo
{
    public class States
    {
        private static StateStore Default = new StateStore();
        public static void Dispatch<T>(T body) { Default.Dispatch(body); }
        public static IDisposable Subscribe<T>(Action<T> subscription)
        {
            return Default.Subscribe(subscription);
        }
    }
}
