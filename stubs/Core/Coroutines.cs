// Stand-in for Unity's coroutine and Invoke scheduler: what waits, and when it resumes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Coroutines
    {
        sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float time;
            internal bool cancelled;
        }

        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var c = new Coroutine(owner, routine);
            running.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the routine to its next wait; a nested routine runs at once, a finished one resumes its caller.</summary>
        static void Step(Coroutine c)
        {
            c.waitingFor = null;
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; break; }
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (System.Exception ex)
                {
                    Debug.LogException(ex);
                    c.done = true;
                    break;
                }
                if (c.done) break;
                if (!more) { c.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingFor = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
            running.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingFor)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt && Time.frameCount > c.frame;
                case Coroutine other: return other.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return Time.frameCount > c.frame;
            }
        }

        /// <summary>One pass of the frame: resumes each coroutine whose wait is over, then calls the invokes that are due.</summary>
        internal static void Run()
        {
            foreach (Coroutine c in running.ToList())
                if (!c.done && Ready(c)) Step(c);
            foreach (Invocation i in invokes.ToList())
            {
                if (i.cancelled || i.time > Time.time) continue;
                i.cancelled = true;
                invokes.Remove(i);
                // A name with no matching method is skipped silently here, while Unity logs that
                // the invoked method couldn't be called.
                if (!i.owner.destroyed) Messages.Call(i.owner, i.method, null, false);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.Where(c => (object)c.owner == owner).ToList())
            {
                c.done = true;
                running.Remove(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            foreach (Invocation i in invokes.Where(i => (object)i.owner == owner).ToList())
            {
                i.cancelled = true;
                invokes.Remove(i);
            }
        }
    }
}
