// Stand-in for the Unity engine: objects, game objects, components, behaviours and transforms,
// written from what the game scripts call. It does the plain work those calls need and no more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns. A destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        internal bool _destroyed;
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object ? this == (Object)other : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // The type is shown by its short name here, while Unity writes the full name with its
            // namespace, as in "Main Camera (UnityEngine.Transform)".
            return name + " (" + GetType().Name + ")";
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        /// <summary>
        /// Copies a game object (or the game object of a component) with its children and
        /// components into the scene; references inside the original point to the copy's parts.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // An original that is neither a game object nor a component, such as a
            // ScriptableObject, fails this cast in this stub, while Unity's Instantiate clones any
            // Object.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = source.CloneTree(null, map);
            foreach (Object part in map.Values)
            {
                if (part is Component)
                    Host.Remap(part, map);
            }
            copy.transform.SetParent(null);
            Host.AwakenTree(copy);
            return (T)map[original];
        }

        /// <summary>
        /// Destroys the object at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Host.QueueDestroy(obj);
        }

        /// <summary>
        /// Destroys the object once t seconds of game time have passed.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            Host.QueueDestroy(obj, Time._time + t);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched here, so asking for GameObject gives an empty array,
            // whereas Unity also finds active game objects.
            return Host.LiveObjects().SelectMany(go => go._components).OfType<T>().ToArray();
        }
    }

    /// <summary>
    /// An object in the scene (or a prefab outside it) holding components and a transform.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _inScene;
        private bool _activeSelf = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Host.Register(this);
        }

        public Transform transform
        {
            get { return (Transform)_components[0]; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Deactivating only clears the flag in this stub, while Unity also sends OnDisable to
            // the enabled behaviours in the deactivated hierarchy.
            _activeSelf = value;
            if (value)
                Host.AwakenTree(this);
        }

        internal void Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T && !component._destroyed)
                    return (T)(object)component;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            if (activeInHierarchy)
                Host.Awaken(component);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined simply matches nothing in this stub, unlike Unity, which
            // throws.
            return Host.LiveObjects().Where(go => go.tag == tag).ToArray();
        }

        /// <summary>
        /// Copies this object, its components and its children; map records original to copy.
        /// </summary>
        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
            copy.tag = tag;
            copy._activeSelf = _activeSelf;
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            if (parent != null)
                copy.transform.SetParent(parent);
            foreach (Component component in _components.Skip(1))
            {
                Component part = (Component)component.ShallowCopy();
                part.ResetEngineState();
                copy.Attach(part);
                map[component] = part;
            }
            foreach (Transform child in transform._children.ToList())
                child.gameObject.CloneTree(copy.transform, map);
            return copy;
        }
    }

    /// <summary>
    /// A part of a game object.
    /// </summary>
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        internal virtual void ResetEngineState()
        {
            _destroyed = false;
        }
    }

    /// <summary>
    /// A scripted component: receives the engine's messages and runs coroutines.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool _awoken;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        internal override void ResetEngineState()
        {
            base.ResetEngineState();
            _awoken = false;
            _started = false;
        }
    }

    /// <summary>
    /// A data asset made in code.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            T asset = new T();
            // This stub names a new instance after its type, while Unity leaves the name of a
            // created instance empty.
            asset.name = typeof(T).Name;
            return asset;
        }
    }

    /// <summary>
    /// Position and rotation of a game object, relative to its parent (scale is not modelled).
    /// </summary>
    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return _parent; }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        /// <summary>
        /// Moves this transform under a new parent (or to the top with null), keeping its world pose.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (_parent != null)
                _parent._children.Remove(this);
            _parent = newParent;
            if (newParent != null)
            {
                newParent._children.Add(this);
                Host.SetInScene(gameObject, newParent.gameObject._inScene);
            }
            position = worldPosition;
            rotation = worldRotation;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
                rotation = Quaternion.LookRotation(direction);
        }

        /// <summary>
        /// Turns by Euler angles in local space.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }
}
