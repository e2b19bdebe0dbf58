// Stand-in for the Unity engine: UnityEngine.Object, GameObject and Component, written from this
// project's calls. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        // Every live object in creation order; FindObjectOfType and the player loop walk it.
        internal static readonly List<Object> live = new List<Object>();

        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// Unity does not promise which object it returns; this stub returns the first live one in
        /// creation order.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object obj in live)
            {
                if (obj is T found)
                {
                    return found;
                }
            }

            return null;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                // Unity delays destruction until after the current Update loop; this stub releases
                // the object at once.
                obj.Release();
            }
        }

        internal virtual void Release()
        {
            destroyed = true;
            live.Remove(this);
        }

        private static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object obj ? this == obj : false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            live.Add(this);
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// Calls a behaviour's Awake, then its OnEnable, as Unity does.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            live.Add(component);

            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.Send("Awake");
                behaviour.Send("OnEnable");
            }

            return component;
        }

        internal override void Release()
        {
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Release();
            }

            transform.SetParent(null);

            foreach (Component component in components.ToArray())
            {
                component.Release();
            }

            base.Release();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            foreach (Component component in gameObject.components)
            {
                if (component is T found)
                {
                    return found;
                }
            }

            return default(T);
        }

        /// <summary>
        /// This object first, then its children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();

            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);

            return found.ToArray();
        }

        private static void Collect<T>(Transform transform, List<T> found)
        {
            foreach (Component component in transform.gameObject.components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }

            foreach (Transform child in transform.children)
            {
                Collect(child, found);
            }
        }

        /// <summary>
        /// This object first, then up the parents.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                T found = current.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }

            return default(T);
        }

        internal override void Release()
        {
            gameObject.components.Remove(this);
            base.Release();
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A direct child by name, or a path such as "a/b".
        /// </summary>
        public Transform Find(string name)
        {
            Transform current = this;

            foreach (string part in name.Split('/'))
            {
                current = current.children.Find(child => child.gameObject.name == part);
                if (current == null)
                {
                    return null;
                }
            }

            return current;
        }

        public void SetParent(Transform parent)
        {
            if (!ReferenceEquals(this.parent, null))
            {
                this.parent.children.Remove(this);
            }

            this.parent = parent;

            if (!ReferenceEquals(parent, null))
            {
                parent.children.Add(this);
            }
        }
    }
}
