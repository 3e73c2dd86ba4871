// Stand-in for the Unity engine: coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// Unlike Unity's, this class does not implement IEnumerator.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float end;

        /// <summary>
        /// Counts simulated unscaled time at 0.02 s a frame, not wall-clock time as Unity does.
        /// </summary>
        public WaitForSecondsRealtime(float time) => end = Time.unscaledTime + time;

        public override bool keepWaiting => Time.unscaledTime < end;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;

        public override bool keepWaiting => !predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        bool done;
        int resumeFrame;
        float resumeTime = float.MinValue;
        CustomYieldInstruction waitCustom;
        Coroutine waitFor;

        Coroutine(MonoBehaviour owner) => this.owner = owner;

        bool Ready => Time.frameCount >= resumeFrame && Time.time >= resumeTime
            && (waitCustom == null || !waitCustom.keepWaiting) && (waitFor == null || waitFor.done);

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner);
            coroutine.stack.Push(routine);
            running.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var coroutine in running.Where(c => ReferenceEquals(c.owner, owner)).ToList())
            {
                coroutine.Finish();
            }
        }

        internal static void RunAll()
        {
            foreach (var coroutine in running.ToList())
            {
                if (!coroutine.done && coroutine.Ready)
                {
                    coroutine.Step();
                }
            }
        }

        void Finish()
        {
            done = true;
            running.Remove(this);
        }

        // Runs to the next yield and records what it waits for.
        void Step()
        {
            resumeFrame = 0;
            resumeTime = float.MinValue;
            waitCustom = null;
            waitFor = null;

            while (stack.Count > 0 && !done)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }

                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }

                switch (top.Current)
                {
                    case WaitForSeconds wait:
                        resumeTime = Time.time + wait.seconds;
                        return;
                    case CustomYieldInstruction custom:
                        waitCustom = custom;
                        resumeFrame = Time.frameCount + 1;
                        return;
                    case Coroutine other:
                        waitFor = other;
                        return;
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    default:
                        resumeFrame = Time.frameCount + 1;
                        return;
                }
            }
            Finish();
        }
    }
}
