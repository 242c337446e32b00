// The popups that outlive the scenes: the PopupsManager prefab of the "Start" scene with every popup
// it names as its children. Each popup's view is hidden until shown; names are unique, as a tap finds them.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        static PopupsManager Popups()
        {
            PopupsManager manager = Prefab<PopupsManager>("PopupsManager");
            manager.gameObject.AddComponent<NotificationController>();

            manager.adPopups = new PopupsManager.AdPopups
            {
                adPopupFullScreen = Ad(manager, "AdFullScreen", true),
                adPopupBetSection = Ad(manager, "AdBetSection", false)
            };

            manager.exitConfirmationPopup = Animated<ExitConfirmationPopup>(manager, "Exit", "No");
            Localized(View(manager.exitConfirmationPopup), "ExitQuestion", "ExitQuestion");
            Set(manager.exitConfirmationPopup, "yesButton", TextButton(View(manager.exitConfirmationPopup), "ExitYes", "Yes"));

            manager.notificationPopup = Notification(manager);

            manager.outOfCoinsPopupFirstTime = Animated<OutOfCoinsPopup>(manager, "OutOfCoinsFirstTime", "Close");
            Localized(View(manager.outOfCoinsPopupFirstTime), "OutOfCoinsFirstTimeText", "OutOfCoins");
            Set(manager.outOfCoinsPopupFirstTime, "buyCoinsButton", TextButton(View(manager.outOfCoinsPopupFirstTime), "OutOfCoinsFirstTimeBuy", "BuyCoins"));
            manager.outOfCoinsPopup = Animated<OutOfCoinsPopup>(manager, "OutOfCoins", "Close");
            Localized(View(manager.outOfCoinsPopup), "OutOfCoinsText", "OutOfCoins");
            Set(manager.outOfCoinsPopup, "buyCoinsButton", TextButton(View(manager.outOfCoinsPopup), "OutOfCoinsBuy", "BuyCoins"));
            manager.buyCoinsPopupFirstTime = Animated<BuyCoinsPopupFirstTime>(manager, "BuyCoinsFirstTime", "Close");
            Set(manager.buyCoinsPopupFirstTime, "buyCoinsButton", TextButton(View(manager.buyCoinsPopupFirstTime), "FreeCoins", "FreeCoins"));
            manager.purchaseConfirmationPopup = Animated<PurchaseConfirmationPopup>(manager, "PurchaseConfirmation", "Ok");
            Set(manager.purchaseConfirmationPopup, "coinsLabel", Label(View(manager.purchaseConfirmationPopup), "PurchasedCoins"));
            Set(manager.purchaseConfirmationPopup, "textLabel", Label(View(manager.purchaseConfirmationPopup), "PurchaseText"));

            manager.buyCoinsPopup = Animated<BuyCoinsPopup>(manager, "CoinsShop", "Close");
            var buyButtons = new UIButton[6];
            var priceLabels = new UILabel[6];
            for (int i = 0; i < buyButtons.Length; i++)
            {
                buyButtons[i] = Button(View(manager.buyCoinsPopup), "Buy" + (i + 1));
                priceLabels[i] = Label(buyButtons[i], "Price" + (i + 1));
            }
            Set(manager.buyCoinsPopup, "buyButtons", buyButtons);
            Set(manager.buyCoinsPopup, "priceLabels", priceLabels);

            manager.facebookPopups = new PopupsManager.FacebookPopups
            {
                connectPopup = new PopupsManager.FacebookPopups.ConnectPopup(),
                connectConfirmationPopup = new PopupsManager.FacebookPopups.ConfirmationPopup(),
                invitesOfferPopup = new PopupsManager.FacebookPopups.OfferPopup(),
                invitesOfferPopupDozer = new PopupsManager.FacebookPopups.OfferPopup(),
                invitesConfirmationPopup = new PopupsManager.FacebookPopups.PurchaseConfirmationPopup()
            };
            Facebook(manager, "FacebookConnect", manager.facebookPopups.connectPopup);
            Facebook(manager, "FacebookConnected", manager.facebookPopups.connectConfirmationPopup);
            Facebook(manager, "FacebookInviteOffer", manager.facebookPopups.invitesOfferPopup);
            Facebook(manager, "FacebookInviteOfferDozer", manager.facebookPopups.invitesOfferPopupDozer);
            Facebook(manager, "FacebookInvited", manager.facebookPopups.invitesConfirmationPopup);

            manager.googlePlusPopup = Child<GooglePlusPopup>(manager, "GooglePlus");
            for (int step = 1; step <= 3; step++)
                Set(manager.googlePlusPopup, "step" + step, Animated<AnimatedPopup>(manager.googlePlusPopup, "GooglePlusStep" + step, "Close"));

            manager.ratePopup = Rate(manager);
            manager.menuPopup = Menu(manager);
            manager.inGamePopups = new PopupsManager.InGame();
            manager.wheelOfFortunePopups = new PopupsManager.WheelOfFortunePopups();
            return manager;
        }

        /// <summary>A popup whose view (the child its Animation sits on) is hidden until shown, with a close button.</summary>
        static T Animated<T>(Component parent, string name, string closeKey) where T : AnimatedPopup
        {
            T popup = Child<T>(parent, name);
            Animation view = Child<Animation>(popup, name + "View");
            Set(popup, "animatedComponent", view);
            Set(popup, "closeButton", TextButton(view, name + "Close", closeKey));
            view.gameObject.SetActive(false);
            return popup;
        }

        static GameObject View(AnimatedPopup popup)
        {
            return popup.transform.GetChild(0).gameObject;
        }

        static AdPopup Ad(Component parent, string name, bool withSplash)
        {
            AdPopup ad = Child<AdPopup>(parent, name);
            Animation view = Child<Animation>(ad, name + "View");
            Set(ad, "animationComponent", view);
            Set(ad, "closeButton", TextButton(view, name + "Close", "Close"));
            Set(ad, "installButton", TextButton(view, name + "Install", "Install"));
            Set(ad, "gameName", Label(view, name + "GameName"));
            Set(ad, "gameTexture", Child<UITexture>(view, name + "Splash"));
            Set(ad, "withSplash", withSplash);
            view.gameObject.SetActive(false);
            return ad;
        }

        /// <summary>The start-up bonus, then the promoted game; the popup's object is inactive until shown.</summary>
        static NotificationPopup Notification(Component parent)
        {
            NotificationPopup popup = Child<NotificationPopup>(parent, "Notification");
            Animation bonus = Child<Animation>(popup, "YouGotBonus");
            Localized(bonus, "YouGotBonusTitle", "YouGotBonus");
            Set(popup, "youGotBonus", bonus);
            Set(popup, "coinsOdometer", ResizebleOdometer(bonus, "BonusCoins"));
            Set(popup, "additionalCoins", Label(bonus, "AdditionalCoins"));
            Set(popup, "okButton", TextButton(bonus, "BonusOk", "Ok"));
            Animation promoted = Child<Animation>(popup, "TryNewSlot");
            Localized(promoted, "TryNewSlotTitle", "TryNewSlot");
            Set(popup, "tryNewSlot", promoted);
            Set(popup, "gameName", Label(promoted, "TryNewSlotGameName"));
            Set(popup, "gameIcon", Child<UITexture>(promoted, "TryNewSlotIcon"));
            Set(popup, "installButton", TextButton(promoted, "TryNewSlotInstall", "Install"));
            Set(popup, "closeButton", TextButton(promoted, "TryNewSlotClose", "Close"));
            promoted.gameObject.SetActive(false);
            popup.gameObject.SetActive(false);
            return popup;
        }

        /// <summary>An odometer that grows a column per digit; a column rolls its digit strip, which shows no text here.</summary>
        static ResizebleOdometer ResizebleOdometer(Component parent, string name)
        {
            ResizebleOdometer odometer = Child<ResizebleOdometer>(parent, name);
            OdometerColumnView column = Prefab<OdometerColumnView>("OdometerColumn");
            Set(column, "view", Child(column, "Digits"));
            Set(odometer, "columnPrefab", column);
            Set(odometer, "maskPanel", odometer.gameObject.AddComponent<UIPanel>());
            Set(odometer, "grid", Child<UIGrid>(odometer, name + "Grid"));
            return odometer;
        }

        static void Facebook(Component parent, string name, PopupsManager.FacebookPopups.ConfirmationPopup popup)
        {
            popup.popup = Animated<AnimatedPopup>(parent, name, "Close");
            GameObject view = View(popup.popup);
            popup.prizeLabel = Label(view, name + "Prize");
            if (popup is PopupsManager.FacebookPopups.ConnectPopup connect)
                connect.acceptButton = TextButton(view, name + "Accept", "Connect");
            if (popup is PopupsManager.FacebookPopups.OfferPopup offer)
                offer.prizeTextLabel = Label(view, name + "PrizeText");
            if (popup is PopupsManager.FacebookPopups.PurchaseConfirmationPopup confirmation)
                confirmation.textLabel = Label(view, name + "Text");
        }

        /// <summary>How do you like the game: excellent opens the rate-us question, terrible asks what to change.</summary>
        static RatePopup Rate(Component parent)
        {
            RatePopup popup = Animated<RatePopup>(parent, "RatePopup", "Close");
            GameObject view = View(popup);
            GameObject rate = Child(view, "RateQuestion");
            Localized(rate, "RateQuestionText", "RateQuestion");
            Set(popup, "rate", rate);
            Set(popup, "buttonExcellent", TextButton(rate, "RateExcellent", "Excellent"));
            Set(popup, "buttonTerrible", TextButton(rate, "RateTerrible", "Terrible"));
            GameObject whatChange = Child(view, "WhatChange");
            Localized(whatChange, "WhatChangeText", "WhatChange");
            UIInput input = Child<UIInput>(whatChange, "WhatChangeInput");
            input.label = Label(input, "WhatChangeInputText");
            input.label.gameObject.AddComponent<UILocalizeLabel>().key = "WhatChangeHint";
            Set(popup, "input", input);
            Set(popup, "whatChange", whatChange);
            Set(popup, "whatChangeNoButton", TextButton(whatChange, "WhatChangeNo", "No"));
            Set(popup, "whatChangeSubmitButton", TextButton(whatChange, "WhatChangeSubmit", "Submit"));
            whatChange.SetActive(false);
            RateUsPopup rateUs = Animated<RateUsPopup>(parent, "RateUsPopup", "Close");
            Set(rateUs, "mainTextLabel", Label(View(rateUs), "RateUsText"));
            Set(rateUs, "buttonYes", Button(View(rateUs), "RateUsYes"));
            Set(rateUs, "buttonTextLabel", Label(rateUs.transform.Find("RateUsPopupView/RateUsYes"), "RateUsYesText"));
            Set(rateUs, "buttonNo", TextButton(View(rateUs), "RateUsNo", "No"));
            Set(popup, "rateUsPopup", rateUs);
            return popup;
        }

        /// <summary>The pause menu: its front page has the lobby's or the game's buttons; the other pages open with a flip.</summary>
        static MenuPopup Menu(Component parent)
        {
            MenuPopup menu = Child<MenuPopup>(parent, "MenuPopup");
            GameObject view = Child(menu, "MenuView");
            Set(menu, "view", view);
            GameObject rotation = Child(view, "MenuPages");
            Set(menu, "rotationObject", rotation);
            GameObject front = Child(rotation, "MenuFront");
            Set(menu, "front", front);
            GameObject lobbyMenu = Child(front, "LobbyMenu");
            GameObject gameMenu = Child(front, "GameMenu");
            Set(menu, "lobbyMenu", lobbyMenu);
            Set(menu, "gameMenu", gameMenu);
            Set(menu, "lobbyButton", TextButton(gameMenu, "MenuLobby", "Lobby"));
            Set(menu, "gameRulesButton", TextButton(gameMenu, "MenuGameRules", "GameRules"));
            Set(menu, "payTableButton", TextButton(gameMenu, "MenuPaytable", "Paytable"));
            Set(menu, "aboutButton", new[] { TextButton(lobbyMenu, "LobbyMenuSupport", "Support"), TextButton(gameMenu, "GameMenuSupport", "Support") });
            Set(menu, "exitButton", new[] { TextButton(lobbyMenu, "LobbyMenuExit", "Exit"), TextButton(gameMenu, "GameMenuExit", "Exit") });
            Set(menu, "musicToogle", new[] { Child<UIToggle>(lobbyMenu, "LobbyMenuMusic"), Child<UIToggle>(gameMenu, "GameMenuMusic") });
            Set(menu, "soundToogle", new[] { Child<UIToggle>(lobbyMenu, "LobbyMenuSound"), Child<UIToggle>(gameMenu, "GameMenuSound") });
            SupportMenuController support = Child<SupportMenuController>(rotation, "Support");
            Set(support, "comments", Child<UIInput>(support, "SupportComments"));
            Set(support, "mail", Child<UIInput>(support, "SupportMail"));
            EventDelegate.Add(TextButton(support, "SupportSubmit", "Submit").onClick, support.SubmitButtonClick);
            Set(menu, "support", support);
            support.gameObject.SetActive(false);
            GameObject rules = Child(rotation, "GameRules");
            Set(menu, "gameRules", rules);
            Set(menu, "gameRulesScrollBar", Child<UIScrollBar>(rules, "GameRulesScrollBar"));
            rules.SetActive(false);
            GameObject paytable = Child(rotation, "Paytable");
            Set(menu, "paytable", paytable);
            Set(menu, "paytableScrollBar", Child<UIScrollBar>(paytable, "PaytableScrollBar"));
            paytable.SetActive(false);
            view.SetActive(false);
            return menu;
        }
    }
}
