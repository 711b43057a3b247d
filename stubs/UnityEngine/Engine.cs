// Engine stand-in (not Unity): the engine's global services the game's scripts call. Values that a
// device or the engine would give (touches, tilt, screen, frame time) are set by Host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static Vector3 acceleration { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 0.02f;
    }

    public static class Application
    {
        internal static int pendingLevel = -1;

        public static int loadedLevel { get; internal set; }

        /// <summary>Inside a frame the level loads at the frame's end, as in Unity; outside one, at once.</summary>
        public static void LoadLevel(int index)
        {
            if (Host.inFrame) pendingLevel = index;
            else Host.LoadLevelNow(index);
        }
    }

    /// <summary>Kept in memory; a missing key or one of another type gives Unity's defaults.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static T Get<T>(string key, T missing) => values.TryGetValue(key, out object v) && v is T t ? t : missing;
        public static string GetString(string key) => Get(key, "");
        public static int GetInt(string key) => Get(key, 0);
        public static float GetFloat(string key) => Get(key, 0f);
        public static void SetString(string key, string value) => values[key] = value;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void Save() { }
        public static void DeleteAll() => values.Clear();
    }

    public static class QualitySettings
    {
        static int level;

        public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Math.Max(0, Math.Min(index, names.Length - 1));
    }

    /// <summary>Loads from the Resources folder beside the running program, where the game's own
    /// Resources are copied; a missing file gives null.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Path.GetFileName(path);
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, file + ".*").Length == 0) return null;
            return new T { name = file };
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log.Add(message?.ToString());
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
