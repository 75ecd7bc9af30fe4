// Stand-in for the Unity engine: Object (destroyed equals null), GameObject and Component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool da = Dead(a), db = Dead(b);
            return da || db ? da && db : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object o) { Destroy(o, 0); }
        public static void Destroy(Object o, float t)
        {
            if (!Dead(o)) Host.destroyQueue.Add(new KeyValuePair<Object, double>(o, Host.time + t));
        }

        public static Object Instantiate(Object original)
        {
            Transform t = original is GameObject ? ((GameObject)original).transform : ((Component)original).transform;
            return Instantiate(original, t.position, t.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject root = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Cloner.CopyTree(root, null, map);
            copy.name = root.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map)
                if (pair.Key is Component) Cloner.CopyFields((Component)pair.Key, (Component)pair.Value, map);
            if (Host.playing)
                foreach (var o in map.Values)
                    if (o is GameObject && ((GameObject)o).active) Host.AwakeAll((GameObject)o);
            return map[original];
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject g in Host.scene)
                if (g.active)
                    foreach (Component c in g.comps)
                        if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            Array a = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
            return (Object[])a;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool inScene = true;
        bool isActive = true;
        Transform tr;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            Host.scene.Add(this);
        }

        public Transform transform { get { return tr; } }

        public bool active
        {
            get { return isActive; }
            set
            {
                if (value == isActive) return;
                isActive = value;
                if (!value) Host.StopCoroutines(this);
                else if (Host.playing && inScene) Host.AwakeAll(this);
            }
        }

        public void SetActiveRecursively(bool value)
        {
            active = value;
            foreach (Transform t in tr) t.gameObject.SetActiveRecursively(value);
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (c is Collider) Host.colliders.Add((Collider)c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Attach((Component)Activator.CreateInstance(typeof(T), true));
            if (Host.playing && inScene && isActive) Host.AwakeAll(this);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var list = new List<T>();
            Collect(list);
            return list.ToArray();
        }

        void Collect<T>(List<T> list) where T : Component
        {
            if (!isActive) return;
            foreach (Component c in comps)
                if (c is T && !c.destroyed) list.Add((T)c);
            foreach (Transform t in tr) t.gameObject.Collect(list);
        }

        public Camera camera { get { return GetComponent<Camera>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject g in Host.scene)
            {
                if (!g.isActive || g.name != parts[parts.Length - 1]) continue;
                Transform t = g.tr;
                int i = parts.Length - 2;
                for (; i >= 0 && t.parent != null && t.parent.name == parts[i]; i--) t = t.parent;
                if (i < 0) return g;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            // Unity throws when the tag is not defined in the project, but this stub just returns
            // null. It also returns null when no active object has the tag.
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// An undefined tag gives an empty array here, while Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject g in Host.scene)
                if (g.isActive && g.tag == tag) list.Add(g);
            return list.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        /// <summary>
        /// Only the getter is overridden, so assigning name on a component goes to the base field
        /// and reads still return the GameObject's name. In Unity, the assignment renames the
        /// GameObject.
        /// </summary>
        public override string name { get { return go.name; } }
        /// <summary>
        /// There is no setter here, while Unity's Component.tag can also be assigned and changes
        /// the GameObject's tag.
        /// </summary>
        public string tag { get { return go.tag; } }
        public bool CompareTag(string t) { return go.tag == t; }

        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = go.GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }
        public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        public void SendMessage(string method) { Host.Send(go, method, null, false, true); }
        public void SendMessage(string method, object arg) { Host.Send(go, method, arg, true, true); }
        public void SendMessageUpwards(string method, object arg, SendMessageOptions o)
        {
            bool found = false;
            for (Transform t = transform; t != null; t = t.parent)
                found |= Host.Send(t.gameObject, method, arg, true, false);
            if (!found && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        // Engine components copy all their state; scripts copy their public fields (Cloner).
        internal virtual Component Clone() { return (Component)MemberwiseClone(); }
    }

    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static GameObject CopyTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name);
            c.tag = g.tag;
            c.layer = g.layer;
            map[g] = c;
            map[g.transform] = c.transform;
            Transform s = g.transform, d = c.transform;
            d.par = parent;
            if (parent != null) parent.kids.Add(d);
            d.lp = s.lp; d.lr = s.lr; d.ls = s.ls;
            foreach (Component k in g.comps)
            {
                if (k is Transform || k.destroyed) continue;
                Component n;
                if (k is MonoBehaviour)
                {
                    n = (Component)Activator.CreateInstance(k.GetType(), true);
                    ((Behaviour)n).enabled = ((Behaviour)k).enabled;
                }
                else
                {
                    n = k.Clone();
                    n.id = ++Object.lastId;
                }
                c.Attach(n);
                map[k] = n;
            }
            foreach (Transform t in s) CopyTree(t.gameObject, d, map);
            c.active = g.active;
            return c;
        }

        internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (!(src is MonoBehaviour)) return;
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = f.GetValue(src);
                if (v is Object)
                {
                    Object o;
                    if (map.TryGetValue((Object)v, out o)) v = o;
                }
                else if (v is Array)
                {
                    Array a = (Array)((Array)v).Clone();
                    for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                    v = a;
                }
                else if (v is IList)
                {
                    IList l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in (IList)v) l.Add(Remap(e, map));
                    v = l;
                }
                f.SetValue(dst, v);
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o;
            return v is Object && map.TryGetValue((Object)v, out o) ? o : v;
        }

        static FieldInfo[] Fields(Type t)
        {
            FieldInfo[] fs;
            if (fieldCache.TryGetValue(t, out fs)) return fs;
            var list = new List<FieldInfo>();
            // Only public instance fields are collected. Unity also copies private fields marked
            // SerializeField, and in this stub those keep the values the new instance's
            // constructor gave them.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (!f.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
                    list.Add(f);
            return fieldCache[t] = list.ToArray();
        }

        /// <summary>
        /// Value types count only if they come from the UnityEngine assembly, so fields of the
        /// program's own Serializable classes or structs are not copied, while Unity copies them.
        /// </summary>
        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly == typeof(Object).Assembly);
        }
    }
}
