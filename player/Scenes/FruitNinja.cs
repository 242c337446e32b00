// The "FruitNinja" minigame scene: the cameras, the managers that GeneralSetUp asks for, the pools of
// fruits, pieces, blots, particles and messages, the timer, the x2 board, the freeze frame, the bonus
// sticker, the trail, and the popups of the round's end (not enough time, buy more time, you win).
using System.Linq;
using PathologicalGames;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the UI root and its camera first, because ComboManager needs both. The popups
        /// come in dependency order: win, then buy more time (which points at win), then not enough
        /// time (which points at both). The game manager is created last and given the first and
        /// last of these.
        /// </summary>
        static void FruitNinja()
        {
            Camera main = new GameObject("Main Camera").AddComponent<Camera>();
            main.gameObject.tag = "MainCamera";
            UIRoot uiRoot = new GameObject("UI Root").AddComponent<UIRoot>();
            // The UI camera is a child of UI Root and carries NGUI's UICamera, which DeliverTouch
            // looks up by layer.
            Camera uiCamera = Child(uiRoot.gameObject, "UICamera").AddComponent<Camera>();
            uiCamera.gameObject.AddComponent<UICamera>();
            // The UI pool, timer, boards and popups below are all placed under this root.
            GameObject ui = uiRoot.gameObject;

            // The managers, each found by its Singleton.
            GameObject managers = new GameObject("Managers");
            managers.AddComponent<Preferences>();
            managers.AddComponent<GeneralSetUp>();
            managers.AddComponent<BlotManager>();
            managers.AddComponent<BombManager>();
            managers.AddComponent<ScoreManager>();
            managers.AddComponent<FruitManager>();
            managers.AddComponent<RageManager>();
            ComboManager combo = managers.AddComponent<ComboManager>();
            // ComboManager gets the UI camera and root by reference.
            combo.uiCamera = uiCamera;
            combo.UIRoot = uiRoot;
            BonusManager bonuses = managers.AddComponent<BonusManager>();
            // Range(1, 4) yields 1 to 4, so Place holds the four transforms BonusPlace1 to
            // BonusPlace4.
            bonuses.Place = Enumerable.Range(1, 4).Select(i => Child(managers, "BonusPlace" + i).transform).ToArray();

            // The pools.
            GameObject pools = new GameObject("Pools");
            // Three fruits, four bonuses (the bomb among them) and twelve pieces, two for each of
            // the six kinds other than the bomb.
            Pool(pools, Const.FRUITS,
                Fruit<Red>(Const.FRUIT_RED), Fruit<Yellow>(Const.FRUIT_YELLOW), Fruit<Blue>(Const.FRUIT_BLUE),
                Bonus<Bomb>(Const.BOMB), Bonus<Freeze>(Const.FREEZE), Bonus<Rage>(Const.RAGE), Bonus<global::Doubler>(Const.DOUBLER),
                FruitPiece(Const.FRUIT_RED_PIECE1), FruitPiece(Const.FRUIT_RED_PIECE2),
                FruitPiece(Const.FRUIT_GREEN_PIECE1), FruitPiece(Const.FRUIT_GREEN_PIECE2),
                FruitPiece(Const.FRUIT_BLUE_PIECE1), FruitPiece(Const.FRUIT_BLUE_PIECE2),
                FruitPiece(Const.FREEZE_PIECE1), FruitPiece(Const.FREEZE_PIECE2),
                FruitPiece(Const.RAGE_PIECE1), FruitPiece(Const.RAGE_PIECE2),
                FruitPiece(Const.DOUBLER_PIECE1), FruitPiece(Const.DOUBLER_PIECE2));
            // The splash particles carry a Rigidbody; the blots are bare prefabs.
            Pool(pools, Const.ENVIRONMENT,
                Thing<Rigidbody>(Const.PARTICLE_SPLASH_RED), Thing<Rigidbody>(Const.PARTICLE_SPLASH_GREEN), Thing<Rigidbody>(Const.PARTICLE_SPLASH_BLUE),
                Thing<Transform>(Const.BLOT_RED), Thing<Transform>(Const.BLOT_YELLOW), Thing<Transform>(Const.BLOT_BLUE));
            Pool(pools, Const.PARTICLES,
                Thing<Transform>(Const.PARTICLE_SPLASH_FLAT_RED), Thing<Transform>(Const.PARTICLE_SPLASH_FLAT_YELLOW), Thing<Transform>(Const.PARTICLE_SPLASH_FLAT_BLUE));
            // Built on its own because it needs a Shake beside its label before it joins the UI
            // pool.
            Transform bombMessage = Thing<UILabel>(Const.BOMB_MESSAGE);
            bombMessage.gameObject.AddComponent<Shake>();
            // The UI pool holds the prefabs "2" to "6", the white back and the bomb message, and
            // it lives under the UI root.
            Pool(ui, Const.UI, new[] { "2", "3", "4", "5", "6" }.Select(Thing<Transform>)
                .Concat(new[] { Thing<Transform>(Const.WHITE_BACK), bombMessage }).ToArray());

            // The timer, blinking in the last seconds.
            Timer timer = Child(ui, "Timer").AddComponent<Timer>();
            timer.Label = Child(timer.gameObject, "TimeLeft").AddComponent<UILabel>();
            // The color tween is added disabled, so it doesn't run until something enables it.
            timer.Label.gameObject.AddComponent<TweenColor>().enabled = false;
            timer.Label.gameObject.AddComponent<TimerBlink>();

            // The x2 bonus: its signs and the board that doubles what it collects.
            DoublerManager doubler = managers.AddComponent<DoublerManager>();
            // The x2 sign's Animation is the only entry in objects.
            doubler.objects = new[] { Child(ui, "X2Sign").AddComponent<Animation>() };
            BoardDoubler board = Child(ui, "BoardDoubler").AddComponent<BoardDoubler>();
            board.doublerScore = Child(board.gameObject, "DoublerScore").AddComponent<UILabel>();
            TweenScale labelScale = board.doublerScore.gameObject.AddComponent<TweenScale>();
            // Also disabled on creation; Complete_LabelScale runs when this tween finishes.
            labelScale.enabled = false;
            EventDelegate.Set(labelScale.onFinished, board.Complete_LabelScale);
            board.Particle = board.gameObject.AddComponent<ParticleSystem>();
            // Both fields hold the same particle system.
            board.particle = board.Particle;
            // Fixed positions with z 0: vpOutUp's y (1.2) and vpOutLeft's x (-0.5) lie outside the
            // 0 to 1 range the other values keep to.
            board.vpIn = new Vector3(0.5f, 0.85f, 0f);
            board.vpInLower = new Vector3(0.5f, 0.8f, 0f);
            board.vpOutUp = new Vector3(0.5f, 1.2f, 0f);
            board.vpOutLeft = new Vector3(-0.5f, 0.8f, 0f);
            doubler.boardDoubler = board;

            // The freeze bonus's frame.
            FreezeManager freeze = managers.AddComponent<FreezeManager>();
            FreezeBack freezeBack = Child(ui, Const.FREEZE_BACK).AddComponent<FreezeBack>();
            freezeBack.leftTop = Child(freezeBack.gameObject, "LeftTop").AddComponent<TweenAlpha>();
            freezeBack.leftBottom = Child(freezeBack.gameObject, "LeftBottom").AddComponent<TweenAlpha>();
            freezeBack.rightTop = Child(freezeBack.gameObject, "RightTop").AddComponent<TweenAlpha>();
            freezeBack.rightBottom = Child(freezeBack.gameObject, "RightBottom").AddComponent<TweenAlpha>();
            freezeBack.background = Child(freezeBack.gameObject, "Background").AddComponent<TweenAlpha>();
            // The frame starts inactive, and the manager holds its GameObject rather than the
            // FreezeBack component.
            freezeBack.gameObject.SetActive(false);
            freeze.freezeBack = freezeBack.gameObject;

            // The bonus sticker.
            Sticker sticker = Child(ui, "Sticker").AddComponent<Sticker>();
            sticker.gameObject.AddComponent<UISprite>();
            sticker.label = Child(sticker.gameObject, "StickerText").AddComponent<UILabel>();
            // Like the board's values, VpYIn sits within 0 to 1 and VpYOut (1.2) above it.
            sticker.VpYIn = 0.9f;
            sticker.VpYOut = 1.2f;

            Trail trail = new GameObject("Trail").AddComponent<Trail>();
            // The Marker child carries the TrailRenderer and is kept as the trail field.
            trail.trail = Child(trail.gameObject, "Marker");
            trail.TrailRenderer = trail.trail.AddComponent<TrailRenderer>();

            // The round's end: you win, with the score of each round.
            global::FruitNinja.YouWinSplash win = Popup<global::FruitNinja.YouWinSplash>(ui, "YouWin", "Collect");
            // The view is the only child Popup gives the popup, so GetChild(0) is it.
            GameObject winView = win.transform.GetChild(0).gameObject;
            UILabel score = Child(winView, "Score").AddComponent<UILabel>();
            Set(win, "scoreLabel", score);
            Set(win, "scoreAnimation", score.gameObject.AddComponent<Animation>());
            Set(win, "scoreAnimationTime", 1f);
            // PrintScreen reports this as "number WinScore".
            Set(win, "odometer", Odometer(winView, "WinScore"));

            // Buy more time: three offers from the store.
            BuyMoreTime buyMoreTime = Popup<BuyMoreTime>(ui, "BuyMoreTime", "BuyMoreTimeNoThanks");
            GameObject buyView = buyMoreTime.transform.GetChild(0).gameObject;
            buyMoreTime.winPopup = win;
            // For i = 2 this sets buyTimeButton2 and priceLabel2, with the label on TimePrice2
            // under Time2.
            for (int i = 1; i <= 3; i++)
            {
                UIButton offer = Child(buyView, "Time" + i).AddComponent<UIButton>();
                Set(buyMoreTime, "buyTimeButton" + i, offer);
                Set(buyMoreTime, "priceLabel" + i, Child(offer.gameObject, "TimePrice" + i).AddComponent<UILabel>());
            }

            // Time is up: get more time, or no thanks.
            NotEnoughTime notEnoughTime = Popup<NotEnoughTime>(ui, "NotEnoughTime", "NoThanks");
            Set(notEnoughTime, "buyMoreTimePopup", buyMoreTime);
            // The GetMoreTime button sits inside the popup's view, next to its NoThanks close
            // button.
            Set(notEnoughTime, "GetMoreTimeButton", Child(notEnoughTime.transform.GetChild(0).gameObject, "GetMoreTime").AddComponent<UIButton>());
            Set(notEnoughTime, "winPopup", win);

            GameManagerFruitNinja game = new GameObject("FruitNinja").AddComponent<GameManagerFruitNinja>();
            // The game manager reaches the round's end through these two popups only.
            Set(game, "notEnoughTimePopup", notEnoughTime);
            Set(game, "winPopup", win);
        }

        /// <summary>A popup whose view (the child its Animation sits on) is hidden until shown, with its close button.</summary>
        static T Popup<T>(GameObject parent, string name, string close) where T : AnimatedPopup
        {
            // For Popup<BuyMoreTime>(ui, "BuyMoreTime", "BuyMoreTimeNoThanks") the path is
            // BuyMoreTime/BuyMoreTimeView/BuyMoreTimeNoThanks.
            T popup = Child(parent, name).AddComponent<T>();
            GameObject view = Child(popup.gameObject, name + "View");
            Animation animation = view.AddComponent<Animation>();
            // Both clips are half a second long and have no curves.
            animation.AddClip(new AnimationClip { name = "Show", length = 0.5f }, "Show");
            animation.AddClip(new AnimationClip { name = "Hide", length = 0.5f }, "Hide");
            Set(popup, "animatedComponent", animation);
            Set(popup, "closeButton", Child(view, close).AddComponent<UIButton>());
            // The close button under the view can't be found until the view is activated.
            view.SetActive(false);
            return popup;
        }

        /// <summary>The odometer of a win: a grid that gets a column of digits per place.</summary>
        static ResizebleOdometer Odometer(GameObject parent, string name)
        {
            // The mask panel sits on the odometer itself; the grid is its Digits child.
            ResizebleOdometer odometer = Child(parent, name).AddComponent<ResizebleOdometer>();
            Set(odometer, "grid", Child(odometer.gameObject, "Digits").AddComponent<UIGrid>());
            Set(odometer, "maskPanel", odometer.gameObject.AddComponent<UIPanel>());
            // Each call makes its own OdometerColumn prefab, with the Digit child as its view.
            OdometerColumnView column = Engine.CreatePrefab("OdometerColumn").AddComponent<OdometerColumnView>();
            Set(column, "view", Child(column.gameObject, "Digit"));
            Set(odometer, "columnPrefab", column);
            return odometer;
        }

        static void Pool(GameObject parent, string name, params Transform[] prefabs)
        {
            SpawnPool pool = Child(parent, name).AddComponent<SpawnPool>();
            // Replaces the pool's option list outright, one PrefabPool per prefab, each with the
            // default preload.
            pool._perPrefabPoolOptions = prefabs.Select(prefab => new PrefabPool { prefab = prefab }).ToList();
        }

        /// <summary>A prefab with that one component (a Transform is every object's own).</summary>
        static Transform Thing<T>(string name) where T : Component
        {
            GameObject prefab = Engine.CreatePrefab(name);
            // A GameObject already has its Transform, so nothing is added for T = Transform.
            if (typeof(T) != typeof(Transform))
            {
                prefab.AddComponent<T>();
            }
            return prefab.transform;
        }

        static Transform Fruit<T>(string name) where T : Fruit
        {
            Transform prefab = Thing<T>(name);
            // The Rigidbody is added after the fruit's own component.
            prefab.gameObject.AddComponent<Rigidbody>();
            return prefab;
        }

        /// <summary>A bomb or bonus: a fruit with its collider, its renderer, its trail, its body and its shadow.</summary>
        static Transform Bonus<T>(string name) where T : Bonus
        {
            Transform prefab = Fruit<T>(name);
            // Thing has already added T, so GetComponent finds it and the fields below can be
            // filled.
            Bonus bonus = prefab.GetComponent<T>();
            prefab.gameObject.AddComponent<Collider>();
            prefab.gameObject.AddComponent<Renderer>();
            bonus.Trail = prefab.gameObject.AddComponent<ParticleSystem>();
            bonus.FruitTransform = Child(prefab.gameObject, "Body").transform;
            // The body and shadow are children of the prefab; the trail particle system sits on
            // the prefab itself.
            bonus.ProjectorTransform = Child(prefab.gameObject, "Shadow").transform;
            return prefab;
        }

        static Transform FruitPiece(string name)
        {
            Transform prefab = Thing<Piece>(name);
            prefab.gameObject.AddComponent<Rigidbody>();
            // A piece's Projector is its Shadow child, as with the bonuses.
            prefab.GetComponent<Piece>().Projector = Child(prefab.gameObject, "Shadow").transform;
            return prefab;
        }
    }
}
