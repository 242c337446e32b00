/*
 * Hooks into the no-coin checker at Awake, so that running out of coins shows the not-enough-coins
 * popup and broadcasts game over.
 */
using UnityEngine;

public class GameOverWindow : MonoBehaviour
{
    public GameObject NotEnoughCoinPopupObject;
    public NoCoinChecker Checker;

	void Awake ()
	{
	    Checker.OnNoCoin = OnNoCoin;
	}

    private void OnNoCoin()
    {
        NotEnoughCoinPopupObject.SetActive(true);
        Messenger.Broadcast(EventsCoinPusher.GAME_OVER);
    }
}
