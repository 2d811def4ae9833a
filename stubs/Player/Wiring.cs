// Stand-in for the Unity editor's scene/prefab files: builds an object's components and fills its inspector fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
    // How one inspector field is filled: array length, extra components, starts inactive, per-element setup.
    public sealed class F
    {
        public int Len = -1;
        public Type[] Add;
        public bool Off;
        public Action<GameObject, int> Init;
    }

    // An object listed in the table: a scene root, a prefab root or one of their children.
    public sealed class Obj
    {
        public string Name;
        public Type[] Comps;
        public bool Off;

        public Obj(string name, bool off, params Type[] comps)
        {
            Name = name;
            Off = off;
            Comps = comps;
        }
    }

    public static class Wiring
    {
        public const int MaxDepth = 4;
        public const int DefaultLength = 6;

        // "Class.field" -> how to fill it; component type -> components its object also carries.
        public static readonly Dictionary<string, F> Fields = new Dictionary<string, F>();
        public static readonly Dictionary<Type, Type[]> Extras = new Dictionary<Type, Type[]>();

        // Builds an inactive object with its children and components, wires their fields, then runs set.
        public static GameObject Build(string name, Type[] comps, Obj[] kids, Action<GameObject> set)
        {
            GameObject root = new GameObject(name);
            root.SetActive(false);
            List<Component> listed = new List<Component>();
            List<GameObject> objects = new List<GameObject> { root };
            foreach (Type t in comps) listed.Add(Add(root, t));
            foreach (Obj kid in kids ?? new Obj[0])
            {
                GameObject go = Child(root.transform, kid.Name, kid.Off);
                objects.Add(go);
                foreach (Type t in kid.Comps) listed.Add(Add(go, t));
            }
            // Each listed component gets its empty reference fields filled with a matching or
            // newly built object, whereas Unity leaves a reference that the scene file does not
            // set as null.
            foreach (Component c in listed.ToArray()) Wire(c, listed, objects, 1, new HashSet<Type> { c.GetType() });
            if (set != null) set(root);
            return root;
        }

        static GameObject Child(Transform parent, string name, bool off)
        {
            GameObject go = new GameObject(name);
            if (off) go.SetActive(false);
            go.transform.SetParent(parent, false);
            return go;
        }

        static Component Add(GameObject go, Type t)
        {
            return t == typeof(Transform) ? go.transform : go.GetComponent(t) ?? go.AddComponent(t);
        }

        // Engine, NGUI and plug-in parts are not wired: their inspector fields hold art, not objects.
        static bool Wirable(Type t)
        {
            return t.Namespace == null && !t.Name.StartsWith("UI") && !t.Name.StartsWith("Tween");
        }

        static bool IsRef(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        static Type ElementOf(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        // Serialized instance fields, inherited ones included, as the inspector shows them.
        public static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != null && t.Namespace == null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.GetCustomAttribute<HideInInspector>() != null) continue;
                    yield return f;
                }
            }
        }

        static F Spec(Type owner, FieldInfo f)
        {
            F spec;
            for (Type t = owner; t != null; t = t.BaseType)
            {
                if (Fields.TryGetValue(t.Name + "." + f.Name, out spec)) return spec;
            }
            return null;
        }

        static void Wire(Component c, List<Component> listed, List<GameObject> objects, int depth, HashSet<Type> chain)
        {
            if (!Wirable(c.GetType())) return;
            foreach (FieldInfo f in Serialized(c.GetType()))
            {
                Type ft = f.FieldType;
                Type et = ElementOf(ft);
                F spec = Spec(c.GetType(), f);
                object value = f.GetValue(c);
                if (IsRef(ft))
                {
                    if (!(value is UnityEngine.Object o) || o == null)
                    {
                        object found = Existing(ft, c, f.Name, listed, objects);
                        if (found != null) f.SetValue(c, found);
                        else if (Creatable(ft, spec, depth, chain)) f.SetValue(c, Make(c.transform, f.Name, ft, spec, 0, listed, objects, depth, chain));
                    }
                }
                else if (et != null && IsRef(et) && (value == null || ((ICollection)value).Count == 0) && Creatable(et, spec, depth, chain))
                {
                    // An empty array or list of references gets Len elements when the table sets
                    // Len, else DefaultLength (6). Each element is a new child named after the
                    // field and index, such as items[2]. Unity keeps such a field empty.
                    int n = spec != null && spec.Len >= 0 ? spec.Len : DefaultLength;
                    IList list = ft.IsArray ? (IList)Array.CreateInstance(et, n) : (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < n; i++)
                    {
                        object item = Make(c.transform, f.Name + "[" + i + "]", et, spec, i, listed, objects, depth, chain);
                        if (ft.IsArray) list[i] = item;
                        else list.Add(item);
                    }
                    f.SetValue(c, list);
                }
            }
        }

        // A component of that type already in this scene or prefab, as the scene file would point at it.
        static object Existing(Type ft, Component self, string field, List<Component> listed, List<GameObject> objects)
        {
            GameObject owner = self.gameObject;
            // A GameObject or Transform field is filled from the listed objects only by one named
            // exactly as the field, so a field named target takes a child named target; a scene
            // file points at a chosen object instead.
            if (ft == typeof(GameObject)) return objects.FirstOrDefault(g => g.name == field);
            if (ft == typeof(Transform)) return objects.FirstOrDefault(g => g.name == field)?.transform;
            if (ft == typeof(Animator)) return owner.GetComponent<Animator>();
            List<Component> all = listed.Where(x => x != self && ft.IsInstanceOfType(x)).ToList();
            return all.FirstOrDefault(x => x.gameObject == owner) ?? all.FirstOrDefault(x => x.gameObject.name == field) ?? all.FirstOrDefault();
        }

        // Scenes are never made for a field; popups (layers) only where the table names the field.
        static bool Creatable(Type t, F spec, int depth, HashSet<Type> chain)
        {
            // Build wires at depth 1 and each made object one level deeper, so components wired
            // deeper than depth 4 make nothing new; chain stops a type from being made inside
            // itself.
            if (depth > MaxDepth || chain.Contains(t) || t.IsAbstract) return false;
            if (typeof(BCScene).IsAssignableFrom(t)) return false;
            return spec != null || !typeof(BCLayer).IsAssignableFrom(t);
        }

        static object Make(Transform parent, string name, Type t, F spec, int index, List<Component> listed, List<GameObject> objects, int depth, HashSet<Type> chain)
        {
            GameObject go = Child(parent, name, (spec != null && spec.Off) || typeof(BCLayer).IsAssignableFrom(t));
            List<Component> made = new List<Component>();
            if (t != typeof(GameObject)) made.Add(Add(go, t));
            Type[] extra;
            if (t != typeof(GameObject) && Extras.TryGetValue(t, out extra)) made.AddRange(extra.Select(x => Add(go, x)));
            if (spec != null && spec.Add != null) made.AddRange(spec.Add.Select(x => Add(go, x)));
            if (spec != null && spec.Init != null) spec.Init(go, index);
            HashSet<Type> next = new HashSet<Type>(chain);
            if (t != typeof(GameObject) && t != typeof(Transform)) next.Add(t);
            foreach (Component m in made.Distinct()) Wire(m, listed, objects, depth + 1, next);
            if (t == typeof(GameObject)) return go;
            return made[0];
        }
    }
}
