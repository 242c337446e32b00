/*
 * Bonus notification built on BonusGamePopup. Show opens the "you got bonus" view, hides the
 * tryNewSlot view and counts the odometer up to the coin total over three seconds, with the OK
 * button hidden until the count finishes. OK raises OkButtonClick, then hides the popup, or, when
 * SlibBridge reports sync data ready, flips to the tryNewSlot view. Show, cancel, install and the
 * second show each send an event suffixed with the current turn and their own numeric code.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

using System.Globalization;

public class NotificationPopup : BonusGamePopup
{
	[SerializeField]
	protected UILabel additionalCoins;
	[SerializeField]
	protected ResizebleOdometer coinsOdometer;
	[SerializeField]
	protected UIButton okButton;
	[SerializeField]
	protected Animation youGotBonus;

	public event Action OkButtonClick;

	protected void FireOkButtonClickEvent()
	{
		Action handler = OkButtonClick;
		if (handler != null) handler.Invoke();
	}

	#region overriden members of BonusGamePopup

	protected override void Start()
	{
		base.Start();

		GameObjectUtility.SetEventDelegate(okButton, OnOkButtonClick);
	}

	#endregion

	#region methods

	private IEnumerator ShowOdometer(long coins)
	{
		okButton.gameObject.SetActive(false);
		// Sets the count-up duration before ShowNumber; the three-second wait below matches it, so
		// OK appears when counting ends.
		coinsOdometer.AnimationTime = 3.0f;
		coinsOdometer.ShowNumber(coins);
		yield return new WaitForSeconds(3f);
		okButton.gameObject.SetActive(true);
	}

	public void Show(long coins, long bonusCoins)
	{
		gameObject.SetActive(true);
		StartCoroutine(AnimateAndShow(youGotBonus, "Open"));
		// tryNewSlot stays hidden on Show; only Rotate opens it after OK.
		tryNewSlot.gameObject.SetActive(false);
		additionalCoins.text = bonusCoins.ToString(CultureInfo.InvariantCulture);
		StartCoroutine(ShowOdometer(coins));
		AudioManager.PlaySound("win-long_4");
		int turn = GameContext.GameLogic.Turn;
		// With turn 3 this sends "Notif_Ad_Show_3" with code 4.
		SlibBridge.SendEvent(string.Format("Notif_Ad_Show_{0}", turn), 4);
	}

	protected override void OnCloseButtonClick()
	{
		base.OnCloseButtonClick();
		int turn = GameContext.GameLogic.Turn;
		SlibBridge.SendEvent(string.Format("Notif_Ad_Cancel_{0}", turn), 6);
	}

	protected override void OnInstallButtonClick()
	{
		base.OnInstallButtonClick();
		int turn = GameContext.GameLogic.Turn;
		SlibBridge.SendEvent(string.Format("Notif_Ad_Click_{0}", turn), 5);
	}	

	private bool NeedToShowAd()
	{
		return SlibBridge.Instance.IsSyncDataReady(false, false);
	}

    private void OnOkButtonClick()
    {
	    // Subscribers are notified before the choice between hiding and showing the ad view.
	    FireOkButtonClickEvent();

        if (NeedToShowAd())
        {
	        StartCoroutine(Rotate());
        }
        else
        {
	        Hide();
        }
    }	

	private IEnumerator Rotate()
	{
		// Waiting on the nested coroutine lets the "Close" animation finish before SetSyncInfo and
		// the ad view's "Open".
		yield return StartCoroutine(AnimateAndHide(youGotBonus, "Close"));
		SetSyncInfo();
		AudioManager.PlaySound("win-med_4");
		yield return StartCoroutine(AnimateAndShow(tryNewSlot, "Open"));
		int turn = GameContext.GameLogic.Turn;
		SlibBridge.SendEvent(string.Format("Notif_Ad_Show_Second_{0}", turn), 7);
	}
	#endregion
}
