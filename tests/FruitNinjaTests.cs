using System.Linq;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class FruitNinjaTests
    {
        static AnimatedPopup notEnoughTime;
        static AnimatedPopup winSplash;

        /// <summary>The fruit ninja scene as its scripts join: the controller with its two popups, the timer, the score, combo and (optionally) fruit managers, the cameras and the pools with the prefabs a red fruit and a bomb use.</summary>
        static GameManagerFruitNinja Scene(bool throwFruit = false)
        {
            Time.timeScale = 1f;
            GameManagerFruitNinja manager = null;
            Engine.RegisterScene("FruitNinjaTest", () =>
            {
                new GameObject("Preferences").AddComponent<Preferences>().DurationGame = 2f;
                Camera main = new GameObject("Main Camera").AddComponent<Camera>();
                main.gameObject.tag = "MainCamera";
                UICamera.currentCamera = new GameObject("UI Camera").AddComponent<Camera>();

                manager = new GameObject("GameManager").AddComponent<GameManagerFruitNinja>();
                notEnoughTime = Popup("NotEnoughTime");
                winSplash = Popup("YouWinSplash");
                Set(manager, "notEnoughTimePopup", notEnoughTime);
                Set(manager, "winPopup", winSplash);
                new GameObject("Timer").AddComponent<Timer>().Label = new GameObject("TimerLabel").AddComponent<UILabel>();
                new GameObject("ScoreManager").AddComponent<ScoreManager>();
                ComboManager combo = new GameObject("ComboManager").AddComponent<ComboManager>();
                combo.UIRoot = new GameObject("UI Root").AddComponent<UIRoot>();
                if (throwFruit)
                    new GameObject("FruitManager").AddComponent<FruitManager>();

                Pool(Const.FRUITS, Fruit<Red>(Const.FRUIT_RED), Fruit<Yellow>(Const.FRUIT_YELLOW), Fruit<Blue>(Const.FRUIT_BLUE), BombPrefab(),
                    Piece(Const.FRUIT_RED_PIECE1), Piece(Const.FRUIT_RED_PIECE2));
                Pool(Const.ENVIRONMENT, Prefab<Rigidbody>(Const.PARTICLE_SPLASH_RED), Prefab<Transform>(Const.BLOT_RED));
                Pool(Const.PARTICLES, Prefab<Transform>(Const.PARTICLE_SPLASH_FLAT_RED));
                Pool(Const.UI, Prefab<Transform>("3"), Prefab<Transform>(Const.WHITE_BACK), BombMessage());
            });
            Engine.Start("FruitNinjaTest");
            return manager;
        }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        static AnimatedPopup Popup(string name)
        {
            AnimatedPopup popup = new GameObject(name).AddComponent<AnimatedPopup>();
            GameObject view = new GameObject(name + "View");
            view.transform.SetParent(popup.transform, false);
            Set(popup, "animatedComponent", view.AddComponent<Animation>());
            view.SetActive(false);
            return popup;
        }

        static Transform Prefab<T>(string name) where T : Component
        {
            GameObject prefab = Engine.CreatePrefab(name);
            if (typeof(T) != typeof(Transform))
                prefab.AddComponent<T>();
            return prefab.transform;
        }

        static Transform Fruit<T>(string name) where T : Fruit
        {
            Transform prefab = Prefab<T>(name);
            prefab.gameObject.AddComponent<Rigidbody>();
            return prefab;
        }

        static Transform Piece(string name)
        {
            Transform prefab = Prefab<Piece>(name);
            prefab.gameObject.AddComponent<Rigidbody>();
            GameObject projector = new GameObject("Projector");
            projector.transform.SetParent(prefab, false);
            prefab.GetComponent<Piece>().Projector = projector.transform;
            return prefab;
        }

        static Transform BombPrefab()
        {
            Transform prefab = Fruit<Bomb>(Const.BOMB);
            Bomb bomb = prefab.GetComponent<Bomb>();
            prefab.gameObject.AddComponent<Collider>();
            prefab.gameObject.AddComponent<Renderer>();
            bomb.Trail = prefab.gameObject.AddComponent<ParticleSystem>();
            bomb.FruitTransform = new GameObject("Body").transform;
            bomb.FruitTransform.SetParent(prefab, false);
            bomb.ProjectorTransform = new GameObject("Shadow").transform;
            bomb.ProjectorTransform.SetParent(prefab, false);
            return prefab;
        }

        static Transform BombMessage()
        {
            Transform prefab = Prefab<UILabel>(Const.BOMB_MESSAGE);
            prefab.gameObject.AddComponent<Shake>();
            return prefab;
        }

        static void Pool(string name, params Transform[] prefabs)
        {
            SpawnPool pool = new GameObject(name).AddComponent<SpawnPool>();
            pool._perPrefabPoolOptions = prefabs.Select(p => new PrefabPool { prefab = p }).ToList();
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
        public void RoundEndsWhenItsTimeIsUpAndPaysItsScore()
        {
            GameManagerFruitNinja manager = Scene(throwFruit: true);
            long coins = -1;
            manager.Hided += won => coins = won;
            manager.StartMiniGameWithoutAds();
            Wait(1.5f);

            Assert.True(FruitManager.Instance.enabled);
            Assert.True(PoolManager.Pools[Const.FRUITS].GetComponentsInChildren<Fruit>().Length > 0);
            Slice(Const.FRUIT_RED);
            Assert.False(notEnoughTime.IsShowing);

            Wait(3.5f);

            Assert.True(notEnoughTime.IsShowing);
            Assert.False(FruitManager.Instance.enabled);
            Assert.False(Timer.Instance.enabled);

            // No thanks: the win splash, closed.
            winSplash.Show();
            winSplash.Hide();
            Wait(1.5f);
            Assert.Equal(1L, coins);
        }

        [Fact]
        public void ExtraTimeContinuesTheRoundAtItsMultiplier()
        {
            GameManagerFruitNinja manager = Scene(throwFruit: true);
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
