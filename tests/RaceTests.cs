/*
 * Tests the race scene through GameTest's helpers: a race is started with the pointer held,
 * prefabs are copied in with Spawn, and text commands touch, wait, drag and click. Several tests
 * set GameManager's time or the player's playerPower directly to reach a state without playing up
 * to it. Tests that depend on random spawns seed UnityEngine.Random first. Assertions read
 * GameManager.instance, the player's PlayerCar, PlayerPrefs and the objects shown by name or tag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : GameTest
{
    /// <summary>
    /// The selected car's power, read fresh from the current GameManager each time.
    /// </summary>
    static float Power => Player.playerPower;

    [Fact]
    public void TheRaceStartsWithTheChosenCarAndTheJobsAndCrawlsUntilPressed()
    {
        PlayerPrefs.SetInt("SlectedVehicle", 2);
        PlayerPrefs.SetString("Kill", "Completed");
        Commands.Start("GamePlay");
        Run("wait 0.1");
        // SlectedVehicle 2 gives Car2 as the one car tagged Player.
        Assert.Equal("Car2", Assert.Single(Tagged("Player")).name);
        Assert.Equal(new[] { "Stay Alive For 20 Seconds In One race", "Kill 3 Enemies", "Cover 100 Meters", "Collect 2 Ace In One Race", "Dodge 2 Missles From Near In One Race" },
            Enumerable.Range(1, 5).Select(i => Text("Job" + i)));
        // A job saved as "Completed" shows its tick: only Kill here, so only Tick2.
        Assert.Equal(new[] { false, true, false, false, false }, Enumerable.Range(1, 5).Select(i => Shown("Tick" + i)));
        // Time crawls at 0.1 until the pointer is pressed. It runs at 1 while held and drops back
        // to 0.1 with the jobs list on release.
        Assert.Equal(0.1f, Time.timeScale);
        Run("press 5");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Jobs"));
        Run("release");
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(Shown("Jobs"));
        Assert.Contains("AdMob stand-in: hide banner " + AdsIdScript.m_androidAdmobBannerId, log);
    }

    [Fact]
    public void TheTimerRunsAndTheSpeedRampsAfterOneAndThreeMinutes()
    {
        Race();
        Run("wait 2");
        // The timer label here says "sec", unlike the "secs" of the game-over scene.
        Assert.Equal("2 sec", Text("Time"));
        Assert.Equal(20, Game.speedOfGame);
        // Setting time directly skips the wait: past 60 the speed goes from 20 to 30, and past 180
        // it goes to 60. The road's moveSpeed follows it.
        Game.time = 61;
        Run("wait 0.1");
        Assert.Equal(30, Game.speedOfGame);
        Game.time = 181;
        Run("wait 0.1");
        Assert.Equal(60, Game.speedOfGame);
        Assert.Equal(60, Find("Road0").GetComponent<ObjectsMovements>().moveSpeed);
    }

    [Fact]
    public void DraggingSteersTheCarWithinTheRoad()
    {
        Race();
        var car = Game.selectedcar.transform;
        // The car follows the drag to x 8. Larger drags are held to the road, between -3.17 and
        // 14.06.
        Run("drag 8");
        Assert.Equal(8, car.position.x, 3);
        Run("drag 100");
        Assert.Equal(14.06f, car.position.x, 3);
        Run("drag -100");
        Assert.Equal(-3.17f, car.position.x, 3);
    }

    [Fact]
    public void TheCarFiresABulletAQuarterSecondForward()
    {
        Race();
        Run("wait 1");
        var bullets = Tagged("Bullet");
        // Four bullets in one second means one every quarter second. A negative z velocity is
        // forward.
        Assert.Equal(4, bullets.Count);
        Assert.All(bullets, b => Assert.True(b.GetComponent<Rigidbody>().velocity.z < 0));
        Assert.Equal(1, Find("BulletSound").GetComponent<AudioSource>().pitch);
    }

    [Fact]
    public void EnemiesSpawnEveryTwoSecondsAndComeAtTheGameSpeedLessFive()
    {
        // Seeding fixes the first enemy's position so the range checks are repeatable.
        UnityEngine.Random.InitState(1);
        Race();
        Run("wait 0.9");
        // No enemy exists at 0.9 seconds and one exists by 1.1.
        Assert.Empty(Enemies());
        Run("wait 0.2");
        var first = Assert.Single(Enemies());
        // It moves at the game speed of 20 less 5, giving 15.
        Assert.Equal(15, first.GetComponent<ObjectsMovements>().moveSpeed);
        // It starts within 8.16 of the road centre at x 5 and near z -150, ahead of the player.
        Assert.InRange(first.transform.position.x, 5 - 8.16f, 5 + 8.16f);
        Assert.InRange(first.transform.position.z, -150, -148);
        // At 2.9 seconds there is still one enemy, and by 3.1 there are two, two seconds after the
        // first.
        Run("wait 1.8");
        Assert.Single(Enemies());
        Run("wait 0.2");
        Assert.Equal(2, Enemies().Count);
        Game.time = 61;
        Run("wait 2.5");
        // After the one-minute mark the spawn gap falls to 0.45.
        Assert.Equal(0.45f, EnemyCarsSpawning.instance.carSpawnTime);
    }

    [Fact]
    public void EnemyShootersFireRocketsAtThePlayerOnACooldown()
    {
        Race();
        Spawn("EnemyShooter");
        Run("wait 0.1");
        var rocket = Assert.Single(Tagged("Rocket"));
        // A rocket flies toward positive z, back at the player.
        Assert.True(rocket.GetComponent<Rigidbody>().velocity.z > 0);
        Run("wait 0.8");
        // No second rocket within 0.8 seconds means the cooldown is longer than that.
        Assert.Single(Tagged("Rocket"));
    }

    [Fact]
    public void BulletsWearAnEnemyDownThenKillItAndItDropsABonus()
    {
        Race();
        var enemy = Spawn("EnemyCar").GetComponent<PowerScript>();
        // After two bullet touches the hit count and the power slider read 1, and the slider fill
        // is red.
        Run("touch Bullet Enemy", "wait 0.3", "touch Bullet Enemy");
        Assert.Equal(1, enemy.powerHit);
        Assert.Equal(1, enemy.powerSlider.value);
        Assert.Equal(Color.red.ToString(), enemy.sliderFillColor.color.ToString());
        Run("wait 0.3", "touch Bullet Enemy", "wait 0.3");
        // The seed is set just before the killing touch, so the bonus drawn on death is fixed.
        UnityEngine.Random.InitState(3);
        Run("touch Bullet Enemy");
        // The killed enemy is destroyed and reads as false. The kill counts toward the job, leaves
        // three flares and one explosion, and drops exactly one of the five bonus kinds.
        Assert.False(enemy);
        Assert.Equal(1, Game.jobs.totalEnemiesKilled);
        Assert.Equal(3, Tagged("Flare").Count);
        Assert.Single(Tagged("Explosion"));
        Assert.Single(new[] { "Cash", "Card", "Health", "Ship1", "Ship2" }.SelectMany(Tagged));
    }

    [Fact]
    public void AMissileTakesThreeHitsAndATankerKillWipesEveryCarIntoCash()
    {
        RaceWithHelper("Missle");
        var enemy = Spawn("EnemyCar").GetComponent<PowerScript>();
        Spawn("Tanker");
        Run("touch CarMissle Enemy");
        // A missile touching an ordinary enemy does not add to its hit count.
        Assert.Equal(0, enemy.powerHit);
        Run("wait 1", "touch CarMissle Tanker", "wait 1", "touch CarMissle Tanker", "wait 1");
        // Counted before the tanker dies, so every car still on the road is included.
        int cars = Enemies().Count;
        // The fourth missile kills the tanker. Each car on the road turns into one Cash, and none
        // of them counts as a kill.
        Run("touch CarMissle Tanker");
        Assert.Empty(Enemies());
        Assert.Equal(cars, Tagged("Cash").Count);
        Assert.Equal(0, Game.jobs.totalEnemiesKilled);
    }

    [Fact]
    public void PickupsPayCashCountAcesAndRefillPower()
    {
        Race();
        Spawn("Cash");
        Run("touch Cash");
        // Cash adds 1 to the saved Cash and its label. A card adds 1 to Card and the Aces label.
        // Each pickup is removed.
        Assert.Equal(1, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("1", Text("Cash"));
        Assert.Empty(Tagged("Cash"));
        Spawn("Card");
        Run("touch Card");
        Assert.Equal(1, PlayerPrefs.GetInt("Card"));
        Assert.Equal("1", Text("Aces"));
        Spawn("EnemyCar");
        Run("touch Enemy");
        // An enemy hit costs 10 of 100. Health refills to 100 and turns the slider green again.
        Assert.Equal(90, Power);
        Spawn("Health");
        Run("touch Health");
        Assert.Equal(100, Power);
        Assert.Equal(100, Player.playerPowerSlider.value);
        Assert.Equal(Color.green.ToString(), Player.sliderFillColor.color.ToString());
        Assert.Empty(Tagged("Health"));
    }

    [Fact]
    public void AShipPickedUpLaterStillLastsItsEightSecondsWithoutThePurchase()
    {
        Race();
        Run("wait 5");
        Spawn("Ship1");
        // The ship is picked up at about 5 seconds and is still shown 7.5 seconds later.
        Run("touch Ship1", "wait 7.5");
        Assert.True(Shown("MissleShip"));
        Assert.Equal("Missle", PlayerPrefs.GetString("AirCraft"));
        Assert.NotEmpty(Tagged("CarMissle"));
        Run("wait 1");
        // One more second ends its eight seconds, and AirCraft goes back to "Null".
        Assert.False(Shown("MissleShip"));
        Assert.Equal("Null", PlayerPrefs.GetString("AirCraft"));
        Spawn("Ship2");
        Run("touch Ship2");
        Assert.True(Shown("ShooterShip"));
        Assert.Equal("Shooter", PlayerPrefs.GetString("AirCraft"));
    }

    [Fact]
    public void WithThePurchaseTheChosenHelperStays()
    {
        // With the purchase, the chosen Shooter is still there after ten seconds, and the other
        // ship never shows.
        RaceWithHelper("Shooter");
        Run("wait 10");
        Assert.True(Shown("ShooterShip"));
        Assert.False(Shown("MissleShip"));
        Assert.Equal("Shooter", PlayerPrefs.GetString("AirCraft"));
        // Clamp returns x unchanged only when x lies in 8.9 to 9.1. This finds a forward bullet
        // fired beside the car at x 5, not from it.
        Assert.Contains(Tagged("Bullet"), b => Mathf.Clamp(b.transform.position.x, 8.9f, 9.1f) == b.transform.position.x && b.GetComponent<Rigidbody>().velocity.z < 0);
    }

    [Fact]
    public void EnemiesTankersAndRocketsCostPower()
    {
        Race();
        Spawn("EnemyCar");
        Run("touch Enemy");
        // Costs add up: enemy 10, then tanker 20, then rocket 10, so 100, 90, 70, 60. The slider
        // follows, and none of these opens the prompt.
        Assert.Equal(90, Power);
        Assert.Empty(Enemies());
        Spawn("Tanker");
        Run("touch Tanker");
        Assert.Equal(70, Power);
        Spawn("EnemyShooter");
        Run("wait 0.1", "touch Rocket");
        Assert.Equal(60, Power);
        Assert.Equal(60, Player.playerPowerSlider.value);
        Assert.Empty(Tagged("Rocket"));
        Assert.False(Shown("RespawnPrompt"));
    }

    [Fact]
    public void ACarHitWithNoPowerLeftOpensTheRespawnPrompt()
    {
        Race();
        // A tanker costs exactly the 20 left, so power reaches 0, the car is hidden and the prompt
        // opens.
        Player.playerPower = 20;
        Spawn("Tanker");
        Run("touch Tanker");
        Assert.False(Game.selectedcar.activeSelf);
        Assert.True(Shown("RespawnPrompt"));
    }

    [Fact]
    public void AHurdleBlowsUpTheCarsThatRunIntoIt()
    {
        Race();
        Spawn("Hurdle");
        Spawn("EnemyCar");
        Spawn("Tanker");
        // Enemies and tankers that run into a hurdle each explode, two explosions in all, and the
        // player's car is untouched.
        Run("touch Enemy Hurdle", "touch Tanker Hurdle");
        Assert.Empty(Enemies());
        Assert.Equal(2, Tagged("Explosion").Count);
        Assert.True(Game.selectedcar.activeSelf);
    }

    [Theory]
    [InlineData("LaneRocket", "LaneRocket", 0)]
    [InlineData("Hurdle", "Hurdle", 90)]
    public void ALaneRocketOrAHurdleHidesTheCarAndOpensTheRespawnPrompt(string prefab, string tag, int power)
    {
        Race();
        var car = Game.selectedcar;
        Spawn(prefab);
        Run("touch " + tag);
        // A lane rocket drains power to 0. A hurdle takes only 10 but hides the car anyway. Both
        // slow time to 0.01 and show an interstitial.
        Assert.Equal(power, Power);
        Assert.False(car.activeSelf);
        Assert.True(Shown("RespawnPrompt"));
        Assert.Equal(0.01f, Time.timeScale);
        Assert.Contains("AdMob stand-in: interstitial " + AdsIdScript.m_androidAdmobInterstitalId, log);
    }

    [Fact]
    public void AFatalEnemyShotHidesTheCarAndRespawnBringsItBackAtFullPower()
    {
        PlayerPrefs.SetInt("Diamond", 5);
        Race();
        // The car is dragged off centre so that respawn's return to x 5 can be seen.
        Run("drag 9");
        Player.playerPower = 10;
        Spawn("EnemyShooter");
        Spawn("Hurdle", -100);
        Run("wait 0.1", "touch Rocket");
        Assert.False(Game.selectedcar.activeSelf);
        Assert.True(Shown("RespawnPrompt"));
        // Respawn spends all 5 diamonds. It brings the car back at x 5 with full power, clears the
        // hurdle placed at z -100 and restores full time.
        Run("release", "click Respawn");
        Assert.True(Game.selectedcar.activeSelf);
        Assert.Equal(100, Power);
        Assert.Equal(5, Game.selectedcar.transform.position.x);
        Assert.Equal(0, PlayerPrefs.GetInt("Diamond"));
        Assert.False(Shown("RespawnPrompt"));
        Assert.Empty(Tagged("HurdleGB"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WithTooFewDiamondsTheRespawnPromptStays()
    {
        PlayerPrefs.SetInt("Diamond", 4);
        Race();
        Spawn("LaneRocket");
        // Four diamonds are one short of the five that respawn costs, so the prompt stays up and
        // the car stays hidden.
        Run("touch LaneRocket", "click Respawn");
        Assert.True(Shown("RespawnPrompt"));
        Assert.False(Game.selectedcar.activeSelf);
        Assert.Equal("4", Text("Diamonds"));
    }

    [Fact]
    public void EachJobCompletesOnceWithItsTextRewardAndSavedFlag()
    {
        Race();
        // Twelve bullet touches with a fresh enemy every four give three kills, since the fourth
        // touch kills, as in the bonus test.
        for (int i = 0; i < 12; i++)
        {
            if (i % 4 == 0) Spawn("EnemyCar");
            Spawn("Bullet");
            Run("touch Bullet Enemy");
        }
        Spawn("Card");
        Spawn("Card");
        Spawn("LaneRocket");
        // Two cards complete the ace job and two Dodge touches the dodge job. The 23-second wait
        // passes both the 20-second and the 100-meter marks.
        Run("touch Card", "touch Card", "touch Dodge", "touch Dodge", "wait 23");
        Assert.Equal(new[] { "Alive", "Kill", "Distance", "Ace", "Dodge" }.Select(_ => "Completed"), new[] { "Alive", "Kill", "Distance", "Ace", "Dodge" }.Select(PlayerPrefs.GetString));
        Assert.Equal(new[] { "Successfully Stayed Alive For 20", "Killed 3 Successfully", "Covered 100 Meters Successfully", "Successfully Collected 2 In One race", "Successfully Dodged 2 From Near In One race" },
            new[] { Game.jobs.jobCompletedTime, Game.jobs.jobCompletedKill, Game.jobs.jobCompletedDistance, Game.jobs.jobCompletedAce, Game.jobs.jobCompletedDodge }.Select(t => t.text));
        Assert.All(Enumerable.Range(1, 5), i => Assert.True(Find("Tick" + i).activeSelf));
        // The five jobs give 25 diamonds and 500 cash between them. Each job's done banner has
        // gone by the end of the wait.
        Assert.Equal(25, PlayerPrefs.GetInt("Diamond"));
        Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
        Assert.Equal("25", Text("Diamonds"));
        Assert.DoesNotContain(new[] { "TimeJobDone", "KillJobDone", "DistanceJobDone", "AceJobDone", "DodgeJobDone" }, Shown);
    }

    [Fact]
    public void PauseResumeRestartAndMenu()
    {
        Race();
        Run("release", "click Pause");
        // Pause slows time to 0.0003, and pressing and releasing the pointer doesn't change it
        // while the pause panel is up.
        Assert.Equal(0.0003f, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        Run("press 5", "release");
        Assert.Equal(0.0003f, Time.timeScale);
        Run("click Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PausePanel"));
        var first = Game;
        // Restart shows loading for about two seconds, then builds a new GameManager.
        Run("click Pause", "click Restart", "wait 1.9");
        Assert.True(Shown("Loading"));
        Run("wait 0.1");
        Assert.NotSame(first, Game);
        Assert.False(Shown("Loading"));
        Run("click Pause", "click Menu", "wait 1.5");
        Assert.NotNull(Object.FindObjectOfType<MenuScript>());
        // Leaving for the menu from pause plays the video ad.
        Assert.Contains("Unity Ads stand-in: video ad", log);
    }

    [Fact]
    public void APassedRoadIsMovedFiftyBehindTheLastOne()
    {
        Race();
        // After two roads are passed, each is placed 50 behind the road that is then last: Road0
        // behind Road2, then Road1 behind Road0.
        Run("touch Road NoPlayer", "touch Road NoPlayer", "wait 1");
        Assert.Equal(Find("Road2").transform.position.z - 50, Find("Road0").transform.position.z, 3);
        Assert.Equal(Find("Road0").transform.position.z - 50, Find("Road1").transform.position.z, 3);
    }

    [Fact]
    public void ForwardAndBackwardTriggersClearWhatPassesThem()
    {
        Race();
        var bullet = Tagged("Bullet")[0];
        // The forward trigger removes bullets. The backward trigger removes enemies, cash and
        // rockets.
        Run("touch Bullet Forward");
        Assert.False(bullet);
        Spawn("EnemyCar");
        Spawn("Cash");
        Run("touch Enemy Backward", "touch Cash Backward");
        Assert.Empty(Enemies());
        Assert.Empty(Tagged("Cash"));
        Spawn("EnemyShooter");
        Run("wait 0.1", "touch Rocket Backward");
        Assert.Empty(Tagged("Rocket"));
    }

    [Fact]
    public void FlaresExplosionsHurdlesAndShotsRemoveThemselvesInTime()
    {
        Race();
        var bullet = Tagged("Bullet")[0];
        Spawn("Flare");
        Spawn("Explosion");
        Spawn("Hurdle");
        // A flare is gone by 1.1 seconds. An explosion outlasts 1.1 but not 3.1, and a hurdle
        // outlasts 3.1 but not 8.1.
        Run("wait 1.1");
        Assert.Empty(Tagged("Flare"));
        Assert.Single(Tagged("Explosion"));
        Run("wait 2");
        Assert.Empty(Tagged("Explosion"));
        Assert.Single(Tagged("HurdleGB"));
        Run("wait 5");
        Assert.Empty(Tagged("HurdleGB"));
        // The bullet fired at the race start outlasts all of these and is gone by about 10
        // seconds.
        Assert.True(bullet);
        Run("wait 2");
        Assert.False(bullet);
    }

    /// <summary>
    /// Any active object with a PowerScript counts as an enemy, whatever its tag.
    /// </summary>
    static List<GameObject> Enemies() => Engine.All().Where(g => g.activeInHierarchy && g.GetComponent<PowerScript>() != null).ToList();
}
