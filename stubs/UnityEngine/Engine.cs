// Stand-in for the Unity engine's player loop, scenes, time, layers and log, holding only
// the members that the game and its host call. Engine is the host's side of it: the program that
// stands where the engine would declares the game's layers and scenes, makes prefabs and runs
// frames. Nothing is drawn and nothing is read from the keyboard or from asset files; time is
// simulated, a fixed 1/60 s a frame, so that a run repeats.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Animator animator, float time, string function)> animationEvents = new List<(Animator, float, string)>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly RenderTexture source = new RenderTexture(), destination = new RenderTexture();
        internal static string sceneName;
        internal static string sceneToLoad;
        private static bool loading;

        /// <summary>
        /// Gives a scene's name with the code that builds it, in place of the scene asset.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void AddLayer(string name)
        {
            if (LayerMask.NameToLayer(name) < 0)
            {
                LayerMask.layers.Add(name, 8 + LayerMask.layers.Count(l => l.Value >= 8));
            }
        }

        /// <summary>
        /// Takes an object and all below it out of the scene: it gets no messages and physics
        /// does not see it, until Instantiate copies it in.
        /// </summary>
        public static void MakePrefab(GameObject prefab)
        {
            foreach (GameObject o in prefab.Subtree())
            {
                o.inScene = false;
                objects.Remove(o);
            }
        }

        /// <summary>
        /// Drops the scene and everything pending, and starts time and Random again.
        /// </summary>
        public static void Reset()
        {
            Unload();
            sceneName = sceneToLoad = null;
            Time.frameCount = Time.fixedFrameCount = 0;
            Random.InitState(1);
        }

        public static void Frame()
        {
            Time.frameCount++;
            foreach (Behaviour b in Behaviours(false))
            {
                b.started = true;
                Send(b, "Start");
            }

            while ((Time.fixedFrameCount + 1) * Time.fixedDeltaTime <= Time.time + 1E-04f)
            {
                Time.fixedFrameCount++;
                Time.inFixedStep = true;
                foreach (Behaviour b in Behaviours())
                {
                    Send(b, "FixedUpdate");
                }
                Physics.Step();
                Time.inFixedStep = false;
            }

            foreach (Behaviour b in Behaviours())
            {
                Send(b, "Update");
            }

            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.stopped || c.owner == null || !c.owner.gameObject.activeInHierarchy || (c.Ready && !c.Step()))
                {
                    coroutines.Remove(c);
                }
            }

            foreach (var e in animationEvents.Where(e => e.time <= Time.time + 1E-04f).ToList())
            {
                animationEvents.Remove(e);
                if (e.animator != null && e.animator.gameObject.activeInHierarchy)
                {
                    foreach (Behaviour b in e.animator.gameObject.components.OfType<Behaviour>().ToList())
                    {
                        Send(b, e.function);
                    }
                }
            }

            foreach (Behaviour b in Behaviours())
            {
                Send(b, "LateUpdate");
            }

            Camera main = Camera.main;
            if (main != null)
            {
                foreach (Behaviour b in main.gameObject.components.OfType<Behaviour>().Where(b => b.enabled).ToList())
                {
                    Send(b, "OnRenderImage", source, destination);
                }
            }

            List<Object> destroyed = toDestroy.ToList();
            toDestroy.Clear();
            Kill(destroyed.OfType<GameObject>().SelectMany(o => o.Subtree()).Concat<Object>(destroyed.OfType<Component>()));

            if (sceneToLoad != null)
            {
                Load(sceneToLoad);
            }
        }

        /// <summary>
        /// The enabled, awoken behaviours of active scene objects that have had their Start, or
        /// not, as they are at the call.
        /// </summary>
        private static List<Behaviour> Behaviours(bool started = true)
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.enabled && b.awoken && b.started == started).ToList();
        }

        private static void Load(string name)
        {
            Unload();
            sceneToLoad = null;
            sceneName = name;
            loading = true;
            scenes[name]();
            loading = false;
            foreach (GameObject o in objects.ToList())
            {
                Wake(o);
            }
        }

        private static void Unload()
        {
            Kill(objects.ToList());
            coroutines.Clear();
            animationEvents.Clear();
            toDestroy.Clear();
            Physics.touching.Clear();
        }

        /// <summary>
        /// Awake, then OnEnable if enabled, for each behaviour of an active scene object that has
        /// not had its Awake.
        /// </summary>
        internal static void Wake(GameObject root)
        {
            if (loading || !root.inScene)
            {
                return;
            }

            foreach (GameObject o in root.Subtree().Where(o => o.activeInHierarchy))
            {
                foreach (Behaviour b in o.components.OfType<Behaviour>().Where(b => !b.awoken).ToList())
                {
                    b.awoken = true;
                    Send(b, "Awake");
                    if (b.enabled)
                    {
                        Send(b, "OnEnable");
                    }
                }
            }
        }

        internal static void Disable(GameObject o)
        {
            foreach (Behaviour b in o.components.OfType<Behaviour>().Where(b => b.awoken && b.enabled).ToList())
            {
                Send(b, "OnDisable");
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        /// <summary>
        /// Marks objects and components destroyed, then sends OnDisable and OnDestroy.
        /// </summary>
        private static void Kill(IEnumerable<Object> victims)
        {
            List<Object> list = victims.Where(v => v != null).Distinct().ToList();
            var active = new HashSet<Object>(list.Where(v => (v as GameObject ?? ((Component)v).gameObject).activeInHierarchy));
            foreach (Object v in list)
            {
                v.destroyed = true;
                if (v is GameObject o)
                {
                    o.components.ForEach(c => c.destroyed = true);
                    objects.Remove(o);
                    if (o.transform.parent != null && !o.transform.parent.gameObject.destroyed)
                    {
                        o.transform.parent.children.Remove(o.transform);
                    }
                }
                else
                {
                    ((Component)v).gameObject.components.Remove((Component)v);
                }
            }

            foreach (Object v in list)
            {
                IEnumerable<Component> components = v is GameObject o ? o.components : new[] { (Component)v };
                foreach (Behaviour b in components.OfType<Behaviour>().Where(b => b.awoken).ToList())
                {
                    if (b.enabled && active.Contains(v))
                    {
                        Send(b, "OnDisable");
                    }
                    Send(b, "OnDestroy");
                }
            }
        }

        /// <summary>
        /// Calls a message found by name on the behaviour's class or its base classes, whatever its
        /// access. As in the engine, an exception in one is logged and the frame goes on.
        /// </summary>
        internal static void Send(Behaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
                }
                messages[(type, message)] = method;
            }

            try
            {
                method?.Invoke(b, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log("exception: " + e.InnerException);
            }
        }
    }

    public static class Time
    {
        internal static int fixedFrameCount;
        internal static bool inFixedStep;
        private const float frameStep = 1f / 60f;

        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameStep;
        public static float time => inFixedStep ? fixedFrameCount * fixedDeltaTime : frameCount * frameStep;
    }

    public struct LayerMask
    {
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int layer) ? layer : -1;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Time.time.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(7) + "  " + message);
        }

        public static void LogWarning(object message) => Log("warning: " + message);

        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };

        /// <summary>
        /// The scene is built again at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}
