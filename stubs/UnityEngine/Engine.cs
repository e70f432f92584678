// Stands in for the Unity engine's player loop (frames, life cycle, coroutines) and its static services; not rebuilt, a plain stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    // The host's handle on the engine: unload, frames, input and what the stand-ins record.
    public static class Engine
    {
        public static event Action Ticked;
        public static event Action Unloading;
        public static readonly List<string> Records = new List<string>();
        public static bool QuitRequested;

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static double time;
        internal static int frame;
        internal static bool backPending, backDown;

        public static void Reset()
        {
            foreach (var o in Object.live.ToArray())
                if (o is GameObject go && !go.destroyed && go.transform.parent == null) go.DestroyTree(false);
            foreach (var o in Object.live.ToArray()) o.destroyed = true;
            Object.live.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            Animator.playing.Clear();
            time = 0;
            frame = 0;
            backPending = backDown = false;
            Records.Clear();
            QuitRequested = false;
            PlayerPrefs.values = null;
            Unloading?.Invoke();
        }

        public static void Step()
        {
            frame++;
            time += Time.deltaTime;
            backDown = backPending;
            backPending = false;
            var snap = behaviours.ToArray();
            foreach (var mb in snap)
                if (!mb.destroyed && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) Start(mb, e);
                }
            foreach (var mb in snap)
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
                if (frame >= co.readyFrame && time >= co.readyTime && (co.waitFor == null || co.waitFor.done)) Run(co);
            }
            foreach (var a in Animator.playing.ToArray()) a.Tick();
            Ticked?.Invoke();
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch) Object.DestroyNow(o);
            }
            behaviours.RemoveAll(b => b.destroyed);
            backDown = false;
        }

        public static void Advance(float seconds)
        {
            double end = time + seconds - 1e-6;
            while (time < end) Step();
        }

        public static void PressBack() { backPending = true; }

        public static void SendToAll(string method, params object[] args)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, method, args);
        }

        // Life cycle ---------------------------------------------------------------------------

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[key] = m;
        }

        internal static object Call(object target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(target, name, e.InnerException); }
            return null;
        }

        internal static void Report(object target, string where, Exception e)
        {
            Console.Error.WriteLine("Exception in " + target.GetType().Name + "." + where + ": " + e);
        }

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (!mb.destroyed && !mb.enabledState && mb.isActiveAndEnabled)
            {
                mb.enabledState = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void HierarchyChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!was && now) Enable(go);
            else if (was && !now) Disable(go, true);
        }

        static void Enable(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (go.activeInHierarchy) Activate(c);
            foreach (var child in go.transform.children.ToArray()) Enable(child.gameObject);
        }

        internal static void Deactivate(GameObject go) { Disable(go, true); }

        static void Disable(GameObject go, bool root)
        {
            if (!root && !go.activeSelf) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    if (mb.enabledState)
                    {
                        mb.enabledState = false;
                        Call(mb, "OnDisable");
                    }
                }
            foreach (var child in go.transform.children.ToArray()) Disable(child.gameObject, false);
        }

        // Coroutines ---------------------------------------------------------------------------

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Add(routine);
            coroutines.Add(co);
            Run(co);
            return co;
        }

        static void Run(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack[co.stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(co.owner, "coroutine", e); Finish(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.RemoveAt(co.stack.Count - 1);
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Add(nested); continue; }
                co.readyFrame = frame + 1;
                co.readyTime = y is WaitForSeconds w ? time + w.seconds - 1e-5 : 0;
                co.waitFor = y as Coroutine;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void Stop(Coroutine co) { if (!co.done) Finish(co); }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == (object)owner) Finish(co);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly List<IEnumerator> stack = new List<IEnumerator>();
        internal bool done;
        internal int readyFrame;
        internal double readyTime;
        internal Coroutine waitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A coroutine runs it as a nested routine: it waits while keepWaiting holds.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one thirtieth of a second per frame. Unity gives the measured time of the last
        /// frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 30f; } }
        public static float time { get { return (float)Engine.time; } }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static bool multiTouchEnabled = true;
        /// <summary>
        /// Only Escape can read true here, and only during the Step after PressBack. In Unity, any
        /// key pressed this frame does.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && Engine.backDown; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 unless the host sets them. Unity's values are read-only and report
        /// the actual screen.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        /// <summary>
        /// Fixed to Korean unless the host sets it. Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Korean;
        /// <summary>
        /// A folder under the system temp path here. Unity uses a per-app storage folder on the
        /// device.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "engine-data");
        /// <summary>
        /// Only stored here. Frame pacing comes from Step, not from this value as it does in Unity.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only sets a flag for the host. A Unity player closes the application.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
        /// <summary>
        /// Records the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Engine.Records.Add("OpenURL " + url); }
    }

    // Written through at once to playerprefs.json in persistentDataPath.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, JsonElement> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();

        static void Write(string kind, object message)
        {
            // Writes to standard error, prefixing warnings and errors. Unity sends them to its
            // console and log file.
            if (unityLogger.logEnabled) Console.Error.WriteLine(kind + message);
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
