/*
 * Tests for the diver, PodVodoi, and for the submarine stage, PodVodoi2. The tests build real
 * objects on a Level scene, steer them with touches on screen buttons, and step the engine frame
 * by frame. The constructor rebuilds the scene and the shared air bar, skala, before each test.
 * Diver and Sub wire each component's fields. Sub leaves the submarine 20 units away, so every
 * submarine test calls Board before it checks any behaviour aboard.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The diver, PodVodoi, and the submarine stage, PodVodoi2 with the mines.</summary>
    public class DiverTests
    {
        /// <summary>
        /// Static clips, so the tests can check by reference which sound was played, such as the
        /// explosion or the boarding jump.
        /// </summary>
        static readonly AudioClip Vzriv = new AudioClip(), Prijok = new AudioClip();
        readonly Transform skala;

        /// <summary>
        /// xUnit makes a new instance for each test, so this runs first every time and gives each
        /// test a fresh level and a fresh air bar.
        /// </summary>
        public DiverTests()
        {
            Level.Build();
            SceneManager.buildScenes = new[] { "menu", "level1" };
            skala = new GameObject("skala").transform;
            // A width of 0.5 is the full air bar. AirPocketKeepsHimAlive expects it to stay at
            // 0.5, and the air test measures the loss from 0.5.
            skala.localScale = new Vector3(0.5f, 0.1f, 1);
        }

        PodVodoi Diver()
        {
            GameObject pers = Level.Pers();
            // He floats at y 2, clear of the ground at y 0. The swim tests measure rises and falls
            // from this height.
            pers.transform.position = new Vector3(0, 2, 0);
            PodVodoi diver = pers.AddComponent<PodVodoi>();
            // Layer Zemlya as a bit mask. Objects on that layer, such as the ceiling in
            // CeilingBlocksA, block his movement.
            diver.noBonus = 1 << Level.Zemlya;
            diver.skala = skala;
            diver.explosionClip = Vzriv;
            diver.step = Level.Step;
            return diver;
        }

        /// <summary>The submarine level's hero: PodVodoi2, and Peremeshenie disabled; the sub lies far off.</summary>
        PodVodoi2 Sub()
        {
            Peremeshenie hero = Level.Hero();
            // Peremeshenie is turned off, so only PodVodoi2 drives him until submarina_stop turns
            // it back on. Gravity is off as well, so he stays at his height while aboard.
            hero.enabled = false;
            PodVodoi2 diver = hero.gameObject.AddComponent<PodVodoi2>();
            hero.GetComponent<Rigidbody>().useGravity = false;
            diver.noBonus = 1 << Level.Zemlya;
            diver.skala = skala;
            diver.explosionClip = Vzriv;
            diver.prijok = Prijok;
            diver.torpedka = new GameObject("torpedka").transform;
            // The submarine starts at x 20, away from him, so boarding happens only when a test
            // calls Board.
            diver.submarina = Level.Box("submarina", new Vector3(20, 0.3f, 0), new Vector3(2, 1, 1)).transform;
            diver.submarina_krutilka = new GameObject("submarina_krutilka").transform;
            // The propeller is a child of the submarine, so it moves with the submarine while the
            // test checks its spin.
            diver.submarina_krutilka.parent = diver.submarina;
            return diver;
        }

        /// <summary>
        /// Moves the submarine onto the diver, then runs one step so the engine sees them overlap
        /// and boards him.
        /// </summary>
        static void Board(PodVodoi2 diver)
        {
            diver.submarina.position = diver.transform.position;
            Engine.Step(0.02f);
        }

        [Fact]
        public void ButtonsSwimHimFourWays()
        {
            PodVodoi diver = Diver();
            Rigidbody body = diver.GetComponent<Rigidbody>();
            Input.SetTouches(Level.Pravo);
            Level.Run(1f);
            // He goes by the same axis sum of 44.5 as the walking hero, but at 0.08 for each unit
            // of axis instead of 0.14. That gives x = 3.56.
            Assert.Equal(44.5f * 0.08f, diver.transform.position.x, 3);
            Assert.Equal(3, diver.GetComponent<AudioSource>().played.Count);
            // A set velocity, which A is expected to clear. So the rise is driven by the code
            // itself, not by the physics body.
            body.velocity = new Vector3(1, 1, 0);
            Input.SetTouches(Level.A);
            Level.Run(0.5f);
            // A lifts him 3 units a second. In 0.5 s (25 frames) he goes from y 2 to 3.5. B then
            // brings him down at the same rate, back to 2.
            Assert.Equal(3.5f, diver.transform.position.y, 3);
            Assert.Equal(Vector3.zero, body.velocity);
            Input.SetTouches(Level.B);
            Level.Run(0.5f);
            Assert.Equal(2f, diver.transform.position.y, 3);
        }

        [Fact]
        public void CeilingBlocksA()
        {
            PodVodoi diver = Diver();
            // The ceiling spans y 2.25 to 2.75, just above him, and it is on the Zemlya layer, so
            // A must not lift him at all.
            Level.Box("potolok", new Vector3(0, 2.5f, 0), new Vector3(4, 0.5f, 1)).layer = Level.Zemlya;
            Input.SetTouches(Level.A);
            Level.Run(0.5f);
            Assert.Equal(2f, diver.transform.position.y);
        }

        [Fact]
        public void AirRunsOutAfterFifteenSeconds()
        {
            PodVodoi diver = Diver();
            Level.Run(10f);
            // After 10 s the bar has lost 0.33 of its 0.5 width. It follows 0.3 above the diver,
            // who is at (0, 2).
            Assert.Equal(0.5f - 0.33f, skala.localScale.x, 3);
            Assert.Equal(new Vector3(0, 2.3f, 0), skala.position);
            Level.Run(4.9f);
            // Death falls between 14.9 s and 15.1 s of play.
            Assert.Equal(0, LifeCounter.minusHP);
            Level.Run(0.2f);
            Assert.Equal(new[] { Vzriv }, Level.CameraSound().played);
            // Child 1 is the explosion and child 0 is the model, as Level.Pers sets them up. After
            // death the explosion shows, the model hides and the body goes kinematic.
            Assert.True(diver.transform.GetChild(1).gameObject.activeSelf);
            Assert.False(diver.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(diver.GetComponent<Rigidbody>().isKinematic);
            Assert.Equal(1, LifeCounter.minusHP);
            Input.SetTouches(Level.Pravo);
            Level.Run(1f);
            // He is dead, so he no longer moves on touch.
            Assert.Equal(0f, diver.transform.position.x);
        }

        [Fact]
        public void AirPocketKeepsHimAlive()
        {
            Diver();
            // A 2 by 2 air pocket around him. In 20 s, well past the 15 s limit, he takes no
            // damage and the bar keeps its full width.
            Level.Box("vozduh", new Vector3(0, 2, 0), new Vector3(2, 2, 1));
            Level.Run(20f);
            Assert.Equal(0, LifeCounter.minusHP);
            Assert.Equal(0.5f, skala.localScale.x);
        }

        [Fact]
        public void EnemyKillsTheDiverAndFinishLoadsTheNextScene()
        {
            Diver();
            AudioSource sound = Level.CameraSound();
            // An enemy and a finish overlap him on either side. One step both kills him and loads
            // scene 1, because LoadScene only takes effect at the end of the step.
            Level.Box("vrag", new Vector3(0.5f, 2, 0), new Vector3(1, 1, 1), "vrag");
            Level.Box("finish", new Vector3(-0.5f, 2, 0), new Vector3(1, 1, 1), "finish");
            Engine.Step(0.02f);
            Assert.Equal(new[] { Vzriv }, sound.played);
            Assert.Equal(1, LifeCounter.minusHP);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void BoardingTheSubFiresTorpedoesAndSavesTheAir()
        {
            PodVodoi2 diver = Sub();
            Board(diver);
            // Boarding makes the submarine his child, so it moves with him.
            Assert.Same(diver.transform, diver.submarina.parent);
            Input.SetTouches(Level.A);
            Level.Run(1f);
            // Aboard, A lifts him 4.5 a second, from the submarine's height of 0.3 up to 4.8 in 1
            // s.
            Assert.Equal(0.3f + 4.5f, diver.transform.position.y, 3);
            Input.SetTouches();
            Level.Run(1.1f);
            // No torpedo has come out yet after 1.1 s with the button up. One comes out by 1.3 s,
            // at x 0 and y 4.5, which is 0.3 below him.
            Assert.Null(GameObject.Find("torpedka(Clone)"));
            Level.Run(0.2f);
            Transform torpedka = GameObject.Find("torpedka(Clone)").transform;
            Assert.Equal(0f, torpedka.position.x);
            Assert.Equal(4.5f, torpedka.position.y, 3);
            // The propeller turns 250 degrees a second over the 2.3 s of runs after Board.
            Assert.Equal(250f * 2.3f, diver.submarina_krutilka.localEulerAngles.x, 1);
            // Aboard, the air bar is moved far out of view, and 20 more seconds cost no life.
            Assert.Equal(new Vector3(100, 100, 100), skala.position);
            Level.Run(20f);
            Assert.Equal(0, LifeCounter.minusHP);
        }

        [Fact]
        public void CamVnizDropsTheCamera()
        {
            PodVodoi2 diver = Sub();
            // A camVniz zone where the submarine will be, so boarding also puts him in it.
            Level.Box("camVniz", new Vector3(0, 0.3f, 0), new Vector3(1, 1, 1));
            Board(diver);
            Transform cam = Camera.main.transform;
            Level.Run(0.1f);
            // The camera, built at y 0, is expected to drop by 3.3 for each 0.1 s and then hold at
            // -8.6.
            Assert.Equal(-3.3f, cam.position.y, 3);
            Level.Run(0.1f);
            Assert.Equal(-6.6f, cam.position.y, 3);
            Level.Run(1f);
            Assert.Equal(-8.6f, cam.position.y, 3);
        }

        [Fact]
        public void SubmarinaStopHandsHimToPeremeshenie()
        {
            PodVodoi2 diver = Sub();
            Board(diver);
            Rigidbody body = diver.GetComponent<Rigidbody>();
            body.velocity = Vector3.zero;
            // A stop zone right on him. The next step plays the boarding jump sound and gives
            // control back to Peremeshenie.
            Level.Box("submarina_stop", diver.transform.position, new Vector3(1, 1, 1));
            Engine.Step(0.02f);
            Assert.Same(Prijok, Level.CameraSound().played[^1]);
            Assert.False(diver.submarina.GetComponent<BoxCollider>().enabled);
            Assert.Null(diver.submarina.parent);
            Assert.True(body.useGravity);
            // The handover launches him with velocity (7.82, 23), with gravity back on.
            Assert.Equal(7.82f, body.velocity.x, 3);
            Assert.Equal(23f, body.velocity.y, 3);
            Assert.False(diver.enabled);
            Assert.True(diver.GetComponent<Peremeshenie>().enabled);
            Level.Run(0.04f);
            body.velocity = Vector3.zero;
            Level.Press("A");
            Level.Run(0.02f);
            // Peremeshenie now does the jump: A gives the same 13 upward as in HeroTests.
            Assert.Equal(new Vector3(0, 13, 0), body.velocity);
        }

        [Fact]
        public void MinesWakeOnlyWithTheirChildrenAndHomeOnHim()
        {
            PodVodoi2 diver = Sub();
            // Only zones with children are expected to wake. Both names wake a zone that has
            // children, while the 4lvl zone with one child stays asleep.
            Transform mina = Mine("4lvl", 2), mina1 = Mine("4lvl1", 1), odna = Mine("4lvl", 1);
            // A childless 4lvl1 zone also overlaps him in this step.
            Mine("4lvl1", 0);
            Engine.Step(0.02f);
            Assert.True(mina.GetChild(0).GetComponent<MinaToPers>().enabled);
            Assert.True(mina.GetChild(1).GetComponent<Animator>().enabled);
            Assert.True(mina1.GetChild(0).GetComponent<MinaToPers>().enabled);
            Assert.False(odna.GetChild(0).GetComponent<MinaToPers>().enabled);
            Level.Run(1f);
            // The awake mine starts 5 to his right and moves 1.5 toward him in 1 s.
            Assert.Equal(5f - 1.5f, mina.GetChild(0).position.x, 3);
        }

        /// <summary>A mine zone on the hero; child 0 a mine 5 to his right, child 1 an animator.</summary>
        static Transform Mine(string name, int children)
        {
            // Each zone sits at his height, on top of him, so the first step puts him inside every
            // zone.
            Transform zone = Level.Box(name, new Vector3(0, 0.3f, 0), new Vector3(1, 1, 1)).transform;
            for (int i = 0; i < children; i++)
            {
                GameObject child = new GameObject("mina" + i);
                child.transform.position = new Vector3(5, 0.3f, 0);
                child.transform.parent = zone;
                // Every child gets a disabled MinaToPers and Animator. The test checks MinaToPers
                // on child 0 and the Animator on child 1.
                child.AddComponent<MinaToPers>().enabled = false;
                child.AddComponent<Animator>().enabled = false;
            }
            return zone;
        }

        [Fact]
        public void EnemyAboardDestroysTheSubWithHim()
        {
            PodVodoi2 diver = Sub();
            Board(diver);
            // An enemy on him while he is aboard. One step must explode him, cost one life and
            // destroy the submarine with him.
            Level.Box("vrag", diver.transform.position, new Vector3(1, 1, 1), "vrag");
            Engine.Step(0.02f);
            Assert.Same(Vzriv, Level.CameraSound().played[^1]);
            Assert.Equal(1, LifeCounter.minusHP);
            Assert.Null(GameObject.Find("submarina"));
        }
    }
}
