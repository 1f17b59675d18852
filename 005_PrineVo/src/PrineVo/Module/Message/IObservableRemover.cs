/*
 * Extends IObservable<T> so that an observer can be detached through Remove.
 */
using System;

namespace PrineVo.Module.Message
{
    public interface IObservableRemover<T>: IObservable<T>
    {
        void Remove(IObserver<T> observer);
    }
}
