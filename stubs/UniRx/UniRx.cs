// Stand-in for UniRx: its own IObservable/IObserver, a thread-pool scheduler, and a main-thread scheduler drained by a hidden MonoBehaviour each frame.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace UniRx
{
    public interface IObservable<T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public interface IObserver<T>
    {
        void OnNext(T value);
        void OnError(Exception error);
        void OnCompleted();
    }

    public interface IScheduler
    {
        IDisposable Schedule(Action action);
    }

    public static class Scheduler
    {
        public static readonly IScheduler ThreadPool = new ThreadPoolScheduler();
        public static readonly IScheduler MainThread = new MainThreadScheduler();

        private sealed class ThreadPoolScheduler : IScheduler
        {
            public IDisposable Schedule(Action action)
            {
                Cancelable handle = new Cancelable();
                Task.Run(() =>
                {
                    if (handle.IsDisposed) return;
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("[UniRx] unhandled on the thread pool: " + e);
                    }
                });
                return handle;
            }
        }
    }

    // Queues work for the frame loop, as UniRx's MainThreadDispatcher does; work queued before an
    // Engine.Reset is dropped.
    internal sealed class MainThreadScheduler : IScheduler
    {
        private static readonly ConcurrentQueue<(int generation, Action action)> queue = new ConcurrentQueue<(int, Action)>();
        private static int generation;
        private static MainThreadDispatcher dispatcher;

        static MainThreadScheduler()
        {
            Engine.Resetting += () =>
            {
                Interlocked.Increment(ref generation);
                while (queue.TryDequeue(out _)) { }
                dispatcher = null;
            };
        }

        // Called on the main thread when a pipeline is subscribed, so the dispatcher exists before
        // other threads post to it.
        internal static void EnsureDispatcher()
        {
            if (dispatcher == null)
            {
                GameObject go = new GameObject("[MainThreadDispatcher]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                dispatcher = go.AddComponent<MainThreadDispatcher>();
            }
        }

        internal static int Generation => Volatile.Read(ref generation);

        public IDisposable Schedule(Action action) => Schedule(action, Generation);

        // Work of a pipeline subscribed before an Engine.Reset keeps that generation, so it is dropped.
        internal IDisposable Schedule(Action action, int subscribedGeneration)
        {
            Cancelable handle = new Cancelable();
            queue.Enqueue((subscribedGeneration, () =>
            {
                if (!handle.IsDisposed) action();
            }));
            return handle;
        }

        internal static void Drain()
        {
            int current = Volatile.Read(ref generation);
            int count = queue.Count;
            for (int i = 0; i < count && queue.TryDequeue(out var item); i++)
            {
                if (item.generation != current) continue;
                try
                {
                    item.action();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                }
            }
        }
    }

    internal class MainThreadDispatcher : MonoBehaviour
    {
        private void Update()
        {
            MainThreadScheduler.Drain();
        }
    }

    internal sealed class Cancelable : IDisposable
    {
        private int disposed;
        private IDisposable inner;

        public bool IsDisposed
        {
            get { return Volatile.Read(ref disposed) == 1; }
        }

        public void Set(IDisposable value)
        {
            Interlocked.Exchange(ref inner, value);
            if (IsDisposed) Interlocked.Exchange(ref inner, null)?.Dispose();
        }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref disposed, 1) == 1) return;
            Interlocked.Exchange(ref inner, null)?.Dispose();
        }
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subscribe(observer) ?? new Cancelable();
        }
    }

    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        private readonly Action<T> onNext;
        private readonly Action<Exception> onError;
        private readonly Action onCompleted;
        private int stopped;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            this.onNext = onNext;
            this.onError = onError;
            this.onCompleted = onCompleted;
        }

        public void OnNext(T value)
        {
            if (Volatile.Read(ref stopped) == 0) onNext(value);
        }

        public void OnError(Exception error)
        {
            if (Interlocked.Exchange(ref stopped, 1) == 0) onError(error);
        }

        public void OnCompleted()
        {
            if (Interlocked.Exchange(ref stopped, 1) == 0) onCompleted();
        }
    }

    public static class Observable
    {
        /// <summary>
        /// Internal here, while UniRx's Observable.Create is public, so only code in this assembly
        /// can build an observable from a subscribe function.
        /// </summary>
        internal static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return new AnonymousObservable<T>(subscribe);
        }

        public static IObservable<T> SubscribeOn<T>(this IObservable<T> source, IScheduler scheduler)
        {
            return Create<T>(observer =>
            {
                Cancelable subscription = new Cancelable();
                IDisposable scheduled = scheduler.Schedule(() => subscription.Set(source.Subscribe(observer)));
                return new AnonymousDisposable(() =>
                {
                    scheduled.Dispose();
                    subscription.Dispose();
                });
            });
        }

        public static IObservable<T> ObserveOn<T>(this IObservable<T> source, IScheduler scheduler)
        {
            return Create<T>(observer =>
            {
                var main = scheduler as MainThreadScheduler;
                if (main != null) MainThreadScheduler.EnsureDispatcher();
                int subscribed = MainThreadScheduler.Generation;
                Func<Action, IDisposable> post = action => main != null ? main.Schedule(action, subscribed) : scheduler.Schedule(action);
                return source.Subscribe(new AnonymousObserver<T>(
                    value => post(() => observer.OnNext(value)),
                    error => post(() => observer.OnError(error)),
                    () => post(observer.OnCompleted)));
            });
        }
    }

    internal sealed class AnonymousDisposable : IDisposable
    {
        private Action dispose;

        public AnonymousDisposable(Action dispose)
        {
            this.dispose = dispose;
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref dispose, null)?.Invoke();
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return source.Subscribe(new AnonymousObserver<T>(onNext, onError, () => { }));
        }
    }
}
