/*
 * Scene-building helpers shared by every test class. Build resets the engine and the static life
 * count. It then lays out a 1280 by 720 screen, a camera with a sound source, four button boxes
 * and an optional ground. Pers, Hero, Box and the button helpers build the objects the tests play
 * with. Run advances the engine in fixed frames.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Builds a small level as the design's last section says, and plays it.</summary>
    static class Level
    {
        /// <summary>
        /// The ground's layer number. Objects use 1 &lt;&lt; Zemlya as the mask for what blocks
        /// them.
        /// </summary>
        public const int Zemlya = 8;
        /// <summary>
        /// Screen points on the 1280 by 720 screen. The arrows are on the bottom row (y 100) and A
        /// and B above them (y 400). Left-side buttons are at x 180 and right-side ones at x 1100.
        /// </summary>
        public static readonly Vector2 Pravo = new Vector2(1100, 100), Levo = new Vector2(180, 100), A = new Vector2(1100, 400), B = new Vector2(180, 400);
        /// <summary>
        /// Shared clips, so tests can tell by reference which sound was played.
        /// </summary>
        public static readonly AudioClip Jump = new AudioClip(), Death = new AudioClip(), Step = new AudioClip();

        /// <summary>A new scene: the camera with its buttons, and the ground at y 0 if wanted.</summary>
        public static void Build(bool zemlya = true)
        {
            Engine.Reset();
            // minusHP is static and Engine.Reset does not touch it here, so it is zeroed by hand.
            LifeCounter.minusHP = 0;
            // The screen size must be set before Button casts rays through these points.
            Screen.width = 1280;
            Screen.height = 720;
            GameObject cam = new GameObject("Main Camera");
            cam.transform.position = new Vector3(0, 0, -10);
            // The camera must exist before Button, which reaches it through Camera.main.
            cam.AddComponent<Camera>();
            cam.AddComponent<AudioSource>();
            Button(">", Pravo);
            Button("<", Levo);
            // Only A and B get an EventTrigger, for Press and Release. The arrows are driven by
            // Input.SetTouches.
            Button("A", A).AddComponent<EventTrigger>();
            Button("B", B).AddComponent<EventTrigger>();
            if (zemlya) Box("zemlya", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 1)).layer = Zemlya;
        }

        static GameObject Button(string name, Vector2 point)
        {
            // The box is placed 2 units along z from where the camera's ray through the point
            // starts, so a touch at that point lands on it.
            return Box(name, Camera.main.ScreenPointToRay(point).origin + new Vector3(0, 0, 2), new Vector3(1, 1, 0.5f));
        }

        public static GameObject Box(string name, Vector3 position, Vector3 size, string tag = "Untagged")
        {
            GameObject box = new GameObject(name);
            box.tag = tag;
            box.transform.position = position;
            box.AddComponent<BoxCollider>().size = size;
            return box;
        }

        /// <summary>"Pers" at (0, 0.3): body, standing capsule, sound, model (child 0) and explosion (child 1).</summary>
        public static GameObject Pers()
        {
            GameObject pers = new GameObject("Pers");
            pers.transform.position = new Vector3(0, 0.3f, 0);
            pers.AddComponent<Rigidbody>();
            CapsuleCollider capsule = pers.AddComponent<CapsuleCollider>();
            capsule.radius = 0.3f;
            capsule.height = 0.6f;
            pers.AddComponent<AudioSource>();
            // The child order matters: tests read the model as child 0 and the explosion as child
            // 1.
            new GameObject("model").AddComponent<Animator>().transform.parent = pers.transform;
            GameObject vzriv = new GameObject("vzriv");
            vzriv.SetActive(false);
            vzriv.transform.parent = pers.transform;
            return pers;
        }

        public static Peremeshenie Hero()
        {
            Peremeshenie hero = Pers().AddComponent<Peremeshenie>();
            hero.noBonus = 1 << Zemlya;
            hero.jumpeZvuk = Jump;
            hero.deathSound = Death;
            hero.step = Step;
            return hero;
        }

        public static Animator Model(Component pers) { return pers.transform.GetChild(0).GetComponent<Animator>(); }
        public static AudioSource CameraSound() { return Camera.main.GetComponent<AudioSource>(); }

        /// <summary>
        /// Finds the button by name and sends its pointer-down directly, with no frame stepped.
        /// Release does the same with pointer-up.
        /// </summary>
        public static void Press(string button) { GameObject.Find(button).GetComponent<EventTrigger>().OnPointerDown(null); }
        public static void Release(string button) { GameObject.Find(button).GetComponent<EventTrigger>().OnPointerUp(null); }

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            // The frame count is rounded, so 0.66 s at 0.02 gives 33 frames and 1.02 s gives 51.
            for (int frames = (int)System.Math.Round(seconds / deltaTime); frames > 0; frames--) Engine.Step(deltaTime);
        }
    }
}
