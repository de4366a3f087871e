// Stand-in for the Unity engine, which does not run here: objects, components and transforms,
// written from what the game's scripts and the start call. It is not the engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T FindObjectOfType<T>() => Engine.objects.Where(go => go.activeInHierarchy)
            .SelectMany(go => go.components.OfType<T>()).FirstOrDefault();

        public static GameObject Instantiate(GameObject original) => Clone(original);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Clone(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Destroys at once: the objects leave Engine.objects and compare equal to null right away.
        /// Unity's Destroy waits until after the current Update loop.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            foreach (GameObject go in Engine.Tree(obj))
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(go);
            }
            obj.transform.parent = null;
        }

        /// <summary>
        /// Copies a hierarchy; references from its components into the hierarchy point at the copy.
        /// </summary>
        static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject Copy(GameObject src, Transform parent)
            {
                var go = new GameObject(src.name) { tag = src.tag, active = src.active };
                map[src] = go;
                map[src.transform] = go.transform;
                go.transform.parent = parent;
                go.transform.localPosition = src.transform.localPosition;
                go.transform.localRotation = src.transform.localRotation;
                go.transform.localScale = src.transform.localScale;
                foreach (Component c in src.components.Where(c => !(c is Transform)))
                {
                    // MemberwiseClone is shallow, so a List or other reference field that is
                    // neither an Object nor an Object array stays shared between the original and
                    // the copy. Unity's Instantiate gives the copy its own serialized collections.
                    var copy = (Component)c.MemberwiseClone();
                    if (copy is MonoBehaviour m) m.awoken = m.started = false;
                    map[c] = copy;
                    go.components.Add(copy);
                }
                foreach (Transform child in src.transform.children.ToList()) Copy(child.gameObject, go.transform);
                return go;
            }
            GameObject root = Copy(original, null);
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (System.Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                        | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                        else if (value is Object[] array)
                        {
                            var copy = (Object[])array.Clone();
                            for (int i = 0; i < copy.Length; i++)
                                if (!ReferenceEquals(copy[i], null) && map.TryGetValue(copy[i], out mapped)) copy[i] = mapped;
                            f.SetValue(c, copy);
                        }
                    }
                }
            }
            Engine.Activated(root, true);
            return root;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool inScene = true;
        public Transform transform;
        /// <summary>
        /// Any tag string is accepted here and by CompareTag. Unity rejects tags not defined in its
        /// tag manager, throwing on assignment and logging an error from CompareTag.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.Activated(this, !was);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Finds a component by its type's name, as Unity does for "Halo".</summary>
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public T GetComponentInChildren<T>() => Engine.Tree(this).Where(go => go.activeInHierarchy)
            .SelectMany(go => go.components.OfType<T>()).FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour m && inScene && activeInHierarchy && !Engine.building) Engine.Wake(m);
            return c;
        }

        public bool CompareTag(string value) => tag == value;
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string value) => gameObject.CompareTag(value);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Calls the method of that name after the given scaled seconds.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the local values.</summary>
        public Transform parent
        {
            get => parentTransform;
            // Unity's parent setter differs: it keeps the world position, rotation and scale by
            // changing the local values.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // The parents' localScale is not applied to the world position here, while Unity
            // scales the local position by it.
            get => parent is null ? localPosition : parent.rotation * localPosition + parent.position;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public void Rotate(Vector3 eulers, Space relativeTo) =>
            rotation = relativeTo == Space.World ? Quaternion.Euler(eulers) * rotation : rotation * Quaternion.Euler(eulers);

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }
}
