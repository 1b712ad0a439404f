/*
 * Contract for publishing event objects and subscribing to them as observables.
 */
using System;

namespace Zenronex.Plugins.Contracts
{
    public interface IEventManager
    {
        void Publish<T>(T eventarg);
        IObservable<T> GetEvent<T>();
    }
}
