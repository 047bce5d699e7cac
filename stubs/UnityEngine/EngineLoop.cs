// Stand-in for the Unity engine: the frame loop a host drives (EngineLoop), Time, MonoBehaviour with its
// messages (Awake, Start, Update, OnDestroy, found by reflection) and coroutines.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Host API. Each Frame advances Time by DeltaTime, runs Start (before a behaviour's first Update)
    /// and Update on the active, enabled behaviours in creation order, then steps the coroutines.
    /// Everything runs on the thread that calls Frame; coroutines started from another thread get their
    /// first step at the next Frame.
    /// </summary>
    public static class EngineLoop
    {
        public static float DeltaTime = 0.1f;

        internal static readonly HashSet<GameObject> objects = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly ConcurrentQueue<Coroutine> pending = new ConcurrentQueue<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static int mainThread;
        internal static double now;

        public static void Frame()
        {
            mainThread = Environment.CurrentManagedThreadId;
            Time.frameCount++;
            Time.deltaTime = DeltaTime;
            now += DeltaTime;
            Time.time = (float)now;
            while (pending.TryDequeue(out Coroutine started))
            {
                if (started.owner != null && started.owner.go.activeInHierarchy)
                {
                    coroutines.Add(started);
                    started.Advance();
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
            MonoBehaviour[] current = behaviours.ToArray();
            foreach (MonoBehaviour b in current)
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Awake(b);
                    if (Send(b, "Start") is IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            foreach (MonoBehaviour b in current)
            {
                if (b.started && Runs(b))
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs frames until this much game time has passed.</summary>
        public static void RunFor(float seconds)
        {
            double end = now + seconds;
            while (now < end - 1e-6)
            {
                Frame();
            }
        }

        /// <summary>Runs frames, sleeping about 1 ms each, until condition holds (true) or the wall-clock timeout (false).</summary>
        public static bool RunUntil(Func<bool> condition, float wallClockTimeoutSeconds = 10)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > wallClockTimeoutSeconds)
                {
                    return false;
                }
                Frame();
                Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>A fresh engine: no scene objects or coroutines, time 0, empty Resources and PlayerPrefs, default Input and Screen.</summary>
        public static void Reset()
        {
            mainThread = Environment.CurrentManagedThreadId;
            foreach (GameObject go in new List<GameObject>(objects))
            {
                if (go.transform.parentTransform == null)
                {
                    Object.Destroy(go);
                }
            }
            objects.Clear();
            behaviours.Clear();
            cameras.Clear();
            coroutines.Clear();
            pending.Clear();
            now = 0;
            DeltaTime = 0.1f;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Resources.registry.Clear();
            PlayerPrefs.store.Clear();
            Input.Reset();
            Screen.Reset();
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && !b.go.asset && b.go.activeInHierarchy;
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
            }
            else if (c is Camera camera)
            {
                cameras.Add(camera);
            }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (go.asset || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    Awake(b);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                AwakeTree(child.go);
            }
        }

        /// <summary>Calls a parameterless message method (private or public, declared anywhere up the chain); an exception is logged, as Unity does.</summary>
        internal static object Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            try
            {
                return method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            if (mainThread != 0 && mainThread != Environment.CurrentManagedThreadId)
            {
                pending.Enqueue(c);
                return c;
            }
            coroutines.Add(c);
            c.Advance();
            return c;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine up to its first yield now, then once a frame; null when the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Done when its task has completed (an operation without a task is done).</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal System.Threading.Tasks.Task task;

        public bool isDone => task == null || task.IsCompleted;
    }

    /// <summary>
    /// A running routine. It waits on what it yields: null (a frame), WaitForSeconds (game time), a
    /// Coroutine (until it ends), an IEnumerator (run as a nested coroutine), AsyncOperation or WWW
    /// (until done). It stops when its owner is destroyed or inactive, or when the routine throws.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        private object waitingFor;
        private double resumeAt;
        private Coroutine waiter;
        private int advancedFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            if (done || advancedFrame == Time.frameCount)
            {
                return;
            }
            if (owner == null || !owner.go.activeInHierarchy)
            {
                done = true;
                return;
            }
            bool ready = waitingFor switch
            {
                WaitForSeconds _ => EngineLoop.now >= resumeAt - 1e-6,
                Coroutine c => c.done,
                AsyncOperation op => op.isDone,
                WWW www => www.isDone,
                _ => true
            };
            if (ready)
            {
                Advance();
            }
        }

        internal void Advance()
        {
            if (done)
            {
                return;
            }
            advancedFrame = Time.frameCount;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                more = false;
                Debug.LogException(e);
            }
            if (!more)
            {
                done = true;
                if (waiter != null && waiter.waitingFor == this)
                {
                    waiter.Step();
                }
                return;
            }
            waitingFor = routine.Current;
            if (waitingFor is WaitForSeconds wait)
            {
                resumeAt = EngineLoop.now + wait.seconds;
            }
            else if (waitingFor is IEnumerator nested)
            {
                waitingFor = owner.StartCoroutine(nested);
            }
            if (waitingFor is Coroutine child)
            {
                child.waiter = this;
            }
        }
    }
}
