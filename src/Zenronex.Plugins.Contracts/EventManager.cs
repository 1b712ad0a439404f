/*
 * Gives each event type its own lazily created Rx subject, keyed by the type argument, so
 * publishers and subscribers meet by type alone. Subjects do not replay, so a value published
 * before anyone subscribes is lost.
 */
namespace Zenronex.Plugins.Loader
{
    using Zenronex.Plugins.Contracts;
    using System;
    using System.Collections.Concurrent;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;

    [System.ComponentModel.Composition.Export(typeof(IEventManager))]
    public sealed class EventManager : IEventManager
    {
        ConcurrentDictionary<Type, object> mSubjects = new ConcurrentDictionary<Type, object>();

        public void Publish<T>(T eventarg)
        {
            GetSubject<T>().OnNext(eventarg);
        }

        public IObservable<T> GetEvent<T>()
        {
            // AsObservable hides the subject, so subscribers cannot push values themselves.
            return GetSubject<T>().AsObservable();
        }

        Subject<T> GetSubject<T>()
        {
            return (Subject<T>)mSubjects.GetOrAdd(typeof(T), type => new Subject<T>());
        }
    }
}
