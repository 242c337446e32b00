// The "CoinPusher" minigame scene: the board (drop zone, pusher, surfaces, coin zone, collectors),
// the pools of coins and diamonds with the starting coins, the managers, the how-to-play message, the
// out-of-coins popups and the game over popup with its score.
using PathologicalGames;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the scene's objects in an order the wiring needs. The game over popup comes
        /// before the two popups that point at it, the more coins popup before the out-of-coins
        /// popup that opens it, and that popup before the GameOverWindow that holds it. The
        /// controller comes last, once the message and popup it is given exist.
        /// </summary>
        static void CoinPusher()
        {
            Camera main = new GameObject("Main Camera").AddComponent<Camera>();
            // Lookups by the MainCamera tag find this camera.
            main.gameObject.tag = "MainCamera";
            main.gameObject.AddComponent<ShakeCamera>();

            // All four managers share one object.
            GameObject managers = new GameObject("Managers");
            managers.AddComponent<ScoreCounter>();
            managers.AddComponent<EntityCounter>();
            managers.AddComponent<CoinManager>();
            managers.AddComponent<Preference>();

            // The pools, pre-warmed by PoolManagerCached: the coin, the big coin and the three diamonds.
            GameObject pools = new GameObject("Pools");
            // Every coin and diamond prefab goes into this one pool, named by
            // ConstCoinPusher.ENVIRONMENT.
            SpawnPool environment = Child(pools, ConstCoinPusher.ENVIRONMENT).AddComponent<SpawnPool>();
            // Only the plain coin gets a preload amount (30); the big coin and the diamonds keep
            // PrefabPool's default.
            environment._perPrefabPoolOptions.Add(new PrefabPool { prefab = Entity<Coin>(ConstCoinPusher.COIN), preloadAmount = 30 });
            environment._perPrefabPoolOptions.Add(new PrefabPool { prefab = Entity<CoinBig>("CoinBig") });
            // One prefab for each name in Diamond.Names.
            foreach (string diamond in Diamond.Names)
            {
                environment._perPrefabPoolOptions.Add(new PrefabPool { prefab = Entity<Diamond>(diamond) });
            }
            // Added only after every PrefabPool has been listed on the pool.
            pools.AddComponent<PoolManagerCached>();

            // The board.
            GameObject board = new GameObject("Board");
            Child(board, "ActiveZone").AddComponent<ActiveZone>();
            Pusher pusher = Child(board, "Pusher").AddComponent<Pusher>();
            // The looping two-second Push clip is empty, so it marks time without moving anything.
            pusher.anim = pusher.gameObject.AddComponent<Animation>();
            pusher.anim.AddClip(new AnimationClip { name = "Push", length = 2f, wrapMode = WrapMode.Loop }, "Push");
            Child(board, "PusherTopSurface").AddComponent<PusherTopSurface>();
            GameObject edge = Child(board, "Edge");
            // These tags are how the board's parts are told apart; the two collectors get a tag
            // and no component.
            edge.tag = ConstCoinPusher.TAG_EDGE;
            edge.AddComponent<EdgeSurface>();
            GameObject coinZone = Child(board, "CoinZone");
            coinZone.tag = ConstCoinPusher.TAG_COIN_ZONE;
            coinZone.AddComponent<CoinZone>();
            Child(board, "CollectorForward").tag = ConstCoinPusher.TAG_COLLECTOR_FORWARD;
            Child(board, "CollectorOutside").tag = ConstCoinPusher.TAG_COLLECTOR_OUTSIDE;
            Child(board, "Prize").AddComponent<PrizeManager>();
            CoinReplacement startingCoins = Child(board, "StartingCoins").AddComponent<CoinReplacement>();
            // Coins is the component's own transform, so the StartingCoin children below are the
            // coins it holds.
            startingCoins.Coins = startingCoins.transform;
            for (int i = 0; i < 5; i++)
            {
                // x is i - 2, so the five coins sit at x = -2, -1, 0, 1 and 2, one unit apart and
                // centred on 0, all at y 0.5 and z 1.
                Child(startingCoins.gameObject, "StartingCoin" + (i + 1)).transform.position = new Vector3(i - 2f, 0.5f, 1f);
            }

            Pointer pointer = Child(board, "Pointer").AddComponent<Pointer>();
            pointer.anim = pointer.gameObject.AddComponent<Animation>();
            pointer.spriteRenderer = pointer.gameObject.AddComponent<SpriteRenderer>();
            // The font field takes the Animation of the PointerText child, not a text component.
            pointer.font = Child(pointer.gameObject, "PointerText").AddComponent<Animation>();
            UICoin3D coin3D = new GameObject("UICoin3D").AddComponent<UICoin3D>();
            coin3D.tweenRotation = coin3D.gameObject.AddComponent<TweenRotation>();

            // The game over popup: the score, collected.
            PopupWithButton gameOver = new GameObject("GameOver").AddComponent<PopupWithButton>();
            // The view holds the content and the animation; the popup refers to both through the
            // fields set below.
            GameObject gameOverView = Child(gameOver.gameObject, "GameOverView");
            Animation gameOverAnimation = gameOverView.AddComponent<Animation>();
            // The clip names must match the showAnimationClipName and hideAnimationClipName values
            // set below.
            gameOverAnimation.AddClip(new AnimationClip { name = "GameOverShow", length = 0.5f }, "GameOverShow");
            gameOverAnimation.AddClip(new AnimationClip { name = "GameOverHide", length = 0.5f }, "GameOverHide");
            Set(gameOver, "animator", gameOverAnimation);
            Set(gameOver, "view", gameOverView);
            Set(gameOver, "showAnimationClipName", "GameOverShow");
            Set(gameOver, "hideAnimationClipName", "GameOverHide");
            Set(gameOver, "soundKey", ConstCoinPusher.SOUND_SCORE);
            // The ResizebleOdometer from FruitNinja.cs; PrintScreen reports it as "number
            // GameOverScore".
            Set(gameOver, "odometer", Odometer(gameOverView, "GameOverScore"));
            // NGUI's EventDelegate.Set replaces any listeners with this one, so Collect runs only
            // ButtonClick.
            EventDelegate.Set(Child(gameOverView, "Collect").AddComponent<UIButton>().onClick, gameOver.ButtonClick);
            // Find skips inactive objects, so "tap Collect" reports no such object until the popup
            // activates this view.
            gameOverView.SetActive(false);

            // More coins: four packs bought from the store, or no thanks.
            MoreCoinsPopup moreCoins = new GameObject("MoreCoins").AddComponent<MoreCoinsPopup>();
            moreCoins.PopupWindow = gameOver;
            // For i = 3 this sets buttonCoins3 and labelCoins3, with the label on Price3 under the
            // Coins3 button.
            for (int i = 1; i <= 4; i++)
            {
                UIButton pack = Child(moreCoins.gameObject, "Coins" + i).AddComponent<UIButton>();
                Set(moreCoins, "buttonCoins" + i, pack);
                Set(moreCoins, "labelCoins" + i, Child(pack.gameObject, "Price" + i).AddComponent<UILabel>());
            }
            EventDelegate.Set(Child(moreCoins.gameObject, "MoreCoinsNoThanks").AddComponent<UIButton>().onClick, moreCoins.OnClickCancel);
            moreCoins.gameObject.SetActive(false);

            // Out of coins: get more coins, or no thanks.
            NotEnoughCoinPopup notEnoughCoins = new GameObject("NotEnoughCoins").AddComponent<NotEnoughCoinPopup>();
            Animation notEnoughAnimation = notEnoughCoins.gameObject.AddComponent<Animation>();
            notEnoughAnimation.AddClip(new AnimationClip { name = "NotEnoughCoinsPopup-Show", length = 0.5f }, "NotEnoughCoinsPopup-Show");
            // The hide clip's name comes from ConstCoinPusher.ANIM_NECP_HIDE; the show clip's name
            // is a literal.
            notEnoughAnimation.AddClip(new AnimationClip { name = ConstCoinPusher.ANIM_NECP_HIDE, length = 0.5f }, ConstCoinPusher.ANIM_NECP_HIDE);
            // Getting coins leads on to the more coins popup.
            notEnoughCoins.BuyCoinsPopup = moreCoins.gameObject;
            notEnoughCoins.PopupWindow = gameOver;
            EventDelegate.Set(Child(notEnoughCoins.gameObject, "GetCoins").AddComponent<UIButton>().onClick, notEnoughCoins.OnClickGetCoins);
            EventDelegate.Set(Child(notEnoughCoins.gameObject, "NoThanks").AddComponent<UIButton>().onClick, notEnoughCoins.OnClickNoThanks);
            // Hidden along with both of its buttons until it is shown.
            notEnoughCoins.gameObject.SetActive(false);

            GameOverWindow gameOverWindow = new GameObject("GameOverWindow").AddComponent<GameOverWindow>();
            gameOverWindow.NotEnoughCoinPopupObject = notEnoughCoins.gameObject;
            // The checker sits on the window's own object.
            gameOverWindow.Checker = gameOverWindow.gameObject.AddComponent<NoCoinChecker>();

            // How to play, then the game.
            MessageStartGame message = new GameObject("MessageStartGame").AddComponent<MessageStartGame>();
            GameObject howToPlay = Child(message.gameObject, "HowToPlay");
            message.anim = howToPlay.AddComponent<Animation>();
            message.anim.AddClip(new AnimationClip { name = "HowToPlayShow", length = 0.5f }, "HowToPlayShow");
            message.anim.AddClip(new AnimationClip { name = "HowToPlayHide", length = 0.5f }, "HowToPlayHide");
            // Play runs OkClick; like the other popups, it can't be found until HowToPlay is
            // activated.
            EventDelegate.Set(Child(howToPlay, "Play").AddComponent<UIButton>().onClick, message.OkClick);
            howToPlay.SetActive(false);

            CoinPusherController controller = new GameObject("CoinPusher").AddComponent<CoinPusherController>();
            // The controller is handed the how-to-play message and the game over popup directly.
            controller.message = message;
            controller.popup = gameOver;
        }

        /// <summary>A coin or prize prefab: on the coins' layer, with its rigidbody.</summary>
        static Transform Entity<T>(string name) where T : Entity
        {
            GameObject prefab = Engine.CreatePrefab(name);
            prefab.layer = ConstCoinPusher.LAYER_COIN;
            prefab.AddComponent<Rigidbody>();
            prefab.AddComponent<T>();
            return prefab.transform;
        }
    }
}
