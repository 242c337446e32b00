/*
 * Gathers popup references assigned in the Inspector, grouped in serializable nested classes.
 * Start wires only the Facebook popups: each Initialize hooks a handler to its AnimatedPopup's
 * Hided and, where there is an accept button, to that button. The Facebook popup classes build on
 * one another: OfferPopup extends ConnectPopup, which extends ConfirmationPopup. Each Show
 * overload fills its own label and then calls the one below, so the prize label is always set
 * before the popup is shown.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Holds the popups that outlive the scenes; the scene sets its fields.
/// </summary>
public class PopupsManager : BaseGenericSingleton<PopupsManager>
{
    #region Fields
    public AdPopups adPopups;
    public BuyCoinsPopup buyCoinsPopup;
    public BuyCoinsPopupFirstTime buyCoinsPopupFirstTime;
    public ExitConfirmationPopup exitConfirmationPopup;
    public FacebookPopups facebookPopups;
    public GooglePlusPopup googlePlusPopup;
    public InGame inGamePopups;
    public MenuPopup menuPopup;
    public NotificationPopup notificationPopup;
    public OutOfCoinsPopup outOfCoinsPopup;
    public OutOfCoinsPopup outOfCoinsPopupFirstTime;
    /// <summary>
    /// Declared outside FacebookPopups, this name does not resolve to the PurchaseConfirmationPopup
    /// nested there.
    /// </summary>
    public PurchaseConfirmationPopup purchaseConfirmationPopup;
    public RatePopup ratePopup;
    public WheelOfFortunePopups wheelOfFortunePopups;
    #endregion

    #region Methods
    protected void Start()
    {
        // All five Facebook popup fields must be assigned before Start, as Initialize uses each
        // without a null check.
        facebookPopups.Initialize();
    }
    #endregion

    #region Nested types
    [Serializable]
    public class AdPopups
    {
        public AdPopup adPopupBetSection;
        public AdPopup adPopupFullScreen;
    }

    [Serializable]
    public class FacebookPopups
    {
        public ConfirmationPopup connectConfirmationPopup;
        public ConnectPopup connectPopup;
        /// <summary>
        /// Within FacebookPopups these type names resolve to its nested classes below.
        /// </summary>
        public PurchaseConfirmationPopup invitesConfirmationPopup;
        public OfferPopup invitesOfferPopup;
        public OfferPopup invitesOfferPopupDozer;

        public void Initialize()
        {
            connectConfirmationPopup.Initialize();
            connectPopup.Initialize();
            invitesConfirmationPopup.Initialize();
            invitesOfferPopup.Initialize();
            invitesOfferPopupDozer.Initialize();
        }

        /// <summary>
        /// Shows a prize on its popup; Hided is raised when the popup has hidden.
        /// </summary>
        [Serializable]
        public class ConfirmationPopup
        {
            public AnimatedPopup popup;
            public UILabel prizeLabel;

            public event Action Hided;

            public virtual void Initialize()
            {
                // The handler is added with +=, so each call to Initialize adds one more and Hided
                // would be raised once per call; it is called once, from Start.
                popup.Hided += Popup_Hided;
            }

            public void Show(long prize)
            {
                // With the invariant culture the prize text is the same on every device, for
                // example 12500 shown as "12500".
                prizeLabel.text = prize.ToString(CultureInfo.InvariantCulture);
                popup.Show();
            }

            private void Popup_Hided()
            {
                // An event with no subscribers is null, so the local copy is checked before it is
                // called.
                Action handler = Hided;
                if (handler != null) handler();
            }
        }

        /// <summary>
        /// Offers a prize for connecting; the accept button raises Accepted and hides the popup.
        /// </summary>
        [Serializable]
        public class ConnectPopup : ConfirmationPopup
        {
            public UIButton acceptButton;

            public event Action Accepted;

            public override void Initialize()
            {
                base.Initialize();
                // Set replaces what the button's onClick held, so the accept handler is the only
                // one it runs.
                EventDelegate.Set(acceptButton.onClick, AcceptButtonClick);
            }

            public void Show(long prize, Location location)
            {
                Show(prize);
                // The location enum is formatted by its name, so Location.out_of_coins sends
                // "facebook_popup_shown_out_of_coins".
                SlibBridge.SendEvent(string.Format("facebook_popup_shown_{0}", location));
            }

            private void AcceptButtonClick()
            {
                Action handler = Accepted;
                // Accepted is raised while the popup is still shown; hiding comes after its
                // subscribers have run.
                if (handler != null) handler();

                popup.Hide();
            }
        }

        /// <summary>
        /// Offers a prize for each friend invited, with the prize's text.
        /// </summary>
        [Serializable]
        public class OfferPopup : ConnectPopup
        {
            public UILabel prizeTextLabel;

            public void Show(long prize, Location location, string prizeText)
            {
                prizeTextLabel.text = prizeText;
                // Goes through ConnectPopup.Show, so an offer also fills the prize label and sends
                // the shown event for its location.
                Show(prize, location);
            }
        }

        /// <summary>
        /// Confirms the prize of the friends invited, with a text.
        /// </summary>
        [Serializable]
        public class PurchaseConfirmationPopup : ConfirmationPopup
        {
            public UILabel textLabel;

            public void Show(long prize, string text)
            {
                textLabel.text = text;
                // The text label is filled first and the prize label by the base Show, so both are
                // set before the popup appears.
                Show(prize);
            }
        }
    }

    [Serializable]
    public class InGame
    {
        public BetPopup betPopup;
        public LevelPopup levelPopup;
        public SpinLeftPopup spinLeftPopup;
        public WinPopup winPopup;
    }

    [Serializable]
    public class WheelOfFortunePopups
    {
        public AnimatedWinPopup coinsPopup;
        public WheelOfFortuneBonusGamePopup bonusGamePopup;
    }
    #endregion
}
