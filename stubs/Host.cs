// Stand-in for the Unity engine: the player loop, scenes, messages and coroutines.
// The public members of Host are the host calls that Unity has no name for (register a scene,
// start the host, add the local player, make a prefab or a mixer, press keys, move the mouse,
// run frames); they are all here, in this one class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// The engine's loop, driven by the host program.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Unscaled length of one frame in seconds.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        private static readonly Dictionary<int, Action> _builders = new Dictionary<int, Action>();
        private static readonly List<GameObject> _scene = new List<GameObject>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly Dictionary<Object, float> _timedDestroys = new Dictionary<Object, float>();
        private static readonly List<Coroutine> _routines = new List<Coroutine>();
        private static readonly Dictionary<string, MethodInfo> _messages = new Dictionary<string, MethodInfo>();
        private static HashSet<Tuple<Collider, Collider>> _contacts = new HashSet<Tuple<Collider, Collider>>();
        private static bool _building;
        private static bool _makingPrefab;
        private static bool _inFrame;
        private static int _pendingScene = -1;
        private static float _fixedTime;
        internal static bool _inFixedStep;
        internal static int _activeScene = -1;
        internal static GameObject _localPlayer;

        #region HOST CALLS
        /// <summary>
        /// Registers the code that builds the scene of a build index.
        /// </summary>
        public static void RegisterScene(int buildIndex, Action builder)
        {
            _builders[buildIndex] = builder;
        }

        /// <summary>
        /// Starts this process as server and local client at once, with a fresh clock and input.
        /// </summary>
        public static void StartHost()
        {
            NetworkServer.active = true;
            Time.timeScale = 1f;
            Time._time = Time._realtime = _fixedTime = 0f;
            Time._frameCount = 0;
            Input.Clear();
        }

        /// <summary>
        /// Adds the scene's player object as this host's local player.
        /// </summary>
        public static void AddLocalPlayer(GameObject player)
        {
            _localPlayer = player;
        }

        /// <summary>
        /// Makes a game object that is not in the scene: a prefab to copy with Instantiate.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            _makingPrefab = true;
            GameObject prefab = new GameObject(name);
            _makingPrefab = false;
            return prefab;
        }

        /// <summary>
        /// Makes an audio mixer asset with its exposed parameters (at 0 dB) and its snapshots.
        /// </summary>
        public static Audio.AudioMixer CreateMixer(string name, string[] exposedParameters, string[] snapshots)
        {
            return new Audio.AudioMixer(name, exposedParameters, snapshots);
        }

        /// <summary>
        /// Holds or releases a key (or mouse button) from the next frame on.
        /// </summary>
        public static void SetKey(KeyCode key, bool held)
        {
            Input.SetKey(key, held);
        }

        /// <summary>
        /// Puts the pointer at a screen position.
        /// </summary>
        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        /// <summary>
        /// Runs frames of the player loop.
        /// </summary>
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
        }
        #endregion

        #region PLAYER LOOP
        private static void Frame()
        {
            _inFrame = true;
            Time._frameCount++;
            Time._unscaledDeltaTime = FrameTime;
            Time._deltaTime = FrameTime * Time.timeScale;
            Time._realtime += FrameTime;
            Time._time += Time._deltaTime;

            StartPending();
            while (_fixedTime + Time.fixedDeltaTime <= Time._time + 1e-5f)
            {
                _fixedTime += Time.fixedDeltaTime;
                _inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Resume(WaitKind.FixedUpdate);
                _inFixedStep = false;
            }
            StartPending();
            Broadcast("Update");
            Resume(WaitKind.Frame);
            Broadcast("LateUpdate");
            Resume(WaitKind.EndOfFrame);
            FlushDestroys();
            Input.EndFrame();
            _inFrame = false;

            if (_pendingScene >= 0)
            {
                int index = _pendingScene;
                _pendingScene = -1;
                LoadScene(index);
            }
        }

        private static List<MonoBehaviour> Running()
        {
            return LiveObjects().SelectMany(go => go._components).OfType<MonoBehaviour>()
                .Where(b => b._awoken && !b._destroyed).ToList();
        }

        private static void StartPending()
        {
            List<MonoBehaviour> pending;
            while ((pending = Running().Where(b => !b._started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in pending)
                {
                    behaviour._started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Running().Where(b => b._started))
            {
                if (!behaviour._destroyed && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, message);
            }
        }

        /// <summary>
        /// Calls a Unity message by name, found on the most derived class that declares it, whatever
        /// its access. An exception is printed, as the engine's console would, and the loop goes on.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            Type type = behaviour.GetType();
            string key = type.FullName + "." + message;
            MethodInfo method;
            if (!_messages.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                _messages[key] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        private static void Report(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
        }

        /// <summary>
        /// Sends a message to every scripted component of a game object.
        /// </summary>
        internal static void SendToObject(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target._components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour._awoken && !behaviour._destroyed)
                    Send(behaviour, message, argument);
            }
        }
        #endregion

        #region OBJECTS AND SCENES
        internal static void Register(GameObject go)
        {
            go._inScene = !_makingPrefab;
            if (go._inScene)
                _scene.Add(go);
        }

        internal static void SetInScene(GameObject go, bool inScene)
        {
            if (go._inScene == inScene)
                return;
            go._inScene = inScene;
            if (inScene)
                _scene.Add(go);
            else
                _scene.Remove(go);
            foreach (Transform child in go.transform._children)
                SetInScene(child.gameObject, inScene);
        }

        /// <summary>
        /// The live, active objects of the loaded scene.
        /// </summary>
        internal static List<GameObject> LiveObjects()
        {
            return _scene.Where(go => !go._destroyed && go.activeInHierarchy).ToList();
        }

        internal static void Awaken(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (_building || behaviour == null || behaviour._awoken || !component.gameObject._inScene)
                return;
            behaviour._awoken = true;
            Send(behaviour, "Awake");
        }

        internal static void AwakenTree(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component component in go._components.ToList())
                Awaken(component);
            foreach (Transform child in go.transform._children.ToList())
                AwakenTree(child.gameObject);
        }

        /// <summary>
        /// Points the copied component's fields that referred into the original at the copy's parts.
        /// </summary>
        internal static void Remap(Object part, Dictionary<Object, Object> map)
        {
            for (Type t = part.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Object value = field.GetValue(part) as Object;
                    Object copy;
                    if (!ReferenceEquals(value, null) && map.TryGetValue(value, out copy))
                        field.SetValue(part, copy);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !_destroyQueue.Contains(obj))
                _destroyQueue.Add(obj);
        }

        internal static void QueueDestroy(Object obj, float time)
        {
            if (!ReferenceEquals(obj, null))
                _timedDestroys[obj] = time;
        }

        private static void FlushDestroys()
        {
            foreach (Object due in _timedDestroys.Where(p => p.Value <= Time._time + 1e-5f).Select(p => p.Key).ToList())
            {
                _timedDestroys.Remove(due);
                QueueDestroy(due);
            }
            while (_destroyQueue.Count > 0)
            {
                Object obj = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            _routines.RemoveAll(r => r._owner._destroyed);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
                return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform._children.ToList())
                    DestroyNow(child.gameObject);
                foreach (Component part in go._components.ToList())
                    DestroyNow(part);
                go._destroyed = true;
                _scene.Remove(go);
                if (go.transform.parent != null)
                    go.transform.parent._children.Remove(go.transform);
            }
            else if (component != null)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour._awoken)
                    Send(behaviour, "OnDestroy");
                component._destroyed = true;
            }
            else
                obj._destroyed = true;
        }

        /// <summary>
        /// Loads a scene: at once outside a frame, at the end of the frame inside one.
        /// </summary>
        internal static void LoadScene(int buildIndex)
        {
            if (_inFrame)
            {
                _pendingScene = buildIndex;
                return;
            }
            foreach (GameObject go in _scene.Where(g => g.transform.parent == null).ToList())
                DestroyNow(go);
            _destroyQueue.Clear();
            _timedDestroys.Clear();
            _routines.Clear();
            _contacts.Clear();
            _localPlayer = null;
            _activeScene = buildIndex;

            _building = true;
            _builders[buildIndex]();
            _building = false;

            foreach (GameObject go in _scene.Where(g => g.transform.parent == null).ToList())
                AwakenTree(go);
            if (NetworkServer.active)
            {
                List<NetworkBehaviour> networked = LiveObjects().SelectMany(go => go._components).OfType<NetworkBehaviour>().ToList();
                foreach (NetworkBehaviour behaviour in networked)
                    behaviour.OnStartServer();
                foreach (NetworkBehaviour behaviour in networked.Where(b => b.isLocalPlayer))
                    behaviour.OnStartLocalPlayer();
            }
        }

        internal static HashSet<Tuple<Collider, Collider>> Contacts
        {
            get { return _contacts; }
            set { _contacts = value; }
        }
        #endregion

        #region COROUTINES
        internal enum WaitKind { Frame, FixedUpdate, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            _routines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Resume(WaitKind kind)
        {
            foreach (Coroutine routine in _routines.Where(r => r._kind == kind && (kind != WaitKind.Frame || r._lastFrame < Time._frameCount)).ToList())
            {
                if (routine._realtime ? Time._realtime >= routine._until - 1e-5f : Time._time >= routine._until - 1e-5f)
                    Step(routine);
            }
        }

        private static void Step(Coroutine routine)
        {
            bool running = false;
            if (!routine._owner._destroyed)
            {
                try
                {
                    running = routine._routine.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
            if (!running)
            {
                _routines.Remove(routine);
                return;
            }
            object wait = routine._routine.Current;
            routine._lastFrame = Time._frameCount;
            routine._kind = wait is WaitForFixedUpdate ? WaitKind.FixedUpdate : wait is WaitForEndOfFrame ? WaitKind.EndOfFrame : WaitKind.Frame;
            routine._realtime = wait is WaitForSecondsRealtime;
            routine._until = wait is WaitForSeconds ? Time._time + ((WaitForSeconds)wait)._seconds
                : routine._realtime ? Time._realtime + ((WaitForSecondsRealtime)wait)._seconds : 0f;
        }
        #endregion
    }

    /// <summary>
    /// A running coroutine.
    /// </summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal Host.WaitKind _kind;
        internal int _lastFrame;
        internal bool _realtime;
        internal float _until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }
    }

    /// <summary>
    /// Waits for seconds of scaled time.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    /// <summary>
    /// Waits for seconds of unscaled time.
    /// </summary>
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float _seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            _seconds = seconds;
        }
    }

    /// <summary>
    /// Waits for the next fixed step.
    /// </summary>
    public sealed class WaitForFixedUpdate
    {
    }

    /// <summary>
    /// Waits for the end of the frame.
    /// </summary>
    public sealed class WaitForEndOfFrame
    {
    }

    /// <summary>
    /// The engine's clock.
    /// </summary>
    public static class Time
    {
        internal static float _deltaTime, _unscaledDeltaTime, _time, _realtime;
        internal static int _frameCount;
        public static float timeScale = 1f;
        public const float fixedDeltaTime = 0.02f;

        public static float deltaTime
        {
            get { return Host._inFixedStep ? fixedDeltaTime : _deltaTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return _unscaledDeltaTime; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A loaded scene.
    /// </summary>
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>
    /// Loads the scenes the host registered.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.LoadScene(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            Scene scene = new Scene();
            scene.buildIndex = Host._activeScene;
            return scene;
        }
    }
}
