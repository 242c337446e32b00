using HutongGames.PlayMaker.Actions;
using UnityEngine;

public class CardsOfFateController : MinigameController
{
  [SerializeField] protected CardsOfFateView cardsOfFateView;
  private long lastCoins;
  private readonly CardsConfig config = new CardsConfig
  {
    coinsCards = new CoinsCardOfFate[]
        {
            new CoinsCardOfFate
            {
                nameKey = "Mystic Gate",
                descriptionKey = "While Passing through the Mystic Gate, you saw lightning strike the holy altar which created a large crater. At the bottom of the Crater you found the Ring of light.",
                spriteName = "card-01",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-01",
                    titleKey = "Ring of light"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Crystal Cave",
                descriptionKey = "You fought off the Night Creatures guarding the cave and found the Eternal Crystal Wrapped in golden threads.",
                spriteName = "card-02",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-02",
                    titleKey = "Eternal Crystal"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Unicorn's Trail",
                descriptionKey = "You Successfully followed the Unicorn's Trail and caught up. You have received the Gift of the Ruby Potion.",
                spriteName = "card-03",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-03",
                    titleKey = "Ruby Potion"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Treasures of the Deep",
                descriptionKey = "The deadly monster of the undersea has been captured by you. You are now presented with the Pearl of Wisdom.",
                spriteName = "card-04",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-04",
                    titleKey = "Pearl of Wisdom"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Phoenix's Wings",
                descriptionKey = "While Traveling through the Deadly Dessert you watched as the phoenix's Wings went up in Flames. And watched as the Golden Crown slowly descended and fell at your feet.",
                spriteName = "card-05",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-05",
                    titleKey = "Golden Crown"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Puzzle Box",
                descriptionKey = "The hours you spent deciphering the Puzzle box have paid off. You have discovered the Enchanted Key. Do you know what it opens?",
                spriteName = "card-06",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-06",
                    titleKey = "Enchanted Key"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Magic Forest",
                descriptionKey = "As the Magic Forest closed in on you, you managed to forge your way through to the Golden Meadows and there you found the grand surprise! A huge pot of gold!",
                spriteName = "card-07",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-07",
                    titleKey = "Golden Meadows"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Lost Treasures",
                descriptionKey = "Whilst being chased by the Warlocks, the ground opened up beneath you and you fell into the valley of the lost treasures. You were saved and even uncovered the Pirate's Doubloon.",
                spriteName = "card-08",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-08",
                    titleKey = "Pirate's Doubloon"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Waterfall Valley",
                descriptionKey = "After a battle well fought you deserve a good shower in the waterfall valley! But wait! What's this you found in the crevice of the mountain? You have found the Emperor's Missing Heart Diamond.",
                spriteName = "card-09",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-09",
                    titleKey = "Heart Diamond"
                }
            },
            new CoinsCardOfFate
            {
                nameKey = "Book Of Silence",
                descriptionKey = "You were given the Book of Silence by one of the Fairies and opened it on the exact page of the Hidden Treasure Map. Go find the treasure and make yourself rich.",
                spriteName = "card-10",
                fateItem = new FateItem
                {
                    coinsBonusKey = "Bonus {0}",
                    spriteName = "Artefact-10",
                    titleKey = "Treasure Map"
                }
            }
        },
    bonusGameCards = new CardOfFate[]
        {
            new CardOfFate
            {
                nameKey = "Total Eclipse",
                descriptionKey = "Oh No! The Moon has covered the sun and all is Dark... You will have to wait till it is over to continue.",
                spriteName = "card-negative-1"
            },
            new CardOfFate
            {
                nameKey = "Cursed Labyrinth",
                descriptionKey = "Oh No! You have gotten extremely lost in the Cursed Labyrinth... You will have to take the time to find your way out.",
                spriteName = "card-negative-2"
            }
        }
  };

  protected void Start()
  {
    cardsOfFateView.Hided += CardsOfFateView_Hided;
  }

  private long GetCoinsPrize()
  {
    long maxBet = GameContext.GameLogic.Bet.MaxBet;
    return MathUtility.SelectRandomValue<long>(new[]
       {
        3 * maxBet,
        (long)(3.5f * maxBet),
        4 * maxBet
      });
  }

  public override void StartMiniGameWithoutAds()
  {
    CoinsCardOfFate card = MathUtility.SelectRandomValue<CoinsCardOfFate>(config.coinsCards);
    long coins = GetCoinsPrize();
    cardsOfFateView.ShowCoinsCard(card, coins);
    lastCoins = coins;
    SlibBridge.SendEvent(string.Format("CardsBonus_{0}", GameContext.GameLogic.Turn), 1);
  }

  public override void StartMiniGameWithAds()
  {
    CardOfFate card = MathUtility.SelectRandomValue<CardOfFate>(config.bonusGameCards);
    SyncGameInfo info = BaseGenericSingleton<SlibBridge>.Instance.LastSyncInfo;
    cardsOfFateView.ShowGameCard(card, info);
    lastCoins = 0;
    SlibBridge.SendEvent(string.Format("CardsAd_{0}", GameContext.GameLogic.Turn), 2);
  }

  private void CardsOfFateView_Hided()
  {
    OnHided(lastCoins);
  }
}
