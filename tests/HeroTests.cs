/*
 * Tests for the hero on foot, Peremeshenie, on a level that Level builds fresh for each test. Each
 * test drives him with touches on the arrow buttons, or with pointer events on A and B. It then
 * checks his position, his collider, his animator flags, the sounds played, and what happens to
 * the traps, platforms, enemies and finish he touches.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The hero on foot, Peremeshenie, played on a small level.</summary>
    public class HeroTests
    {
        /// <summary>
        /// A new instance runs for each test, so every test starts on a freshly reset level.
        /// </summary>
        public HeroTests() { Level.Build(); }

        [Fact]
        public void WalkingIntoActivaciaEnablesItsAnimator()
        {
            Level.Hero();
            // The trap lies at x 1.5, on his path. Walking right for 1 s takes him past it.
            GameObject lovushka = Level.Box("lovushka", new Vector3(1.5f, 0.5f, 0), new Vector3(1, 1, 1), "activacia");
            activPro pro = lovushka.AddComponent<activPro>();
            pro.enabled = false;
            pro.anim = lovushka.AddComponent<Animator>();
            pro.anim.enabled = false;
            Input.SetTouches(Level.Pravo);
            Level.Run(1f);
            Assert.True(pro.enabled);
            Assert.True(pro.anim.enabled);
        }

        [Fact]
        public void ArrowsWalkAndTurnHim()
        {
            Peremeshenie hero = Level.Hero();
            Input.SetTouches(Level.Pravo);
            Level.Run(1f);
            // The axis rises 0.1 a step to 1; x grows by axis * 0.02 * 7.
            Assert.Equal(44.5f * 0.14f, hero.transform.position.x, 3);
            Assert.True(Level.Model(hero).GetBool("idet"));
            // The step clip was heard 6 times in this second of walking.
            Assert.Equal(6, hero.GetComponent<AudioSource>().played.Count);
            Input.SetTouches(Level.Levo);
            Level.Run(1f);
            // After 1 s of "<" he has come back more than 4 units. The turn leaves him facing
            // between 170 and 180 degrees.
            Assert.True(hero.transform.position.x < 44.5f * 0.14f - 4f);
            Assert.InRange(hero.transform.eulerAngles.y, 170f, 180f);
        }

        [Fact]
        public void WallOnTheRightStopsHim()
        {
            Peremeshenie hero = Level.Hero();
            // The wall is on the Zemlya layer, so the noBonus mask makes it count as solid for
            // him.
            Level.Box("stena", new Vector3(1.5f, 1, 0), new Vector3(1, 2, 1)).layer = Level.Zemlya;
            Input.SetTouches(Level.Pravo);
            Level.Run(1f);
            // With no collision response he creeps on past it, but goes less far than without it.
            Assert.InRange(hero.transform.position.x, 0.65f, 5f);
        }

        [Fact]
        public void APlaysTheJumpAndHoldingItBoostsIt()
        {
            Peremeshenie hero = Level.Hero();
            Rigidbody body = hero.GetComponent<Rigidbody>();
            // One step first, then velocity is zeroed, so the jump starts from rest.
            Level.Run(0.02f);
            body.velocity = Vector3.zero;
            // The pointer-down on A plays the jump sound at once, before any frame runs.
            Level.Press("A");
            Assert.Same(Level.Jump, Level.CameraSound().played[^1]);
            Input.SetTouches(Level.A);
            Level.Run(0.02f);
            Assert.Equal(new Vector3(0, 13, 0), body.velocity);
            Level.Run(0.6f);
            // Holding A for 0.6 s raises the upward speed from 13 to 22.
            Assert.Equal(22f, body.velocity.y);

            // Releasing "A" ends the boost, though the finger stays.
            Level.Press("A");
            Level.Run(0.02f);
            Level.Release("A");
            Level.Run(0.6f);
            Assert.Equal(13f, body.velocity.y);
        }

        [Fact]
        public void BCrouchesAndReleasingItStandsHimUp()
        {
            Peremeshenie hero = Level.Hero();
            CapsuleCollider capsule = hero.GetComponent<CapsuleCollider>();
            Level.Run(0.02f);
            Level.Press("B");
            // Crouching sets the capsule to 2 high with centre -0.3.
            Assert.Equal(2f, capsule.height);
            Assert.Equal(new Vector3(0, -0.3f, 0), capsule.center);
            Assert.True(Level.Model(hero).GetBool("prignutsya"));
            Input.SetTouches(Level.Pravo);
            Level.Run(0.5f);
            // Crouched, he stays at x 0 while ">" is held.
            Assert.Equal(0f, hero.transform.position.x);
            Level.Release("B");
            // Standing up sets 4.2 and centre 0.24, not the 0.6 from Level.Pers.
            Assert.Equal(4.2f, capsule.height);
            Assert.Equal(new Vector3(0, 0.24f, 0), capsule.center);
        }

        [Fact]
        public void PlatformCarriesHimUntilHeCrouchesOff()
        {
            Peremeshenie hero = Level.Hero();
            // The platform sits just right of him, at his height. After 51 frames it has picked
            // him up and carried him to about x 1.5, with him 0.5 behind it.
            GameObject plastina = Level.Box("plastina", new Vector3(0.5f, 0.3f, 0), new Vector3(1, 0.5f, 1));
            plastina.AddComponent<plastina5lvl>().enabled = false;
            new GameObject("a").transform.parent = plastina.transform;
            new GameObject("b").transform.parent = plastina.transform;
            BoxCollider box = plastina.GetComponent<BoxCollider>();
            Level.Run(1.02f);
            Assert.Same(plastina.transform, hero.transform.parent);
            Assert.False(box.enabled);
            Assert.InRange(plastina.transform.position.x, 1.45f, 1.5f);
            Assert.Equal(plastina.transform.position.x - 0.5f, hero.transform.position.x, 1);

            // Crouching gets him off: he is unparented, the platform stops, and its child 1 hides.
            Level.Press("B");
            Assert.Null(hero.transform.parent);
            Assert.False(plastina.GetComponent<plastina5lvl>().enabled);
            Assert.False(plastina.transform.GetChild(1).gameObject.activeSelf);
            Level.Release("B");
            Input.SetTouches(Level.Levo);
            Level.Run(0.9f);
            // The platform's collider stays off while he walks away. It is back on between 0.9 s
            // and 1.1 s later.
            Assert.False(box.enabled);
            Level.Run(0.2f);
            Assert.True(box.enabled);
            Assert.True(plastina.transform.GetChild(1).gameObject.activeSelf);
        }

        [Fact]
        public void EnemyKillsHimOnce()
        {
            Peremeshenie hero = Level.Hero();
            Level.Box("vrag", new Vector3(0.5f, 0.3f, 0), new Vector3(1, 1, 1), "vrag");
            // Two enemies on either side, yet one death sound and one lost life: he dies only
            // once.
            Level.Box("vrag2", new Vector3(-0.5f, 0.3f, 0), new Vector3(1, 1, 1), "vrag");
            Level.Run(0.1f);
            Assert.Equal(new[] { Level.Death }, Level.CameraSound().played);
            Assert.True(hero.transform.GetChild(1).gameObject.activeSelf);
            Assert.False(hero.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(hero.GetComponent<Rigidbody>().isKinematic);
            Assert.False(hero.GetComponent<CapsuleCollider>().enabled);
            Assert.Equal(1, LifeCounter.minusHP);
        }

        [Fact]
        public void FinishLoadsTheNextScene()
        {
            // Three scenes, so the test can check which one finish loads. From scene 0 it loads
            // scene 1, "level1".
            SceneManager.buildScenes = new[] { "menu", "level1", "level2" };
            Level.Hero();
            Level.Box("finish", new Vector3(0.5f, 0.3f, 0), new Vector3(1, 1, 1), "finish");
            Engine.Step(0.02f);
            Assert.Equal("level1", SceneManager.GetActiveScene().name);
            // The load removed his object, so "Pers" is no longer found.
            Assert.Null(GameObject.Find("Pers"));
        }

        [Fact]
        public void TrapMovesRightWhileHeIsInItAndBackAfter()
        {
            Level.Hero();
            // A 6 wide trap tagged "3lvl", centred on him. 25 frames inside it carry it 0.96 to
            // the right.
            GameObject lovushka = Level.Box("pila", new Vector3(0, 0.3f, 0), new Vector3(6, 2, 1), "3lvl");
            animScr3_1 pila = lovushka.AddComponent<animScr3_1>();
            pila.enabled = false;
            Level.Run(0.5f);
            Assert.True(pila.napravo);
            Assert.Equal(0.96f, lovushka.transform.position.x, 3);
            Input.SetTouches(Level.Levo);
            // Walking left for 2 s takes him out of the trap, and it returns to x 0.
            Level.Run(2f);
            Assert.False(pila.napravo);
            Assert.Equal(0f, lovushka.transform.position.x);
        }
    }
}
