/*
 * Drives the FruitNinja minigame scene frame by frame and checks scoring, freezes, the bomb
 * message's shake and a sprite fade. Scene builds the world each test works in. Wait and Slice
 * then move it forward, and Round reads the score of the latest session. The minigame tests start
 * the game without ads and let a tenth of a second pass before they slice anything.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class FruitNinjaTests
    {
        /// <summary>The "FruitNinja" scene after the services its popups ask for, the round lasting two seconds.</summary>
        static GameManagerFruitNinja Scene()
        {
            // Time.timeScale is static and a freeze changes it, so each scene starts again at
            // normal speed.
            Time.timeScale = 1f;
            global::Player.Scenes.Register();
            // The starter scene only creates the ApplicationManager and PaymentManager objects
            // that the popups ask for. FruitNinja is loaded after it, and one frame runs so its
            // objects can wake before they are configured.
            Engine.RegisterScene("FruitNinjaTest", () =>
            {
                new GameObject("ApplicationManager").AddComponent<ApplicationManager>();
                new GameObject("PaymentManager").AddComponent<PaymentManager>();
            });
            Engine.Start("FruitNinjaTest");
            Application.LoadLevel("FruitNinja");
            Engine.Frame();
            Preferences.Instance.DurationGame = 2f;
            UICamera.currentCamera = ((UICamera)Object.FindObjectOfType(typeof(UICamera))).cachedCamera;
            return (GameManagerFruitNinja)MinigameController.Instance;
        }

        static void Wait(float seconds)
        {
            // Steps whole frames, so the time waited is seconds rounded up to a multiple of
            // Engine.FrameTime; zero or less runs no frame.
            for (float t = 0; t < seconds; t += Engine.FrameTime)
                Engine.Frame();
        }

        /// <summary>A fruit thrown from the pool, then the player's swipe over it.</summary>
        static GameObject Slice(string prefab)
        {
            GameObject fruit = PoolManager.Pools[Const.FRUITS].Spawn(prefab).gameObject;
            // One frame lets the spawned fruit update before the swipe reaches it.
            Engine.Frame();
            // DontRequireReceiver means no error is reported if no component handles OnFingerMove.
            fruit.SendMessage("OnFingerMove", FingerGestures.SwipeOver(fruit), SendMessageOptions.DontRequireReceiver);
            return fruit;
        }

        static ScoreManager.Session Round()
        {
            return ScoreManager.Instance.GetSessions().Last();
        }

        [Fact]
        public void ThreeFruitInOneStrokeAddAComboOfThree()
        {
            GameManagerFruitNinja manager = Scene();
            manager.StartMiniGameWithoutAds();
            Wait(0.1f);

            Slice(Const.FRUIT_RED);
            Slice(Const.FRUIT_RED);
            Slice(Const.FRUIT_RED);
            Wait(0.5f);

            // Three slices in one stroke, with half a second for the combo to close, are expected
            // to score 3 + 3: three for the fruit and a combo worth three.
            Assert.Equal(3 + 3, Round().Score);
        }

        [Fact]
        public void AFreezeSlicedDuringAFreezeLastsItsFullTime()
        {
            GameManagerFruitNinja manager = Scene();
            manager.StartMiniGameWithoutAds();
            Wait(0.1f);

            // Freezes land at about 0.1 s and 4.1 s. At 8.1 s only the second one's time is left,
            // so the slowed 0.7 scale must still hold. By 12.1 s both are over.
            Slice(Const.FREEZE);
            Wait(4f);
            Slice(Const.FREEZE);
            Wait(4f); // the first freeze's time is over, the second's is not
            Assert.Equal(0.7f, Time.timeScale);

            Wait(4f);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void AShakeCallsTheCallbackItWasGivenWhenItEnds()
        {
            Scene();
            Shake shake = PoolManager.Pools[Const.UI].Spawn(Const.BOMB_MESSAGE).GetComponent<Shake>();
            bool ended = false;

            // The callback is expected within one second, twice the shake's 0.5 s length.
            shake.ShakeIt(0.5f, 25f, () => ended = true);
            Wait(1f);

            Assert.True(ended);
        }

        [Fact]
        public void AFadeNotPlayedOnAwakeWaitsForItsCall()
        {
            Scene();
            AlphaModifier fade = new GameObject("Fade").AddComponent<AlphaModifier>();
            fade.sprite = fade.gameObject.AddComponent<SpriteRenderer>();
            fade.PlayOnAwake = false;

            Wait(1f);

            // An alpha still at 1 after a second means the fade never ran without a call.
            Assert.Equal(1f, fade.sprite.color.a);
        }
    }
}
