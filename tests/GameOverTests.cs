/*
 * Checks how a race ends and what the game-over scene does with the result. The first two tests
 * race through GameTest's helpers and end the race from the respawn prompt. The others seed
 * PlayerPrefs with a result, earnings, time and levels, start the "GameOver" scene directly and
 * read the shown panels and texts by name. The last test drives the scene's three buttons and
 * checks which scene each one loads.
 */
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
    [Fact]
    public void FinishingFromTheRespawnPromptCompletesTheRaceAndPays()
    {
        Race();
        Spawn("Hurdle");
        // The scene is still absent 5.9 seconds after Finish is clicked and is shown by 6 seconds,
        // which pins the delay between those two.
        Run("touch Hurdle", "click Finish", "wait 5.9");
        Assert.Null(Object.FindObjectOfType<GameOverScript>());
        Run("wait 0.1");
        Assert.True(Shown("Completed"));
        // Finishing pays the flat 500 into TotalEarning, and the earning label shows that total.
        Assert.Equal(500, PlayerPrefs.GetInt("TotalEarning"));
        Assert.Equal("500", Text("Earning"));
    }

    [Fact]
    public void GivingUpEndsTheRaceAsTimeUpWithNoPay()
    {
        Race();
        Run("wait 2");
        Spawn("Hurdle");
        // Giving up takes the same route to the game-over scene, but the result is TimeUp.
        Run("touch Hurdle", "click GiveUp", "wait 6");
        Assert.True(Shown("TimeUp"));
        Assert.Equal("0", Text("Earning"));
        // Only the two seconds raced before the crash are reported, and nothing is paid.
        Assert.Equal("2 secs", Text("Time"));
        Assert.Equal(0, PlayerPrefs.GetInt("TotalEarning"));
    }

    [Theory]
    [InlineData(2, 3)]
    [InlineData(1, 2)]
    public void ACompletedRacePaysFiveHundredPlusTheCubeBonusAndUnlocksOnlyFromTheHighestLevel(int level, int unlocked)
    {
        PlayerPrefs.SetString("GameOver", "Completed");
        PlayerPrefs.SetInt("TotalEarning", 100);
        PlayerPrefs.SetInt("CubeBonus", 20);
        PlayerPrefs.SetInt("Time", 42);
        PlayerPrefs.SetInt("UnlockedLevel", 2);
        PlayerPrefs.SetInt("Level", level);
        Commands.Start("GameOver");
        // One 0.02-second wait is one frame, which is enough for the scene to read its prefs.
        Run("wait 0.02");
        Assert.True(Shown("Completed"));
        // Worked case: the stored 100, plus the flat 500, plus the CubeBonus of 20, gives 620.
        Assert.Equal(620, PlayerPrefs.GetInt("TotalEarning"));
        Assert.Equal("620", Text("Earning"));
        Assert.Equal("42 secs", Text("Time"));
        // Level 2 equals UnlockedLevel 2, so the unlock rises to 3. Level 1 is below it, so the
        // unlock stays at 2.
        Assert.Equal(unlocked, PlayerPrefs.GetInt("UnlockedLevel"));
    }

    [Fact]
    public void AnyOtherResultShowsTheThirdPanelWithTheTotal()
    {
        // No GameOver string is set, so the result reads as "" and falls through to the third
        // panel.
        PlayerPrefs.SetInt("TotalEarning", 900);
        Commands.Start("GameOver");
        Run("wait 0.02");
        Assert.True(Shown("Other"));
        Assert.False(Shown("Completed"));
        Assert.Equal("900", Text("Earning"));
    }

    [Fact]
    public void NextRaisesTheLevelAndRestartAndMenuLoadTheirScenes()
    {
        PlayerPrefs.SetString("GameOver", "Completed");
        PlayerPrefs.SetInt("SlectedVehicle", 1);
        // Each round puts time back to full speed and starts a fresh GameOver scene, so the
        // previous click's scene and time scale don't carry into the next round.
        void Click(string button, string wait)
        {
            Time.timeScale = 1;
            Commands.Start("GameOver");
            Run("wait 0.02", "click " + button, wait);
        }
        Click("Next", "wait 2");
        // Level is unset, so it reads 0, and Next raises it to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.NotNull(Object.FindObjectOfType<GameManager>());
        Click("Restart", "wait 2");
        Assert.NotNull(Object.FindObjectOfType<GameManager>());
        Click("Menu", "wait 1.5");
        Assert.NotNull(Object.FindObjectOfType<MenuScript>());
    }
}
