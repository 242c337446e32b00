using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class CoinPusherTests
    {
        /// <summary>Builds the board in a scene of its own and runs its first frame: the pool of the coins, both collectors, the managers.</summary>
        static void Board(Action more = null)
        {
            Engine.RegisterScene("CoinPusherBoard", () =>
            {
                GameObject coin = Engine.CreatePrefab(ConstCoinPusher.COIN);
                coin.layer = ConstCoinPusher.LAYER_COIN;
                coin.AddComponent<Rigidbody>();
                coin.AddComponent<Coin>();
                SpawnPool pool = new GameObject(ConstCoinPusher.ENVIRONMENT).AddComponent<SpawnPool>();
                pool._perPrefabPoolOptions.Add(new PrefabPool { prefab = coin.transform });

                new GameObject("CollectorForward").AddComponent<Collider>().gameObject.tag = ConstCoinPusher.TAG_COLLECTOR_FORWARD;
                new GameObject("CollectorOutside").AddComponent<Collider>().gameObject.tag = ConstCoinPusher.TAG_COLLECTOR_OUTSIDE;
                new GameObject("Managers").AddComponent<ScoreCounter>().gameObject.AddComponent<EntityCounter>();
                if (more != null)
                {
                    more();
                }
            });
            Engine.Start("CoinPusherBoard");
        }

        static GameObject Named(string name)
        {
            return Engine.Roots().First(root => root.name == name);
        }

        static Transform Spawn()
        {
            return PoolManager.Pools[ConstCoinPusher.ENVIRONMENT].Spawn(ConstCoinPusher.COIN, Vector3.zero, Quaternion.identity);
        }

        /// <summary>A contact as the physics would deliver it: the entering, then the staying.</summary>
        static void Fall(Transform coin, string collector)
        {
            Collider other = Named(collector).GetComponent<Collider>();
            coin.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
            coin.gameObject.SendMessage("OnTriggerStay", other, SendMessageOptions.DontRequireReceiver);
        }

        [Fact]
        public void ACoinReachingTheForwardCollectorScoresAndOneFallingOutsideDoesNot()
        {
            Board();
            Transform forward = Spawn(), outside = Spawn();
            Engine.Frame();
            int score = forward.GetComponent<Coin>().Score;
            Assert.True(score > 0);
            Assert.Equal(2, Singleton<EntityCounter>.Instance.EntityList.Count);

            Fall(outside, "CollectorOutside");
            Assert.Equal(0L, Singleton<ScoreCounter>.Instance.Score);
            Fall(forward, "CollectorForward");
            Assert.Equal(score, Singleton<ScoreCounter>.Instance.Score);

            Assert.False(forward.gameObject.activeSelf || outside.gameObject.activeSelf);
            Assert.Empty(Singleton<EntityCounter>.Instance.EntityList);
        }

        [Fact]
        public void TheCoinLimitEndsTheCoinPusher()
        {
            GameObject popup = null;
            Pusher pusher = null;
            Board(() =>
            {
                new GameObject("Coins").AddComponent<CoinManager>().Limit = 1;
                new GameObject("ActiveZone").AddComponent<ActiveZone>();
                Pointer pointer = new GameObject("Pointer").AddComponent<Pointer>();
                pointer.anim = pointer.gameObject.AddComponent<Animation>();
                pointer.spriteRenderer = pointer.gameObject.AddComponent<SpriteRenderer>();
                pointer.font = new GameObject("PointerText").AddComponent<Animation>();
                pusher = new GameObject("Pusher").AddComponent<Pusher>();
                pusher.anim = pusher.gameObject.AddComponent<Animation>();
                pusher.anim.AddClip(new AnimationClip { name = "Push", length = 1000f }, "Push");

                popup = new GameObject("NotEnoughCoinPopup");
                popup.SetActive(false);
                GameOverWindow window = new GameObject("GameOverWindow").AddComponent<GameOverWindow>();
                window.NotEnoughCoinPopupObject = popup;
                window.Checker = window.gameObject.AddComponent<NoCoinChecker>();
            });
            Messenger.Broadcast(EventsCoinPusher.GAME_CONTINUE);
            Assert.True(pusher.anim.isPlaying);

            GameObject zone = Named("ActiveZone");
            zone.SendMessage("OnPress", true);
            zone.SendMessage("OnPress", true);
            Assert.Equal(0, Singleton<CoinManager>.Instance.Limit);
            Assert.Single(Singleton<EntityCounter>.Instance.EntityList);

            for (int i = 0; i < 6 * 30; i++)
            {
                Engine.Frame();
            }
            Assert.True(popup.activeSelf);
            Assert.False(pusher.anim.isPlaying);
        }
    }
}
