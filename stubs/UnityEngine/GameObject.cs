// Stand-in for the Unity engine: GameObject (components, activation, tags, Find). A blank object
// (blank prefab, or made by EngineHost.CreateBlank) adds a missing concrete component the first time
// GetComponent/GetComponentInChildren asks for it; objects made with new GameObject are strict.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool blank;
        internal readonly bool asset;
        internal bool activeSelfRaw = true;
        internal bool keep;
        private readonly Transform mTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false, true)
        {
        }

        internal GameObject(string name, bool blank, bool asset, bool register)
        {
            this.name = name;
            this.blank = blank;
            this.asset = asset;
            mTransform = new Transform();
            mTransform.gameObjectRef = this;
            components.Add(mTransform);
            if (register)
            {
                World.Register(this);
            }
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when the tag has not been
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return activeSelfRaw; } }

        public bool activeInHierarchy
        {
            get { return activeSelfRaw && (mTransform.parent is null || mTransform.parent.gameObject.activeInHierarchy); }
        }

        // Live objects take part in the lifecycle: in the scene (not a prefab asset), active, not destroyed.
        internal bool Live { get { return !destroyed && !asset && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value || destroyed)
            {
                return;
            }
            bool was = Live;
            activeSelfRaw = value;
            if (Live != was)
            {
                if (was)
                {
                    World.Deactivate(this);
                }
                else
                {
                    World.Activate(this);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            if (destroyed)
            {
                throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            components.Add(c);
            if (c is Behaviour b && !asset)
            {
                World.behaviours.Add(b);
                if (Live)
                {
                    World.Enable(b);
                }
            }
            return c;
        }

        internal Component Find(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        internal bool CanAdd(Type type)
        {
            return blank && !destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters;
        }

        public T GetComponent<T>()
        {
            return GetOrAdd(typeof(T)) is T t ? t : default(T);
        }

        internal Component GetOrAdd(Type type)
        {
            Component c = Find(type);
            return c is null && CanAdd(type) ? AddComponent(type) : c;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            if (all.Length > 0)
            {
                return all[0];
            }
            return CanAdd(typeof(T)) ? (T)(object)AddComponent(typeof(T)) : default(T);
        }

        // Depth first, this object first; inactive objects only when includeInactive.
        internal T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        // The first active object of that name.
        public static GameObject Find(string name)
        {
            // Only an exact name match is found in this stub, whereas Unity also reads a name that
            // contains '/' as a path through the hierarchy.
            return World.objects.Find(o => !o.destroyed && o.name == name && o.activeInHierarchy);
        }
    }
}
