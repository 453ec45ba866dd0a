// Stand-in for the Unity engine's player loop, scenes, time and coroutines. EngineLoop is the one
// stand-in-only entry: the host registers a scene builder per build index and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building;
        internal static int activeScene = -1;
        internal static int frame;
        static int pendingScene = -1;
        internal static AsyncOperation pendingAsync;

        /// <summary>
        /// Exceptions thrown by the scripts' messages: logged and kept, and the game goes on, as in
        /// Unity.
        /// </summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>
        /// Every object of the loaded scene, inactive ones too.
        /// </summary>
        public static IEnumerable<GameObject> SceneObjects
        {
            get { return objects.ToList(); }
        }

        public static void RegisterScene(int buildIndex, Action build)
        {
            builders[buildIndex] = build;
        }

        /// <summary>
        /// Loads a scene now: the old scene's objects are destroyed, the builder makes the new
        /// ones, then Awake and OnEnable run once every object is built.
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            pendingScene = -1;
            pendingAsync = null;
            foreach (GameObject g in objects.Where(o => o.transform.parent is null).ToList())
            {
                g.DestroyTree();
            }
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            activeScene = buildIndex;
            building = true;
            builders[buildIndex]();
            building = false;
            foreach (GameObject g in objects.Where(o => o.transform.parent is null).ToList())
            {
                if (g.activeInHierarchy)
                {
                    ActivityChanged(g, true);
                }
            }
        }

        internal static void RequestScene(int buildIndex)
        {
            pendingScene = buildIndex;
        }

        /// <summary>
        /// Runs frames of dt seconds until the given game time has passed (scaled by
        /// Time.timeScale, as Unity's own time is).
        /// </summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / dt));
            for (int i = 0; i < frames; i++)
            {
                Step(dt);
            }
        }

        /// <summary>
        /// One frame: Start before a behaviour's first Update, then Update, built-in work, due
        /// Invokes and coroutines, LateUpdate, and a scene change that was asked for.
        /// </summary>
        public static void Step(float dt = 1f / 30f)
        {
            if (pendingScene >= 0)
            {
                LoadScene(pendingScene);
            }
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.now += Time.deltaTime;

            List<MonoBehaviour> behaviours = ActiveComponents().OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(Alive))
            {
                Send(b, "Update");
            }
            foreach (Component c in ActiveComponents().ToList())
            {
                c.Tick();
            }
            foreach (PendingInvoke i in invokes.Where(i => i.due <= Time.now + Time.epsilon).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed)
                {
                    Send(i.owner, i.method);
                }
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (coroutines.Contains(c) && c.Ready())
                {
                    c.Advance();
                }
            }
            foreach (MonoBehaviour b in behaviours.Where(Alive))
            {
                Send(b, "LateUpdate");
            }
            if (pendingAsync != null)
            {
                pendingAsync.progress = 0.9f;
                if (pendingAsync.allowSceneActivation)
                {
                    AsyncOperation done = pendingAsync;
                    LoadScene(done.buildIndex);
                    done.progress = 1f;
                    done.isDone = true;
                }
            }
        }

        static bool Alive(MonoBehaviour b)
        {
            return b.isActiveAndEnabled;
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).Where(c => !c.destroyed);
        }

        internal static void ActivityChanged(GameObject root, bool nowActive)
        {
            if (building)
            {
                return;
            }
            foreach (GameObject g in GameObject.Tree(root, false).ToList())
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (nowActive)
                    {
                        Wake(b);
                    }
                    else
                    {
                        coroutines.RemoveAll(c => c.owner == b);
                        if (b.enabled && b.awoken)
                        {
                            Send(b, "OnDisable");
                        }
                    }
                }
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                Send(b, "OnEnable");
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Calls a message with no parameters, private or public, declared on the behaviour's class
        /// or a base class; a message that returns IEnumerator starts as a coroutine.
        /// </summary>
        internal static void Send(MonoBehaviour b, string message)
        {
            MethodInfo method = FindMessage(b.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(b, null);
                if (result is IEnumerator routine)
                {
                    b.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        static MethodInfo FindMessage(Type type, string message)
        {
            if (!methods.TryGetValue((type, message), out MethodInfo found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, message)] = found;
            }
            return found;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Kept in double, so that waits of whole seconds end on the frame they are due.
        /// </summary>
        internal static double now;
        internal const double epsilon = 1e-6;
        public static float deltaTime;
        public static float timeScale = 1f;

        public static float time
        {
            get { return (float)now; }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        double resumeAt;
        int resumeFrame;

        internal bool Ready()
        {
            return !owner.destroyed && EngineLoop.frame >= resumeFrame && Time.now + Time.epsilon >= resumeAt;
        }

        internal void Advance()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                EngineLoop.Report(e);
                more = false;
            }
            if (!more)
            {
                EngineLoop.coroutines.Remove(this);
                return;
            }
            resumeFrame = EngineLoop.frame + 1;
            resumeAt = routine.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }
    }

    public class AsyncOperation
    {
        internal int buildIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scene changes at the start of the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineLoop.RequestScene(sceneBuildIndex);
        }

        /// <summary>
        /// Progress stops at 0.9 until allowSceneActivation; then the scene loads and isDone turns
        /// true.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            EngineLoop.pendingAsync = new AsyncOperation { buildIndex = sceneBuildIndex };
            return EngineLoop.pendingAsync;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = EngineLoop.activeScene };
        }
    }
}
