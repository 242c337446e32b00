/*
 * Popup shown when time is up. In the prch application mode, it shows itself, with the
 * get-more-time button enabled only once payments are initialized; in any other mode it goes
 * straight to the win popup. Get more time hides the popup and then opens BuyMoreTime. No thanks
 * hides it and then either starts a Facebook invite or shows the win popup. An invite prize
 * becomes the new game duration, and the multiplier is left unchanged.
 */
using UnityEngine;

public class NotEnoughTime : AnimatedPopup
{
    #region Variables
    [SerializeField]
    protected BuyMoreTime buyMoreTimePopup;
    [SerializeField]
    protected UIButton GetMoreTimeButton;
    [SerializeField]
    protected FruitNinja.YouWinSplash winPopup;

    private const int SECONDS_IN_ONE_MINUTE = 60;
    
    #endregion

    #region Properties
    #endregion

    #region Methods

    #region Serivice methods
    #endregion

    #region CRUD Methods

    protected void OnDestroy()
    {
		BaseGenericSingleton<FacebookManager>.Instance.RequestFinished -= Facebook_RequestFinished;
    }

    #endregion

    #region Behaviour Methods

    protected override void Start()
    {
        if (GetMoreTimeButton != null)
        {
            EventDelegate.Set(GetMoreTimeButton.onClick, OnClick_GetMoreTime);
        }
        EventDelegate.Set(closeButton.onClick, OnClick_NoThanks);
    }

    public override void Show()
    {
        var applicationMode = BaseGenericSingleton<ApplicationManager>.Instance.CurrentMode;
        //purchase flow
        if (applicationMode == ApplicationManager.Mode.prch)
        {
            base.Show();

            GetMoreTimeButton.isEnabled = BaseGenericSingleton<PaymentManager>.Instance.IsInited;
        }
        else {
            winPopup.Show();
        }
    }

	/// <summary>
	/// Unsubscribes first so the result is handled once. A positive prize extends the game, and
	/// anything else shows the win popup.
	/// </summary>
	private void Facebook_RequestFinished(long prize)
	{
		BaseGenericSingleton<FacebookManager>.Instance.RequestFinished -= Facebook_RequestFinished;
		
		if (prize > 0)
		{
			AddTime(prize);
		}
		else
		{
			winPopup.Show();
		}
	}

    /// <summary>
    /// Runs after the hide animation ends and unsubscribes, so BuyMoreTime opens only once per
    /// click.
    /// </summary>
    private void Hided_GetMoreTime()
    {
        Hided -= Hided_GetMoreTime;

        AudioManager.PlaySound(Const.SOUND_BUY_MORE_COINS);
        buyMoreTimePopup.Show();
    }

    private void Hided_NoThanks()
    {
        Hided -= Hided_NoThanks;

		var fb = BaseGenericSingleton<FacebookManager>.Instance;

		if (fb.supportFacebook)
		{
			fb.RequestFinished += Facebook_RequestFinished;
			fb.Invite(180L, 60L, Location.ninja, "FREE SECONDS");
		}
		else
		{
			winPopup.Show();
		}
    }

	/// <summary>
	/// Unlike BuyMoreTime, this leaves Multiplier as it is. A prize of 60 sets the timer to show
	/// 1:00.
	/// </summary>
	private void AddTime(float time)
	{
		Preferences preferences = Singleton<Preferences>.Instance;
		preferences.DurationGame = time;

		Singleton<Timer>.Instance.Duration = preferences.DurationGame;

		Messenger.Broadcast(Events.GAME_CONTINUE);

		AudioManager.PlaySound(ConstCoinPusher.SOUND_PURCHASED);
	}
    #endregion

	private void OnClick_GetMoreTime()
	{
        AudioManager.PlaySound(ConstCoinPusher.SOUND_CLICK_BUTTON);

        // Attached before Hide so it fires when this hide completes.
        Hided += Hided_GetMoreTime;

        Hide();
	}

    private void OnClick_NoThanks()
    {
        AudioManager.PlaySound(ConstCoinPusher.SOUND_CLICK_BUTTON);

        Hided += Hided_NoThanks;

        Hide();
    }

    #endregion

}
