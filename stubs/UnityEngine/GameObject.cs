// Stands in for Unity's object hierarchy: objects, components, transforms, copying and destroying.
// No rendering and no layout; only what the game's scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        internal bool destroyed;

        /// <summary>
        /// Copies the original's object tree under parent: every component with its public fields,
        /// references inside the tree pointing at the copies.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    var value = field.GetValue(pair.Key);
                    if (value is Object reference)
                        field.SetValue(pair.Value, map.TryGetValue(reference, out var mapped) ? mapped : reference);
                    else if (value == null || value is string || field.FieldType.IsValueType)
                        field.SetValue(pair.Value, value);
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            copy.Wake();
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            foreach (var child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>
        /// Removes a GameObject with its children, or one component; nothing runs on them again.
        /// </summary>
        public static void Destroy(Object target)
        {
            if (target is GameObject gameObject)
            {
                gameObject.MarkDestroyed();
                gameObject.transform.SetParent(null);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// The root objects of the open scene.
        /// </summary>
        internal static readonly List<GameObject> Roots = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)Attach(new RectTransform());
            Roots.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                Wake();
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// The first active object of the open scene with this name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Roots.SelectMany(r => r.ActiveTree()).FirstOrDefault(g => g.name == name);
        }

        /// <summary>
        /// Calls the method of that name on every script of this object, the value converted to its
        /// parameter.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            var received = false;
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                var method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (value == null ? 0 : 1));
                if (method == null)
                    continue;
                var args = value == null ? null : new[] { Convert.ChangeType(value, method.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
                MonoBehaviour.Run(() => method.Invoke(script, args));
                received = true;
            }
            if (!received)
                throw new MissingMethodException("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>
        /// This object and its descendants that are active in the hierarchy, parents first.
        /// </summary>
        internal IEnumerable<GameObject> ActiveTree()
        {
            if (!activeSelf)
                return Enumerable.Empty<GameObject>();
            return new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.ActiveTree()));
        }

        /// <summary>
        /// Calls Awake once on each script of the active tree, as Unity does when it loads or enables
        /// an object.
        /// </summary>
        internal void Wake()
        {
            if (!activeInHierarchy)
                return;
            foreach (var script in ActiveTree().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                script.Awaken();
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (var component in components)
                component.destroyed = true;
            foreach (var child in transform.children)
                child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position;

        public Transform parent { get; private set; }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            if (parent != null)
                parent.children.Remove(this);
            else
                GameObject.Roots.Remove(gameObject);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
            else if (!gameObject.destroyed)
                GameObject.Roots.Add(gameObject);
        }

        /// <summary>
        /// Finds a descendant by a path of child names such as "a/b/c", active or not.
        /// </summary>
        public Transform Find(string path)
        {
            var found = this;
            foreach (var part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.gameObject.name == part);
                if (found == null)
                    return null;
            }
            return found;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
