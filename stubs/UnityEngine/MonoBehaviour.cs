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
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Messages.Find(GetType(), methodName, value != null);
            return m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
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
            EngineHost.invokes.Add(new Invocation { owner = this, method = methodName, time = Time.time + time, rate = -1 });
    }

    internal class Invocation
    {
        public MonoBehaviour owner;
        public string method;
        public float time, rate;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class AsyncOperation : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Time, EndOfFrame, Fixed, Routine }
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal Wait wait;
        internal int frame;
        internal float until;
        internal Coroutine waitOn;
        internal bool done;

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        internal void Step()
        {
            if (done) return;
            if (owner.destroyed) { Finish(); return; }
            try
            {
                if (!routine.MoveNext()) { Finish(); return; }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish();
                return;
            }
            frame = Time.frameCount + 1;
            waitOn = null;
            switch (routine.Current)
            {
                case WaitForSeconds w: wait = Wait.Time; until = Time.time + w.seconds; break;
                case WaitForEndOfFrame _: wait = Wait.EndOfFrame; break;
                case WaitForFixedUpdate _: wait = Wait.Fixed; break;
                case Coroutine c: wait = Wait.Routine; waitOn = c; break;
                case IEnumerator e: wait = Wait.Routine; waitOn = owner.StartCoroutine(e); break;
                default: wait = Wait.Frame; break;
            }
        }

        /// <summary>Whether the yield this routine waits on lets it resume in the given phase.</summary>
        internal bool Ready(Wait phase)
        {
            if (done) return false;
            switch (wait)
            {
                case Wait.Routine: return phase == Wait.Frame && (waitOn == null || waitOn.done);
                case Wait.Time: return phase == Wait.Frame && Time.frameCount >= frame && Time.time >= until;
                case Wait.Frame: return phase == Wait.Frame && Time.frameCount >= frame;
                default: return phase == wait;
            }
        }

        internal void Finish()
        {
            if (done) return;
            done = true;
            EngineHost.coroutines.Remove(this);
            foreach (var parent in EngineHost.coroutines.Where(p => p.waitOn == this).ToArray()) parent.Step();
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
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToList();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0)) ?? candidates.FirstOrDefault();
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
                var result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { argument } : null);
                if (result is IEnumerator routine && name == "Start") b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static bool Send(IEnumerable<MonoBehaviour> receivers, string name, object argument)
        {
            bool any = false;
            foreach (var b in receivers) any |= Call(b, name, argument, argument != null);
            return any;
        }
    }
}
