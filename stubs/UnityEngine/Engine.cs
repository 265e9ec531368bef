// Stand-in for the Unity engine, not the engine: the host's side of it. It holds the scene's objects,
// builds scenes from the builders the host registers, plays one frame at a time, sends the messages
// by reflection and runs the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene { get; private set; }
        public static bool quit;
        internal static string pendingScene;
        static bool sceneLive;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Every object of the old scene goes; the new one is built and goes live.</summary>
        public static void LoadScene(string name)
        {
            objects.Clear();
            coroutines.Clear();
            sceneLive = false;
            pendingScene = null;
            scene = name;
            scenes[name]();
            sceneLive = true;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Awake(go);
        }

        /// <summary>Takes an object the host built out of the scene: it gets no messages and Find does not see it.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            foreach (Transform t in prefab.transform.Hierarchy()) objects.Remove(t.gameObject);
        }

        internal static void Awake(GameObject root)
        {
            if (!sceneLive) return;
            foreach (Transform t in root.transform.Hierarchy())
            {
                t.gameObject.live = true;
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToArray())
                if (Runs(b))
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            Physics.Step();
            Each("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                // A coroutine is dropped as soon as its owner is disabled, inactive or destroyed.
                // In Unity, disabling the script alone leaves its coroutines running.
                if (!Runs(c.owner)) coroutines.Remove(c);
                else if (c.frame < Time.frameCount && Time.time >= c.resumeAt - 1e-4f && !Advance(c)) coroutines.Remove(c);
            }
            Each("LateUpdate");
            foreach (GameObject go in objects.Where(o => o.destroyed)) go.transform.SetParent(null);
            objects.RemoveAll(o => o.destroyed);
            Input.EndFrame();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        static IEnumerable<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>());

        internal static bool Runs(Behaviour b) => b.enabled && b.gameObject.live && !b.gameObject.destroyed && b.gameObject.activeInHierarchy;

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours().ToArray())
                if (b.started && Runs(b)) Send(b, message);
        }

        /// <summary>Calls the message on the script whatever its access; an exception is logged and play goes on.</summary>
        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), message), out MethodInfo m))
                methods[(b.GetType(), message)] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        public static void LogException(Exception e)
            => Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.TargetSite?.DeclaringType?.FullName + "." + e.TargetSite?.Name + " ()");

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (Advance(c)) coroutines.Add(c);
            return c;
        }

        static bool Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                LogException(e);
                return false;
            }
            c.frame = Time.frameCount;
            // Anything yielded other than WaitForSeconds, a nested coroutine included, resumes on
            // the next frame. Unity waits for a yielded coroutine or IEnumerator to finish.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float resumeAt;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene changes at the end of the current frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
