// Stand-in for the Unity engine (yield instructions, Coroutine, AsyncOperation) and the coroutine
// scheduler of the player loop. Plain, headless; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Handle of a running coroutine; yield it to wait until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        /// <summary>What the routine waits for: a condition checked once per frame after Update.</summary>
        internal Func<bool> ready;
        internal bool atEndOfFrame;
        internal Coroutine waitingOn;

        internal Coroutine() { }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    /// <summary>Waits unscaled time (Time.realtimeSinceStartup).</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float waitUntil;
        public WaitForSecondsRealtime(float time) { waitUntil = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < waitUntil;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    /// <summary>A scene load in progress (SceneManager.LoadSceneAsync).</summary>
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Only isDone and progress exist in this stub, whereas Unity's AsyncOperation also has
        /// allowSceneActivation, priority and a completed event.
        /// </summary>
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace StandIn
{
    using UnityEngine;

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!Lifecycle.IsLiveActive(owner.m_GameObject)) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            running.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        static void Advance(Coroutine co)
        {
            bool more;
            try {
                more = co.routine.MoveNext();
            } catch (Exception e) {
                Debug.LogException(e);
                more = false;
            }
            if (co.done) return;
            if (!more) {
                Finish(co);
                // Whoever waits for this coroutine goes on right away.
                foreach (Coroutine waiter in running.ToArray())
                    if (waiter.waitingOn == co && !waiter.done) Advance(waiter);
                return;
            }
            int frame = Time.frameCount;
            co.atEndOfFrame = false;
            co.waitingOn = null;
            switch (co.routine.Current) {
                case WaitForSeconds w:
                    float until = Time.time + w.m_Seconds;
                    co.ready = () => Time.frameCount > frame && Time.time >= until;
                    break;
                case Coroutine inner:
                    co.waitingOn = inner;
                    co.ready = () => inner.done;
                    break;
                case CustomYieldInstruction custom:
                    co.ready = () => Time.frameCount > frame && !custom.keepWaiting;
                    break;
                case AsyncOperation op:
                    co.ready = () => op.isDone;
                    break;
                case WaitForEndOfFrame _:
                    co.atEndOfFrame = true;
                    co.ready = () => true;
                    break;
                case IEnumerator nested:
                    // Unity runs a yielded IEnumerator as a nested coroutine and waits for it.
                    Coroutine child = Start(co.owner, nested);
                    co.waitingOn = child;
                    co.ready = () => child == null || child.done;
                    break;
                default:
                    co.ready = () => Time.frameCount > frame;
                    break;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
        }

        /// <summary>Resumes every coroutine whose wait is over (after Update, or at the end of the frame).</summary>
        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray()) {
                if (co.done || co.atEndOfFrame != endOfFrame || !co.ready()) continue;
                Advance(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == owner && co.routine == routine) Finish(co);
        }

        internal static void Stop(Coroutine co)
        {
            if (co != null) Finish(co);
        }

        internal static void StopAll(Component owner)
        {
            foreach (Coroutine co in running.ToArray())
                if ((object)co.owner == owner) Finish(co);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running) co.done = true;
            running.Clear();
        }
    }
}
