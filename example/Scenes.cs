/*
 * Builds every scene in code when Host loads it, pairing each scene name with a method that
 * creates its objects. Make, Box and Body create objects, 2D colliders and rigid bodies, and Add
 * attaches a script and fills its serialized fields by name. Many objects are looked up again with
 * GameObject.Find, so each must be made before its lookup. Host.Prefab takes templates out of the
 * scene, so they appear only as copies. Both levels share one layout and differ only in the value
 * given to the door.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.SceneUtils;

/// <summary>
/// The scenes as the scene files would hold them, built from the project's own classes: objects,
/// components and serialized fields. Art is left out; sounds are named placeholders.
/// Layers: 8 ground and walls, 9 ladders, 12 Albus, 13 flames, 14 spells, 16 enemies and bullets.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Masks below are built as 1 &lt;&lt; layer; for example, Ground gives 256.
    /// </summary>
    const int Ground = 8, Ladder = 9, AlbusLayer = 12, Flames = 13, Spell = 14, Enemies = 16;

    /// <summary>
    /// The array position is the build index: Niveau1 hands its door 2 and Niveau2 hands 3 as
    /// nextLevel, which are the positions of Niveau2 and Fin.
    /// </summary>
    public static readonly (string, Action)[] BuildList =
    {
        ("Menu", Menu),
        ("Niveau1", () => Niveau(2)),
        ("Niveau2", () => Niveau(3)),
        ("Fin", Fin),
    };

    static void Menu()
    {
        Add<SceneAndURLLoader>(Make("Loader", 0, 0));
        // Find needs the Loader made on the line before, since PauseMenu is made as its child.
        Add<PauseMenu>(Make("PauseMenu", 0, 0, parent: GameObject.Find("Loader")));
        GameObject[] cameras = { Make("Camera Left", -5, 0), Make("Camera Top", 0, 5), Make("Camera Right", 5, 0) };
        // Only Camera Left starts active; the other two are inactive.
        cameras[1].SetActive(false);
        cameras[2].SetActive(false);
        Text name = Make("CameraName", 0, 0).AddComponent<Text>();
        Add<CameraSwitch>(Make("CameraSwitch", 0, 0), "objects", cameras, "text", name);
        // Tagged MainCamera so Camera.main finds it, and set at z = -10 so its screen rays, which
        // run along +z, start in front of the box at z = 0.
        Make("Main Camera", 0, 0, "MainCamera").AddComponent<Camera>().transform.localPosition = new Vector3(0, 0, -10);
        Make("Box", 0, 0).AddComponent<BoxCollider>().size = new Vector3(4, 2, 2);
        Add<PlaceTargetWithMouse>(Make("Target", 0, 3));
    }

    static void Niveau(int nextLevel)
    {
        // Centred at x = 95 and 220 wide, the ground spans x from -15 to 205, with its top at y =
        // -0.5, where the groundCheck children of Albus and the enemies sit.
        Box(Make("Ground", 95, -1, layer: Ground), 220, 1);
        foreach (float x in new float[] { 26, 36, 41, 51, 72 })
            Box(Make("Wall", x, 0, layer: Ground), 1, 1);
        // This gate is later handed to the Dog as its Porte field.
        GameObject gate = Make("Grille", 95, 0.5f, layer: Ground);
        Box(gate, 1, 2);

        GameObject albus = Make("Albus", 0, 0, "Player", AlbusLayer);
        Body(albus);
        Box(albus, 0.5f, 1);
        albus.AddComponent<Animator>();
        albus.AddComponent<AudioSource>();
        // A child of Albus on the spell layer: a 3 by 2 trigger tagged DestroyAll that starts
        // inactive.
        GameObject aura = Make("Aura", 0, 0, "DestroyAll", Spell, albus);
        Box(aura, 3, 2, true);
        aura.SetActive(false);
        GameObject canvas = Make("CanvasGameOver", 0, 0);
        Add<GameOverScript>(canvas, "tags", new[] { "Character", "Bullet" });
        canvas.SetActive(false);
        // Fields are set in pair order. The bars are separate objects with an Image each, which
        // ProgressBar and PowerCharge fetch in Start.
        Add<AlbusScript>(albus,
            "groundCheck", Make("groundCheck", 0, -0.5f, parent: albus).transform, "theGround", (LayerMask)(1 << Ground),
            "LadderCheck", Make("LadderCheck", 0, 0, parent: albus).transform, "theLadderGround", (LayerMask)(1 << Ladder),
            "pb", Add<ProgressBar>(Bar("HealthBar")), "powerCharge", Add<PowerCharge>(Bar("PowerCharge")),
            "CanvasGameOver", canvas, "sndAttack0", Sound("attack0"), "sndAttack", Sound("attack"), "sndGem", Sound("gem"),
            "sndPotion", Sound("potion"), "sndJump", Sound("jump"), "sndHurt", Sound("hurt"));

        Box(Make("Echelle", -4, 1.5f, "Echelle", Ladder), 1, 4);
        foreach (float x in new float[] { 2, 3 })
            Box(Make("Gem", x, 0, "Gem"), 0.5f, 0.5f);
        Potion(5);
        Box(Make("Booster", 16, 0, "Booster"), 0.5f, 0.5f);
        Box(Make("AuraDestruction", -2, 0, "AuraDestruction"), 0.5f, 0.5f);
        Box(Make("Piège", -8, 0, "Piège"), 1, 1);
        Box(Make("Acid", -10, -0.25f, "Acid"), 1, 0.5f);
        // Retour is looked up under Acid, so it must follow it; its local (3.5, 0.25) under Acid
        // at (-10, -0.25) puts it at world (-6.5, 0).
        Make("Retour", 3.5f, 0.25f, parent: GameObject.Find("Acid"));
        Box(Make("Lave", -12, 0, "Lave"), 1, 1, true);
        Box(Make("Fusion", -14, 0, "Fusion"), 1, 1, true);

        GameObject lance = Make("LanceFlammes", 10, 0, layer: Flames);
        Box(lance, 1, 1, true);
        // Two inactive flame triggers at local x 0 and 1 under the thrower, so world x 10 and 11.
        for (int i = 0; i < 2; i++)
        {
            GameObject flame = Make("Flamme", i, 0, "LanceFlamme", Flames, lance);
            Box(flame, 1, 1, true);
            flame.SetActive(false);
        }
        lance.AddComponent<LanceFlammes>();

        // Potion(0) first makes a scene object, then Prefab removes it from the scene, leaving it
        // only as the crate's potion template.
        GameObject potion = Host.Prefab(Potion(0));
        GameObject boum = Make("Boum", 0, 0);
        boum.AddComponent<AudioSource>();
        // The explosion object becomes a template, shared by the crate and the enemies below.
        Host.Prefab(Add<Boum>(boum, "sndBoum", Sound("boum")).gameObject);
        GameObject caisse = Make("Caisse", 14, 0);
        Box(caisse, 1, 1, true);
        Add<Caisse>(caisse, "potion", potion, "explosion", boum);
        Add<Follow>(Make("Follow", 18, 0), "followTarget", albus);
        // Found by the name given on the line above.
        Box(GameObject.Find("Follow"), 0.5f, 0.5f, true);
        GameObject door = Make("Door", 20, 0);
        Box(door, 1, 1, true);
        door.AddComponent<Animator>();
        Add<Porte>(door, "Objectif", 2f, "nextLevel", nextLevel);
        GameObject gemsUI = Make("GemsUI", 0, 0);
        Make("Text", 0, 0, parent: gemsUI).AddComponent<Text>();
        gemsUI.AddComponent<GemsUI>();
        Add<LevelReset>(Make("Reset", 0, 0));
        // A 300 wide trigger far below the level, spanning x from -55 to 245.
        Box(Make("Destroyer", 95, -20), 300, 2, true).gameObject.AddComponent<Destroyer>();

        // Covers both ground and Albus: 256 | 4096 = 4352.
        LayerMask sight = (1 << Ground) | (1 << AlbusLayer);
        // Check finds the enemy by name; this works because Enemy(...) is the earlier argument, so
        // it runs first. Monstre gets the ground mask as Robot, where the other enemies get sight.
        Add<Monstre1Script>(Enemy("Monstre", 30, 1), "groundCheck", Check("Monstre"), "theGround", (LayerMask)(1 << Ground), "Robot", (LayerMask)(1 << Ground), "boum", boum);
        GameObject bullet = Make("Bullet", 0, 0, "Bullet", Enemies);
        // Zero gravity keeps the bullet template from falling.
        Body(bullet).gravityScale = 0;
        Box(bullet, 0.2f, 0.2f);
        Host.Prefab(bullet.AddComponent<Bullet>().gameObject);
        Add<Drone2>(Enemy("Drone", 45, 1), "groundCheck", Check("Drone"), "theGround", (LayerMask)(1 << Ground), "Robot", sight,
            "bullet", bullet, "boum", boum, "sndShoot", Sound("shoot"));
        // A second Gem, taken out of the scene as a template and given to the ghost.
        GameObject gem = Host.Prefab(Box(Make("Gem", 0, 0, "Gem"), 0.5f, 0.5f).gameObject);
        GameObject ghost = Enemy("Ghost", 60, 1);
        Make("Collider", 0, 0, parent: ghost);
        Add<Ghost2>(ghost, "target", albus, "groundCheck", Check("Ghost"), "theGround", (LayerMask)(1 << Ground), "Himself", sight,
            "boum", boum, "gem", gem, "sndApparition", Sound("apparition"));
        GameObject dog = Enemy("Dog", 80, 2);
        // At half scale, the groundCheck's local y of -1 lands at world -0.5, on the ground's top.
        dog.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        Make("Collider", 0, 0, parent: dog);
        Add<Dog>(dog, "groundCheck", Check("Dog"), "theGround", (LayerMask)(1 << Ground), "Himself", sight,
            "Porte", gate, "explode", boum);
    }

    static void Fin()
    {
        Make("End", 0, 0).AddComponent<End>();
    }

    /// <summary>An enemy standing on the ground: a solid box, a larger trigger for the hero's blows, and its groundCheck at its feet.</summary>
    static GameObject Enemy(string name, float x, float size)
    {
        // Tagged Character on the enemies layer, the same layer as the bullets.
        GameObject go = Make(name, x, 0, "Character", Enemies);
        Body(go);
        Box(go, size, size);
        // For size 1, the trigger is 1.6 by 1.2 around the 1 by 1 solid box.
        Box(go, size * 1.6f, size * 1.2f, true);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        Make("groundCheck", 0, -size / 2, parent: go);
        return go;
    }

    /// <summary>
    /// If no active object has that name, Find gives null and .transform throws.
    /// </summary>
    static Transform Check(string enemy) => GameObject.Find(enemy).transform.Find("groundCheck");

    static GameObject Potion(float x)
    {
        GameObject potion = Make("Potion", x, 0, "Potion");
        Box(potion, 0.5f, 0.5f);
        potion.AddComponent<Potion>();
        return potion;
    }

    static GameObject Bar(string name)
    {
        GameObject bar = Make(name, 0, 0);
        bar.AddComponent<Image>();
        return bar;
    }

    static AudioClip Sound(string name) => new AudioClip(name);

    /// <summary>
    /// The new GameObject registers itself with the host, so it joins the loaded scene at once. x
    /// and y are local to the parent; null leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, float x, float y, string tag = "Untagged", int layer = 0, GameObject parent = null)
    {
        GameObject go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static Rigidbody2D Body(GameObject go)
    {
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        // Freezing rotation keeps the bodies upright.
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        return body;
    }

    /// <summary>Adds a component and sets its serialized fields, given as name, value pairs.</summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        // Fields alternate name and value. An odd count throws IndexOutOfRangeException on the
        // last name, and an unknown name throws MissingFieldException from Host.Set.
        for (int i = 0; i < fields.Length; i += 2)
            Host.Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }
}
