// Stand-in for the Unity engine: the player loop (lifecycle messages, frames, scenes, Instantiate).
// EngineHost holds the only calls beyond Unity's own API, the few the example needs to play
// Unity's part: register a scene or a prefab, run a frame, press a key, send the app to background.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(Object obj, float time)> delayed = new List<(Object, float)>();
        static readonly List<Object> doomed = new List<Object>();

        /// <summary>Adds a scene to the build list; its builder makes the scene's objects each time it loads.</summary>
        public static void AddScene(string name, Action build)
        {
            if (!Scenes.builders.ContainsKey(name))
            {
                Scenes.buildList.Add(name);
            }
            Scenes.builders[name] = build;
        }

        /// <summary>Builds a prefab (an object in no scene, never woken); a path makes it loadable by Resources.Load.</summary>
        public static GameObject AddPrefab(string resourcesPath, Func<GameObject> build)
        {
            var outer = Scenes.building;
            Scenes.building = Scenes.assets;
            try
            {
                var prefab = build();
                if (resourcesPath != null)
                {
                    Resources.assets[resourcesPath] = prefab;
                }
                return prefab;
            }
            finally
            {
                Scenes.building = outer;
            }
        }

        public static void PressKey(KeyCode key) => Input.pressed.Add(key);

        public static void Background(bool paused)
        {
            foreach (var component in LiveComponents())
            {
                Send(component, "OnApplicationPause", paused);
            }
        }

        /// <summary>One frame: Start, FixedUpdate and physics (unless timeScale is 0), Update, coroutines, LateUpdate, then destroys and scene loads.</summary>
        public static void RunFrame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate and the 2D physics step run exactly once per frame whenever timeScale is
            // above 0, unlike Unity, which runs as many fixed steps as the elapsed time calls for,
            // from none to several in one frame.
            if (Time.timeScale > 0f)
            {
                Broadcast("FixedUpdate");
                Physics2D.Simulate();
            }
            RunStarts();
            Broadcast("Update");
            Coroutine.RunAll();
            Broadcast("LateUpdate");

            foreach (var entry in delayed.Where(d => d.time <= Time.time).ToList())
            {
                delayed.Remove(entry);
                doomed.Add(entry.obj);
            }
            while (doomed.Count > 0)
            {
                var obj = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(obj);
            }

            var loads = Scenes.pending.ToList();
            Scenes.pending.Clear();
            foreach (var (name, mode) in loads)
            {
                Scenes.Load(name, mode);
            }
        }

        static void RunStarts()
        {
            foreach (var component in LiveComponents())
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken && !behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var component in LiveComponents())
            {
                if (component is MonoBehaviour behaviour && behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>Components of active objects in loaded scenes, depth first.</summary>
        internal static List<Component> LiveComponents()
        {
            var list = new List<Component>();
            foreach (var scene in Scenes.loaded.Append(Scenes.dontDestroy).ToList())
            {
                foreach (var root in scene.roots.ToList())
                {
                    foreach (var t in root.transform.Walk(false))
                    {
                        list.AddRange(t.gameObject.components);
                    }
                }
            }
            return list;
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            if (!(target is MonoBehaviour) || target.destroyed)
            {
                return;
            }

            var type = target.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= args.Length && !m.IsGenericMethod);
                }
                messages[(type, message)] = method;
            }

            try
            {
                // A message method that returns IEnumerator, such as a coroutine-style Start, is
                // called, but its enumerator is dropped, so none of its body runs. Unity instead
                // runs such a Start as a coroutine.
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // Awake when first active in the hierarchy, then OnEnable if enabled.
        internal static void Wake(List<Component> components)
        {
            foreach (var c in components)
            {
                if (c.destroyed || !c.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!c.awoken)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
                if (c is Behaviour b && b.enabled && !c.enableSent && !c.destroyed && c.gameObject.activeInHierarchy)
                {
                    c.enableSent = true;
                    Send(c, "OnEnable");
                }
            }
        }

        static void Sleep(GameObject go)
        {
            foreach (var c in go.transform.Walk(true).SelectMany(t => t.gameObject.components).ToList())
            {
                if (c is MonoBehaviour behaviour)
                {
                    Coroutine.StopAll(behaviour);
                }
                if (c.enableSent)
                {
                    c.enableSent = false;
                    Send(c, "OnDisable");
                }
            }
        }

        internal static void ActivityChanged(GameObject go, bool was)
        {
            if (!go.IsLive || go.activeInHierarchy == was)
            {
                return;
            }
            if (was)
            {
                Sleep(go);
            }
            else
            {
                Wake(go.transform.Walk(false).SelectMany(t => t.gameObject.components).ToList());
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || !b.gameObject.IsLive || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled && !b.enableSent)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
            else if (!b.enabled && b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null)
            {
                return;
            }
            if (t > 0f)
            {
                delayed.Add((obj, Time.time + t));
            }
            else
            {
                doomed.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            // Destroying a Transform is silently ignored in this stub, while Unity refuses it and
            // logs an error.
            if (obj is null || obj.destroyed || obj is Transform)
            {
                return;
            }

            if (obj is GameObject go)
            {
                var live = go.IsLive;
                if (live && go.activeInHierarchy)
                {
                    Sleep(go);
                }
                var all = go.transform.Walk(true).SelectMany(t => t.gameObject.components).ToList();
                foreach (var c in all.Where(c => c.awoken && live))
                {
                    Send(c, "OnDestroy");
                }
                foreach (var c in all)
                {
                    c.destroyed = true;
                    c.gameObject.destroyed = true;
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                else
                {
                    go.sceneRecord?.roots.Remove(go);
                }
                return;
            }

            if (obj is Component component)
            {
                if (component.enableSent)
                {
                    component.enableSent = false;
                    Send(component, "OnDisable");
                }
                if (component.awoken)
                {
                    Send(component, "OnDestroy");
                }
                if (component is MonoBehaviour behaviour)
                {
                    Coroutine.StopAll(behaviour);
                }
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var root = ((target as Component)?.gameObject ?? target as GameObject)?.Root;
            if (root == null || root.sceneRecord == Scenes.dontDestroy)
            {
                return;
            }
            root.sceneRecord?.roots.Remove(root);
            root.sceneRecord = Scenes.dontDestroy;
            Scenes.dontDestroy.roots.Add(root);
        }
    }

    /// <summary>Scene records: the build list, the loaded scenes and the scene being built.</summary>
    internal static class Scenes
    {
        internal sealed class SceneRecord
        {
            public string name;
            public bool loaded;
            public readonly List<GameObject> roots = new List<GameObject>();
        }

        internal static readonly List<string> buildList = new List<string>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<(string, LoadSceneMode)> pending = new List<(string, LoadSceneMode)>();
        internal static readonly SceneRecord dontDestroy = new SceneRecord { name = "DontDestroyOnLoad", loaded = true };
        internal static readonly SceneRecord assets = new SceneRecord { name = string.Empty };
        internal static SceneRecord active = new SceneRecord { name = string.Empty, loaded = true };
        internal static readonly List<SceneRecord> loaded = new List<SceneRecord> { active };
        internal static SceneRecord building;

        internal static void Adopt(GameObject root)
        {
            root.sceneRecord = building ?? active;
            root.sceneRecord.roots.Add(root);
        }

        internal static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var scene in loaded.ToList())
                {
                    foreach (var root in scene.roots.ToList())
                    {
                        EngineHost.DestroyNow(root);
                    }
                    loaded.Remove(scene);
                }
            }

            var record = new SceneRecord { name = name };
            var outer = building;
            building = record;
            try
            {
                // A scene name that was never added through AddScene throws KeyNotFoundException
                // here, during the frame's scene loads. Unity instead logs an error that the scene
                // is not in the build settings.
                builders[name]();
            }
            finally
            {
                building = outer;
            }

            record.loaded = true;
            loaded.Add(record);
            if (mode == LoadSceneMode.Single)
            {
                active = record;
            }
            EngineHost.Wake(record.roots.ToList().SelectMany(r => r.transform.Walk(false)).SelectMany(t => t.gameObject.components).ToList());
        }
    }

    /// <summary>Instantiate: copies an object with its children; references inside the original point at their copies, and only serialized fields are copied.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, (Vector3 position, Quaternion rotation)? pose)
        {
            if (original is ScriptableObject)
            {
                var asset = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, asset, new Dictionary<Object, Object>());
                asset.name = original.name + "(Clone)";
                return asset;
            }

            var source = (original as Component)?.gameObject ?? (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var root = Copy(source, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            root.name = source.name + "(Clone)";
            if (pose.HasValue)
            {
                root.transform.localPosition = pose.Value.position;
                root.transform.localRotation = pose.Value.rotation;
            }

            Scenes.Adopt(root);
            if (root.IsLive)
            {
                EngineHost.Wake(root.transform.Walk(false).SelectMany(t => t.gameObject.components).ToList());
            }
            return map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelfValue };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in source.transform.children)
            {
                Copy(child.gameObject, map).transform.AttachTo(go.transform);
            }
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && !field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField))) && Serializable(field.FieldType))
                    {
                        field.SetValue(target, CopyValue(field.GetValue(source), map));
                    }
                }
            }
        }

        /// <summary>
        /// Arrays of arrays and lists of lists pass this check and are deep-copied on Instantiate
        /// here, while Unity's serializer does not serialize nested containers, so it leaves such
        /// fields uncopied.
        /// </summary>
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Serializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
            || ((t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly);

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out var copy) ? copy : obj;
                case string _:
                case ValueType _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (var i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return newArray;
                case System.Collections.IList list:
                    var newList = (System.Collections.IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(CopyValue(item, map));
                    }
                    return newList;
                default:
                    var instance = Activator.CreateInstance(value.GetType(), true);
                    CopyFields(value, instance, map);
                    return instance;
            }
        }
    }
}
