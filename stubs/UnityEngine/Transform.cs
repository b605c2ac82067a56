// Stand-in for the Unity engine: Component and Transform (hierarchy, local and world position,
// rotation and scale, Find by path; on a blank object Find creates the missing children).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;

        public GameObject gameObject { get { return gameObjectRef; } }
        public Transform transform { get { return gameObjectRef.transform; } }
        public string tag { get { return gameObjectRef.tag; } }

        public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform mParent;

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount { get { return children.Count; } }

        // Setting parent keeps the world position, rotation and scale, as in Unity.
        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        public Vector3 position
        {
            get { return mParent is null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent is null ? value : mParent.InverseTransformPoint(value); }
        }

        internal Quaternion rotation
        {
            get { return mParent is null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        internal Vector3 lossyScale
        {
            get { return mParent is null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return mParent is null ? v : mParent.TransformPoint(v);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * ((mParent is null ? p : mParent.InverseTransformPoint(p)) - localPosition);
            return Vector3.Scale(Reciprocal(localScale), v);
        }

        static Vector3 Reciprocal(Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, mParent))
            {
                return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool was = gameObject.Live;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = mParent is null ? scale : Vector3.Scale(scale, Reciprocal(mParent.lossyScale));
            }
            bool now = gameObject.Live;
            if (was && !now)
            {
                World.Deactivate(gameObject);
            }
            else if (now && !was)
            {
                World.Activate(gameObject);
            }
        }

        internal void SetParentRaw(Transform parent)
        {
            if (!(mParent is null))
            {
                mParent.children.Remove(this);
            }
            mParent = parent;
            if (!(parent is null))
            {
                parent.children.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException in this stub,
            // where Unity throws a UnityException saying the child is out of bounds.
            return children[index];
        }

        // Path of child names joined by "/"; on a blank object a missing child is created (blank too).
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.FindChild(part);
                if (t is null)
                {
                    return null;
                }
            }
            return t;
        }

        Transform FindChild(string n)
        {
            foreach (Transform child in children)
            {
                if (!child.destroyed && child.gameObject.name == n)
                {
                    return child;
                }
            }
            if (!gameObject.blank || destroyed)
            {
                return null;
            }
            var go = new GameObject(n, true, gameObject.asset, false);
            go.transform.SetParentRaw(this);
            World.Register(go);
            return go.transform;
        }
    }
}
