// Stand-in for the Unity engine: the base of every engine object (identity, null semantics, lookup, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && !ReferenceEquals(c.gameObject, null) && !(this is GameObject) ? c.gameObject.name : objectName; }
            set
            {
                if (this is Component c && !ReferenceEquals(c.gameObject, null))
                    c.gameObject.name = value;
                else
                    objectName = value;
            }
        }

        internal static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return Alive(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = Alive(x), yAlive = Alive(y);
            if (!xAlive || !yAlive)
                return xAlive == yAlive;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other == null)
                return !Alive(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>Called on each clone after Instantiate copied its fields.</summary>
        internal virtual void EngineCloned()
        {
        }

        /// <summary>
        /// The object is marked destroyed at once, so it compares equal to null straight after this
        /// call; Unity destroys it only after the current update loop, so until then it still tests
        /// as alive.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!Alive(obj))
                return;
            if (obj is GameObject go)
                go.DestroyHierarchy();
            else if (obj is Component c)
                c.gameObject.RemoveComponent(c);
            else
                obj.destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
                return Clone(go, out _);
            if (original is Component c)
            {
                Clone(c.gameObject, out Dictionary<Object, Object> map);
                return map[c];
            }
            Object copy = (Object)CloneFields(original, null);
            copy.EngineCloned();
            return copy;
        }

        private static GameObject Clone(GameObject original, out Dictionary<Object, Object> map)
        {
            var objects = new List<GameObject>();
            original.CollectHierarchy(objects);
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            foreach (GameObject g in objects)
            {
                map[g] = (Object)RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
                foreach (Component c in g.Components)
                    map[c] = NewInstance(c.GetType());
            }
            var pairs = new List<KeyValuePair<Object, Object>>(map);
            foreach (var pair in pairs)
                CopyFields(pair.Key, pair.Value, map);
            GameObject root = (GameObject)map[original];
            Vector3 worldPos = original.transform.position;
            Quaternion worldRot = original.transform.rotation;
            Vector3 worldScale = original.transform.lossyScale;
            root.transform.DetachFromParent();
            root.transform.localPosition = worldPos;
            root.transform.localRotation = worldRot;
            root.transform.localScale = worldScale;
            foreach (GameObject g in objects)
            {
                GameObject clone = (GameObject)map[g];
                clone.name = g.name + (g == original ? "(Clone)" : "");
                foreach (Component c in clone.Components)
                {
                    c.awoken = false;
                    if (c is MonoBehaviour mb)
                        mb.ResetRuntime();
                }
                EngineHost.Register(clone);
            }
            foreach (var pair in pairs)
                pair.Value.EngineCloned();
            if (EngineHost.Loaded && root.activeInHierarchy)
                root.AwakeHierarchy();
            return root;
        }

        private static Object NewInstance(Type type)
        {
            try
            {
                return (Object)Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return (Object)RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        private static object CloneFields(object original, Dictionary<Object, Object> map)
        {
            object copy = original is Object ? NewInstance(original.GetType()) : RuntimeHelpers.GetUninitializedObject(original.GetType());
            CopyFields(original, copy, map);
            return copy;
        }

        // Copies what Unity serializes (public fields) plus the engine's own state;
        // arrays and lists get new containers, and references into the cloned hierarchy point at the clones.
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            // Unlike Unity, a script's private field marked for serialization is not copied, and a
            // field holding a dictionary or an instance of a plain serializable class is shared
            // with the original, where Unity gives the clone its own.
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engineType && !f.IsPublic)
                        continue;
                    if (f.GetCustomAttribute<NonSerializedAttribute>() != null || f.IsInitOnly)
                        continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            if (value is Object o)
                return map != null && map.TryGetValue(o, out Object clone) ? clone : o;
            if (value is Array arr)
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(arr.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    list.Add(Remap(item, map));
                return list;
            }
            return value;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in EngineHost.FindAll(type))
                return o;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = EngineHost.FindAll(type);
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
                result.SetValue(found[i], i);
            return (Object[])result;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return (T[])FindObjectsOfType(typeof(T));
        }

        public static Object[] FindSceneObjectsOfType(Type type)
        {
            return FindObjectsOfType(type);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }
}
