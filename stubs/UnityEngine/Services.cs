// Unity stand-in: the static services that the scripts call (Time, Input, PlayerPrefs, Application,
// Debug, AudioListener) and the small types beside them. Members marked stand-in only are how the
// host feeds the engine; Unity has no such members.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape }

    public enum ForceMode { Acceleration }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public static class Time
    {
        public static float timeScale = 1;
        // The frame's scaled time; 50 frames a second.
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
    }

    // The pointer is button 0; Down and Up are true for one frame only.
    public static class Input
    {
        static bool held, down, up;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        // Stand-in only: the pointer goes down at screen x, moves there, goes up; a key is pressed.
        public static void Press(float x)
        {
            Drag(x);
            held = down = true;
        }

        public static void Drag(float x) => mousePosition = new Vector3(x, 0, 0);

        public static void Release()
        {
            held = false;
            up = true;
        }

        public static void PressKey(KeyCode key) => keys.Add(key);

        internal static void EndFrame()
        {
            down = up = false;
            keys.Clear();
        }
    }

    // Kept in memory for the run; an unset key reads as 0 or "".
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        // Stand-in only: set by Quit; the host ends the run.
        public static bool quitRequested;

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }
    }

    public static class Debug
    {
        // Stand-in only: where the log goes.
        public static Action<string> output = Console.WriteLine;

        public static void Log(object message) => output(message?.ToString());
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }
}
