// Stand-in for the Unity engine, not the engine: time, input, cursor, screen, quality, saved
// preferences, the application and the log. The host feeds the input and sets the data folder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 seconds per frame, so 50 frames are one second; Unity's deltaTime varies
        /// from frame to frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * deltaTime;
    }

    public enum KeyCode { None, Space, A, D, S, W, Mouse0, Mouse1 }

    /// <summary>Held keys, presses and releases of the next frame, and mouse movement for the next frame only.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetMouseButtonDown(int button) => pressed.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => released.Contains(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName)
        {
            // Keyboard axes jump straight to -1, 0 or 1 here; Unity's default axes smooth toward
            // the target.
            if (axisName == "Horizontal") return Key(KeyCode.D) - Key(KeyCode.A);
            if (axisName == "Vertical") return Key(KeyCode.W) - Key(KeyCode.S);
            return axes.TryGetValue(axisName, out float v) ? v : 0;
        }

        static float Key(KeyCode key) => held.Contains(key) ? 1 : 0;

        /// <summary>The host's key change, seen as a press or release on the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down ? held.Add(key) : held.Remove(key)) (down ? pressed : released).Add(key);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            released.Clear();
            axes.Clear();
        }
    }

    public enum CursorLockMode { None, Locked }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
        public static Texture2D texture;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public struct Resolution
    {
        public int width, height;
    }

    /// <summary>The stand-in monitor.</summary>
    public static class Screen
    {
        public static readonly Resolution[] resolutions =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
        };
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        public static readonly string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int vSyncCount = 1;
        static int level = 5;

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>
        /// Values live only in memory for this process; Unity writes PlayerPrefs to disk.
        /// </summary>
        public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Application
    {
        public static string dataPath;
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
