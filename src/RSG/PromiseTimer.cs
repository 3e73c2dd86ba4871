using System;
using System.Collections.Generic;

namespace RSG
{
    /// <summary>
    /// Hands out promises that resolve after a length of time or once a condition is met.
    /// </summary>
    public class PromiseTimer : IPromiseTimer
    {

        /// <summary>
        /// Clock advanced only by Update; promises never resolve unless Update is called each frame
        /// with a delta.
        /// </summary>
        float curTime;

        /// <summary>
        /// A List of Promises that are being waited upon
        /// </summary>
        List<PredicateWait> waiting = new List<PredicateWait>();

        public PromiseTimer()
        {

        }
        
        /// <summary>
        /// Returns a deferred promise that will be resolved in 'time' from Now.
        /// In other words, it simulates an asynchronous operation that takes a length of 'time'
        /// </summary>
        public IPromise WaitFor(float seconds)
        {
            // Resolves on the first Update where elapsed time reaches seconds, so it can finish up
            // to one delta late.
            return WaitUntil(t => t.elapsedTime >= seconds);
        }

        /// <summary>
        /// Returns a deferred promise that waits while the predicate is true.
        /// </summary>
        public IPromise WaitWhile(Func<TimeData, bool> predicate)
        {
            return WaitUntil(t => !predicate(t));
        }

        /// <summary>
        /// Returns a deferred promise that waits until predicate is true to resolve
        /// </summary>
        public IPromise WaitUntil(Func<TimeData, bool> predicate)
        {
            // The wait starts counting from the current clock value, not from zero.
            var promise = new Promise();
            var wait = new PredicateWait()
            {
                timeStarted = this.curTime,
                pendingPromise = promise,
                timeData = new TimeData(),
                predicate = predicate,
            };
            waiting.Add(wait);
            return promise;
        }


        /// <summary>
        /// Updates the status of the promises and timings
        /// </summary>
        /// <param name="deltaTime">a time difference between now and last Update call</param>
        public void Update(float deltaTime)
        {
            // Each pass resolves or rejects any number of waits; removal without advancing i keeps
            // the index on the next entry.
            this.curTime += deltaTime;

            int i = 0;
            while (i < waiting.Count)
            {
                PredicateWait wait = waiting[i];

                var elapsed = this.curTime - wait.timeStarted;
                // deltaTime here is the change since this wait's last check, e.g. elapsed 0.5
                // after 0.3 gives 0.2.
                wait.timeData.deltaTime = elapsed - wait.timeData.elapsedTime;
                wait.timeData.elapsedTime = elapsed;

                bool complete;
                try
                {
                    complete = wait.predicate(wait.timeData);
                }
                catch (Exception ex)
                {
                    // A throwing predicate rejects its own promise and is dropped; the other waits
                    // keep being checked.
                    wait.pendingPromise.Reject(ex);
                    waiting.RemoveAt(i);
                    continue;
                }

                if (complete)
                {
                    wait.pendingPromise.Resolve();
                    waiting.RemoveAt(i);
                }
                else
                {
                    ++i;
                }
            }
        }
    }
}
