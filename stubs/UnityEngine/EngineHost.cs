// Stand-in for the Unity engine: the player loop. EngineHost is what the host drives (scenes, frames,
// input, pause and quit); World holds the live objects, behaviours, coroutines and pending destroys.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> RootObjects { get { return World.Roots(); } }

        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        // Destroys every object not kept by DontDestroyOnLoad, then builds the scene; the objects it
        // makes get Awake and OnEnable as they are made, Start in the next frame.
        public static void LoadScene(int index)
        {
            if (!scenes.TryGetValue(index, out Action build))
            {
                throw new ArgumentException("Scene " + index + " is not registered");
            }
            foreach (GameObject root in World.Roots().ToArray())
            {
                if (!root.keep)
                {
                    World.DestroyNow(root);
                }
            }
            build();
        }

        // One frame: scene loads asked for, Start, Update, coroutines, due destroys.
        public static void Frame(float deltaTime)
        {
            World.frameCount++;
            World.deltaTime = deltaTime;
            World.time += deltaTime;
            Input.BeginFrame();
            SceneManagement.SceneManager.RunPendingLoads();
            foreach (Behaviour b in World.behaviours.ToArray())
            {
                if (!b.started && b.onEnabled && !b.destroyed)
                {
                    b.started = true;
                    object routine = Messages.Call(b, Messages.Of(b).Start);
                    if (routine is System.Collections.IEnumerator e && b is MonoBehaviour mb && b.gameObject.Live)
                    {
                        mb.StartCoroutine(e);
                    }
                }
            }
            foreach (Behaviour b in World.behaviours.ToArray())
            {
                if (b.started && b.onEnabled && !b.destroyed)
                {
                    Messages.Call(b, Messages.Of(b).Update);
                }
            }
            // The frame has no FixedUpdate or LateUpdate step. Coroutines resume right after the
            // Update pass, where Unity also resumes a yield of null.
            foreach (Coroutine c in World.coroutines.ToArray())
            {
                if (c.Ready())
                {
                    c.Step();
                }
            }
            foreach (KeyValuePair<Object, double> due in World.destroyQueue.ToArray())
            {
                if (due.Value <= World.time + 1e-5)
                {
                    World.destroyQueue.Remove(due);
                    World.DestroyNow(due.Key);
                }
            }
            World.Compact();
            Input.EndFrame();
        }

        public static void SetKeyDown(KeyCode key)
        {
            Input.pending.Add(key);
        }

        // A finger on the screen during the next frame only (Input.touchCount is 1).
        public static void SetTouch()
        {
            Input.touchPending = true;
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (Behaviour b in World.behaviours.ToArray())
            {
                if (b.awoken && !b.destroyed && b.gameObject.Live)
                {
                    Messages.Call(b, Messages.Of(b).OnApplicationPause, paused);
                }
            }
        }

        // OnApplicationQuit on every behaviour, then, as when the player closes, every object is destroyed.
        public static void ApplicationQuit()
        {
            foreach (Behaviour b in World.behaviours.ToArray())
            {
                if (b.awoken && !b.destroyed)
                {
                    Messages.Call(b, Messages.Of(b).OnApplicationQuit);
                }
            }
            World.DestroyAll();
        }

        public static GameObject CreateBlank(string name)
        {
            return new GameObject(name, true, false, true);
        }

        public static void Reset()
        {
            World.DestroyAll();
            scenes.Clear();
            World.time = 0;
            World.deltaTime = 0f;
            World.frameCount = 0;
            QuitRequested = false;
            Input.pending.Clear();
            Input.touchPending = false;
            Input.EndFrame();
            SceneManagement.SceneManager.Clear();
            Resources.cache.Clear();
            PlayerPrefs.Unload();
        }
    }

    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static double time;
        internal static float deltaTime;
        internal static int frameCount;

        internal static IEnumerable<GameObject> Roots()
        {
            return objects.Where(o => !o.destroyed && o.transform.parent is null).ToList();
        }

        // A new object (with what is under it) joins the scene; prefab assets do not.
        internal static void Register(GameObject go)
        {
            if (go.asset)
            {
                return;
            }
            objects.Add(go);
            foreach (Component c in go.components)
            {
                if (c is Behaviour b)
                {
                    behaviours.Add(b);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Register(child.gameObject);
            }
        }

        // Awake (once) and OnEnable for a behaviour on a live object.
        internal static void Enable(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Messages.Call(b, Messages.Of(b).Awake);
                if (b.destroyed || !b.gameObject.Live)
                {
                    return;
                }
            }
            if (b.enabledRaw && !b.onEnabled)
            {
                b.onEnabled = true;
                Messages.Call(b, Messages.Of(b).OnEnable);
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (b.onEnabled)
            {
                b.onEnabled = false;
                Messages.Call(b, Messages.Of(b).OnDisable);
            }
        }

        // The object has become active in the hierarchy: its behaviours and its active children's wake.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.Live)
                {
                    return;
                }
                if (c is Behaviour b && !b.destroyed)
                {
                    Enable(b);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.Live && ReferenceEquals(child.parent, go.transform))
                {
                    Activate(child.gameObject);
                }
            }
        }

        // The object is no longer active in the hierarchy: OnDisable, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                }
                if (c is MonoBehaviour m)
                {
                    StopCoroutines(m);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && !child.gameObject.Live)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName = null)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (ReferenceEquals(c.owner, owner) && (methodName == null || c.methodName == methodName))
                {
                    c.Stop();
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyTree(go);
                go.transform.SetParentRaw(null);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    DestroyBehaviour(b);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // OnDisable and OnDestroy for each behaviour, then the children; all are marked destroyed.
        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b)
                {
                    DestroyBehaviour(b);
                }
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            go.destroyed = true;
        }

        static void DestroyBehaviour(Behaviour b)
        {
            if (b.destroyed)
            {
                return;
            }
            Disable(b);
            if (b.awoken)
            {
                Messages.Call(b, Messages.Of(b).OnDestroy);
            }
            if (b is MonoBehaviour m)
            {
                StopCoroutines(m);
            }
            b.destroyed = true;
        }

        internal static void DestroyAll()
        {
            foreach (GameObject root in Roots().ToArray())
            {
                DestroyNow(root);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
        }

        internal static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }
    }
}
