// The "WheelOfFortune" scene: the three circles (the bonus circle, then the two coin circles with
// their prize sectors and the mega bonus), the spin button and the wheel's clips. The wheel's popups
// (the coins won, the promoted game) are PopupsManager's, from the Start scene.
using UnityEngine;
using static Player.Scenes;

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
        }
    }
}
