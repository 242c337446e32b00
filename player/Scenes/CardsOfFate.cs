// The "CardsOfFate" scene: the controller and its view of five cards (each a button on its panel
// with its front and name), the view's clip (played when the view is shown: its events change the
// music, sound the frame, hold for the choice and, once the clip has switched the description on,
// tell that the chosen card is shown), the coins card description with its OK button and the bonus-game
// card description with the promoted game and the circle clock.
using UnityEngine;
using static Player.Scenes;

namespace Player
{
    static partial class MinigameScenes
    {
        const int CardsCount = 5;

        public static void CardsOfFate()
        {
            GameObject game = Root("CardsOfFate");
            CardsOfFateController controller = game.AddComponent<CardsOfFateController>();
            GameObject cards = Child(game, "Cards");
            CardsOfFateView view = cards.AddComponent<CardsOfFateView>();
            Animation animation = Clips(cards, ("CardsOfFate", 6));
            animation.playAutomatically = true;
            animation.clip.events = new[]
            {
                new AnimationEvent { time = 0, functionName = "OnChangeMusicAnimationEvent" },
                new AnimationEvent { time = 0.5f, functionName = "OnPlayFrameSoundAnimationEvent" },
                new AnimationEvent { time = 1.5f, functionName = "OnChooseCardAnimationEvent" },
                new AnimationEvent { time = 4, functionName = "OnCardShownAnimationEvent" }
            };
            animation.clip.SetCurve("Description", typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0, 0), new Keyframe(3.5f, 1)));
            Set(controller, "cardsOfFateView", view);

            var names = new UILabel[CardsCount];
            var fronts = new UISprite[CardsCount];
            var buttons = new UIButton[CardsCount];
            var panels = new UIPanel[CardsCount];
            for (int i = 0; i < CardsCount; i++)
            {
                GameObject card = Child(cards, "Card" + (i + 1));
                buttons[i] = card.AddComponent<UIButton>();
                panels[i] = card.AddComponent<UIPanel>();
                fronts[i] = Child<UISprite>(card, "Card" + (i + 1) + "Front");
                names[i] = Child<UILabel>(card, "Card" + (i + 1) + "Name");
            }
            Set(view, "cardsNames", names);
            Set(view, "cardsFronts", fronts);
            Set(view, "cardsButtons", buttons);
            Set(view, "cardsPanels", panels);

            GameObject description = Child(cards, "Description");
            description.SetActive(false);
            CoinsCardDescriptionView coins = Child<CoinsCardDescriptionView>(description, "CoinsCard");
            Set(coins, "descriptionLabel", Child<UILabel>(coins.gameObject, "CoinsCardDescription"));
            Set(coins, "itemTitleLabel", Child<UILabel>(coins.gameObject, "ItemTitle"));
            Set(coins, "itemSprite", Child<UISprite>(coins.gameObject, "Item"));
            Set(coins, "coinsBonusLabel", Child<UILabel>(coins.gameObject, "CoinsBonus"));
            Set(coins, "okButton", Child<UIButton>(coins.gameObject, "Ok"));
            coins.gameObject.SetActive(false);
            Set(view, "coinsCardDescription", coins);

            BonusGameCardDescriptionView bonusGame = Child<BonusGameCardDescriptionView>(description, "GameCard");
            Set(bonusGame, "descriptionLabel", Child<UILabel>(bonusGame.gameObject, "GameCardDescription"));
            Set(bonusGame, "gameIcon", Child<UITexture>(bonusGame.gameObject, "GameIcon"));
            Set(bonusGame, "gameName", Child<UILabel>(bonusGame.gameObject, "GameName"));
            Set(bonusGame, "installButton", Child<UIButton>(bonusGame.gameObject, "Install"));
            CircleClock clock = Child<CircleClock>(bonusGame.gameObject, "Clock");
            Set(clock, "label", Child<UILabel>(clock.gameObject, "ClockTime"));
            Set(clock, "sprite", Child<UISprite>(clock.gameObject, "ClockFill"));
            Set(bonusGame, "clock", clock);
            bonusGame.gameObject.SetActive(false);
            Set(view, "bonusGameCardDescription", bonusGame);

            cards.SetActive(false);
        }
    }
}
