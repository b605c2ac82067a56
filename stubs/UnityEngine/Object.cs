// Stand-in for the Unity engine: UnityEngine.Object (null semantics of destroyed objects, Instantiate
// with the copy of serialized fields, Destroy, DontDestroyOnLoad).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string mName = string.Empty;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : mName; }
            set
            {
                if (this is Component c)
                {
                    c.gameObject.name = value;
                }
                else
                {
                    mName = value;
                }
            }
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            // This is plain reference identity, whereas Unity's Equals treats a destroyed object
            // as equal to null, as == does.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // The copy is a root object at the original's world position and rotation; Awake runs on it
        // when it is active.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Anything but a game object or a component throws ArgumentException in this stub,
            // whereas Unity also instantiates other objects such as a ScriptableObject.
            return Cloner.Clone(original);
        }

        // Destruction happens at the end of the frame (or after t seconds of game time).
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!(obj is null) && !obj.destroyed)
            {
                World.destroyQueue.Add(new KeyValuePair<Object, double>(obj, World.time + Math.Max(t, 0f)));
            }
        }

        // Keeps a root object (with its children) through scene loads; as in Unity it works on roots only.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go is null)
            {
                return;
            }
            if (!(go.transform.parent is null))
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.keep = true;
        }
    }

    // Copies a hierarchy as Instantiate does: objects, transforms, components and their serialized
    // fields (public or [SerializeField]); references into the copied hierarchy point at the copies.
    internal static class Cloner
    {
        public static T Clone<T>(T original) where T : Object
        {
            if (original is null || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source is null)
            {
                throw new ArgumentException("Only game objects and components are instantiated here.");
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyObjects(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                }
            }
            root.transform.localPosition = source.transform.position;
            root.transform.localRotation = source.transform.rotation;
            World.Register(root);
            if (root.Live)
            {
                World.Activate(root);
            }
            return (T)map[original];
        }

        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.blank, false, false);
            copy.activeSelfRaw = source.activeSelf;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    nc.gameObjectRef = copy;
                    if (c is Behaviour b)
                    {
                        ((Behaviour)nc).enabledRaw = b.enabled;
                    }
                    copy.components.Add(nc);
                    map[c] = nc;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CopyObjects(child.gameObject, map);
                cc.transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        // The engine's own bases hold no serialized field (a behaviour's enabled is copied with it).
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        object value = f.GetValue(from);
                        f.SetValue(to, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                    }
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            // Arrays, lists, [Serializable] classes and structs from other assemblies are left out
            // in this stub, so such fields keep the values the copy's constructor gave them; Unity
            // copies these as well.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsValueType && t.Assembly == typeof(Object).Assembly;
        }
    }
}
