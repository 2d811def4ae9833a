// Stand-in for Unity's UnityEngine.Object: names, null-on-destroy, Instantiate, Destroy and object lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;
        private int instanceId = ++nextId;
        private string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal virtual bool IsDead { get { return destroyed; } }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.IsDead;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && IsDead;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        #region Destroy
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject || obj is Component)
            {
                EngineLoop.ScheduleDestroy(obj, Time.time + t);
            }
            else
            {
                // Objects that are neither GameObject nor Component are marked destroyed at once
                // here, while Unity delays every Destroy until after the current Update loop.
                obj.destroyed = true;
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Unity applies DontDestroyOnLoad only to root objects and warns when given a child;
            // this stub marks the child's root instead.
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }
        #endregion

        #region Find
        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in EngineLoop.AllGameObjects)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                found.AddRange(go.GetComponents<T>());
            }
            return found.ToArray();
        }
        #endregion

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original, null);
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate(original, (Transform)null);
        }

        private static Object Instantiate(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object plain = (Object)original.MemberwiseClone();
                plain.instanceId = ++nextId;
                plain.name = original.name + "(Clone)";
                return plain;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            if (copy.activeInHierarchy) copy.Activate();
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.activeSelf);
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform st = source.transform;
            copy.transform.localPosition = st.localPosition;
            copy.transform.localRotation = st.localRotation;
            copy.transform.localScale = st.localScale;
            foreach (Component c in source.AllComponents)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, so private and unserialized values carry
                // over, and reference fields other than delegates, arrays and List<T>
                // (dictionaries, for example) stay shared with the source. Unity copies only
                // serialized fields into a clone.
                Component cc = (Component)c.MemberwiseClone();
                cc.instanceId = ++nextId;
                cc.ResetEngineState(copy);
                copy.AttachCopy(cc);
                map[c] = cc;
            }
            for (int i = 0; i < st.childCount; i++)
            {
                GameObject child = CloneTree(st.GetChild(i).gameObject, map);
                child.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] InstanceFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Behaviour)) continue;
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        // Copies collections and points references into the copied tree at their copies, as Unity does.
        private static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in InstanceFields(c.GetType()))
            {
                object value = f.GetValue(c);
                if (value == null) continue;
                if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(c, null);
                }
                else if (value is Object o)
                {
                    Object mapped;
                    if (map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
                }
                else if (value is Array array)
                {
                    Array copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        Object mapped;
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out mapped)) copy.SetValue(mapped, i);
                    }
                    f.SetValue(c, copy);
                }
                else if (value is IList list && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList copy = (IList)Activator.CreateInstance(f.FieldType);
                    foreach (object e in list)
                    {
                        Object mapped;
                        copy.Add(e is Object eo && map.TryGetValue(eo, out mapped) ? mapped : e);
                    }
                    f.SetValue(c, copy);
                }
            }
        }
        #endregion
    }
}
