/*
 * Tests for lives and ads, LifeCounter and Reclamiruyu. The constructor hooks sceneLoaded to build
 * a fresh LifeCounter on every load, so `lives` always points at the counter of the latest scene.
 * Each test sets the static minusHP and steps the engine. It then checks the icons shown, the
 * death screen, the ad count and the scene loaded.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Lives, game over and ads: LifeCounter and Reclamiruyu.</summary>
    public class LifeTests
    {
        LifeCounter lives;

        public LifeTests()
        {
            // No ground is needed: no one walks here.
            Level.Build(false);
            SceneManager.buildScenes = new[] { "menu", "level1" };
            // Each load, including a reload after death, creates a new LifeCounter that replaces
            // `lives`.
            SceneManager.sceneLoaded += scene => Lives();
        }

        /// <summary>A LifeCounter with five hidden life icons and a hidden death screen.</summary>
        void Lives()
        {
            lives = new GameObject("LifeCounter").AddComponent<LifeCounter>();
            // Five icons and a death screen, all hidden, so anything the counter shows is its own
            // doing.
            lives.hepeshki = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                lives.hepeshki[i] = new GameObject("hp" + i);
                lives.hepeshki[i].SetActive(false);
            }
            lives.ekranSmerti = new GameObject("ekranSmerti");
            lives.ekranSmerti.SetActive(false);
        }

        int Shown()
        {
            int shown = 0;
            foreach (GameObject icon in lives.hepeshki) if (icon.activeSelf) shown++;
            return shown;
        }

        [Fact]
        public void IconsShowTheLivesLeft()
        {
            // With 2 lives lost, icons 0 to 2 show: 5 - 2 = 3.
            LifeCounter.minusHP = 2;
            Lives();
            Engine.Step(0.02f);
            Assert.True(lives.hepeshki[2].activeSelf);
            Assert.False(lives.hepeshki[3].activeSelf);
            Assert.Equal(3, Shown());
        }

        [Fact]
        public void DeathShowsAnAdAndReloadsTheLevel()
        {
            SceneManager.LoadScene("level1");
            // The first step performs the load, which builds `lives`. The second step lets the new
            // counter run.
            Engine.Step(0.02f);
            Engine.Step(0.02f);
            int ads = InterstitialAd.shown;
            LifeCounter.minusHP++;
            // 33 frames after the death there is still no ad. By 38 frames one has been shown.
            Level.Run(0.66f);
            Assert.Equal(ads, InterstitialAd.shown);
            Level.Run(0.1f);
            Assert.Equal(ads + 1, InterstitialAd.shown);
            LifeCounter first = lives;
            Level.Run(0.32f);
            // After 0.32 s more, level1 has been reloaded with a new counter. The lost life is
            // kept, so 4 icons show.
            Assert.NotSame(first, lives);
            Assert.Equal("level1", SceneManager.GetActiveScene().name);
            Engine.Step(0.02f);
            Assert.Equal(1, LifeCounter.minusHP);
            Assert.Equal(4, Shown());
        }

        [Fact]
        public void MoreThanTwentyFiveDeathsEndTheGame()
        {
            SceneManager.LoadScene(1);
            Level.Run(0.04f);
            // More than 25 lives lost shows the death screen at once. Within 1 s the menu, scene
            // 0, loads and the count is back to 0.
            LifeCounter.minusHP = 26;
            Engine.Step(0.02f);
            Assert.True(lives.ekranSmerti.activeSelf);
            Level.Run(1f);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(0, LifeCounter.minusHP);
        }

        [Fact]
        public void RestStartsOver()
        {
            SceneManager.LoadScene(1);
            Level.Run(0.04f);
            LifeCounter.minusHP = 3;
            // Rest zeroes the count at once. The load of scene 0 happens in the next step.
            lives.Rest();
            Assert.Equal(0, LifeCounter.minusHP);
            Engine.Step(0.02f);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void ReclamiruyuShowsItsAdOnce()
        {
            Reclamiruyu reclama = new GameObject("reclama").AddComponent<Reclamiruyu>();
            Engine.Step(0.02f);
            int ads = InterstitialAd.shown;
            reclama.ShowAd();
            // The ad shows between 0.62 s and 0.66 s after ShowAd. A second call shows no further
            // ad.
            Level.Run(0.62f);
            Assert.Equal(ads, InterstitialAd.shown);
            Level.Run(0.04f);
            Assert.Equal(ads + 1, InterstitialAd.shown);
            reclama.ShowAd();
            Level.Run(1f);
            Assert.Equal(ads + 1, InterstitialAd.shown);
        }
    }
}
