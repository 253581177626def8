// Stands in for Unity's script life cycle and scene loading: Awake, Start, Update and coroutines,
// driven by a frame loop that the host runs on a simulated clock, so nothing sleeps for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private bool _awoken;
        private bool _started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutine.Step();
            return coroutine;
        }

        internal void Awaken()
        {
            if (_awoken)
                return;
            _awoken = true;
            Call("Awake");
        }

        internal void Begin()
        {
            Awaken();
            if (_started)
                return;
            _started = true;
            Call("Start");
        }

        internal void Call(string method)
        {
            var found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (found != null)
                Run(() => found.Invoke(this, null));
        }

        /// <summary>
        /// Runs a reflected call and gives back the script's own exception.
        /// </summary>
        internal static void Run(Action call)
        {
            try
            {
                call();
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();

        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();
        private double _wakeAt;
        private int _frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routines.Push(routine);
            Running.Add(this);
        }

        /// <summary>
        /// Runs to the next yield: null waits a frame, WaitForSeconds waits simulated seconds, and a
        /// yielded IEnumerator runs to its end before this one goes on.
        /// </summary>
        internal void Step()
        {
            while (_routines.Count > 0)
            {
                var routine = _routines.Peek();
                if (!routine.MoveNext())
                {
                    _routines.Pop();
                    continue;
                }
                if (routine.Current is IEnumerator inner)
                {
                    _routines.Push(inner);
                    continue;
                }
                var wait = routine.Current as WaitForSeconds;
                _wakeAt = Time.now + (wait == null ? 0 : wait.seconds);
                _frame = Time.frameCount;
                return;
            }
            Running.Remove(this);
        }

        /// <summary>
        /// Goes on with the coroutines that are due; those whose script is destroyed or inactive stop.
        /// </summary>
        internal static void ResumeDue()
        {
            foreach (var coroutine in Running.ToList())
            {
                if (coroutine._owner.destroyed || !coroutine._owner.gameObject.activeInHierarchy)
                    Running.Remove(coroutine);
                else if (Time.frameCount > coroutine._frame && Time.now >= coroutine._wakeAt - 1e-6)
                    coroutine.Step();
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Simulated seconds of one frame.
        /// </summary>
        public const float FrameLength = 0.05f;

        internal static double now;

        public static float deltaTime { get; private set; }

        public static float time
        {
            get { return (float)now; }
        }

        public static int frameCount { get; private set; }

        /// <summary>
        /// For the host: runs frames until the seconds have passed on the simulated clock, one frame
        /// at least. A frame starts the new scripts, updates the active ones and resumes the
        /// coroutines that are due.
        /// </summary>
        public static void Advance(float seconds)
        {
            var end = now + seconds;
            do
            {
                frameCount++;
                deltaTime = FrameLength;
                now += FrameLength;
                // One list for the frame: a script made during it starts on the next frame, before
                // its first Update.
                var scripts = ActiveScripts();
                foreach (var script in scripts)
                    if (!script.destroyed && script.gameObject.activeInHierarchy)
                        script.Begin();
                foreach (var script in scripts)
                    if (!script.destroyed && script.gameObject.activeInHierarchy)
                        script.Call("Update");
                Coroutine.ResumeDue();
            } while (now < end - 1e-6);
        }

        private static List<MonoBehaviour> ActiveScripts()
        {
            return GameObject.Roots.ToList().SelectMany(r => r.ActiveTree())
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> Builders = new Dictionary<int, Action>();

        /// <summary>
        /// For the host: the code that builds the scene of this build index.
        /// </summary>
        public static void Register(int buildIndex, Action build)
        {
            Builders[buildIndex] = build;
        }

        /// <summary>
        /// Closes the open scene and builds the one registered under the index; its active objects
        /// awake.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (var root in GameObject.Roots.ToList())
                Object.Destroy(root);
            Builders[sceneBuildIndex]();
            foreach (var root in GameObject.Roots.ToList())
                root.Wake();
        }

        public static Scene GetActiveScene()
        {
            return new Scene();
        }
    }

    public struct Scene
    {
        public GameObject[] GetRootGameObjects()
        {
            return GameObject.Roots.ToArray();
        }
    }
}
