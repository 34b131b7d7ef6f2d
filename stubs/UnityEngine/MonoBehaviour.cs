// Stand-in for UnityEngine's MonoBehaviour: lifecycle messages found by reflection, coroutines, Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        /// <summary>Awake once, then OnEnable when enabled and active in the hierarchy.</summary>
        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Messages.Call(this, "Awake");
            }
            if (!live && _enabled && !destroyed && gameObject.activeInHierarchy)
            {
                live = true;
                Messages.Call(this, "OnEnable");
            }
        }

        internal void Deactivate(bool stopCoroutines)
        {
            if (stopCoroutines) StopAllCoroutines();
            if (!live) return;
            live = false;
            Messages.Call(this, "OnDisable");
        }

        internal override void EnabledChanged()
        {
            if (!awoken) return;
            if (_enabled) Activate(); else Deactivate(false);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            Deactivate(true);
            if (awoken) Messages.Call(this, "OnDestroy");
            EngineHost.invokes.RemoveAll(i => i.owner == (object)this);
            EngineHost.behaviours.Remove(this);
            base.DestroyNow();
        }

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Messages.Find(GetType(), methodName, false);
            return m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
            EngineHost.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName) => Stop(c => c.methodName == methodName);
        public void StopCoroutine(IEnumerator routine) => Stop(c => c.routine == routine);
        public void StopAllCoroutines() => Stop(c => true);
        void Stop(Func<Coroutine, bool> which)
        {
            foreach (var c in EngineHost.coroutines.Where(c => c.owner == (object)this && which(c)).ToArray()) c.Finish();
        }

        public void Invoke(string methodName, float time) =>
            EngineHost.invokes.Add(new Invocation { owner = this, methodName = methodName, time = Time.time + time });
    }

    internal class Invocation
    {
        public MonoBehaviour owner;
        public string methodName;
        public float time;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame { }
    public sealed class WaitForFixedUpdate { }

    public sealed class Coroutine
    {
        internal enum Wait { Frame, Time, EndOfFrame, Fixed }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        Wait wait;
        int frame;
        float until;
        bool done;

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        internal void Step()
        {
            if (owner.destroyed) { Finish(); return; }
            try
            {
                if (!routine.MoveNext()) { Finish(); return; }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                Finish();
                return;
            }
            frame = Time.frameCount + 1;
            switch (routine.Current)
            {
                case WaitForSeconds w: wait = Wait.Time; until = Time.time + w.seconds; break;
                case WaitForEndOfFrame _: wait = Wait.EndOfFrame; break;
                case WaitForFixedUpdate _: wait = Wait.Fixed; break;
                // Any other yielded value, a Coroutine included, resumes on the next frame in this
                // stub, unlike Unity, which waits for a yielded Coroutine to finish.
                default: wait = Wait.Frame; break;
            }
        }

        /// <summary>Whether the yield this routine waits on lets it resume in the given phase.</summary>
        internal bool Ready(Wait phase)
        {
            if (done) return false;
            switch (wait)
            {
                case Wait.Time: return phase == Wait.Frame && Time.frameCount >= frame && Time.time >= until;
                case Wait.Frame: return phase == Wait.Frame && Time.frameCount >= frame;
                default: return phase == wait;
            }
        }

        internal void Finish()
        {
            done = true;
            EngineHost.coroutines.Remove(this);
        }
    }

    /// <summary>Finds message methods by name on the concrete class (any visibility, inherited too) and calls them.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, bool withArgument)
        {
            var key = (type, name, withArgument);
            if (cache.TryGetValue(key, out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0));
            }
            return cache[key] = found;
        }

        /// <summary>Calls the message if the class has it; exceptions are logged, as the engine does.</summary>
        internal static bool Call(MonoBehaviour b, string name, object argument = null, bool withArgument = false)
        {
            var m = EngineHost.resetting ? null : Find(b.GetType(), name, withArgument);
            if (m == null) return false;
            try
            {
                m.Invoke(b, withArgument ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        /// <summary>SendMessage and BroadcastMessage: calls the message on each receiver that has it.</summary>
        internal static void Send(IEnumerable<MonoBehaviour> receivers, string name, object argument, SendMessageOptions options)
        {
            bool any = false;
            foreach (var b in receivers.ToArray()) any |= Call(b, name, argument, argument != null);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}
