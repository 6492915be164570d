/*
 * Tests for the ice hero, Peremeshenie_led. The tests compare his glide after the touch ends with
 * the regular hero's, both on the ground and in the air. They also check that a wall stops him,
 * and that jump, crouch, death and finish work for him too. Every scenario starts from a fresh
 * Level.Build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The ice hero, Peremeshenie_led, and what tells him from the regular hero.</summary>
    public class IceTests
    {
        static Peremeshenie_led Led()
        {
            // Wired like Level.Hero, but with no step clip.
            Peremeshenie_led led = Level.Pers().AddComponent<Peremeshenie_led>();
            led.noBonus = 1 << Level.Zemlya;
            led.jumpeZvuk = Level.Jump;
            led.deathSound = Level.Death;
            return led;
        }

        /// <summary>How far he goes on after the finger leaves ">" at full axis.</summary>
        static float Slide(bool ice, bool ground)
        {
            // Each call rebuilds the level, with or without the ground, so the three runs share no
            // state.
            Level.Build(ground);
            Transform pers = ice ? Led().transform : Level.Hero().transform;
            Input.SetTouches(Level.Pravo);
            // 15 frames of ">" before the release, then 50 frames with no touch.
            Level.Run(0.3f);
            float x = pers.position.x;
            Input.SetTouches();
            Level.Run(1f);
            return pers.position.x - x;
        }

        [Fact]
        public void HeSlidesOnIceButNotInTheAirNorAsTheRegularHero()
        {
            // On ice he glides about 1.8. In the air, and for the regular hero, he glides only
            // about 0.21.
            Assert.InRange(Slide(true, true), 1.7f, 1.9f);
            Assert.InRange(Slide(true, false), 0.2f, 0.22f);
            Assert.InRange(Slide(false, true), 0.2f, 0.22f);
        }

        [Fact]
        public void AWallStopsHisSlide()
        {
            Level.Build();
            Transform pers = Led().transform;
            Level.Box("stena", new Vector3(1.5f, 1, 0), new Vector3(1, 2, 1)).layer = Level.Zemlya;
            Input.SetTouches(Level.Pravo);
            Level.Run(1f);
            // The ray sees the wall from x 0.65; one step of 0.14 more at most.
            Assert.InRange(pers.position.x, 0.65f, 0.8f);
        }

        [Fact]
        public void HisOwnJumpCrouchDeathAndFinishRun()
        {
            Level.Build();
            SceneManager.buildScenes = new[] { "menu", "level1" };
            Peremeshenie_led led = Led();
            Rigidbody body = led.GetComponent<Rigidbody>();
            Level.Run(0.02f);
            body.velocity = Vector3.zero;
            Level.Press("A");
            Level.Run(0.02f);
            // These checks repeat those in HeroTests, for this class.
            Assert.Equal(new Vector3(0, 13, 0), body.velocity);
            Level.Press("B");
            Assert.Equal(2f, led.GetComponent<CapsuleCollider>().height);
            Level.Box("vrag", new Vector3(0.5f, 0.3f, 0), new Vector3(1, 1, 1), "vrag");
            Level.Box("finish", new Vector3(-0.5f, 0.3f, 0), new Vector3(1, 1, 1), "finish");
            // Enemy and finish on either side of him in the same step: one life is lost and scene
            // 1 is loaded.
            Engine.Step(0.02f);
            Assert.Equal(1, LifeCounter.minusHP);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }
    }
}
