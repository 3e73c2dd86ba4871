// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject): only the members the game's scripts, the example and the tests call, behaving
// as Unity does, plainly. Unity is not on these machines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string _name = string.Empty;
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        // Unity's null rule: a destroyed object compares equal to null.
        static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsNull(this);

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// A null or destroyed original is not checked here. Unity throws ArgumentException for a
        /// null original.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            (GameObject)Cloner.Clone(original, (position, rotation));

        public static void Destroy(Object obj, float t = 0f) => EngineHost.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target) => EngineHost.DontDestroyOnLoad(target);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Only components of active objects in loaded scenes are searched, so
        /// FindObjectsOfType&lt;GameObject&gt;() gives an empty array in this stub. Unity returns
        /// the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.LiveComponents().OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Scenes.SceneRecord sceneRecord; // held by root objects only
        internal bool activeSelfValue = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool adopt)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (adopt)
            {
                Scenes.Adopt(this);
            }
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub, and CompareTag just compares strings.
        /// Unity throws when setting a tag that is not defined in its tag list and logs an error
        /// when CompareTag is given one.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public SceneManagement.Scene scene => new SceneManagement.Scene(Root.sceneRecord);

        internal GameObject Root => transform.root.gameObject;
        internal bool IsLive => Root.sceneRecord != null && Root.sceneRecord.loaded;

        public bool CompareTag(string value) => tag == value;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }

            var was = activeInHierarchy;
            activeSelfValue = value;
            EngineHost.ActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (IsLive && activeInHierarchy)
            {
                EngineHost.Wake(new List<Component> { component });
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Walk(includeInactive).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;
        internal bool enableSent;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public bool CompareTag(string value) => gameObject.CompareTag(value);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => gameObject.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    EngineHost.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        /// <summary>
        /// Only the constructor runs here. Unity also sends Awake and OnEnable to a
        /// ScriptableObject created through CreateInstance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type);
    }

    public sealed class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // World position is the parent's world position plus the local position (no rotation or
        // scale composition).
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 up => rotation * Vector3.up;
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform parent { get => _parent; set => SetParent(value); }

        public void SetParent(Transform value, bool worldPositionStays = true)
        {
            if (_parent == value)
            {
                return;
            }

            var world = position;
            var worldRotation = rotation;
            var was = gameObject.activeInHierarchy;
            var scene = gameObject.Root.sceneRecord;

            if (_parent == null)
            {
                scene?.roots.Remove(gameObject);
                gameObject.sceneRecord = null;
            }
            else
            {
                _parent.children.Remove(this);
            }

            _parent = value;
            if (value == null)
            {
                gameObject.sceneRecord = scene;
                scene?.roots.Add(gameObject);
            }
            else
            {
                value.children.Add(this);
            }

            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }

            EngineHost.ActivityChanged(gameObject, was);
        }

        internal void AttachTo(Transform value)
        {
            _parent = value;
            value.children.Add(this);
        }

        // Depth first, self first; an inactive object hides its subtree unless includeInactive.
        internal IEnumerable<Transform> Walk(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                yield break;
            }

            yield return this;
            foreach (var child in children.ToList())
            {
                foreach (var t in child.Walk(includeInactive))
                {
                    yield return t;
                }
            }
        }
    }
}
