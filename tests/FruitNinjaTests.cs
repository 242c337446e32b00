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
            Time.timeScale = 1f;
            global::Player.Scenes.Register();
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
            for (float t = 0; t < seconds; t += Engine.FrameTime)
                Engine.Frame();
        }

        /// <summary>A fruit thrown from the pool, then the player's swipe over it.</summary>
        static GameObject Slice(string prefab)
        {
            GameObject fruit = PoolManager.Pools[Const.FRUITS].Spawn(prefab).gameObject;
            Engine.Frame();
            fruit.SendMessage("OnFingerMove", FingerGestures.SwipeOver(fruit), SendMessageOptions.DontRequireReceiver);
            return fruit;
        }

        static ScoreManager.Session Round()
        {
            return ScoreManager.Instance.GetSessions().Last();
        }

        [Fact]
        public void SlicedFruitScoresAtTheMultiplier()
        {
            GameManagerFruitNinja manager = Scene();
            Preferences.Instance.Multiplier = 10;
            manager.StartMiniGameWithoutAds();
            Wait(0.1f);

            GameObject fruit = Slice(Const.FRUIT_RED);
            Wait(0.5f);

            Assert.False(fruit.activeSelf);
            Assert.Equal((1, 10L, "1 x 10"), (Round().Score, Round().Value, Round().ToString()));
        }

        [Fact]
        public void BombTakesAFruitsPoints()
        {
            GameManagerFruitNinja manager = Scene();
            manager.StartMiniGameWithoutAds();
            Wait(0.1f);
            Slice(Const.FRUIT_RED);
            Wait(0.5f);
            Slice(Const.FRUIT_RED);
            Wait(0.5f);

            Slice(Const.BOMB);
            Engine.Frame();

            Assert.Equal(1, Round().Score);
            Assert.Equal("-1\n", PoolManager.Pools[Const.UI].GetComponentInChildren<UILabel>().text);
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

            Assert.Equal(3 + 3, Round().Score);
        }

        [Fact]
        public void ExtraTimeContinuesTheRoundAtItsMultiplier()
        {
            GameManagerFruitNinja manager = Scene();
            manager.StartMiniGameWithoutAds();
            Wait(5f);
            Assert.False(Timer.Instance.enabled);

            // What BuyMoreTime does when the extra time is bought.
            Preferences preferences = Preferences.Instance;
            preferences.DurationGame = preferences.DurationGameX2;
            preferences.Multiplier = preferences.MultiplierX2;
            Timer.Instance.Duration = preferences.DurationGame;
            Messenger.Broadcast(Events.GAME_CONTINUE);
            Wait(1f);

            Assert.True(Timer.Instance.enabled);
            Assert.True(FruitManager.Instance.enabled);
            Slice(Const.FRUIT_RED);
            Wait(0.5f);
            Assert.Equal(new[] { 0L, 10L }, ScoreManager.Instance.GetSessions().Select(s => s.Value));
            Assert.InRange(Timer.Instance.MuchTimeLeft(), 57f, 59f);
        }
    }
}
