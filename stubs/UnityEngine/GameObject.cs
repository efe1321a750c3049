// Stand-in for the Unity engine's GameObject (UnityEngine), written for this project from its callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroyOnLoad;
        internal bool isAsset;
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here; Unity gives a plain Transform unless a
            // RectTransform is asked for.
            Attach(new RectTransform());
            Host.objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return tagValue; }
            // Any string is accepted here; Unity throws when the tag is not defined in its tag
            // list.
            set { tagValue = value; }
        }

        public bool CompareTag(string tag)
        {
            return tagValue == tag;
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        // A prefab registered with the host is an asset: never active in the hierarchy, but its copies are.
        public bool activeInHierarchy
        {
            get
            {
                Transform t = transform;
                while (true)
                {
                    if (!t.gameObject.activeSelfValue || t.gameObject.isAsset)
                    {
                        return false;
                    }
                    if (t.parentValue == null)
                    {
                        return true;
                    }
                    t = t.parentValue;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfValue = value;
            Host.ActiveChanged(this, was);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour)
            {
                Host.behaviours.Add((MonoBehaviour)c);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return transform;
            }
            Component c = (Component)NewInstance(componentType);
            Attach(c);
            Host.Added(new List<Component> { c });
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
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

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        // The object itself is always searched; below it, inactive children are skipped unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.destroyed || (!includeInactive && !child.gameObject.activeSelfValue))
                {
                    continue;
                }
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children.ToArray())
            {
                if (!child.gameObject.destroyed && (includeInactive || child.gameObject.activeSelfValue))
                {
                    child.gameObject.CollectInChildren(found, includeInactive);
                }
            }
        }

        /// <summary>
        /// Unity's overload without includeInactive passes over inactive objects; this stub checks
        /// every object up the chain, active or not.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentValue)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }
}
