// Stand-in for the Unity engine (UnityEngine): GameObject (tag, layer, active state, components, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        internal bool keepOnLoad;
        internal bool m_active = true;
        Transform m_transform;

        /// <summary>
        /// Any string is accepted here, and CompareTag only compares it; Unity rejects a tag that
        /// is not defined in its tag manager.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity allows only layers 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.gameObject = this;
            components.Add(m_transform);
            if (register)
                World.objects.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.parent)
                    if (!t.gameObject.m_active)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_active == value)
                return;
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy)
                World.ActiveChanged(this, !was);
        }

        public bool CompareTag(string t)
        {
            return tag == t;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return World.AddComponent(this, type);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return m_transform.FindInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_transform.FindAllInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_transform.FindAllInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_transform.FindInParent<T>();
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
            if (!World.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            for (Transform t = m_transform; t != null; t = t.parent)
                received |= World.Send(t.gameObject, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            SendMessageUpwards(methodName, null, options);
        }

        /// <summary>An active scene object by name, or by a path such as "UI Root/PauseMenu".</summary>
        public static GameObject Find(string name)
        {
            // A leading slash gives an empty first part here, so "/UI Root" matches only an object
            // with an empty name, whereas Unity reads it as a search among root objects.
            string[] parts = name.Split('/');
            foreach (GameObject go in World.objects)
            {
                if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy)
                    continue;
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    t = t.ChildNamed(parts[i]);
                    if (t != null && !t.gameObject.activeInHierarchy)
                        t = null;
                }
                if (t != null)
                    return t.gameObject;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in World.objects)
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in World.objects)
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy)
                    list.Add(go);
            return list.ToArray();
        }
    }
}
