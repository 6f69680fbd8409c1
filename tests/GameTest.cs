// Each test starts the game afresh through the example's scenes and commands, and fails if a
// script threw on the way.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : System.IDisposable
{
    protected readonly List<string> log = new List<string>();

    protected GameTest()
    {
        Engine.Reset();
        StoreButton.AnswerPaid(false);
        Debug.output = log.Add;
    }

    public void Dispose() => Assert.DoesNotContain(log, line => line.StartsWith("Exception"));

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
    }

    protected static GameObject Find(string name) => Engine.All().First(g => g.name == name);
    protected static bool Shown(string name) => Engine.All().Any(g => g.activeInHierarchy && g.name == name);
    protected static string Text(string name) => Engine.All().First(g => g.activeInHierarchy && g.name == name).GetComponent<Text>().text;
    protected static List<GameObject> Tagged(string tag) => Engine.All().Where(g => g.activeInHierarchy && g.tag == tag).ToList();

    // Starts a race with the pointer held, time running at full speed.
    protected static void Race(int car = 1)
    {
        PlayerPrefs.SetInt("SlectedVehicle", car);
        Commands.Start("GamePlay");
        Run("press 5");
    }

    // Buys the helpers through the store stand-in, answered paid by the test's own call, picks one
    // and starts the race with the pointer held.
    protected static void RaceWithHelper(string helper)
    {
        StoreButton.AnswerPaid(true);
        Commands.Start();
        Run("click Play", "wait 1.5", "click Next", "wait 1.5", "click UnlockHelpers", "click " + helper, "wait 3", "press 5");
    }

    protected static GameManager Game => GameManager.instance;
    protected static PlayerCar Player => Game.selectedcar.GetComponent<PlayerCar>();

    // A copy of the scene's prefab, as the spawners make them, given a frame to start.
    protected static GameObject Spawn(string prefab, float z = -20)
    {
        var holder = Find("Prefabs").transform;
        var original = Enumerable.Range(0, holder.childCount).Select(i => holder.GetChild(i).gameObject).First(g => g.name == prefab);
        var copy = Object.Instantiate(original, new Vector3(5, 0, z), Quaternion.identity);
        Engine.Frame();
        return copy;
    }
}
