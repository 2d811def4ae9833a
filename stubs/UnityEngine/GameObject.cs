// Stand-in for Unity's GameObject: components, active state and the messages sent on activation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;
        internal bool dontDestroyOnLoad;
        internal string sceneName;
        internal bool isAsset;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool activeSelf)
        {
            this.name = name;
            active = activeSelf;
            Transform tr = new Transform();
            tr.gameObject = this;
            components.Add(tr);
            EngineLoop.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active || isAsset) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public IReadOnlyList<Component> AllComponents { get { return components; } }

        public void SetActive(bool value)
        {
            // A destroyed object ignores SetActive here, while Unity throws
            // MissingReferenceException for calls on a destroyed GameObject.
            if (active == value || destroyed) return;
            bool before = activeInHierarchy;
            active = value;
            bool after = activeInHierarchy;
            if (before == after) return;
            if (after) Activate();
            else Deactivate();
        }

        // Awake (first time) and OnEnable for this object and its active children.
        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b && !b.IsDead && activeInHierarchy) b.SendActivation();
            }
            foreach (Transform child in transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf) child.gameObject.Activate();
            }
        }

        internal void Deactivate()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b) b.SendDeactivation();
            }
            foreach (Transform child in transform.Children.ToArray())
            {
                child.gameObject.Deactivate();
            }
        }

        #region Components
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && c is Behaviour b) b.SendActivation();
            return c;
        }

        internal void AttachCopy(Component c)
        {
            components.Add(c);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b)
            {
                b.SendDeactivation();
                b.CallMessage("OnDestroy");
            }
            components.Remove(c);
            c.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transform.Children)
            {
                child.gameObject.CollectInChildren(found, includeInactive);
            }
        }

        /// <summary>
        /// This stub walks up the parents without checking whether they are active, while Unity's
        /// GetComponentInParent skips components on inactive objects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
        #endregion

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b && !c.destroyed)
                {
                    if (value == null) b.CallMessage(methodName);
                    else b.CallMessage(methodName, value);
                }
            }
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.Children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b)
                {
                    b.SendDeactivation();
                    b.CallMessage("OnDestroy");
                }
            }
            transform.DetachFromParent();
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            EngineLoop.Unregister(this);
        }
    }
}
