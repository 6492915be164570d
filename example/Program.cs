/*
 * Drives level1 through fixed stages and prints the result of each: hold ">", press A, walk into
 * the enemy, wait for a new interstitial, wait for the rebuild, then hold "<" until level2 is
 * active. Main hooks BuildLevel1 to sceneLoaded before the first load. It then alternates
 * Input.SetTouches with Play, which steps frames until a condition holds or time runs out. Each
 * build reassigns the static pers and lives, so later stages read the current scene's objects.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for level1 on the stand-in engine. It builds the level on each
/// load, plays frames of 0.02 s, puts fingers on the buttons and prints what the game's scripts do.
/// </summary>
static class Program
{
    static readonly Vector2 pravo = new Vector2(1100, 100), levo = new Vector2(180, 100), knopkaA = new Vector2(1100, 400), knopkaB = new Vector2(180, 400);
    static Transform pers;
    static LifeCounter lives;

    static void Main()
    {
        // Set before any level is built, because Camera.ScreenPointToRay divides by both when
        // Button places the buttons.
        Screen.width = 1280;
        Screen.height = 720;
        SceneManager.buildScenes = new[] { "menu", "level1", "level2" };
        SceneManager.sceneLoaded += scene =>
        {
            Console.WriteLine($"{Time.time:0.00} s: scene {scene.name} loads");
            if (scene.name == "level1") BuildLevel1();
        };
        SceneManager.LoadScene("level1");
        // Engine.Step swaps in a pending scene only at the end of a frame, so level1's objects
        // exist after this step and their Start runs on the next one.
        Engine.Step(0.02f);

        // A touch stays set until the next SetTouches call, so the finger holds ">" through every
        // frame; with done always false this is about 25 frames.
        Input.SetTouches(pravo);
        Play(0.5f, () => false);
        Console.WriteLine($"{Time.time:0.00} s: after 0.5 s on \">\" the hero is at x {pers.position.x:0.00}");

        Input.SetTouches(knopkaA);
        EventTrigger a = GameObject.Find("A").GetComponent<EventTrigger>();
        a.OnPointerDown(null);
        Engine.Step(0.02f);
        a.OnPointerUp(null);
        // played[^1] is the last clip the camera's AudioSource received, and it throws if nothing
        // has been played yet.
        Console.WriteLine($"{Time.time:0.00} s: \"A\" pressed and released: upward velocity {pers.GetComponent<Rigidbody>().velocity.y}, sound {Camera.main.GetComponent<AudioSource>().played[^1].name}");

        Input.SetTouches(pravo);
        // The hero's box spans x ± 0.5 and the enemy box spans 4.5 to 5.5, so they overlap once
        // the hero passes x 4.
        Play(5f, () => LifeCounter.minusHP > 0);
        Console.WriteLine($"{Time.time:0.00} s: he walks into the enemy at x {pers.position.x:0.00} and dies; lives lost: {LifeCounter.minusHP}");
        int ads = InterstitialAd.shown;
        Play(5f, () => InterstitialAd.shown > ads);
        Console.WriteLine($"{Time.time:0.00} s: interstitial ad shown");
        // BuildLevel1 gives lives a fresh LifeCounter on each level1 load, so a changed reference
        // marks the rebuild; the extra Step then runs Start on the new scripts.
        LifeCounter dead = lives;
        Play(5f, () => lives != dead);
        Engine.Step(0.02f);
        Console.WriteLine($"{Time.time:0.00} s: level1 again, life icons shown: {Array.FindAll(lives.hepeshki, icon => icon.activeSelf).Length}");

        // The finish box spans x −4.5 to −3.5, so the hero's box meets it once he is below x −3.
        Input.SetTouches(levo);
        Play(5f, () => SceneManager.GetActiveScene().name == "level2");
        Console.WriteLine($"{Time.time:0.00} s: FpsCounter measured {FpsCounter.FpsVnachale} frames a second");
    }

    /// <summary>Plays frames until done says so, or for seconds at most.</summary>
    static void Play(float seconds, Func<bool> done)
    {
        // end is fixed from the time of the call, and done is checked before each frame, so a
        // condition that is already true plays no frame.
        for (float end = Time.time + seconds; Time.time < end && !done();) Engine.Step(0.02f);
    }

    static GameObject Box(string name, float x, float y, float z, string tag = "Untagged")
    {
        GameObject box = new GameObject(name);
        box.tag = tag;
        box.transform.position = new Vector3(x, y, z);
        box.AddComponent<BoxCollider>();
        return box;
    }

    /// <summary>A button stands 2 units in front of the camera, under its finger's screen point.</summary>
    static GameObject Button(string name, Vector2 point)
    {
        // Example for ">" at (1100, 100): aspect 1280/720 ≈ 1.78 and size 5 give x (1100/1280 −
        // 0.5)·10·1.78 ≈ 6.39 and y (100/720 − 0.5)·10 ≈ −3.61. With the camera at z −10, the
        // button sits at (6.39, −3.61, −8).
        Vector3 at = Camera.main.ScreenPointToRay(point).origin;
        return Box(name, at.x, at.y, at.z + 2);
    }

    static void BuildLevel1()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        cam.AddComponent<SmenaDiagonali>();
        FpsCounter fps = cam.AddComponent<FpsCounter>();
        fps.fpsText = cam.AddComponent<Text>();
        Button(">", pravo);
        Button("<", levo);
        Button("A", knopkaA).AddComponent<EventTrigger>();
        Button("B", knopkaB).AddComponent<EventTrigger>();
        GameObject zemlya = Box("zemlya", 0, -0.5f, 0);
        // The ground spans x −20 to 20 with its top at y 0; layer 8 is the bit set in noBonus
        // below.
        zemlya.GetComponent<BoxCollider>().size = new Vector3(40, 1, 1);
        zemlya.layer = 8;

        GameObject hero = new GameObject("Pers");
        pers = hero.transform;
        pers.position = new Vector3(0, 0.3f, 0);
        hero.AddComponent<Rigidbody>();
        // The capsule's half-height is max(0.3, 0.5) = 0.5, so from y 0.3 its box spans −0.2 to
        // 0.8 and overlaps the ground's top.
        hero.AddComponent<CapsuleCollider>().height = 0.6f;
        hero.AddComponent<AudioSource>();
        new GameObject("model").AddComponent<Animator>().transform.parent = pers;
        GameObject vzriv = new GameObject("vzriv");
        vzriv.SetActive(false);
        vzriv.transform.parent = pers;
        Peremeshenie peremeshenie = hero.AddComponent<Peremeshenie>();
        peremeshenie.noBonus = 1 << 8;
        peremeshenie.jumpeZvuk = new AudioClip { name = "jump" };
        peremeshenie.deathSound = new AudioClip { name = "explosion" };
        peremeshenie.step = new AudioClip { name = "step" };

        Box("vrag", 5, 0.5f, 0, "vrag");
        Box("finish", -4, 0.5f, 0, "finish");

        lives = new GameObject("LifeCounter").AddComponent<LifeCounter>();
        lives.hepeshki = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            lives.hepeshki[i] = new GameObject("hp" + i);
            lives.hepeshki[i].SetActive(false);
        }
        lives.ekranSmerti = new GameObject("ekranSmerti");
        lives.ekranSmerti.SetActive(false);
    }
}
