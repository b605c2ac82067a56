// Stand-in for the Unity engine: Behaviour and MonoBehaviour (enabled, coroutines) and the script
// messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit)
// found by reflection on private, protected or public methods of those names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledRaw = true;
        internal bool awoken;
        internal bool onEnabled;
        internal bool started;

        public bool enabled
        {
            get { return enabledRaw; }
            set
            {
                if (enabledRaw == value)
                {
                    return;
                }
                enabledRaw = value;
                if (gameObjectRef is null || !awoken || !gameObjectRef.Live || destroyed)
                {
                    return;
                }
                if (value)
                {
                    World.Enable(this);
                }
                else
                {
                    World.Disable(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine up to its first yield now; it goes on in the frames that follow.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutine.Start(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (!(routine is null) && ReferenceEquals(routine.owner, this))
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(string methodName)
        {
            World.StopCoroutines(this, methodName);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // A running coroutine and the game time it waits for.
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string methodName;
        private IEnumerator routine;
        private bool done;
        private double resumeAt;
        private int lastFrame;

        private Coroutine()
        {
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = methodName, routine = routine };
            World.coroutines.Add(c);
            c.Step();
            return c;
        }

        internal void Stop()
        {
            done = true;
            World.coroutines.Remove(this);
        }

        // Whether the routine may go on in this frame.
        internal bool Ready()
        {
            return !done && lastFrame != World.frameCount && World.time + 1e-5 >= resumeAt;
        }

        // Runs the routine up to its next yield: null waits a frame, WaitForSeconds that much game time.
        internal void Step()
        {
            lastFrame = World.frameCount;
            try
            {
                // Only WaitForSeconds sets a wait. Any other yielded value, a Coroutine included,
                // resumes after one frame. In Unity, yielding a Coroutine waits until that routine
                // has finished.
                if (!routine.MoveNext())
                {
                    Stop();
                }
                else if (routine.Current is WaitForSeconds w)
                {
                    resumeAt = World.time + w.seconds;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Stop();
            }
        }
    }

    // The script messages of each behaviour type, looked up once.
    internal sealed class Messages
    {
        private static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

        /// <summary>
        /// Only these eight messages are looked up, so a script's LateUpdate, FixedUpdate, OnGUI
        /// and other messages are never called here, unlike Unity, which calls them in its player
        /// loop.
        /// </summary>
        public MethodInfo Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit;

        public static Messages Of(Behaviour b)
        {
            Type type = b.GetType();
            if (!cache.TryGetValue(type, out Messages m))
            {
                m = new Messages
                {
                    Awake = Find(type, "Awake", 0),
                    OnEnable = Find(type, "OnEnable", 0),
                    Start = Find(type, "Start", 0),
                    Update = Find(type, "Update", 0),
                    OnDisable = Find(type, "OnDisable", 0),
                    OnDestroy = Find(type, "OnDestroy", 0),
                    OnApplicationPause = Find(type, "OnApplicationPause", 1),
                    OnApplicationQuit = Find(type, "OnApplicationQuit", 0),
                };
                cache[type] = m;
            }
            return m;
        }

        // The most derived declaration wins; a virtual one is called through its override.
        internal static MethodInfo Find(Type type, string name, int args)
        {
            for (Type t = type; t != null && t.Assembly != typeof(Behaviour).Assembly; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition && !m.IsAbstract)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        // Exceptions are logged and the engine goes on, as Unity does.
        public static object Call(Behaviour b, MethodInfo m, params object[] args)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(b, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
