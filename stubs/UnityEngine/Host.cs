// Engine stand-in (not Unity): the driver a host program uses to play the engine's part. It builds
// levels through registered builders, runs frames (Start, FixedUpdate, Update, LateUpdate, OnGUI,
// coroutines), feeds touches, tilt, screen size and frame time, and keeps what was logged and drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> messages = new Dictionary<(Type, string, bool), MethodInfo>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static List<Component> loading;
        static int frameCount;
        internal static bool inFrame;

        /// <summary>Exceptions thrown by scripts' messages, and Debug.Log's messages.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<Drawing> Drawn = new List<Drawing>();
        /// <summary>What OnDrawGizmos drew in the last DrawGizmos call.</summary>
        public static readonly List<Drawing> Gizmos = new List<Drawing>();

        /// <summary>A level's builder stands in for its scene file: it makes the level's objects and
        /// sets their fields; Awake and Main run on them once it returns.</summary>
        public static void Register(int level, Action build) => levels[level] = build;

        public static void SetTouches(params Touch[] touches) => Input.touches = touches;
        public static void Tilt(Vector3 acceleration) => Input.acceleration = acceleration;
        public static void ScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void FrameTime(float deltaTime) => Time.deltaTime = deltaTime;

        /// <summary>Keeps a host-made object out of the running scene, as a prefab asset, until
        /// Instantiate copies it.</summary>
        public static void Prefab(GameObject go) => go.prefab = true;

        /// <summary>Empties the scene and the engine's state: no objects, levels, preferences or input.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray()) Object.Destroy(go);
            levels.Clear();
            coroutines.Clear();
            Log.Clear();
            Drawn.Clear();
            Gizmos.Clear();
            PlayerPrefs.DeleteAll();
            QualitySettings.SetQualityLevel(0, false);
            Input.touches = new Touch[0];
            Input.acceleration = Vector3.zero;
            ScreenSize(1280, 720);
            Time.deltaTime = 0.02f;
            Time.time = 0;
            Application.loadedLevel = 0;
            Application.pendingLevel = -1;
        }

        internal static void LoadLevelNow(int index)
        {
            foreach (GameObject go in GameObject.all.Where(go => go.transform.parent == null && !go.kept).ToArray())
                Object.Destroy(go);
            Application.loadedLevel = index;
            loading = new List<Component>();
            try { levels[index](); }
            finally
            {
                List<Component> loaded = loading;
                loading = null;
                Load(loaded);
            }
        }

        /// <summary>Awake, then Main (UnityScript's code outside functions), on components that join
        /// the scene; while a level is building, once it is built.</summary>
        internal static void Load(List<Component> components)
        {
            if (loading != null) { loading.AddRange(components); return; }
            foreach (Component c in components.Where(c => c.gameObject.live))
            {
                Send(c, "Awake", null);
                Send(c, "Main", null);
            }
        }

        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) OneFrame();
        }

        static void OneFrame()
        {
            inFrame = true;
            MonoBehaviour[] behaviours = GameObject.LiveComponents().OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Send(b, "Start", null);
            }
            foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate", "OnGUI" })
            {
                if (message == "OnGUI") { Drawn.Clear(); GUI.matrix = Matrix4x4.identity; }
                foreach (MonoBehaviour b in behaviours.Where(b => b.started && b.enabled && !b.destroyed && b.gameObject.live && b.gameObject.activeInHierarchy))
                    Send(b, message, null);
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner.gameObject.live || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (frameCount > c.frame && Time.time >= c.wakeTime)
                {
                    coroutines.Remove(c);
                    try { Step(c); }
                    catch (Exception e) { LogException(e, c.owner, "coroutine"); }
                }
            }
            inFrame = false;
            if (Application.pendingLevel >= 0)
            {
                int level = Application.pendingLevel;
                Application.pendingLevel = -1;
                LoadLevelNow(level);
            }
            Time.time += Time.deltaTime;
            frameCount++;
        }

        /// <summary>Sends OnDrawGizmos to every scene script, as the editor does.</summary>
        public static void DrawGizmos()
        {
            Gizmos.Clear();
            foreach (GameObject go in GameObject.Live()) go.SendMessage("OnDrawGizmos");
        }

        /// <summary>Runs to the first yield at once; a WaitForSeconds resumes once that much time has
        /// passed, any other yield on the next frame.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext()) return;
            c.frame = frameCount;
            c.wakeTime = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            coroutines.Add(c);
        }

        /// <summary>Calls a message by name, public or private, as Unity does; an exception is logged
        /// and the caller goes on.</summary>
        internal static void Send(Component target, string message, object value)
        {
            var key = (target.GetType(), message, value != null);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                messages[key] = method = target.GetType()
                    .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == message && m.GetParameters().Length <= (value != null ? 1 : 0))
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            }
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException, target, message);
            }
        }

        static void LogException(Exception e, Component target, string message) =>
            Log.Add($"{e.GetType().Name} in {target.GetType().Name}.{message}: {e.Message}");
    }
}
