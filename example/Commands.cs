// The example's commands: each line is echoed, done, then one frame runs (wait runs many).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Reads one typed command, turns it into input or a query on the open scene, then runs frames.
/// Start must run before any Run, because it registers the scene builders that loading needs.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Settle carries out the pending scene load and builds the scene through the builder that
    /// Register stored, so the scene's objects exist by the time Start returns.
    /// </summary>
    public static void Start(string scene = "Menu")
    {
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Settle();
    }

    public static void Run(string line)
    {
        Say("> " + line);
        // Runs of spaces count as one separator. A blank line is still echoed, then returns
        // without running a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // A missing argument stays null. The parse calls then throw ArgumentNullException, which
        // is an ArgumentException, so a bare "press" prints "cannot read".
        string arg = words.Length > 1 ? words[1] : null;
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "click": Click(arg); break;
                case "press": Input.Press(Number(arg)); break;
                case "drag": Input.Drag(Number(arg)); break;
                case "release": Input.Release(); break;
                case "key": Input.PressKey(Enum.Parse<KeyCode>(arg)); break;
                // Seconds become frames at 50 a second: "wait 1.5" gives 75 frames. Math.Round
                // rounds halves to even, so "wait 0.01" gives 0.5, which rounds to 0 and runs no
                // frame.
                case "wait": frames = (int)Math.Round(Number(arg) * 50); break;
                // With one tag given, the second defaults to Player.
                case "touch": Touch(arg, words.Length > 2 ? words[2] : "Player"); break;
                case "seed": UnityEngine.Random.InitState(int.Parse(arg)); break;
                case "show": Show(); break;
                // An unknown command runs no frame.
                default: Say("unknown command " + words[0]); return;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException)
        {
            // A bad number or an unknown key name also runs no frame.
            Say("cannot read " + line);
            return;
        }
        // Stops early if a script asks to quit during a long wait.
        for (int i = 0; i < frames && !Application.quitRequested; i++) Engine.Frame();
    }

    /// <summary>
    /// Uses the invariant culture, so "0.5" reads the same in every locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Say(string text) => Debug.output(text);

    static void Click(string name)
    {
        // Objects come parents first, and those without a Button are skipped. With two buttons of
        // the same name, the first active one in that order is clicked.
        var button = Engine.All().Where(g => g.activeInHierarchy && g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null) Say("no active button " + name);
        else if (!button.interactable) Say(name + " is not interactable");
        else button.onClick();
        // Applies the Destroys and scene load the handler caused before the command's frame runs.
        Engine.Settle();
    }

    /// <summary>
    /// Returns the first active object with this tag that has a Collider, or null.
    /// </summary>
    static Collider Find(string tag) => Engine.All().Where(g => g.activeInHierarchy && g.tag == tag).Select(g => g.GetComponent<Collider>()).FirstOrDefault(c => c != null);

    static void Touch(string first, string second)
    {
        Collider a = Find(first), b = Find(second);
        // If both are missing, only the first tag is named.
        if (a == null || b == null) Say("no active " + (a == null ? first : second));
        else Engine.Contact(a, b);
    }

    // The UI under each canvas, indented; the world's active objects counted by tag; the player's car
    // and its x while on the road; what plays.
    static void Show()
    {
        foreach (var canvas in Engine.All().Where(g => g.name == "Canvas" && g.activeInHierarchy)) ShowUi(canvas, 0);
        // Leaves out untagged objects and everything under a root named Canvas, so UI never counts
        // as world.
        var world = Engine.All().Where(g => g.activeInHierarchy && g.tag != "Untagged" && g.transform.root.gameObject.name != "Canvas");
        Say("world: " + string.Join(", ", world.GroupBy(g => g.tag).Select(group => group.Key + " " + group.Count())));
        var player = Engine.All().FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<PlayerCar>() != null);
        if (player != null) Say("player: " + player.name + " at x " + player.transform.position.x.ToString(CultureInfo.InvariantCulture));
        var playing = Engine.All().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<AudioSource>()).Where(a => a != null && a.isPlaying);
        // Marks the list as muted when the listener volume is zero, even if sources are playing.
        Say("audio" + (AudioListener.volume == 0 ? " (muted): " : ": ") + string.Join(", ", playing.Select(a => a.gameObject.name)));
    }

    static void ShowUi(GameObject g, int depth)
    {
        // When an object is inactive, its whole subtree is skipped. Checking activeSelf here
        // matches activeInHierarchy down the walk.
        if (!g.activeSelf) return;
        // Indents two spaces per level: a grandchild of the canvas gets four.
        string line = new string(' ', 2 * depth) + g.name;
        if (g.GetComponent<Text>() is Text text) line += " \"" + text.text + "\"";
        if (g.GetComponent<Slider>() is Slider slider) line += " " + slider.value + "/" + slider.maxValue;
        if (g.GetComponent<Image>() is Image image) line += " " + image.color;
        if (g.GetComponent<Button>() is Button button && !button.interactable) line += " (not interactable)";
        Say(line);
        for (int i = 0; i < g.transform.childCount; i++) ShowUi(g.transform.GetChild(i).gameObject, depth + 1);
    }
}
