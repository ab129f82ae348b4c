// Stand-in for the Unity engine: GameObject (name, tag, active state, components, messages).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        private List<Component> components = new List<Component>();
        private bool activeSelfFlag = true;
        /// <summary>
        /// Any string can be stored as the tag here, unlike Unity, which throws when a tag that is
        /// not defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform();
            t.gameObject = this;
            components.Add(t);
            EngineHost.Register(this);
        }

        internal List<Component> Components
        {
            get { return components; }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfFlag)
                        return false;
                return !destroyed;
            }
        }

        public bool active
        {
            get { return activeSelf; }
            set { SetActive(value); }
        }

        /// <summary>
        /// Setting false here only clears the flag, while Unity also sends OnDisable to the scripts
        /// that were active on the object and its children.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelfFlag = value;
            if (value && EngineHost.Loaded && activeInHierarchy)
                AwakeHierarchy();
        }

        internal void AwakeHierarchy()
        {
            if (!activeSelfFlag)
                return;
            foreach (Component c in components.ToArray())
                c.RunAwake();
            foreach (Transform child in transform.Children.ToArray())
                child.gameObject.AwakeHierarchy();
        }

        internal void CollectHierarchy(List<GameObject> into)
        {
            into.Add(this);
            foreach (Transform child in transform.Children)
                child.gameObject.CollectHierarchy(into);
        }

        internal void DestroyHierarchy()
        {
            foreach (Transform child in transform.Children.ToArray())
                child.gameObject.DestroyHierarchy();
            transform.DetachFromParent();
            foreach (Component c in components)
                c.destroyed = true;
            destroyed = true;
            EngineHost.Unregister(this);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Transform)
                return;
            components.Remove(c);
            c.destroyed = true;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(req.m_Type0) == null)
                    AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (EngineHost.Loaded && activeInHierarchy)
                c.RunAwake();
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t)
                    found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive, true);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive, bool self)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (Component c in components)
                if (c is T t)
                    found.Add(t);
            foreach (Transform child in transform.Children)
                child.gameObject.CollectInChildren(found, includeInactive, false);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && Alive(mb))
                    received |= EngineHost.Invoke(mb, methodName, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject g in EngineHost.FindAll(typeof(GameObject)))
                if (g.tag == tag)
                    found.Add(g);
            return found.ToArray();
        }

    }
}
