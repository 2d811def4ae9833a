// Stand-in for Unity's Component and Behaviour: the parts attached to a GameObject, and their life-cycle messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            // With no owner the component keeps a name of its own; in Unity a component always has
            // a GameObject, and its name is that object's name.
            get { return owner != null ? owner.name : base.name; }
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        internal override bool IsDead { get { return destroyed || owner == null || owner.destroyed; } }

        internal virtual void ResetEngineState(GameObject newOwner)
        {
            owner = newOwner;
            destroyed = false;
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken;
        internal bool started;
        internal bool enableSent;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (owner == null || !owner.activeInHierarchy || !awoken) return;
                if (value) SendActivation();
                else SendDeactivation();
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && owner != null && owner.activeInHierarchy; } }

        internal override void ResetEngineState(GameObject newOwner)
        {
            base.ResetEngineState(newOwner);
            awoken = false;
            started = false;
            enableSent = false;
        }

        internal void SendActivation()
        {
            if (!awoken)
            {
                awoken = true;
                CallMessage("Awake");
            }
            if (isEnabled && !enableSent && !IsDead && owner.activeInHierarchy)
            {
                enableSent = true;
                CallMessage("OnEnable");
            }
        }

        internal virtual void SendDeactivation()
        {
            if (!enableSent) return;
            enableSent = false;
            CallMessage("OnDisable");
        }

        #region Messages
        private static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

        internal static MethodInfo[] FindMethods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
                }
            }
            found = list.ToArray();
            methodCache[key] = found;
            return found;
        }

        internal bool HasMessage(string name)
        {
            return FindMethods(GetType(), name).Length > 0;
        }

        // Calls a message by name as Unity does; an IEnumerator result runs as a coroutine. Exceptions are logged.
        internal object CallMessage(string name, params object[] args)
        {
            MethodInfo[] methods = FindMethods(GetType(), name);
            if (methods.Length == 0) return null;
            MethodInfo method = Array.Find(methods, m => m.GetParameters().Length == args.Length)
                ?? Array.Find(methods, m => m.GetParameters().Length == 0);
            if (method == null) return null;
            object[] callArgs = method.GetParameters().Length == 0 ? null : args;
            try
            {
                object result = method.Invoke(this, callArgs);
                if (result is IEnumerator routine && this is MonoBehaviour mb) mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                EngineLoop.ReportException(e.InnerException ?? e);
            }
            return null;
        }
        #endregion
    }
}
