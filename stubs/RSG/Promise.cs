// Stand-in for the RSG promise library (not served by NuGet): only the members the scripts call.
// A callback added after the promise settled still runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
    public interface IPromise
    {
        void Done(Action onResolved);
        void Done(Action onResolved, Action<Exception> onRejected);
    }

    public interface IPromise<PromisedT>
    {
        void Done(Action<PromisedT> onResolved);
        void Done(Action<PromisedT> onResolved, Action<Exception> onRejected);
    }

    public class Promise<PromisedT> : IPromise<PromisedT>
    {
        readonly List<(Action<PromisedT> resolved, Action<Exception> rejected)> handlers = new List<(Action<PromisedT>, Action<Exception>)>();
        bool settled;
        PromisedT value;
        Exception error;

        public void Resolve(PromisedT value) => Settle(value, null);

        public void Reject(Exception ex) => Settle(default, ex);

        public void Done(Action<PromisedT> onResolved) => Done(onResolved, null);

        public void Done(Action<PromisedT> onResolved, Action<Exception> onRejected)
        {
            handlers.Add((onResolved, onRejected));
            if (settled)
            {
                Flush();
            }
        }

        void Settle(PromisedT result, Exception ex)
        {
            if (settled)
            {
                // RSG throws its own PromiseStateException when a settled promise is resolved or
                // rejected again; this stub throws InvalidOperationException instead.
                throw new InvalidOperationException("The promise is already settled.");
            }
            settled = true;
            value = result;
            error = ex;
            Flush();
        }

        void Flush()
        {
            var pending = handlers.ToList();
            handlers.Clear();
            foreach (var (resolved, rejected) in pending)
            {
                if (error == null)
                {
                    resolved?.Invoke(value);
                }
                else
                {
                    // With no rejection handler the error is dropped silently here, unlike RSG,
                    // where a Done without one passes the rejection to Promise.UnhandledException.
                    rejected?.Invoke(error);
                }
            }
        }
    }

    public class Promise : IPromise
    {
        readonly Promise<object> inner = new Promise<object>();

        public void Resolve() => inner.Resolve(null);

        public void Reject(Exception ex) => inner.Reject(ex);

        public void Done(Action onResolved) => inner.Done(_ => onResolved());

        public void Done(Action onResolved, Action<Exception> onRejected) => inner.Done(_ => onResolved(), onRejected);
    }

    public interface IPromiseTimer
    {
        IPromise WaitFor(float seconds);
        IPromise WaitWhile(Func<TimeData, bool> predicate);
        IPromise WaitUntil(Func<TimeData, bool> predicate);
        void Update(float deltaTime);
    }

    public struct TimeData
    {
        public float elapsedTime;
        public float deltaTime;
    }

    public class PredicateWait
    {
        public Func<TimeData, bool> predicate;
        public float timeStarted;
        public Promise pendingPromise;
        public TimeData timeData;
    }
}
