/*
 * Tests for screen-side scripts. FpsCounter is checked by measured frame rate and its effect on
 * shadows, SmenaDiagonali by camera size for a narrow screen, and Stolbi_11lvl by a camera shake
 * and sound when a pillar is hit. Fps plays a one-scene build at a fixed frame time, reloads it,
 * and reads what the second FpsCounter shows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>FpsCounter, SmenaDiagonali and Stolbi_11lvl.</summary>
    public class ScreenTests
    {
        public ScreenTests() { Level.Build(false); }

        /// <summary>Plays frames of deltaTime for that long, loads the scene again, and reads the new FpsCounter's Text.</summary>
        static string Fps(float deltaTime, float seconds)
        {
            Level.Build(false);
            // Resets the static FpsVnachale and the shadows, so each call measures from scratch.
            FpsCounter.FpsVnachale = 0;
            QualitySettings.shadows = ShadowQuality.All;
            SceneManager.buildScenes = new[] { "level1" };
            Text text = null;
            // Each load gets a new FpsCounter with its own Text. `text` ends up as the one made by
            // the reload.
            SceneManager.sceneLoaded += scene =>
            {
                FpsCounter fps = new GameObject("Main Camera").AddComponent<FpsCounter>();
                fps.fpsText = text = fps.gameObject.AddComponent<Text>();
            };
            SceneManager.LoadScene(0);
            Engine.Step(deltaTime);
            Level.Run(seconds, deltaTime);
            SceneManager.LoadScene(0);
            // Two frames after the reload, before the text is read.
            Level.Run(2 * deltaTime, deltaTime);
            return text.text;
        }

        [Fact]
        public void SlowFramesTurnShadowsOff()
        {
            // At 32 fps for 3 s the text reads "32" and shadows are turned off. At 64 fps they
            // stay on.
            Assert.Equal("32", Fps(1 / 32f, 3f));
            Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
            Assert.Equal("64", Fps(1 / 64f, 3f));
            Assert.Equal(ShadowQuality.All, QualitySettings.shadows);
            // After only 0.5 s nothing is shown, and the shadows stay as they were.
            Assert.Null(Fps(1 / 32f, 0.5f));
            Assert.Equal(ShadowQuality.All, QualitySettings.shadows);
        }

        [Fact]
        public void NarrowScreenWidensTheCamera()
        {
            Screen.width = 1024;
            Screen.height = 768;
            Camera.main.gameObject.AddComponent<SmenaDiagonali>();
            Engine.Step(0.02f);
            // On a 4:3 screen (1024 by 768) the camera's size becomes 6.7.
            Assert.Equal(6.7f, Camera.main.orthographicSize);
        }

        [Fact]
        public void PillarHitShakesTheCameraOnce()
        {
            // The pillar is expected to play its clip on the object named "Pers".
            AudioSource pers = new GameObject("Pers").AddComponent<AudioSource>();
            Stolbi_11lvl stolb = new GameObject("stolb").AddComponent<Stolbi_11lvl>();
            stolb.animatCam = Camera.main.gameObject.AddComponent<Animator>();
            stolb.udarClip = Level.Death;
            Engine.Step(0.02f);
            stolb.udar = true;
            // A hit sets the camera's "udar" flag, clears udar and plays the clip once. A second
            // hit plays it again after a single step.
            Level.Run(0.1f);
            Assert.True(stolb.animatCam.GetBool("udar"));
            Assert.False(stolb.udar);
            Assert.Equal(new[] { Level.Death }, pers.played);
            stolb.udar = true;
            Engine.Step(0.02f);
            Assert.Equal(2, pers.played.Count);
        }
    }
}
