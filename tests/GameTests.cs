using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test for each thing the scripts do, through the example's scenes driven with input and steps.</summary>
public class GameTests
{
    /// <summary>
    /// Set by Level, or by hand in Potion_StopsAlbusCollidingWithSpells; after a scene reload it
    /// still points at the old Albus, so tests that reload look Albus up again with Host.Find.
    /// </summary>
    static AlbusScript albus;

    static AlbusScript Level(string scene = "Niveau1")
    {
        Host.Boot(Scenes.BuildList);
        SceneManager.LoadScene(scene);
        // A scene load only takes effect at the end of a step, so Albus is looked up after
        // stepping.
        Host.Step(2);
        return albus = Host.Find<AlbusScript>();
    }

    static void Hold(int steps, params string[] words)
    {
        Host.Hold(words);
        Host.Step(steps);
        // Calling Host.Hold with no words ends the hold, so the steps that follow run without that
        // input.
        Host.Hold();
    }

    /// <summary>Charges and releases the attack: a heavy one past a charge of 0.8, else a quick one.</summary>
    static void Strike(bool heavy)
    {
        // Attack_QuickOrHeavyByCharge expects a charge of 0.25 after 10 held steps; 45 held steps
        // give the heavy blow and 5 the quick one.
        Hold(heavy ? 45 : 5, "Attack");
        // The step after the release, by which the attack has begun.
        Host.Step();
    }

    static GameObject Put(GameObject go, float dx, float dy = 0)
    {
        go.transform.position = albus.transform.position + new Vector3(dx, dy, 0);
        return go;
    }

    /// <summary>Moves the object against Albus and runs one step.</summary>
    static GameObject Touch(string name, float dx = 0.3f)
    {
        Put(GameObject.Find(name), dx);
        Host.Step();
        // Looked up again by name so that an object destroyed during the step gives null, which
        // callers test as false.
        return GameObject.Find(name);
    }

    /// <summary>A heavy blow from within reach costs the enemy 10 hp; at 0 it leaves its boum and is gone.</summary>
    static void HeavyBlowThenDeath(MonoBehaviour enemy, float hpAfterTheBlow)
    {
        Strike(true);
        Touch(enemy.gameObject.name, 0.9f);
        Assert.Equal(hpAfterTheBlow, Host.Get<float>(enemy, "hp"));
        // Two steps after hp is forced to 0 the enemy must be gone and exactly one boum sound
        // heard.
        Host.Set(enemy, "hp", 0f);
        Host.Step(2);
        Assert.Null(GameObject.Find(enemy.gameObject.name));
        Assert.Equal(1, Heard("boum"));
    }

    /// <summary>
    /// Albus' health is the Val of the ProgressBar held in its pb field.
    /// </summary>
    static float Health => Host.Get<ProgressBar>(albus, "pb").Val;
    /// <summary>
    /// The trailing space makes the clip name match whole, so "boum" does not also count a clip
    /// whose name only starts with it.
    /// </summary>
    static int Heard(string clip) => Host.Events.Count(e => e.StartsWith("sound: " + clip + " "));
    static Animator Anim(string name) => GameObject.Find(name).GetComponent<Animator>();
    static string Scene => SceneManager.GetSceneAt(0).name;

    [Fact]
    public void Walk_MovesBySpeedAndFlipsOnTurn()
    {
        Level();
        // Ten steps of Horizontal=1 must cover 0.8, or 0.08 a step; one step to the left then
        // turns Albus round and takes back one such step, to 0.72.
        Hold(10, "Horizontal=1");
        Assert.Equal(0.8f, albus.transform.position.x, 3);
        Assert.True(albus.transform.localScale.x > 0);
        Hold(1, "Horizontal=-1");
        Assert.True(albus.transform.localScale.x < 0);
        Assert.Equal(0.72f, albus.transform.position.x, 3);
    }

    [Fact]
    public void Jump_OnlyFromTheGround()
    {
        Level();
        // A jump from the ground gives an upward speed above 9.
        Hold(1, "Jump");
        Assert.True(albus.GetComponent<Rigidbody2D>().velocity.y > 9);
        Host.Step(5);
        float y = albus.transform.position.y;
        // Five steps later Albus is in the air: this second press must play no second jump sound
        // and give no new speed, while Albus still rises above where it was.
        Hold(1, "Jump");
        Assert.Equal(1, Heard("jump"));
        Assert.True(albus.GetComponent<Rigidbody2D>().velocity.y < 9);
        Assert.True(albus.transform.position.y > y);
    }

    [Fact]
    public void Ladder_ClimbsWhileVerticalIsHeld()
    {
        Level();
        // Echelle is placed 1.5 units above Albus.
        Put(GameObject.Find("Echelle"), 0, 1.5f);
        Hold(10, "Vertical=1");
        Assert.True(albus.OnLadder);
        // Ten held steps climb to y 0.8, 0.08 a step, the same rate as walking.
        Assert.Equal(0.8f, albus.transform.position.y, 2);
        Assert.True(GameObject.Find("Echelle").GetComponent<BoxCollider2D>().isTrigger);
        // One step with nothing held ends the ladder state.
        Hold(1);
        Assert.False(albus.OnLadder);
    }

    [Fact]
    public void Attack_QuickOrHeavyByCharge()
    {
        Level();
        Hold(10, "Attack");
        // Ten held steps give a PowerCharge Valeur of 0.25, under the 0.8 that the Strike helper
        // names for a heavy blow.
        Assert.Equal(0.25f, Host.Get<PowerCharge>(albus, "powerCharge").Valeur, 3);
        // Released, this charge gives the quick attack with the Slash trigger, which still runs 7
        // steps after the release and is over by the 9th.
        Host.Step();
        Assert.True(albus.OnAttack0);
        Assert.Equal("Slash", Anim("Albus").triggers.Last());
        Host.Step(6);
        Assert.True(albus.OnAttack0);
        Host.Step(2);
        Assert.False(albus.OnAttack0);
        // A 45-step charge gives the heavy attack with the Vlan trigger and the attack sound, over
        // within 20 steps of the release.
        Strike(true);
        Assert.True(albus.OnAttack);
        Assert.Equal("Vlan", Anim("Albus").triggers.Last());
        Assert.Equal(1, Heard("attack"));
        Host.Step(19);
        Assert.False(albus.OnAttack);
    }

    [Fact]
    public void Damage_FromEachHazardThenGameOver()
    {
        Level();
        float before = Health;
        (string name, float loss)[] hazards = { ("Monstre", 4), ("Piège", 3), ("Lave", 11), ("Acid", 30), ("Bullet", 13) };
        // A copy of the drone's bullet prefab, kept at x -50 until touched, renamed so Touch can
        // find it by name.
        Object.Instantiate(Host.Get<GameObject>(Host.Find<Drone2>(), "bullet"), new Vector3(-50, 0, 0), Quaternion.identity).name = "Bullet";
        foreach (var (name, loss) in hazards)
        {
            GameObject hazard = Touch(name);
            // Each loss is checked against the running total, so an extra or missing hit in any
            // earlier touch also fails here.
            Assert.Equal(before -= loss, Health);
            if (name == "Acid")
                Assert.Equal(hazard.transform.GetChild(0).position.x, albus.transform.position.x, 3);
            // A hazard that removed itself, such as the bullet (checked below), is null and
            // skipped; the others are moved to x -50.
            if (hazard)
                hazard.transform.position = new Vector3(-50, 0, 0);
            // Albus goes back to the origin, stopped, so each touch starts from the same place.
            albus.transform.position = new Vector3(0, 0, 0);
            albus.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
        Assert.Null(GameObject.Find("Bullet"));
        // LanceFlammes touched at dx 0, plus three steps, must cost exactly 1 without ending the
        // game.
        Touch("LanceFlammes", 0);
        Host.Step(3);
        Assert.Equal(before - 1, Health);
        Assert.False(GameObject.Find("CanvasGameOver"));
        // Fusion must take the rest of the health and bring up CanvasGameOver.
        Touch("Fusion");
        Assert.True(Health <= 0);
        Assert.True(GameObject.Find("CanvasGameOver"));
        Host.Step();
        Assert.Null(GameObject.Find("Monstre"));
        // After the game over the scene stays Niveau1 for 146 steps and is Menu within 10 more.
        Host.Step(145);
        Assert.Equal("Niveau1", Scene);
        Host.Step(10);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void Pickups_GemPotionBoosterAura()
    {
        Level();
        // Twenty steps to the right pick up one gem with its sound.
        Hold(20, "Horizontal=1");
        Assert.Equal(1, albus.gems);
        Assert.Equal(1, Heard("gem"));
        Touch("Potion");
        Assert.Equal(150, Health);
        Touch("Booster");
        // Touching the Booster sets boost to 2.
        Assert.Equal(2, albus.boost);
        albus.boost = 5;
        // A Gem copy retagged Booster, placed on Albus while boost is 5, must leave boost at 5.
        Put(Object.Instantiate(GameObject.Find("Gem"), new Vector3(), Quaternion.identity), 0.3f).tag = "Booster";
        Host.Step(2);
        Assert.Equal(5, albus.boost);
        Touch("AuraDestruction");
        // The aura turns on Albus' first child, which is still on 998 steps later and off by 1000.
        Assert.True(albus.transform.GetChild(0).gameObject.activeInHierarchy);
        Host.Step(998);
        Assert.True(albus.transform.GetChild(0).gameObject.activeInHierarchy);
        Host.Step(2);
        Assert.False(albus.transform.GetChild(0).gameObject.activeInHierarchy);
    }

    [Fact]
    public void Boost_CarriedThroughTheDoorIntoALevelWhoseNextLevelIsNot2()
    {
        Level();
        Touch("Booster");
        // With the booster taken, forty steps right bring the gems to 2, so the door then loads
        // Menu within 20 steps.
        Hold(40, "Horizontal=1");
        Assert.Equal(2, albus.gems);
        Touch("Door");
        Host.Step(20);
        Assert.Equal("Menu", Scene);
        // Loading Niveau2 must carry boost 2 into the new Albus, while loading Niveau1 starts it
        // at 1.
        SceneManager.LoadScene("Niveau2");
        Host.Step(2);
        Assert.Equal(2, Host.Find<AlbusScript>().boost);
        SceneManager.LoadScene("Niveau1");
        Host.Step(2);
        Assert.Equal(1, Host.Find<AlbusScript>().boost);
    }

    [Fact]
    public void Monstre_WalksTurnsAtWallsLosesHpAndDies()
    {
        Level();
        Monstre1Script monstre = Host.Find<Monstre1Script>();
        Host.Step(30);
        // The expected x works out to 30 - 1.86 = 28.14.
        Assert.Equal(30 - 31 * 0.06f, monstre.transform.position.x, 3);
        Host.Step(30);
        // By 60 more steps the monster has turned, with flipX set, and is still right of x 27.
        Assert.True(monstre.GetComponent<SpriteRenderer>().flipX);
        Assert.True(monstre.transform.position.x > 27);
        Strike(false);
        // The quick blow from 0.9 away must leave 27 hp.
        Touch("Monstre", 0.9f);
        Assert.Equal(27, monstre.hp);
        // Kept 15 units from Albus for 30 steps, then the heavy blow must take 27 hp to 17.
        Put(monstre.gameObject, 15);
        Host.Step(30);
        HeavyBlowThenDeath(monstre, 17);
    }

    [Fact]
    public void Drone_StopsAndFiresAtTheHeroLosesHpAndExplodes()
    {
        Level();
        Drone2 drone = Host.Find<Drone2>();
        // With Albus 2 to its left, the drone must set the shoot trigger in the first step.
        albus.transform.position = drone.transform.position + new Vector3(-2, 0, 0);
        Host.Step();
        float x = drone.transform.position.x;
        Assert.Equal("shoot", drone.GetComponent<Animator>().triggers.Single());
        // It then holds its x with no bullet for 49 steps; within 2 more exactly one bullet
        // appears with the shoot sound, moving left toward Albus.
        Host.Step(48);
        Assert.Equal(x, drone.transform.position.x);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
        Host.Step(2);
        Assert.Equal(1, Heard("shoot"));
        GameObject bullet = GameObject.FindGameObjectsWithTag("Bullet").Single();
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < 0);
        // The bullet is removed and Albus sent back to the origin before the heavy blow, which
        // must take the drone to 20 hp.
        Object.Destroy(bullet);
        albus.transform.position = new Vector3(0, 0, 0);
        HeavyBlowThenDeath(drone, 20);
    }

    [Fact]
    public void Bullet_GoneOnTheHeroOrAfter4s()
    {
        Level();
        GameObject prefab = Host.Get<GameObject>(Host.Find<Drone2>(), "bullet");
        // One bullet is made on Albus and one away at (-20, 5): the first is gone after one step,
        // while the second lasts 199 steps and is gone by 201.
        Object.Instantiate(prefab, albus.transform.position + new Vector3(0.3f, 0, 0), Quaternion.identity);
        Object.Instantiate(prefab, new Vector3(-20, 5, 0), Quaternion.identity);
        Host.Step();
        Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
        Host.Step(198);
        Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
        Host.Step(2);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
    }

    [Fact]
    public void Ghost_AppearsChasesStrikesLosesHpAndLeavesAGem()
    {
        Level();
        Ghost2 ghost = Host.Find<Ghost2>();
        // With Albus 4.5 to its left, the ghost must appear with its apparition sound in one step.
        albus.transform.position = ghost.transform.position + new Vector3(-4.5f, 0, 0);
        Host.Step();
        Assert.Equal(1, Heard("apparition"));
        Host.Step(36);
        // After 36 more steps the ghost must be closer than 4.5 to Albus.
        Assert.True(ghost.transform.position.x < albus.transform.position.x + 4.5f);
        Host.Step(60);
        // Within 60 more it strikes: a Vlan2 trigger and a Touché log line.
        Assert.Contains("Vlan2", ghost.GetComponent<Animator>().triggers);
        Assert.Contains("Debug.Log: Touché", Host.Events);
        // The ghost is kept 10 units off while the blow charges, then touched from 0.9; the heavy
        // blow must leave 22 hp.
        Put(ghost.gameObject, 10);
        Strike(true);
        Touch("Ghost", 0.9f);
        Assert.Equal(22, ghost.hp);
        // At hp 0 the ghost must be gone after one step, with three objects tagged Gem left.
        ghost.hp = 0;
        Host.Step();
        Assert.Null(GameObject.Find("Ghost"));
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Gem").Length);
    }

    [Fact]
    public void Dog_RunsLeapsCounterAttacksOnlyAnIdleHeroAndFreesTheGate()
    {
        Level();
        Dog dog = Host.Find<Dog>();
        albus.transform.position = dog.transform.position + new Vector3(5, 0, 0);
        // With Albus 5 to its right, the dog must set its Run parameter.
        Host.Step();
        Assert.Equal(true, dog.GetComponent<Animator>().parameters["Run"]);
        // With Albus 1.5 to the right and 1.5 up, the dog must leap with upward speed.
        albus.transform.position = dog.transform.position + new Vector3(1.5f, 1.5f, 0);
        Host.Step();
        Assert.True(dog.GetComponent<Rigidbody2D>().velocity.y > 0);

        // A fresh level for the counter-attack part.
        Level();
        dog = Host.Find<Dog>();
        Vector3 home = dog.transform.position;
        // Placed 0.6 from an Albus that has not attacked, the dog must answer with a single Vlan
        // trigger.
        Put(dog.gameObject, 0.6f);
        Host.Step();
        Assert.Equal("Vlan", dog.GetComponent<Animator>().triggers.Single());
        // From HP 20 the dog is sent home and given 50 steps, then met just after a quick and then
        // a heavy strike, each time expecting one Vlan trigger.
        Host.Set(dog, "HP", 20f);
        foreach (bool heavy in new[] { false, true })
        {
            dog.transform.position = home;
            Host.Step(50);
            Strike(heavy);
            Put(dog.gameObject, 0.6f);
            Host.Step();
            Assert.Equal("Vlan", dog.GetComponent<Animator>().triggers.Single());
        }
        // Within 100 more steps its HP must reach 0, Grille must be gone and one boum heard.
        Host.Step(100);
        Assert.Equal(0f, Host.Get<float>(dog, "HP"));
        Assert.Null(GameObject.Find("Grille"));
        Assert.Equal(1, Heard("boum"));
    }

    [Fact]
    public void Caisse_BreaksOnlyUnderAnAttack()
    {
        Level();
        // Touched without an attack, Caisse must stay in place.
        Assert.True(Touch("Caisse", 0));
        // Caisse is kept 3 units off while the quick blow charges.
        Put(GameObject.Find("Caisse"), 3);
        Strike(false);
        Touch("Caisse", 0);
        // One step after the touch under the blow it must be gone, with health unchanged at 150
        // and one boum heard.
        Host.Step();
        Assert.Null(GameObject.Find("Caisse"));
        Assert.Equal(150, Health);
        Assert.Equal(1, Heard("boum"));
    }

    [Fact]
    public void Boum_PlaysItsSoundWhenItAppears()
    {
        Level();
        // The boum prefab comes from the monster's boum field.
        Object.Instantiate(Host.Get<GameObject>(Host.Find<Monstre1Script>(), "boum"), new Vector3(), Quaternion.identity);
        Host.Step();
        Assert.Equal(1, Heard("boum"));
    }

    [Fact]
    public void Destroyer_RemovesWhateverEntersIt()
    {
        Level();
        // Moved to (20, -19.5), Ghost must be removed within one step.
        GameObject.Find("Ghost").transform.position = new Vector3(20, -19.5f, 0);
        Host.Step();
        Assert.Null(GameObject.Find("Ghost"));
    }

    [Fact]
    public void LanceFlammes_LightsBothFlamesInTurnThenRests()
    {
        Level();
        // Touched at dx 0; Albus then moves to (-2, 0).
        Transform lance = Touch("LanceFlammes", 0).transform;
        albus.transform.position = new Vector3(-2, 0, 0);
        // Right after the touch flame 0 burns, flame 1 does not yet, and the collider is off.
        Assert.True(lance.GetChild(0).gameObject.activeInHierarchy);
        Assert.False(lance.GetChild(1).gameObject.activeInHierarchy);
        Assert.False(lance.GetComponent<Collider2D>().enabled);
        // Flame 1 lights between 24 and 26 steps after the touch.
        Host.Step(23);
        Assert.False(lance.GetChild(1).gameObject.activeInHierarchy);
        Host.Step(2);
        Assert.True(lance.GetChild(1).gameObject.activeInHierarchy);
        // By 261 steps after the touch both flames are out and the collider is back on.
        Host.Step(235);
        Assert.False(lance.GetChild(0).gameObject.activeInHierarchy);
        Assert.False(lance.GetChild(1).gameObject.activeInHierarchy);
        Assert.True(lance.GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void Follow_StaysOnItsTargetOnceTouched()
    {
        Level();
        Hold(5, "Horizontal=1");
        // After five steps right Follow is still at x 18; once touched it must track Albus' x as
        // Albus walks left.
        Assert.Equal(18, GameObject.Find("Follow").transform.position.x);
        Touch("Follow", 0);
        Hold(5, "Horizontal=-1");
        Assert.Equal(albus.transform.position.x, GameObject.Find("Follow").transform.position.x);
    }

    [Fact]
    public void Door_OpensOnTheGemGoalAndLoadsScene0()
    {
        Level();
        // Touched before any gem, the door sets no trigger and no scene loads.
        Touch("Door");
        Host.Step(20);
        Assert.Empty(Anim("Door").triggers);
        Assert.Equal("Niveau1", Scene);
        // Door is moved 20 units right, and forty steps of walking must gather the gems and set
        // Unlocked.
        Put(GameObject.Find("Door"), 20);
        Hold(40, "Horizontal=1");
        Assert.Contains("Unlocked", Anim("Door").triggers);
        // Touched now it sets Open; the scene stays Niveau1 for 16 steps and is Menu within 3
        // more.
        Touch("Door");
        Assert.Contains("Open", Anim("Door").triggers);
        Host.Step(15);
        Assert.Equal("Niveau1", Scene);
        Host.Step(3);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void GemsUI_ShowsGemsOverGoal()
    {
        Level();
        Text text = GameObject.Find("GemsUI").transform.Find("Text").GetComponent<Text>();
        // The text is gems over goal: 0/2 at the start and 1/2 after twenty steps right.
        Assert.Equal("0/2", text.text);
        Hold(20, "Horizontal=1");
        Assert.Equal("1/2", text.text);
    }

    [Fact]
    public void End_LoadsScene0After4s()
    {
        Level("Fin");
        // Fin must hold for 197 steps after the load and give Menu by 202.
        Host.Step(195);
        Assert.Equal("Fin", Scene);
        Host.Step(5);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void LevelReset_ReloadsTheLoadedScene()
    {
        Level();
        Hold(10, "Horizontal=1");
        // After ten steps right, the click must reload Niveau1, giving two load events in all and
        // a new Albus back at x 0.
        Host.Find<LevelReset>().OnPointerClick(new PointerEventData());
        Host.Step();
        Assert.Equal(2, Host.Events.Count(e => e == "scene loaded: Niveau1"));
        Assert.Equal(0, Host.Find<AlbusScript>().transform.position.x);
    }

    [Fact]
    public void CameraSwitch_ActivatesTheNextOnlyAndWraps()
    {
        Host.Boot(Scenes.BuildList);
        Host.Step();
        CameraSwitch cameras = Host.Find<CameraSwitch>();
        Assert.Equal("Camera Left", cameras.text.text);
        // Each NextCamera shows the next of the three objects alone, and the third call wraps back
        // to the first, Camera Left.
        cameras.NextCamera();
        Assert.Equal("Camera Top", cameras.text.text);
        Assert.Equal(new[] { false, true, false }, cameras.objects.Select(o => o.activeInHierarchy));
        cameras.NextCamera();
        cameras.NextCamera();
        Assert.Equal("Camera Left", cameras.text.text);
        Assert.Equal(new[] { true, false, false }, cameras.objects.Select(o => o.activeInHierarchy));
    }

    [Fact]
    public void SceneAndURLLoader_LoadsWithTimeRunningAndOpensURLs()
    {
        Host.Boot(Scenes.BuildList);
        SceneAndURLLoader loader = Host.Find<SceneAndURLLoader>();
        // Opening a URL shows only as a URL opened event.
        loader.LoadURL("https://example.org");
        Assert.Contains("URL opened: https://example.org", Host.Events);
        // With time stopped, SceneLoad must set timeScale back to 1; the load shows after a step.
        Time.timeScale = 0;
        loader.SceneLoad("Niveau2");
        Assert.Equal(1, Time.timeScale);
        Host.Step();
        Assert.Equal("Niveau2", Scene);
    }

    [Fact]
    public void PlaceTargetWithMouse_PutsTheTargetOffTheSurfaceClicked()
    {
        Host.Boot(Scenes.BuildList);
        Host.Step();
        Transform target = Host.Find<PlaceTargetWithMouse>().transform;
        // Each click is applied in the step that follows it.
        Host.Click(10, 10);
        Host.Step();
        Assert.Equal(3, target.position.y);
        Host.Click(460, 330);
        Host.Step();
        Assert.Equal(new[] { 1f, 0.5f, -2.5f }, new[] { target.position.x, target.position.y, target.position.z });
    }

    [Fact]
    public void Potion_StopsAlbusCollidingWithSpells()
    {
        Host.Boot(Scenes.BuildList);
        // Loads Niveau1 without the Level helper and with one step, so albus is set by hand below.
        SceneManager.LoadScene("Niveau1");
        Host.Step();
        GameObject potion = GameObject.Find("Potion");
        // With Potion inactive, a Booster moved to layer 14 must still be taken.
        potion.SetActive(false);
        albus = Host.Find<AlbusScript>();
        GameObject.Find("Booster").layer = 14;
        Touch("Booster");
        Assert.Equal(2, albus.boost);
        // With Potion active, AuraDestruction on layer 14 must still exist after a touch and one
        // more step.
        potion.SetActive(true);
        GameObject.Find("AuraDestruction").layer = 14;
        Touch("AuraDestruction");
        Host.Step();
        Assert.True(GameObject.Find("AuraDestruction"));
    }
}
