// Stand-in for the engine's player loop: the host turns frames (Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, Destroy, level loads).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static (string name, int index, bool additive)? pendingLevel;
        const float FrameTime = 1 / 30f;
        internal static bool resetting;

        /// <summary>Folder holding the data files (text assets); the host sets it.</summary>
        public static string ResourcesPath { get; set; }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>One frame: pending Start, FixedUpdate steps, Update, coroutines, Invoke timers, LateUpdate, end-of-frame coroutines, deferred Destroy, a pending level load.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            for (MonoBehaviour b; (b = behaviours.FirstOrDefault(x => x.live && !x.started)) != null;)
            {
                b.started = true;
                Messages.Call(b, "Start");
            }
            float frameDelta = Time.deltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Send("FixedUpdate");
                Resume(Coroutine.Wait.Fixed);
            }
            Time.deltaTime = frameDelta;
            Send("Update");
            Resume(Coroutine.Wait.Frame);
            foreach (var i in invokes.Where(i => Time.time >= i.time).ToArray())
            {
                invokes.Remove(i);
                if (!Messages.Call(i.owner, i.methodName)) Debug.LogError("Trying to Invoke method: " + i.methodName + " couldn't be called.");
            }
            Send("LateUpdate");
            Resume(Coroutine.Wait.EndOfFrame);
            var destroy = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var o in destroy) o.DestroyNow();
            LoadPendingLevel();
        }

        /// <summary>Turns frames until that many seconds (unscaled) have passed.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Frame();
        }

        /// <summary>Drops every object, as a new run of the program would (no OnDisable/OnDestroy), and clears the engine's static state (the resources and save folders stay as set).</summary>
        public static void Reset()
        {
            resetting = true;
            foreach (var g in objects.ToArray()) g.DestroyNow();
            resetting = false;
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            pendingLevel = null;
            QuitRequested = false;
            Time.Reset();
            Application.loadedLevelName = "";
            QualitySettings.level = QualitySettings.DefaultLevel;
            Resources.cache.Clear();
            PlayerPrefs.Reload();
            Random.InitState(System.Environment.TickCount);
        }

        static void Send(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.live && b.started) Messages.Call(b, message);
        }

        static void Resume(Coroutine.Wait phase)
        {
            foreach (var c in coroutines.ToArray())
                if (c.Ready(phase)) c.Step();
        }

        internal static void RequestLevel(string name, int index, bool additive)
        {
            if (pendingLevel == null || !additive) pendingLevel = (name, index, additive);
        }

        static void LoadPendingLevel()
        {
            if (pendingLevel == null) return;
            var (name, index, additive) = pendingLevel.Value;
            pendingLevel = null;
            if (!additive)
                foreach (var g in objects.Where(g => g.transform.parent == null && !g.dontDestroy).ToArray()) g.DestroyNow();
            Application.loadedLevelName = name;
            foreach (var b in behaviours.ToArray())
                if (b.live) Messages.Call(b, "OnLevelWasLoaded", index, true);
        }
    }
}
