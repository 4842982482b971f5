// Stand-in for the Unity engine (UnityEngine): objects with names, parents and children, active
// flags and components, as far as the game's scripts use them. Nothing is drawn; the Player in
// stubs/Player plays the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>A GameObject leaves the scene with its children; a component leaves its object.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.Remove();
            else if (obj is Component c && c.gameObject != null) c.gameObject.RemoveComponent(c);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return GameObject.AllObjects().SelectMany(g => g.Components).Where(type.IsInstanceOfType).ToArray<Object>();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class GameObject : Object
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            roots.Add(this);
        }

        public Transform transform { get; }
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public IEnumerable<Component> Components { get { return components; } }

        /// <summary>The objects at the top of the scene, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Roots { get { return roots; } }

        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal void RemoveComponent(Component c) { components.Remove(c); }

        /// <summary>Calls the method of that name on every component that has one, as Unity does.</summary>
        public void SendMessage(string methodName)
        {
            foreach (var c in components.ToArray())
            {
                var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null) m.Invoke(c, null);
            }
        }

        internal void Remove()
        {
            transform.parent = null;
            roots.Remove(this);
        }

        internal static void Reparent(GameObject go, bool toRoot)
        {
            roots.Remove(go);
            if (toRoot) roots.Add(go);
        }

        /// <summary>Every object in the scene, depth first.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (var r in roots.ToArray())
                foreach (var g in r.transform.SelfAndDescendants())
                    yield return g.gameObject;
        }

        /// <summary>A path ("a/b") is followed from the top of the scene; a plain name finds an
        /// active object of that name anywhere.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string first = name.Substring(0, name.IndexOf('/'));
                foreach (var r in roots)
                {
                    if (r.name != first || !r.activeInHierarchy) continue;
                    var t = r.transform.Find(name.Substring(first.Length + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>Empties the scene (for a host that loads a new one).</summary>
        public static void ClearScene() { roots.Clear(); }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 eulerAngles { get; set; }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (_parent != null) _parent.children.Add(this);
                GameObject.Reparent(gameObject, _parent == null);
            }
        }

        /// <summary>Finds a child by name, or a descendant by a path of names; inactive ones too.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToArray())
                foreach (var d in c.SelfAndDescendants())
                    yield return d;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }
}
