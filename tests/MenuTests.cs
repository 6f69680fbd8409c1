/*
 * Tests the three menu screens, each started afresh through Commands.Start and driven by text
 * commands. The first class covers the main menu: music, the ad banner, the timed Play transition,
 * the settings panel, store links and the quit dialogue. VehicleTests browses the six cars and
 * buys them. Those tests seed TotalEarning and check the per-car "car0" to "car5" ownership flags
 * and the one-based SlectedVehicle. HelperTests covers the two helper buttons, which stay locked
 * until StoreButton's paid answer. It also covers the three-second load into the race that saves
 * the chosen helper.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void TheMenuOpensWithMusicAndTheBanner()
    {
        Commands.Start();
        Run("wait 0.1");
        Assert.True(Find("MenuMusic").GetComponent<AudioSource>().isPlaying);
        Assert.Contains("Ads stand-in: show banner " + AdsIdScript.m_androidAdmobBannerId, log);
    }

    [Fact]
    public void PlayShowsLoadingThenTheVehicleScreenAfterOneAndAHalfSeconds()
    {
        Commands.Start();
        // At 1.4 seconds only the loading screen is up. By 1.5 it has been swapped for the vehicle
        // screen, and the menu is gone.
        Run("click Play", "wait 1.4");
        Assert.True(Shown("Loading"));
        Assert.False(Shown("Vehicle"));
        Run("wait 0.1");
        Assert.True(Shown("Vehicle"));
        Assert.False(Shown("Menu"));
        Assert.False(Shown("Loading"));
        Assert.Contains("AdMob stand-in: interstitial " + AdsIdScript.m_androidAdmobInterstitalId, log);
    }

    [Fact]
    public void SettingsTurnTheSoundOffAndOnAndPickTheControl()
    {
        Commands.Start();
        // Sound off sets both the listener volume and the saved Sound pref to 0, and swaps which
        // of the two buttons is visible.
        Run("click Settings", "click Soundoff");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.True(Shown("Soundon"));
        Assert.False(Shown("Soundoff"));
        Run("click Soundon");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.True(Shown("Soundoff"));
        Assert.False(Shown("Soundon"));
        // The control choice is saved as 2 for button movement and 1 for steering, each showing
        // its own icon.
        Run("click ButtonMove");
        Assert.Equal(2, PlayerPrefs.GetInt("Control"));
        Assert.True(Shown("bmove"));
        Assert.False(Shown("Steer"));
        Run("click Steering", "click Close");
        Assert.Equal(1, PlayerPrefs.GetInt("Control"));
        // activeSelf reads each object's own flag, which still holds after Close hides the
        // settings panel.
        Assert.True(Find("Steer").activeSelf);
        Assert.False(Find("bmove").activeSelf);
        Assert.False(Shown("Sett"));
    }

    [Fact]
    public void RateUsAndMoreAppsOpenTheirStorePages()
    {
        Commands.Start();
        Run("click RateUs", "click MoreApps");
        // Each URL is reduced to its kind, so only the order is pinned: RateUs opens a details
        // page, then MoreApps opens a search page.
        Assert.Equal(new[] { "details?id=", "search?q=" }, log.Where(l => l.StartsWith("OpenURL https://play.google.com/store/")).Select(l => l.Contains("details?id=") ? "details?id=" : "search?q="));
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        Commands.Start();
        // Escape only opens the dialogue. No closes it without quitting, and only Yes sets
        // quitRequested.
        Run("key Escape");
        Assert.True(Shown("exitDialogue"));
        Run("click No");
        Assert.False(Shown("exitDialogue"));
        Assert.False(Application.quitRequested);
        Run("key Escape", "click Yes");
        Assert.True(Application.quitRequested);
    }
}

public class VehicleTests : GameTest
{
    /// <summary>
    /// Cash is seeded with 7, so when the Cash label reads "0$" or a multiple of 500 it shows the
    /// label holds the car's price, not this pref.
    /// </summary>
    static void OpenVehicles(int totalEarning = 0)
    {
        PlayerPrefs.SetInt("TotalEarning", totalEarning);
        PlayerPrefs.SetInt("Cash", 7);
        Commands.Start();
        Run("click Play", "wait 1.5");
    }

    /// <summary>
    /// Ownership flags car0 to car5; an unset one reads 0, so the first car counts as owned only if
    /// the game sets it.
    /// </summary>
    static int[] Owned() => Enumerable.Range(0, 6).Select(i => PlayerPrefs.GetInt("car" + i)).ToArray();

    [Fact]
    public void BrowsingShowsEachCarWithItsPriceAndLockAndHidesTheArrowAtEachEnd()
    {
        OpenVehicles();
        Assert.False(Shown("Left"));
        Assert.False(Shown("lockedImage"));
        // The car reached after i clicks costs i times 500: Car2 is "500$", up to Car6 at "2500$".
        // Every car past the first shows the lock and Buy.
        for (int i = 1; i <= 5; i++)
        {
            Assert.True(Shown("Right"));
            Run("click Right");
            Assert.True(Shown("Car" + (i + 1)));
            Assert.Equal(i * 500 + "$", Text("Cash"));
            Assert.True(Shown("lockedImage"));
            Assert.True(Shown("Buy"));
        }
        // Exactly one of the six spec panels is visible at the last car.
        Assert.Single(Enumerable.Range(1, 6), i => Shown("Spec" + i));
        Assert.False(Shown("Right"));
        for (int i = 1; i <= 5; i++) Run("click Left");
        Assert.True(Shown("Car1"));
        Assert.Equal("0$", Text("Cash"));
        Assert.False(Shown("Left"));
        Assert.False(Shown("lockedImage"));
        // After leaving from the last car and coming back, browsing starts again at Car1 with its
        // price and no lock.
        Run("click Right", "click Right", "click Right", "click Right", "click Right", "click Back", "wait 1.5", "click Play", "wait 1.5");
        Assert.True(Shown("Right"));
        Assert.False(Shown("Left"));
        Assert.False(Shown("lockedImage"));
        Assert.Equal("0$", Text("Cash"));
    }

    [Fact]
    public void BuyingACarDrawsOnTotalEarning()
    {
        OpenVehicles(1200);
        Assert.Equal("1200$", Text("Earning"));
        // Next on a locked car opens the Unlock prompt instead of moving on, and No closes it.
        Run("click Right", "click Next");
        Assert.True(Shown("Unlock"));
        Run("click No");
        Assert.False(Shown("Unlock"));
        Run("click Next", "click Yes");
        // Yes buys the 500 car out of 1200, leaving 700. Only index 1 is added to the owned flags.
        Assert.Equal(700, PlayerPrefs.GetInt("TotalEarning"));
        Assert.Equal(new[] { 1, 1, 0, 0, 0, 0 }, Owned());
        Assert.Equal("700$", Text("Earning"));
        Assert.False(Shown("Buy"));
        Assert.False(Shown("lockedImage"));
        Assert.False(Shown("Unlock"));
        // Car3 costs 1000, more than the 700 left, so Buy opens BuyPannel and TotalEarning is
        // unchanged.
        Run("click Right", "click Buy");
        Assert.True(Shown("BuyPannel"));
        Assert.Equal(700, PlayerPrefs.GetInt("TotalEarning"));
        Run("click OK");
        Assert.False(Shown("BuyPannel"));
    }

    [Fact]
    public void NextWithAnOwnedCarSavesItOneBasedAndOpensTheHelperScreen()
    {
        OpenVehicles(500);
        Run("click Right", "click Buy", "click Next", "wait 1.5");
        // The second car is index 1 in the flags but is saved as 2.
        Assert.Equal(2, PlayerPrefs.GetInt("SlectedVehicle"));
        Assert.True(Shown("Level"));
        Assert.False(Shown("Vehicle"));
        Assert.False(Shown("Loading"));
    }

    [Fact]
    public void BackReturnsToTheMenu()
    {
        OpenVehicles();
        Run("click Back", "wait 1.5");
        Assert.True(Shown("Menu"));
        Assert.False(Shown("Vehicle"));
        Assert.False(Shown("Loading"));
    }

    [Fact]
    public void UnlockingAllCarsIsAnsweredUnpaidUnlessTheTestPays()
    {
        OpenVehicles();
        // GameTest's constructor answers the store unpaid, so the first attempt fails and no flag
        // changes.
        Run("click UnlockAllCars");
        Assert.True(Shown("purchasefail"));
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, Owned());
        Run("click CloseFail");
        Assert.False(Shown("purchasefail"));
        StoreButton.AnswerPaid(true);
        // Once paid, all six flags are set, and moving to a car shows it unlocked.
        Run("click UnlockAllCars", "click Right");
        Assert.True(Shown("purchaseDone"));
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, Owned());
        Assert.False(Shown("Buy"));
        Assert.False(Shown("lockedImage"));
        Run("click CloseDone", "click Back", "wait 1.5", "click Play", "wait 1.5");
        Assert.False(Shown("purchaseDone"));
        // Reopening the screen no longer offers UnlockAllCars.
        Assert.False(Shown("UnlockAllCars"));
    }
}

public class HelperTests : GameTest
{
    static void OpenHelpers()
    {
        Commands.Start();
        Run("click Play", "wait 1.5", "click Next", "wait 1.5");
    }

    /// <summary>
    /// Reads the interactable flags of the two helper buttons, in order.
    /// </summary>
    static bool[] Open() => new[] { "Missle", "Shooter" }.Select(name => Find(name).GetComponent<Button>().interactable).ToArray();

    [Fact]
    public void HelperButtonsAreLockedUntilThePurchase()
    {
        OpenHelpers();
        Assert.Equal(new[] { false, false }, Open());
        Run("click Missle", "click UnlockHelpers");
        // A click on a locked helper is logged as not interactable and changes nothing.
        Assert.Contains("Missle is not interactable", log);
        Assert.True(Shown("purchasefail"));
        Run("click CloseFail");
        StoreButton.AnswerPaid(true);
        Run("click UnlockHelpers");
        // The paid unlock is saved as Purchase 1 and opens both buttons.
        Assert.Equal(1, PlayerPrefs.GetInt("Purchase"));
        Assert.Equal(new[] { true, true }, Open());
        Assert.True(Shown("purchaseDone"));
        Assert.False(Shown("UnlockHelpers"));
    }

    [Theory]
    [InlineData("Missle", 1, 0)]
    [InlineData("Shooter", 0, 1)]
    public void AHelperChoiceIsSavedAndTheRaceLoadsAfterThreeSeconds(string helper, int missle, int shooter)
    {
        OpenHelpers();
        StoreButton.AnswerPaid(true);
        // At 2.9 seconds no race exists yet. By 3 seconds it does, with the chosen helper saved as
        // 1 and the other as 0.
        Run("click UnlockHelpers", "click " + helper, "wait 2.9");
        Assert.True(Shown("Loading"));
        Assert.Null(Object.FindObjectOfType<GameManager>());
        Run("wait 0.1");
        Assert.NotNull(Object.FindObjectOfType<GameManager>());
        Assert.Equal(missle, PlayerPrefs.GetInt("Missle"));
        Assert.Equal(shooter, PlayerPrefs.GetInt("Shooter"));
    }

    [Fact]
    public void BackReturnsToTheVehiclesAndNextLoadsTheRace()
    {
        OpenHelpers();
        Run("click Back", "wait 1.5");
        Assert.True(Shown("Vehicle"));
        Assert.False(Shown("Level"));
        // Next without buying a helper still loads the race.
        Run("click Next", "wait 1.5", "click Next", "wait 3");
        Assert.NotNull(Object.FindObjectOfType<GameManager>());
    }
}
