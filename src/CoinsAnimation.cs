/*
 * Plays a coin particle burst whose emission rate scales with a win, given either as a 0 to 1
 * fraction or as win class records.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CoinsAnimation : MonoBehaviour
{
    public void Show(float size)
    {
        // Mathf.Lerp clamps size to 0..1, so 0.5 gives 20 and anything above 1 gives 40; the int
        // cast truncates, so very small sizes give 0 and play nothing.
        var coinsCount = (int)Mathf.Lerp(0, 40f, size);
        Show(coinsCount);
    }

    public void Show(List<GameLogic.GameTotalWinRecord> winSize)
    {
        var coinsCount = 0;
        // Each record overwrites coinsCount, so the last record with a listed class sets the
        // count; an empty list leaves 0.
        foreach (var curStat in winSize)
        {
            switch (curStat.classWin)
            {
                case GameLogic.GameClassWin.cwSmall:
                    coinsCount = 3;
                    break;
                case GameLogic.GameClassWin.cwMedium:
                    coinsCount = 9;
                    break;
                case GameLogic.GameClassWin.cwBig:
                    coinsCount = 18;
                    break;
                case GameLogic.GameClassWin.cwExtraBig:
                    coinsCount = 30;
                    break;
                case GameLogic.GameClassWin.cwUltraBig:
                    coinsCount = 40;
                    break;
            }
        }
        Show(coinsCount);
    }

    private void Show(int coinsCount)
    {
        // Zero plays nothing; otherwise the rate is the count plus one, e.g. cwMedium gives 10.
        if (coinsCount > 0)
        {
            GetComponent<ParticleSystem>().emissionRate = coinsCount + 1;
            GetComponent<ParticleSystem>().Play(true);
        }
    }
}
