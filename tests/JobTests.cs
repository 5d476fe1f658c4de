using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job, through the example's scenes driven with input and steps.</summary>
public class JobTests
{
    static AlbusScript albus;

    static AlbusScript Level(string scene = "Niveau1")
    {
        Host.Boot(Scenes.BuildList);
        SceneManager.LoadScene(scene);
        Host.Step(2);
        return albus = Host.Find<AlbusScript>();
    }

    static void Hold(int steps, params string[] words)
    {
        Host.Hold(words);
        Host.Step(steps);
        Host.Hold();
    }

    /// <summary>Charges and releases the attack: a heavy one past a charge of 0.8, else a quick one.</summary>
    static void Strike(bool heavy)
    {
        Hold(heavy ? 45 : 5, "Attack");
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
        return GameObject.Find(name);
    }

    static float Health => Host.Get<ProgressBar>(albus, "pb").Val;
    static int Heard(string clip) => Host.Events.Count(e => e.StartsWith("sound: " + clip + " "));
    static Animator Anim(string name) => GameObject.Find(name).GetComponent<Animator>();
    static string Scene => SceneManager.GetSceneAt(0).name;

    [Fact]
    public void Walk_MovesBySpeedAndFlipsOnTurn()
    {
        Level();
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
        Hold(1, "Jump");
        Assert.True(albus.GetComponent<Rigidbody2D>().velocity.y > 9);
        Host.Step(5);
        float y = albus.transform.position.y;
        Hold(1, "Jump");
        Assert.Equal(1, Heard("jump"));
        Assert.True(albus.GetComponent<Rigidbody2D>().velocity.y < 9);
        Assert.True(albus.transform.position.y > y);
    }

    [Fact]
    public void Ladder_ClimbsWhileVerticalIsHeld()
    {
        Level();
        Put(GameObject.Find("Echelle"), 0, 1.5f);
        Hold(10, "Vertical=1");
        Assert.True(albus.OnLadder);
        Assert.Equal(0.8f, albus.transform.position.y, 2);
        Assert.True(GameObject.Find("Echelle").GetComponent<BoxCollider2D>().isTrigger);
        Hold(1);
        Assert.False(albus.OnLadder);
    }

    [Fact]
    public void Attack_QuickOrHeavyByCharge()
    {
        Level();
        Hold(10, "Attack");
        Assert.Equal(0.25f, Host.Get<PowerCharge>(albus, "powerCharge").Valeur, 3);
        Host.Step();
        Assert.True(albus.OnAttack0);
        Assert.Equal("Slash", Anim("Albus").triggers.Last());
        Host.Step(6);
        Assert.True(albus.OnAttack0);
        Host.Step(2);
        Assert.False(albus.OnAttack0);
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
        Object.Instantiate(Host.Get<GameObject>(Host.Find<Drone2>(), "bullet"), new Vector3(-50, 0, 0), Quaternion.identity).name = "Bullet";
        foreach (var (name, loss) in hazards)
        {
            GameObject hazard = Touch(name);
            Assert.Equal(before -= loss, Health);
            if (name == "Acid")
                Assert.Equal(hazard.transform.GetChild(0).position.x, albus.transform.position.x, 3);
            if (hazard)
                hazard.transform.position = new Vector3(-50, 0, 0);
            albus.transform.position = new Vector3(0, 0, 0);
            albus.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
        Assert.Null(GameObject.Find("Bullet"));
        Touch("LanceFlammes", 0);
        Host.Step(3);
        Assert.Equal(before - 1, Health);
        Assert.False(GameObject.Find("CanvasGameOver"));
        Touch("Fusion");
        Assert.True(Health <= 0);
        Assert.True(GameObject.Find("CanvasGameOver"));
        Host.Step();
        Assert.Null(GameObject.Find("Monstre"));
        Host.Step(145);
        Assert.Equal("Niveau1", Scene);
        Host.Step(10);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void Pickups_GemPotionBoosterAura()
    {
        Level();
        Hold(20, "Horizontal=1");
        Assert.Equal(1, albus.gems);
        Assert.Equal(1, Heard("gem"));
        Touch("Potion");
        Assert.Equal(150, Health);
        Touch("Booster");
        Assert.Equal(2, albus.boost);
        albus.boost = 5;
        Put(Object.Instantiate(GameObject.Find("Gem"), new Vector3(), Quaternion.identity), 0.3f).tag = "Booster";
        Host.Step(2);
        Assert.Equal(5, albus.boost);
        Touch("AuraDestruction");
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
        Hold(40, "Horizontal=1");
        Assert.Equal(2, albus.gems);
        Touch("Door");
        Host.Step(20);
        Assert.Equal("Menu", Scene);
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
        Assert.Equal(30 - 31 * 0.06f, monstre.transform.position.x, 3);
        Host.Step(30);
        Assert.True(monstre.GetComponent<SpriteRenderer>().flipX);
        Assert.True(monstre.transform.position.x > 27);
        Strike(true);
        Touch("Monstre");
        Assert.Equal(20, monstre.hp);
        Put(monstre.gameObject, 5);
        Host.Step(30);
        Strike(false);
        Touch("Monstre");
        Assert.Equal(17, monstre.hp);
        monstre.hp = 0;
        Host.Step(2);
        Assert.Null(GameObject.Find("Monstre"));
        Assert.Equal(1, Heard("boum"));
    }

    [Fact]
    public void Drone_StopsAndFiresAtTheHeroLosesHpAndExplodes()
    {
        Level();
        Drone2 drone = Host.Find<Drone2>();
        albus.transform.position = drone.transform.position + new Vector3(-2, 0, 0);
        Host.Step();
        float x = drone.transform.position.x;
        Assert.Equal("shoot", drone.GetComponent<Animator>().triggers.Single());
        Host.Step(48);
        Assert.Equal(x, drone.transform.position.x);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
        Host.Step(2);
        Assert.Equal(1, Heard("shoot"));
        GameObject bullet = GameObject.FindGameObjectsWithTag("Bullet").Single();
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < 0);
        Object.Destroy(bullet);
        albus.transform.position = new Vector3(0, 0, 0);
        Strike(true);
        Touch("Drone");
        Assert.Equal(20, drone.hp);
        drone.hp = 0;
        Host.Step(2);
        Assert.Null(GameObject.Find("Drone"));
        Assert.Equal(1, Heard("boum"));
    }

    [Fact]
    public void Bullet_GoneOnTheHeroOrAfter4s()
    {
        Level();
        GameObject prefab = Host.Get<GameObject>(Host.Find<Drone2>(), "bullet");
        Object.Instantiate(prefab, albus.transform.position + new Vector3(0.3f, 0, 0), Quaternion.identity);
        Object.Instantiate(prefab, new Vector3(-20, 5, 0), Quaternion.identity);
        Host.Step();
        Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
        Host.Step(198);
        Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
        Host.Step(2);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
    }
}
