// Unity stand-in: UnityEngine.UI, UnityEngine.SceneManagement and UnityEngine.Advertisements, with
// only what the scripts and the example use.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Slider : Component
    {
        public float value, maxValue = 1;
    }

    public class Button : Component
    {
        public bool interactable = true;
        // Stand-in only: the handler that the host wires, as the Inspector would.
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Stand-in only: the host's builder for each scene name (there are no .unity files).
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void Register(string name, Action builder) => builders[name] = builder;

        // Takes effect at the end of the frame: the open scene is destroyed, then the named one built.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.Advertisements
{
    // MenuScript names this namespace and calls nothing in it; the ads go through the ad stand-ins.
    public static class Advertisement { }
}
