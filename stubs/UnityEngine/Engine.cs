// Stand-in for the Unity engine: the frame loop, the messages, coroutines, scenes, time and the
// small static services. Engine is the host's API: the example and the tests play the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> prefabs = new List<GameObject>();
        static readonly List<MonoBehaviour> wakeQueue = new List<MonoBehaviour>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int pendingScene = -1;
        static double fixedTimeOwed;
        internal static int activeScene = -1;
        internal static int frameCount;
        internal static double time, realtime;

        /// <summary>Lists a scene in the build settings; its index is the order of adding.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        internal static int SceneCount => scenes.Count;

        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : "";

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        internal static void RequestScene(int index)
        {
            if (index < 0 || index >= scenes.Count)
                Debug.Log("Scene " + index + " is not in the build settings");
            else
                pendingScene = index;
        }

        /// <summary>A GameObject that no scene holds: its scripts get no messages and Find calls skip it.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            MakePrefab(go);
            return go;
        }

        internal static void MakePrefab(GameObject go)
        {
            foreach (GameObject g in go.Tree(false))
            {
                g.prefab = true;
                objects.Remove(g);
                if (!prefabs.Contains(g))
                    prefabs.Add(g);
            }
        }

        /// <summary>Runs frames for that many unscaled seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
                Frame();
        }

        /// <summary>One frame of 0.02 s unscaled time.</summary>
        public static void Frame()
        {
            frameCount++;
            realtime += FrameTime;
            Time.frameDelta = FrameTime * Time.timeScale;
            time += Time.frameDelta;
            fixedTimeOwed += Time.frameDelta;
            while (fixedTimeOwed >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTimeOwed -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                // Scripts whose Start has not run get no FixedUpdate, and Start only runs after
                // these fixed steps, so a script's first FixedUpdate comes a frame after its
                // Start; in Unity, Start runs before the first FixedUpdate of that frame.
                foreach (MonoBehaviour m in Scripts(true))
                    if (Live(m))
                        Send(m, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            for (int round = 0; round < 10; round++)
            {
                var waiting = Scripts(false).Where(m => !m.started).ToList();
                if (waiting.Count == 0)
                    break;
                foreach (MonoBehaviour m in waiting)
                    if (Live(m) && !m.started)
                    {
                        m.started = true;
                        Send(m, "Start");
                    }
            }
            foreach (MonoBehaviour m in Scripts(true))
                if (Live(m))
                    Send(m, "Update");
            foreach (AI.NavMeshAgent agent in Found<AI.NavMeshAgent>().ToList())
                if (agent.enabled)
                    agent.Move(Time.deltaTime);
            // A yielded value other than the three wait classes, such as a Coroutine or a nested
            // IEnumerator, only delays the routine to the next frame here, while Unity waits until
            // a yielded Coroutine has finished.
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && c.steppedFrame != frameCount && !(c.wait is WaitForEndOfFrame) &&
                    (c.wait is WaitForSeconds s ? time >= c.until - 1e-6 :
                     c.wait is WaitForSecondsRealtime ? realtime >= c.until - 1e-6 : true))
                    Step(c);
            foreach (MonoBehaviour m in Scripts(true))
                if (Live(m))
                    Send(m, "LateUpdate");
            foreach (Coroutine c in coroutines.Where(c => c.wait is WaitForEndOfFrame).ToList())
                if (!c.done)
                    Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var d in destroys.Where(d => d.at <= time + 1e-6).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            if (pendingScene >= 0)
                LoadNow();
        }

        static void LoadNow()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
                DestroyNow(go);
            activeScene = index;
            building = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                building = false;
            }
            var queued = wakeQueue.ToList();
            wakeQueue.Clear();
            foreach (MonoBehaviour m in queued)
                if (!m.destroyed && m.gameObject.activeInHierarchy)
                    Wake(m);
        }

        /// <summary>Destroys everything, forgets the scenes and PlayerPrefs, and sets time back, for tests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Concat(prefabs).Where(g => g.transform.parent == null).ToList())
                DestroyNow(go);
            objects.Clear();
            prefabs.Clear();
            wakeQueue.Clear();
            scenes.Clear();
            destroys.Clear();
            coroutines.Clear();
            Physics.overlaps.Clear();
            PlayerPrefs.DeleteAll();
            pendingScene = activeScene = -1;
            building = false;
            fixedTimeOwed = time = realtime = 0;
            Time.timeScale = 1f;
            Time.frameDelta = 0f;
        }

        /// <summary>Active components of scene objects, in the order the objects were made.</summary>
        internal static IEnumerable<T> Found<T>() =>
            objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();

        static List<MonoBehaviour> Scripts(bool startedOnly) =>
            Found<MonoBehaviour>().Where(m => m.awoken && m.enabled && (m.started || !startedOnly)).ToList();

        static bool Live(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;

        static MethodInfo Message(Type type, string name, Type[] args)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, args, null);
            return messages[(type, name)] = found;
        }

        /// <summary>Calls the message if the script has it; an exception is logged, as Unity does.</summary>
        internal static void Send(MonoBehaviour m, string name, params object[] args)
        {
            MethodInfo method = Message(m.GetType(), name, args.Select(a => a.GetType()).ToArray());
            try
            {
                method?.Invoke(m, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + m.GetType().Name + "." + name +
                          "\n" + e.InnerException.StackTrace);
            }
        }

        static void Wake(MonoBehaviour m)
        {
            if (m.awoken || m.destroyed)
                return;
            m.awoken = true;
            Send(m, "Awake");
            if (!m.destroyed && m.enabled && m.gameObject.activeInHierarchy)
                Send(m, "OnEnable");
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour m) || c.gameObject.prefab)
                return;
            if (building)
                wakeQueue.Add(m);
            else if (c.gameObject.activeInHierarchy)
                Wake(m);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building || go.prefab)
                return;
            foreach (MonoBehaviour m in go.Tree(true).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (nowActive && !m.awoken)
                    Wake(m);
                else if (m.awoken && m.enabled && !m.destroyed)
                    Send(m, nowActive ? "OnEnable" : "OnDisable");
                if (!nowActive)
                    StopCoroutines(m);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour m && m.awoken && !m.destroyed && m.gameObject.activeInHierarchy)
                Send(m, m.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target != null)
                destroys.Add((target, time + delay));
        }

        static void DestroyNow(Object target)
        {
            if (target is null || target.destroyed)
                return;
            var comps = target is GameObject go ? go.Tree(false).SelectMany(g => g.components).ToList() : new List<Component> { (Component)target };
            foreach (MonoBehaviour m in comps.OfType<MonoBehaviour>())
            {
                if (m.awoken && m.enabled && m.gameObject.activeInHierarchy)
                    Send(m, "OnDisable");
                if (m.awoken)
                    Send(m, "OnDestroy");
                StopCoroutines(m);
            }
            if (target is GameObject root)
            {
                foreach (GameObject g in root.Tree(false).ToList())
                {
                    g.destroyed = true;
                    objects.Remove(g);
                    prefabs.Remove(g);
                }
                root.transform.parent?.children.Remove(root.transform);
            }
            else
                ((Component)target).gameObject.components.Remove((Component)target);
            foreach (Component c in comps)
                c.destroyed = true;
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from)
                    CopyFields(from, (Component)pair.Value, map);
            if (position.HasValue)
                copy.transform.position = position.Value;
            if (rotation.HasValue)
                copy.transform.rotation = rotation.Value;
            if (parent != null)
                copy.transform.SetParent(parent);
            foreach (MonoBehaviour m in copy.Tree(false).SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList())
                Added(m);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf)
                copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>
        /// Copies what Unity serializes: every field of the engine's own types, and the public or
        /// [SerializeField] fields of the game's; references into the copied hierarchy point at the copies.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineType = t.Assembly == typeof(Object).Assembly;
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || !engineType && (f.IsInitOnly || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
                        continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        newList.Add(Remap(item, map));
                    return newList;
                // Any other reference, such as an instance of a [Serializable] class or a
                // Dictionary, ends up shared by the original and the copy here; Unity gives the
                // clone its own copy of a serializable class and leaves a Dictionary field as the
                // clone's constructor set it.
                default:
                    return value;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner))
                c.done = true;
        }

        static void Step(Coroutine c)
        {
            c.steppedFrame = frameCount;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e.GetType().Name + ": " + e.Message + " in a coroutine of " + c.owner.GetType().Name);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds s)
                c.until = time + s.seconds;
            else if (c.wait is WaitForSecondsRealtime r)
                c.until = realtime + r.seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal bool done;
        internal int steppedFrame;
    }

    /// <summary>Waits that many seconds of scaled time.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    /// <summary>Resumes after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        internal static float frameDelta;
        internal static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = Engine.FrameTime;

        /// <summary>Scaled seconds since the start.</summary>
        public static float time => (float)Engine.time;

        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this process's memory, unlike Unity, which keeps PlayerPrefs in
        /// persistent storage between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// The context is ignored here; in Unity it links the message to that object in the
        /// editor's console.
        /// </summary>
        public static void Log(object message, Object context) => Console.WriteLine(message);

        /// <summary>Pauses the editor in Unity; there is no editor here.</summary>
        public static void Break()
        {
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// NextDouble never gives 1, so this is always below 1 here, while Unity's value can also
        /// be 1.0.
        /// </summary>
        public static float value => (float)random.NextDouble();

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);

        /// <summary>max is included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)(random.Next(0, (1 << 24) + 1) / (double)(1 << 24));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    /// <summary>A load happens at the end of the frame: every scene object not kept is destroyed, then the scene is built.</summary>
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.SceneCount;

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene, name = Engine.SceneName(Engine.activeScene) };

        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);

        public static void LoadScene(string sceneName) => Engine.RequestScene(Engine.SceneIndex(sceneName));

        /// <summary>
        /// Returns nothing and loads at the end of the frame, like LoadScene; Unity's version
        /// returns an AsyncOperation and loads over later frames.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => LoadScene(sceneBuildIndex);

        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);
    }
}
