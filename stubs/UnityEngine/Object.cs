// Stand-in for the Unity engine's Object (UnityEngine): names, fake null, Instantiate, Destroy and Find, written for this project from its callers.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        internal bool destroyQueued;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // --- Instantiate ---

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Clone(original, parent, worldPositionStays, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, position, rotation);
        }

        static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
            if (sourceRoot == null)
            {
                Object copy = (Object)NewInstance(original.GetType());
                Dictionary<object, object> empty = new Dictionary<object, object>();
                CopyFields(original, copy, typeof(Object), empty);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> created = new List<Component>();
            GameObject root = CloneTree(sourceRoot, map, created);
            root.name = sourceRoot.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    Component from = (Component)pair.Key;
                    Component to = (Component)pair.Value;
                    if (from is Behaviour)
                    {
                        ((Behaviour)to).disabled = ((Behaviour)from).disabled;
                    }
                    CopyFields(from, to, EngineBase(from.GetType()), map);
                }
            }

            Transform t = root.transform;
            if (parent == null || worldPositionStays)
            {
                t.localPosition = sourceRoot.transform.position;
                t.localRotation = sourceRoot.transform.rotation;
            }
            if (parent != null)
            {
                bool wasBuilding = Host.building;
                Host.building = true;
                t.SetParent(parent, worldPositionStays);
                Host.building = wasBuilding;
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }

            Host.Added(created);
            return map[original] as Object;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<Component> created)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            RectTransform st = (RectTransform)source.transform;
            RectTransform ct = (RectTransform)copy.transform;
            map[st] = ct;
            ct.CopyFrom(st);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component nc = (Component)NewInstance(c.GetType());
                copy.Attach(nc);
                created.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children)
            {
                if (child.gameObject.destroyed)
                {
                    continue;
                }
                GameObject cc = CloneTree(child.gameObject, map, created);
                cc.transform.parentValue = ct;
                ct.children.Add(cc.transform);
            }
            return copy;
        }

        static Type EngineBase(Type t)
        {
            if (typeof(MonoBehaviour).IsAssignableFrom(t))
            {
                return typeof(MonoBehaviour);
            }
            if (typeof(Behaviour).IsAssignableFrom(t))
            {
                return typeof(Behaviour);
            }
            return typeof(Component);
        }

        internal static object NewInstance(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        // Copies the instance fields declared between the object's type and stopAt (exclusive),
        // the way Unity's serialization copies them: values deep, references into the copied tree re-pointed.
        static void CopyFields(object from, object to, Type stopAt, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != stopAt && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field not marked NonSerialized is copied, private ones too.
                    // Unity's Instantiate copies only serialized fields (public or marked
                    // SerializeField), so a private unmarked field is copied here but keeps its
                    // initial value in Unity.
                    if (f.IsNotSerialized)
                    {
                        continue;
                    }
                    object value;
                    if (TryCopy(f.GetValue(from), map, out value))
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        static bool TryCopy(object value, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return true;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped))
            {
                result = mapped;
                return true;
            }
            Type type = value.GetType();
            if (value is Object || type.IsValueType)
            {
                return true;
            }
            // Unity does not serialize delegate fields, so its copies lose them. Here they are
            // kept, and each invocation whose target was cloned is rebound to that copy.
            if (value is Delegate)
            {
                Delegate combined = null;
                foreach (Delegate d in ((Delegate)value).GetInvocationList())
                {
                    object target;
                    Delegate one = d.Target != null && map.TryGetValue(d.Target, out target)
                        ? Delegate.CreateDelegate(d.GetType(), target, d.Method)
                        : d;
                    combined = Delegate.Combine(combined, one);
                }
                result = combined;
                return true;
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                map[value] = copy;
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    TryCopy(source.GetValue(i), map, out item);
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList source = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object element in source)
                {
                    object item;
                    TryCopy(element, map, out item);
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && !(value is IEnumerable))
            {
                object copy = NewInstance(type);
                map[value] = copy;
                CopyFields(value, copy, typeof(object), map);
                result = copy;
                return true;
            }
            return false;
        }

        // --- Destroy ---

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null || obj.destroyQueued)
            {
                return;
            }
            if (t > 0f)
            {
                Host.delayedDestroys.Add(new KeyValuePair<Object, double>(obj, Host.time + t));
                return;
            }
            obj.destroyQueued = true;
            Host.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is GameObject ? (GameObject)target : target is Component ? ((Component)target).gameObject : null;
            if (go != null)
            {
                // Unity accepts only root objects and warns for others; here a child marks the
                // root of its hierarchy instead.
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        // --- Find ---

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Host.FindAll(type))
            {
                return o;
            }
            return null;
        }
    }
}
