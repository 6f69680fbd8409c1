// The three scenes, built in code as Unity would load them: the objects each holds, the project's
// components with their Inspector values, and each button wired to the handler it calls. A prefab
// is kept under the inactive Prefabs holder.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects when the scene loads. Helpers compose objects, components and
/// buttons, and each builder wires fields and handlers as they would be set in the Inspector.
/// </summary>
public static class Scenes
{
    // The scene's click sound, played by every button through its script's ButtonClick.
    static Action click;

    public static void Register()
    {
        // Each foreach pass has its own name and build variables, so every registered lambda keeps
        // its own scene rather than the last one.
        foreach (var (name, build) in new (string, Action)[] { ("Menu", Menu), ("GamePlay", GamePlay), ("GameOver", GameOver) })
        {
            SceneManager.Register(name, () =>
            {
                Debug.Log("-- scene " + name + " --");
                build();
            });
        }
    }

    /// <summary>
    /// Position is local to the parent and y is always 0. The parent is set before the position, so
    /// x and z are offsets from it. The tag defaults to Untagged, which Commands.Show leaves out of
    /// its world count.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged", float x = 0, float z = 0)
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, 0, z);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Each call makes a fresh object for one component and returns the component, not the object.
    /// </summary>
    static T With<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = With<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The handler replaces onClick outright. It reads click when clicked, not when built, so it
    /// plays the sound of whichever builder ran last, which is the open scene's.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, Action handler, bool active = true)
    {
        var g = Obj(name, parent, active);
        g.AddComponent<Button>().onClick = () =>
        {
            click();
            handler();
        };
        return g;
    }

    /// <summary>
    /// The dialog starts hidden with one button. Callers may add more, as the Unlock dialog's No
    /// shows.
    /// </summary>
    static GameObject Dialog(string name, GameObject parent, string button, Action handler)
    {
        var dialog = Obj(name, parent, false);
        Btn(button, dialog, handler);
        return dialog;
    }

    // A buy button: its click buys through the store stand-in, which answers one handler or the other.
    static GameObject Store(string name, GameObject parent, string product, Action done, Action failed)
    {
        // Declared before the button because the click lambda needs it while the component is
        // added afterwards. The lambda reads the variable at click time, by which point it is set.
        StoreButton store = null;
        var g = Btn(name, parent, () => store.Purchase());
        store = g.AddComponent<StoreButton>();
        store.productId = product;
        // Unless StoreButton.AnswerPaid(true) has been called, a click reaches onPurchaseFailed.
        store.onPurchaseComplete = done;
        store.onPurchaseFailed = failed;
        return g;
    }

    static AudioSource Sound(string name, string tag = "Untagged") => Obj(name, tag: tag).AddComponent<AudioSource>();

    static void Menu()
    {
        var menu = With<MenuScript>("MenuScript");
        menu.menuSound = Sound("MenuMusic");
        var clickSound = Sound("ClickSound");
        // Must be set before any button is clicked, since every Btn handler calls click first.
        click = () => menu.ButtonClick(clickSound);
        var canvas = Obj("Canvas");

        menu.Menu = Obj("Menu", canvas);
        Btn("Play", menu.Menu, menu.Play);
        Btn("Settings", menu.Menu, menu.Setting);
        Btn("RateUs", menu.Menu, menu.RateUs);
        Btn("MoreApps", menu.Menu, menu.MoreApps);

        // Settings opens hidden. Of the sound pair, only Soundoff starts shown.
        var sett = menu.Sett = Obj("Sett", canvas, false);
        menu.Soundon = Btn("Soundon", sett, menu.TurnSoundon, false);
        menu.Soundoff = Btn("Soundoff", sett, menu.TurnSoundOff);
        Btn("ButtonMove", sett, menu.ButtonMove);
        Btn("Steering", sett, menu.Steering);
        menu.bmove = Obj("bmove", sett, false);
        menu.Steer = Obj("Steer", sett);
        // Close needs no script method; it only hides the panel.
        Btn("Close", sett, () => sett.SetActive(false));

        menu.exitDialogue = Obj("exitDialogue", canvas, false);
        Btn("Yes", menu.exitDialogue, menu.Exit);
        Btn("No", menu.exitDialogue, menu.NotExit);

        var vehicle = menu.Vehicle = Obj("Vehicle", canvas, false);
        // A root object that starts inactive, so its VehicleScript gets no Awake or Start until
        // something activates it.
        var vehicleScript = Obj("Vehicle_Script", null, false);
        var cars = vehicleScript.AddComponent<VehicleScript>();
        menu.Vehicle_Script = cars.Vehicle_Script = vehicleScript;
        cars.Menu = menu.Menu;
        cars.Vehicle = vehicle;
        // Prices are indexed like Cars and specs, all six long: Car1 is free and Car6 costs 2500.
        cars.prices = new[] { 0, 500, 1000, 1500, 2000, 2500 };
        cars.Cars = Enumerable.Range(1, 6).Select(i => Obj("Car" + i, vehicle)).ToArray();
        // Text for i = 3 is "Car 3: speed 160, armour 30".
        cars.specs = Enumerable.Range(1, 6).Select(i => Label("Spec" + i, vehicle, "Car " + i + ": speed " + (100 + 20 * i) + ", armour " + (10 * i)).gameObject).ToArray();
        // Arrows[0] is Right and Arrows[1] is Left.
        cars.Arrows = new[] { Btn("Right", vehicle, cars.RightButtonFun), Btn("Left", vehicle, cars.LeftButtonFun) };
        cars.Earning = Label("Earning", vehicle);
        cars.Cash = Label("Cash", vehicle, "0$");
        cars.lockedImage = Obj("lockedImage", vehicle, false);
        cars.buyButton = Btn("Buy", vehicle, cars.BuyButton, false);
        Btn("Next", vehicle, cars.Next);
        Btn("Back", vehicle, cars.Back);
        cars.unlockAllCarHelpers = Store("UnlockAllCars", vehicle, "unlock all cars", cars.PurchaseSuccessful, cars.PurchaseUnSuccessful);
        cars.purchaseDone = Dialog("purchaseDone", vehicle, "CloseDone", cars.DisablePurchaseDialogue);
        cars.purchasefail = Dialog("purchasefail", vehicle, "CloseFail", cars.DisablePurchaseDialogue);
        cars.Unlock = Dialog("Unlock", vehicle, "Yes", cars.Yes);
        // Adds No inside the Unlock dialog, beside its Yes.
        Btn("No", cars.Unlock, cars.NO);
        cars.BuyPannel = Dialog("BuyPannel", vehicle, "OK", cars.OK);

        var level = Obj("Level", canvas, false);
        var helpers = level.AddComponent<LevelScript>();
        // The car panel and the helper panel refer to the same Level object.
        cars.Level = helpers.Level = level;
        helpers.Vehicle = vehicle;
        helpers.Vehicle_Script = vehicleScript;
        // Each button passes its own ship name, in the order Missle, Shooter.
        helpers.shipsButtons = new[] { "Missle", "Shooter" }.Select(ship => Btn(ship, level, () => helpers.UnLockCarHelpers(ship))).ToArray();
        Btn("Next", level, helpers.Next);
        Btn("Back", level, helpers.Back);
        helpers.unlockAllCarHelpers = Store("UnlockHelpers", level, "unlock all helpers", helpers.PurchaseSuccessful, helpers.PurchaseUnSuccessful);
        helpers.purchaseDone = Dialog("purchaseDone", level, "CloseDone", helpers.DisablePurchaseDialogue);
        helpers.purchasefail = Dialog("purchasefail", level, "CloseFail", helpers.DisablePurchaseDialogue);

        // One Loading object is shared by all three scripts.
        menu.Loading = cars.Loading = helpers.Loading = Obj("Loading", canvas, false);
    }

    static void GamePlay()
    {
        var game = With<GameManager>("GameManager");
        game.speedOfGame = 20;
        game.gamePlaySound = Sound("GamePlayMusic");
        game.buttonSound = Sound("ButtonSound");
        var clickSound = Sound("ClickSound");
        click = () => game.ButtonClick(clickSound);
        // Tagged MainCamera so Camera.main finds it.
        Obj("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        // Not kept in a field; code that needs it can find it by its tag.
        Sound("Blast", "Blast");
        var bulletSound = Sound("BulletSound", "BulletSound");

        // Templates are active themselves but asleep under this inactive holder. Instantiate
        // copies a template's own active flag to a new root, so each copy comes out active and
        // wakes.
        var prefabs = Obj("Prefabs", active: false);
        GameObject Removed(string name, string tag)
        {
            var g = Obj(name, prefabs, tag: tag);
            g.AddComponent<Destroy>();
            return g;
        }
        var explosion = Removed("Explosion", "Explosion");
        // Shares the Explosion tag with the plain explosion.
        var tankerExplosion = Removed("TankerExplosion", "Explosion");
        var flare = Removed("Flare", "Flare");
        // Each projectile template carries the same hit effects. It is a trigger unless told
        // otherwise.
        GameObject Shot(string tag, bool trigger = true)
        {
            var g = Obj(tag, prefabs, tag: tag);
            var hit = g.AddComponent<ParticleSpawnerBulletHit>();
            hit.explosionParticle = explosion;
            hit.tankerExplosion = tankerExplosion;
            hit.flareParticle = flare;
            g.AddComponent<Rigidbody>();
            g.AddComponent<Collider>().isTrigger = trigger;
            return g;
        }
        var bullet = Shot("Bullet");
        var missile = Shot("CarMissle");
        var enemyShot = Shot("Rocket");
        // Not a trigger, so a contact with another non-trigger collider sends OnCollisionEnter
        // instead of OnTriggerEnter.
        var laneRocket = Shot("LaneRocket", false);
        // A child of the rocket template, so every rocket copy brings its own trigger zone.
        var dodge = Obj("DodgeZone", laneRocket, tag: "Dodge");
        dodge.AddComponent<Collider>().isTrigger = true;
        dodge.AddComponent<DodgeMissle>();
        var hurdle = Removed("Hurdle", "HurdleGB");
        hurdle.AddComponent<ObjectsMovements>();
        // The hurdle's collider and its hit effects sit on this child, tagged Hurdle. The Destroy
        // on the parent gets no explosion fields.
        var block = Obj("Block", hurdle, tag: "Hurdle");
        block.AddComponent<Collider>().isTrigger = true;
        var blockHit = block.AddComponent<Destroy>();
        blockHit.explosionParticle = explosion;
        blockHit.tankerExplosion = tankerExplosion;
        // Five bonus templates, one per tag. Each is a trigger that moves at 20.
        var bonuses = new[] { "Cash", "Card", "Health", "Ship1", "Ship2" }.Select(tag =>
        {
            var g = Obj(tag, prefabs, tag: tag);
            g.AddComponent<Collider>().isTrigger = true;
            g.AddComponent<ObjectsMovements>().moveSpeed = 20;
            return g;
        }).ToArray();
        GameObject Enemy(string name, string tag, int hits)
        {
            var g = Obj(name, prefabs, tag: tag);
            g.AddComponent<ObjectsMovements>();
            g.AddComponent<Rigidbody>();
            // The collider sits on a child, while the Rigidbody is on the enemy root. A collision
            // with the body therefore reports the root, because Contact walks up to the Rigidbody.
            Obj("Body", g, tag: tag).AddComponent<Collider>();
            var power = g.AddComponent<PowerScript>();
            power.powerHit = hits;
            power.explosion = tag == "Tanker" ? tankerExplosion : explosion;
            power.bonuses = bonuses;
            // The bar and its fill are children, so a copy's fields are remapped to its own bar,
            // not the template's.
            power.powerSlider = With<Slider>("PowerBar", g);
            power.sliderFillColor = With<Image>("Fill", g);
            return g;
        }
        // Built like the others, then given guns; it is also the third entry of enemyCar.
        var shooter = Enemy("EnemyShooter", "Enemy", 3);
        var shooting = shooter.AddComponent<EnemyShootingCars>();
        shooting.bullets = enemyShot;
        shooting.bulletSpawnPoint = Obj("Gun", shooter, z: 3).transform;
        shooting.bulletSpawnTime = 1.5f;
        shooting.bulletSpeed = 250000;

        var spawner = With<EnemyCarsSpawning>("EnemyCarsSpawning");
        spawner.enemyCar = new[] { Enemy("EnemyCar", "Enemy", 3), Enemy("Tanker", "Tanker", 5), shooter };
        // Enemies appear at x 5, z -150. The pool object sits aside at x 40.
        spawner.spawnPoint = Obj("EnemySpawnPoint", x: 5, z: -150).transform;
        spawner.enemyCarSpawnPointPooling = Obj("EnemyPool", x: 40).transform;
        spawner.carSpawnTime = 2;

        var rockets = With<LaneRocketSpawning>("LaneRocketSpawning");
        // Lanes sit 5 apart: x = -2, 3, 8, 13 for i = 0 to 3. Each rocket spawn matches its lane
        // at z -150.
        rockets.lanes = Enumerable.Range(0, 4).Select(i => Obj("Lane" + i, x: -2 + 5 * i)).ToArray();
        rockets.rocketSpawning = Enumerable.Range(0, 4).Select(i => Obj("RocketSpawn" + i, x: -2 + 5 * i, z: -150)).ToArray();
        rockets.rocket = laneRocket;
        rockets.rocketSpeed = 250000;
        rockets.hurdleSpawning = new[] { hurdle };
        rockets.hurdleTransform = new[] { Obj("HurdleSpawn", x: 5, z: -150).transform };

        var pooling = With<ObjectPooling>("ObjectPooling");
        pooling.timeForNextSpawn = 1;
        // The same array is given to pooling and game. Roads sit at z 0, -50 and -100, each with
        // an end trigger 25 further along its own z.
        pooling.roads = game.roads = Enumerable.Range(0, 3).Select(i =>
        {
            var road = Obj("Road" + i, tag: "Road", z: -50 * i);
            road.AddComponent<ObjectsMovements>();
            var end = Obj("RoadEnd", road, tag: "Road", z: 25);
            end.AddComponent<Collider>().isTrigger = true;
            end.AddComponent<RoadTrigger>();
            return road;
        }).ToArray();
        // The tag equals the name, and only NoPlayer lacks a Destroy.
        foreach (var (name, z) in new[] { ("NoPlayer", 10f), ("Forward", -200f), ("Backward", 20f) })
        {
            var trigger = Obj(name, tag: name, z: z);
            trigger.AddComponent<Collider>().isTrigger = true;
            if (name != "NoPlayer") trigger.AddComponent<Destroy>();
        }

        var canvas = Obj("Canvas");
        game.timeText = Label("Time", canvas);
        game.playerDistance = Label("Distance", canvas);
        game.playerMoney = Label("Cash", canvas, "0");
        game.aceCollected = Label("Aces", canvas, "0");
        game.diamondText = Label("Diamonds", canvas);
        var powerBar = With<Slider>("PowerBar", canvas);
        powerBar.maxValue = 100;
        var fill = With<Image>("Fill", powerBar.gameObject);
        var panel = With<Image>("Jobs", canvas);
        // Jobs is a plain object, not a component, so it gets no messages from the engine. Its
        // five labels and five ticks are children of the Jobs panel. jobNames starts as five null
        // entries.
        var jobs = game.jobs = new Jobs
        {
            jobCompleteSound = Sound("JobCompleteSound"),
            jobDescriptionBackground = panel,
            jobDiscription = Enumerable.Range(1, 5).Select(i => Label("Job" + i, panel.gameObject)).ToArray(),
            checkImage = Enumerable.Range(1, 5).Select(i => Obj("Tick" + i, panel.gameObject)).ToArray(),
            jobNames = new string[5],
            timeJob = 20,
            enemiesToBeKill = 3,
            distanceToBeCovered = 100,
            aceToBeCollected = 2,
            dodgeMissles = 2,
        };
        // Each job-done text starts hidden, with an Animator. Both the text and its object are
        // stored.
        Text Done(string name)
        {
            var g = Obj(name, canvas, false);
            g.AddComponent<Animator>();
            return g.AddComponent<Text>();
        }
        jobs.jobCompletedTimeAnimation = (jobs.jobCompletedTime = Done("TimeJobDone")).gameObject;
        jobs.jobCompletedKillAnimation = (jobs.jobCompletedKill = Done("KillJobDone")).gameObject;
        jobs.jobCompletedDistanceAnimation = (jobs.jobCompletedDistance = Done("DistanceJobDone")).gameObject;
        jobs.jobCompletedAceAnimation = (jobs.jobCompletedAce = Done("AceJobDone")).gameObject;
        jobs.jobCompletedDodgeAnimation = (jobs.jobCompletedDodge = Done("DodgeJobDone")).gameObject;
        Btn("Pause", canvas, game.Pause_Fun);
        game.pausepannel = Obj("PausePanel", canvas, false);
        Btn("Resume", game.pausepannel, game.Resume_Fun);
        Btn("Restart", game.pausepannel, game.Restart_Fun);
        Btn("Menu", game.pausepannel, game.Menu_Fun);
        var prompt = Obj("RespawnPrompt", canvas, false);
        game.resumeText = Label("ResumeText", prompt, "Respawn for diamonds:");
        game.diamondTextForReSapwn = Label("RespawnCost", prompt);
        Btn("Respawn", prompt, game.HasResume);
        Btn("Finish", prompt, game.LevelComplete);
        Btn("GiveUp", prompt, game.LevelFailed);
        game.Loading = Obj("Loading", canvas, false);

        // The six cars share these three sounds.
        AudioSource moneySound = Sound("MoneySound"), healthSound = Sound("HealthSound"), shipSound = Sound("ShipSound");
        game.car = Enumerable.Range(1, 6).Select(i =>
        {
            // All six cars start inactive, at x 5 with the Player tag. Touch and Commands.Find
            // need an active collider, so only a car that is turned on can be touched.
            var car = Obj("Car" + i, null, false, "Player", 5);
            Obj("Odometer", car).AddComponent<ObjectsMovements>().moveSpeed = 10;
            var player = car.AddComponent<PlayerCar>();
            var hits = car.AddComponent<Destroy>();
            hits.explosionParticle = explosion;
            hits.tankerExplosion = tankerExplosion;
            car.AddComponent<Rigidbody>();
            car.AddComponent<Collider>();
            player.playerPowerSlider = powerBar;
            player.sliderFillColor = fill;
            player.bulletSound = bulletSound;
            player.moneySound = moneySound;
            player.healthSound = healthSound;
            player.shipSound = shipSound;
            player.bullets = bullet;
            player.missles = missile;
            player.muzzleFlash = With<Image>("MuzzleFlash", car, false);
            player.bulletSpawnPoint = Obj("Gun", car, z: -3);
            var missleShip = Obj("MissleShip", car, false, x: -4);
            var shooterShip = Obj("ShooterShip", car, false, x: 4);
            // Index 0 is the missile ship at x -4 and index 1 is the shooter ship at x 4. Both
            // start hidden.
            player.misslesHelper = new[] { missleShip, shooterShip };
            player.misslesSpawnPoint = new[] { Obj("Launcher", missleShip, z: -2) };
            player.misslesBulletSpawnPoint = new[] { Obj("Gun", shooterShip, z: -2) };
            // The shooter ship's gun is turned 180 degrees about y.
            player.misslesBulletSpawnPoint[0].transform.rotation = Quaternion.Euler(0, 180, 0);
            player.bulletSpeed = -250000;
            player.missleBulletSpeed = -250000;
            player.timeForNextBullet = 0.25f;
            player.timeForMuzzleFlash = 0.1f;
            player.timeForMissleShoot = 1;
            player.tilt = 5;
            return car;
        }).ToArray();
    }

    static void GameOver()
    {
        var script = With<GameOverScript>("GameOverScript");
        var clickSound = Sound("ClickSound");
        click = () => script.ButtonClick(clickSound);
        var canvas = Obj("Canvas");
        // Three hidden panels, each with Menu and Restart. Next goes only on Completed, at index
        // 0.
        script.Pannels = new[] { "Completed", "TimeUp", "Other" }.Select(name =>
        {
            var panel = Obj(name, canvas, false);
            Btn("Menu", panel, script.Main_Menu);
            Btn("Restart", panel, script.Restart);
            return panel;
        }).ToArray();
        Btn("Next", script.Pannels[0], script.Next);
        script.earning = Label("Earning", canvas);
        script.time = Label("Time", canvas);
        script.Loading = Obj("Loading", canvas, false);
    }
}
