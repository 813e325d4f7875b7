/*
 * Stand-in for the engine's player loop, clock and input, driven by the host: each Engine.Frame()
 * advances real time by 1/60 s and game time by that times Time.timeScale, runs Start and Update,
 * the invokes and coroutines that are due, then the deferred destroys. Engine.Reset() empties the
 * scene, the clock and the queues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroys = new List<Object>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Action> posts = new List<Action>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        internal sealed class Pending
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly float due;
            internal readonly int frame = Time.frameCount;
            internal Pending(MonoBehaviour owner, string method, float due)
            {
                this.owner = owner;
                this.method = method;
                this.due = due;
            }
        }

        /// <summary>Presses a key: Input.GetKeyDown answers true for it during the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        /// <summary>Runs an action at the start of the next frame, as a message sent in from outside the engine.</summary>
        internal static void Post(Action action) => posts.Add(action);

        public static void Frame()
        {
            Time.frameCount++;
            Time.realtimeSinceStartup += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            down.UnionWith(pressed);
            pressed.Clear();

            foreach (Action action in posts.ToArray())
            {
                posts.Remove(action);
                Guard(action);
            }

            MonoBehaviour[] live = Live().ToArray();
            foreach (MonoBehaviour b in live)
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Messages.Call(b, "Start");
                }
            foreach (MonoBehaviour b in live)
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Messages.Call(b, "Update");

            foreach (Pending due in invokes.Where(i => i.frame < Time.frameCount && i.due <= Time.time).OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Remove(due) || due.owner.destroyed) continue;
                Messages.Call(due.owner, due.method);
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed) coroutines.Remove(co);
                else if (co.IsDue() && coroutines.Contains(co)) co.Step();
            }

            foreach (Object obj in destroys.ToArray())
            {
                destroys.Remove(obj);
                Lifecycle.Destroy(obj);
            }
            down.Clear();
        }

        /// <summary>Unloads the scene (OnDisable and OnDestroy on what is in it), then empties the clock, the queues and the loaded preferences.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) Lifecycle.Destroy(root);
            roots.Clear();
            destroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            posts.Clear();
            pressed.Clear();
            down.Clear();
            Time.frameCount = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
            Time.timeScale = 1f;
            PlayerPrefs.Unload();
        }

        internal static bool IsDown(KeyCode key) => down.Contains(key);

        /// <summary>Every transform in the scene, depth first, in child order.</summary>
        internal static IEnumerable<Transform> Scene() => roots.ToArray().SelectMany(r => r.transform.Walk());

        static IEnumerable<MonoBehaviour> Live() => Scene().SelectMany(t => t.gameObject.components).OfType<MonoBehaviour>();

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, Escape, Delete }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.IsDown(key);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }

    /// <summary>A running coroutine: resumed after a frame, on game time or on real time, as its last yield asked.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        int frame;
        float until;
        bool realtime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool IsDue() => Time.frameCount > frame && (realtime ? Time.realtimeSinceStartup : Time.time) >= until;

        internal void Step()
        {
            bool more = false;
            Engine.Guard(() => more = routine.MoveNext());
            if (!more)
            {
                Engine.coroutines.Remove(this);
                return;
            }
            frame = Time.frameCount;
            realtime = routine.Current is WaitForSecondsRealtime;
            until = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds
                : routine.Current is WaitForSecondsRealtime real ? Time.realtimeSinceStartup + real.seconds
                : 0f;
            if (!Engine.coroutines.Contains(this)) Engine.coroutines.Add(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public GameObject[] GetRootGameObjects() => Engine.roots.ToArray();
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}
