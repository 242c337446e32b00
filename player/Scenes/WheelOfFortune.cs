// The "WheelOfFortune" scene: the three circles (the bonus circle, then the two coin circles with
// their prize sectors and the mega bonus), the spin button and the wheel's clips; and the wheel's
// popups of PopupsManager (the coins won, the promoted game).
using UnityEngine;

namespace Player
{
    static partial class MinigameScenes
    {
        public static void WheelOfFortune()
        {
            GameObject game = Root("WheelOfFortune");
            WheelOfFortune wheel = game.AddComponent<WheelOfFortune>();
            Set(wheel, "mainAnimation", Clips(game, ("Intro", 2), ("ActiveCircle1", 1), ("ActiveCircle2", 1), ("ActiveMegaBonus", 2)));
            Set(wheel, "button", Child<UIButton>(game, "Spin"));

            GameObject circle1 = Child(game, "Circle1");
            GameObject circle2 = Child(game, "Circle2");
            GameObject circle3 = Child(game, "Circle3");
            Set(wheel, "circle1", circle1);
            Set(wheel, "circle2", circle2);
            Set(wheel, "circle3", circle3);
            for (int sector = 1; sector <= 6; sector++)
                Set(wheel, "sectors" + sector, new[] { Child<UILabel>(sector <= 3 ? circle2 : circle1, "Sector" + sector) });
            Set(wheel, "megaBonus", Child<UILabel>(circle1, "MegaBonus"));
            Set(wheel, "labels", Child(circle3, "CoinsSectors"));
            Set(wheel, "stars", Child(circle3, "BonusGameSectors"));

            PopupsManager popups = PopupsManager.Instance;
            if (popups != null && (popups.wheelOfFortunePopups == null || popups.wheelOfFortunePopups.coinsPopup == null))
                WheelOfFortunePopups(popups);
        }

        /// <summary>
        /// The wheel's popups, kept with the other popups under PopupsManager: made with the wheel's
        /// first scene unless the Start scene already made them.
        /// </summary>
        public static void WheelOfFortunePopups(PopupsManager manager)
        {
            AnimatedWinPopup coins = Child<AnimatedWinPopup>(manager.gameObject, "WheelWin");
            GameObject view = Child(coins.gameObject, "WheelWinView");
            Set(coins, "view", view);
            Set(coins, "animator", Clips(view, ("WheelWin", 3)));
            Set(coins, "soundKey", "Wheel Win");
            ResizebleOdometer odometer = Child<ResizebleOdometer>(view, "WheelWinCoins");
            OdometerColumnView column = Engine.CreatePrefab("WheelWinDigit").AddComponent<OdometerColumnView>();
            Set(column, "view", Child(column.gameObject, "Digits"));
            Set(odometer, "columnPrefab", column);
            Set(odometer, "maskPanel", odometer.gameObject.AddComponent<UIPanel>());
            Set(odometer, "grid", Child<UIGrid>(odometer.gameObject, "WheelWinDigits"));
            Set(coins, "odometer", odometer);
            view.SetActive(false);

            WheelOfFortuneBonusGamePopup bonusGame = Child<WheelOfFortuneBonusGamePopup>(manager.gameObject, "WheelBonusGame");
            GameObject promoted = Child(bonusGame.gameObject, "WheelTryNewSlot");
            Set(bonusGame, "tryNewSlot", Clips(promoted, ("Open", 0.5f), ("Close", 0.5f)));
            Set(bonusGame, "gameName", Child<UILabel>(promoted, "WheelGameName"));
            Set(bonusGame, "gameIcon", Child<UITexture>(promoted, "WheelGameIcon"));
            Set(bonusGame, "installButton", Child<UIButton>(promoted, "WheelInstall"));
            Set(bonusGame, "closeButton", Child<UIButton>(promoted, "WheelClose"));
            promoted.SetActive(false);
            bonusGame.gameObject.SetActive(false);

            manager.wheelOfFortunePopups = new PopupsManager.WheelOfFortunePopups { coinsPopup = coins, bonusGamePopup = bonusGame };
        }
    }
}
