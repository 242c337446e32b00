// The popups that outlive the scenes: the PopupsManager prefab of the "Start" scene with every popup
// it names as its children. Each popup's view is hidden until shown; names are unique, as a tap finds them.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the popups one after another under the PopupsManager prefab and stores each in
        /// the manager's own fields, then returns the manager.
        /// </summary>
        static PopupsManager Popups()
        {
            PopupsManager manager = Prefab<PopupsManager>("PopupsManager");
            manager.gameObject.AddComponent<NotificationController>();

            // The full-screen ad is built with withSplash set to true, and the bet-section ad with
            // false.
            manager.adPopups = new PopupsManager.AdPopups
            {
                adPopupFullScreen = Ad(manager, "AdFullScreen", true),
                adPopupBetSection = Ad(manager, "AdBetSection", false)
            };

            // The exit popup's close button is labeled "No", with a separate "Yes" button inside
            // its view.
            manager.exitConfirmationPopup = Animated<ExitConfirmationPopup>(manager, "Exit", "No");
            // View takes the popup's first child, which is the "<name>View" object that Animated
            // creates.
            Localized(View(manager.exitConfirmationPopup), "ExitQuestion", "ExitQuestion");
            Set(manager.exitConfirmationPopup, "yesButton", TextButton(View(manager.exitConfirmationPopup), "ExitYes", "Yes"));

            manager.notificationPopup = Notification(manager);

            // The first-time and regular out-of-coins popups share one type and layout. Their
            // distinct name prefixes keep every child's object name different.
            manager.outOfCoinsPopupFirstTime = Animated<OutOfCoinsPopup>(manager, "OutOfCoinsFirstTime", "Close");
            Localized(View(manager.outOfCoinsPopupFirstTime), "OutOfCoinsFirstTimeText", "OutOfCoins");
            Set(manager.outOfCoinsPopupFirstTime, "buyCoinsButton", TextButton(View(manager.outOfCoinsPopupFirstTime), "OutOfCoinsFirstTimeBuy", "BuyCoins"));
            Set(manager.outOfCoinsPopupFirstTime, "inviteButton", TextButton(View(manager.outOfCoinsPopupFirstTime), "OutOfCoinsFirstTimeInvite", "Invite"));
            manager.outOfCoinsPopup = Animated<OutOfCoinsPopup>(manager, "OutOfCoins", "Close");
            Localized(View(manager.outOfCoinsPopup), "OutOfCoinsText", "OutOfCoins");
            Set(manager.outOfCoinsPopup, "buyCoinsButton", TextButton(View(manager.outOfCoinsPopup), "OutOfCoinsBuy", "BuyCoins"));
            Set(manager.outOfCoinsPopup, "inviteButton", TextButton(View(manager.outOfCoinsPopup), "OutOfCoinsInvite", "Invite"));
            manager.buyCoinsPopupFirstTime = Animated<BuyCoinsPopupFirstTime>(manager, "BuyCoinsFirstTime", "Close");
            // The first-time buy popup's buy button uses "FreeCoins" as both its object name and
            // its text key.
            Set(manager.buyCoinsPopupFirstTime, "buyCoinsButton", TextButton(View(manager.buyCoinsPopupFirstTime), "FreeCoins", "FreeCoins"));
            manager.purchaseConfirmationPopup = Animated<PurchaseConfirmationPopup>(manager, "PurchaseConfirmation", "Ok");
            Set(manager.purchaseConfirmationPopup, "coinsLabel", Label(View(manager.purchaseConfirmationPopup), "PurchasedCoins"));
            // The Localized label is also stored as textLabel, so the popup can reach the label
            // that carries the localized text.
            Set(manager.purchaseConfirmationPopup, "textLabel", Localized(View(manager.purchaseConfirmationPopup), "PurchaseText", "PurchaseConfirmation"));

            manager.buyCoinsPopup = Animated<BuyCoinsPopup>(manager, "CoinsShop", "Close");
            // Builds six shop entries, each button with its own price label ("Buy1" holds
            // "Price1", up to "Buy6" holding "Price6"). The two arrays match by index.
            var buyButtons = new UIButton[6];
            var priceLabels = new UILabel[6];
            for (int i = 0; i < buyButtons.Length; i++)
            {
                buyButtons[i] = Button(View(manager.buyCoinsPopup), "Buy" + (i + 1));
                priceLabels[i] = Label(buyButtons[i], "Price" + (i + 1));
            }
            Set(manager.buyCoinsPopup, "buyButtons", buyButtons);
            Set(manager.buyCoinsPopup, "priceLabels", priceLabels);
            Set(manager.buyCoinsPopup, "inviteButton", TextButton(View(manager.buyCoinsPopup), "CoinsShopInvite", "Invite"));

            // The Facebook popup holders are created empty here and filled in by Facebook on the
            // following lines.
            manager.facebookPopups = new PopupsManager.FacebookPopups
            {
                connectPopup = new PopupsManager.FacebookPopups.ConnectPopup(),
                connectConfirmationPopup = new PopupsManager.FacebookPopups.ConfirmationPopup(),
                invitesOfferPopup = new PopupsManager.FacebookPopups.OfferPopup(),
                invitesOfferPopupDozer = new PopupsManager.FacebookPopups.OfferPopup(),
                invitesConfirmationPopup = new PopupsManager.FacebookPopups.PurchaseConfirmationPopup()
            };
            // Facebook takes a ConfirmationPopup, so the connect, offer and purchase-confirmation
            // holders passed here derive from it. Facebook adds each one's extra field by its
            // runtime type.
            Facebook(manager, "FacebookConnect", manager.facebookPopups.connectPopup);
            Facebook(manager, "FacebookConnected", manager.facebookPopups.connectConfirmationPopup);
            Facebook(manager, "FacebookInviteOffer", manager.facebookPopups.invitesOfferPopup);
            Facebook(manager, "FacebookInviteOfferDozer", manager.facebookPopups.invitesOfferPopupDozer);
            Facebook(manager, "FacebookInvited", manager.facebookPopups.invitesConfirmationPopup);

            manager.googlePlusPopup = Child<GooglePlusPopup>(manager, "GooglePlus");
            AnimatedPopup googlePlusStep3 = Animated<AnimatedPopup>(manager.googlePlusPopup, "GooglePlusStep3", "Close");
            GooglePlusButtonPopup googlePlusStep2 = Animated<GooglePlusButtonPopup>(manager.googlePlusPopup, "GooglePlusStep2", "Close");
            Set(googlePlusStep2, "buttonPosition", Child(View(googlePlusStep2), "GooglePlusStep2Button").transform);
            // Step 2 gets a reference to step 3.
            Set(googlePlusStep2, "step3Popup", googlePlusStep3);
            AnimatedPopup googlePlusStep1 = Animated<AnimatedPopup>(manager.googlePlusPopup, "GooglePlusStep1", "Close");
            Set(manager.googlePlusPopup, "step1", googlePlusStep1);
            Set(manager.googlePlusPopup, "step2", googlePlusStep2);
            Set(manager.googlePlusPopup, "step3", googlePlusStep3);
            // Each step's text is keyed by its object's name; for example, "GooglePlusStep1Text"
            // uses the key "GooglePlusStep1".
            foreach (AnimatedPopup step in new[] { googlePlusStep1, googlePlusStep2, googlePlusStep3 })
                Localized(View(step), step.name + "Text", step.name);

            manager.ratePopup = Rate(manager);
            manager.menuPopup = Menu(manager);
            manager.inGamePopups = new PopupsManager.InGame
            {
                betPopup = Shown<BetPopup>(manager, "BetChanged", "betLabel", "crystalsLabel"),
                spinLeftPopup = Shown<SpinLeftPopup>(manager, "SpinsLeft", "spinsLabel"),
                levelPopup = Level(manager),
                winPopup = Child<WinPopup>(manager, "Win")
            };
            // Builds six splashes under the Win popup, each with a field and a key. For example,
            // ("bigWinSplash", "BigWin") builds "BigWin", with "BigWinView", "BigWinTitle" and
            // "BigWinCoins" inside, and assigns it to bigWinSplash.
            foreach ((string field, string key) in new[] { ("bigWinSplash", "BigWin"), ("megaWinSplash", "MegaWin"), ("ultraWinSplash", "UltraWin"),
                ("fiveOfAKindSplash", "FiveOfAKind"), ("freeSpinsIntroSplash", "FreeSpins"), ("freeSpinsOutroSplash", "FreeSpinsWon") })
                Set(manager.inGamePopups.winPopup, field, WinSplash(manager.inGamePopups.winPopup, key));

            WheelOfFortuneBonusGamePopup wheelBonusGame = Child<WheelOfFortuneBonusGamePopup>(manager, "WheelBonusGame");
            // The wheel bonus game's try-new-slot view holds the promoted game's name, icon,
            // install button and close button.
            Animation wheelPromoted = Child<Animation>(wheelBonusGame, "WheelTryNewSlot");
            Localized(wheelPromoted, "WheelTryNewSlotTitle", "TryNewSlot");
            Set(wheelBonusGame, "tryNewSlot", wheelPromoted);
            Set(wheelBonusGame, "gameName", Label(wheelPromoted, "WheelTryNewSlotGameName"));
            Set(wheelBonusGame, "gameIcon", Child<UITexture>(wheelPromoted, "WheelTryNewSlotIcon"));
            Set(wheelBonusGame, "installButton", TextButton(wheelPromoted, "WheelTryNewSlotInstall", "Install"));
            Set(wheelBonusGame, "closeButton", TextButton(wheelPromoted, "WheelTryNewSlotClose", "Close"));
            // The whole wheel bonus-game object starts inactive.
            wheelBonusGame.gameObject.SetActive(false);
            manager.wheelOfFortunePopups = new PopupsManager.WheelOfFortunePopups
            {
                coinsPopup = WinSplash(manager, "WheelWin"),
                bonusGamePopup = wheelBonusGame
            };
            return manager;
        }

        /// <summary>A popup whose view shows its labels for the length of the view's clip.</summary>
        static T Shown<T>(Component parent, string name, params string[] labels) where T : Component
        {
            T popup = Child<T>(parent, name);
            Animation view = Child<Animation>(popup, name + "View");
            // Gives the view a 1.5-second "Show" clip.
            Clip(view, "Show", 1.5f);
            Set(popup, "animationComponent", view);
            foreach (string label in labels)
                Set(popup, label, Label(view, name + char.ToUpperInvariant(label[0]) + label.Substring(1, label.Length - "Label".Length - 1)));
            // Only the view is hidden; the popup's own object stays active.
            view.gameObject.SetActive(false);
            return popup;
        }

        /// <summary>A win splash: its title and the win rolling up, for the length of its clip.</summary>
        static AnimatedWinPopup WinSplash(Component parent, string name)
        {
            AnimatedWinPopup splash = Child<AnimatedWinPopup>(parent, name);
            Animation view = Child<Animation>(splash, name + "View");
            // Each splash shows for a 3-second "Show" clip and has its title keyed by its name.
            Clip(view, "Show", 3f);
            Localized(view, name + "Title", name);
            Set(splash, "animator", view);
            Set(splash, "view", view.gameObject);
            Set(splash, "odometer", ResizebleOdometer(view, name + "Coins"));
            // Every win splash gets the same sound key.
            Set(splash, "soundKey", "win-long_4");
            view.gameObject.SetActive(false);
            return splash;
        }

        /// <summary>
        /// The level-up popup (inactive until shown): the new level, then each bonus of the level and the
        /// game it unlocks, one view after another, each view's button going on to the next.
        /// </summary>
        static LevelPopup Level(Component parent)
        {
            LevelPopup popup = Child<LevelPopup>(parent, "LevelUp");
            // The main Animation sits on the popup's own object, with "Show" and "Hide" clips of 1
            // second each.
            Animation main = popup.gameObject.AddComponent<Animation>();
            Clip(main, "Show", 1f);
            Clip(main, "Hide", 1f);
            Set(popup, "mainAnimation", main);
            Set(popup, "soundKey", "LevelUp");
            Set(popup, "rotationSoundKey", "LevelPopupRotation");
            // Every view is built by LevelView, so each starts hidden and has 0.5-second "Open"
            // and "Close" clips.
            var levelUnlocked = new LevelPopup.LevelUnlocked { animation = LevelView(popup, "LevelUnlocked") };
            levelUnlocked.levelLabel = Label(levelUnlocked.animation, "LevelUnlockedLevel");
            var coinsReward = new LevelPopup.CoinsReward { animation = LevelView(popup, "CoinsReward") };
            coinsReward.coinsLabel = Label(coinsReward.animation, "CoinsRewardCoins");
            var maxBetIncreased = new LevelPopup.MaxBetIncreased { animation = LevelView(popup, "MaxBetIncreased") };
            maxBetIncreased.maxBetLabel = Label(maxBetIncreased.animation, "MaxBetIncreasedBet");
            var sameBetMoreDiamonds = new LevelPopup.SameBetMoreDiamonds { animation = LevelView(popup, "SameBetMoreDiamonds") };
            sameBetMoreDiamonds.currentDiamondsLabel = Label(sameBetMoreDiamonds.animation, "SameBetMoreDiamondsNow");
            sameBetMoreDiamonds.lastDiamondsLabel = Label(sameBetMoreDiamonds.animation, "SameBetMoreDiamondsBefore");
            // Only these four views get an "Ok" button, named after the view ("LevelUnlockedOk",
            // and so on), that calls the popup's ButtonOnClick by name.
            foreach (Animation view in new[] { levelUnlocked.animation, coinsReward.animation, maxBetIncreased.animation, sameBetMoreDiamonds.animation })
                TextButton(view, view.name + "Ok", "Ok").onClick.Add(new EventDelegate(popup, "ButtonOnClick"));
            // The new-game, hybrid and secret-level views keep their own buttons in their structs;
            // no click handler is added to those buttons here.
            var newGameUnlocked = new LevelPopup.NewGameUnlocked { animation = LevelView(popup, "NewGameUnlocked") };
            newGameUnlocked.newGameLabel = Label(newGameUnlocked.animation, "NewGameUnlockedName");
            newGameUnlocked.splashParent = Child(newGameUnlocked.animation, "NewGameUnlockedSplash");
            newGameUnlocked.playNowButton = TextButton(newGameUnlocked.animation, "NewGameUnlockedPlayNow", "PlayNow");
            newGameUnlocked.laterButton = TextButton(newGameUnlocked.animation, "NewGameUnlockedLater", "Later");
            var newGameUnlockedHybrid = new LevelPopup.NewGameUnlockedHybrid { animation = LevelView(popup, "NewGameUnlockedHybrid") };
            newGameUnlockedHybrid.newGameLabel = Label(newGameUnlockedHybrid.animation, "NewGameUnlockedHybridName");
            newGameUnlockedHybrid.rewardText = Label(newGameUnlockedHybrid.animation, "NewGameUnlockedHybridReward");
            newGameUnlockedHybrid.splashParent = Child(newGameUnlockedHybrid.animation, "NewGameUnlockedHybridSplash");
            newGameUnlockedHybrid.getButton = TextButton(newGameUnlockedHybrid.animation, "NewGameUnlockedHybridGet", "Get");
            var secretLevel = new LevelPopup.SecretLevel { animation = LevelView(popup, "SecretLevel") };
            secretLevel.getButton = TextButton(secretLevel.animation, "SecretLevelGet", "Get");
            // Each view's holder is filled completely before it is handed to Set.
            Set(popup, "levelUnlocked", levelUnlocked);
            Set(popup, "coinsReward", coinsReward);
            Set(popup, "maxBetIncreased", maxBetIncreased);
            Set(popup, "sameBetMoreDiamonds", sameBetMoreDiamonds);
            Set(popup, "newGameUnlocked", newGameUnlocked);
            Set(popup, "newGameUnlockedHybrid", newGameUnlockedHybrid);
            Set(popup, "secretLevel", secretLevel);
            // The popup's own object starts inactive.
            popup.gameObject.SetActive(false);
            return popup;
        }

        /// <summary>One view of the level-up popup, with its title; hidden until the popup turns to it.</summary>
        static Animation LevelView(Component popup, string name)
        {
            // Opens and closes over 0.5 seconds each; its title is "<name>Title", using the view's
            // name as the key.
            Animation view = Child<Animation>(popup, name);
            Clip(view, "Open", 0.5f);
            Clip(view, "Close", 0.5f);
            Localized(view, name + "Title", name);
            view.gameObject.SetActive(false);
            return view;
        }

        /// <summary>A popup whose view (the child its Animation sits on) is hidden until shown, with a close button.</summary>
        static T Animated<T>(Component parent, string name, string closeKey) where T : AnimatedPopup
        {
            T popup = Child<T>(parent, name);
            // For example, ("Exit", "No") builds "Exit" with "ExitView" inside, and that view
            // holds "ExitClose" labeled by the key "No".
            Animation view = Child<Animation>(popup, name + "View");
            Set(popup, "animatedComponent", view);
            Set(popup, "closeButton", TextButton(view, name + "Close", closeKey));
            // Only the view is hidden; the popup object stays active.
            view.gameObject.SetActive(false);
            return popup;
        }

        static GameObject View(AnimatedPopup popup)
        {
            // Takes the popup's first child, which is the view that Animated creates.
            return popup.transform.GetChild(0).gameObject;
        }

        static AdPopup Ad(Component parent, string name, bool withSplash)
        {
            // An ad has the view layout of Animated, plus install, name and splash-texture parts.
            // withSplash is stored on it.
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
            // The bonus view stays active inside the popup, while the promoted-game view starts
            // hidden.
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
            // The whole notification popup starts inactive.
            popup.gameObject.SetActive(false);
            return popup;
        }

        /// <summary>An odometer that grows a column per digit; a column rolls its digit strip, which shows no text here.</summary>
        static ResizebleOdometer ResizebleOdometer(Component parent, string name)
        {
            ResizebleOdometer odometer = Child<ResizebleOdometer>(parent, name);
            // Loads the digit-column prefab from "OdometerColumn" and sets its "Digits" child as
            // its view before the odometer keeps it as the column prefab.
            OdometerColumnView column = Prefab<OdometerColumnView>("OdometerColumn");
            Set(column, "view", Child(column, "Digits"));
            Set(odometer, "columnPrefab", column);
            // The mask panel sits on the odometer's own object.
            Set(odometer, "maskPanel", odometer.gameObject.AddComponent<UIPanel>());
            Set(odometer, "grid", Child<UIGrid>(odometer, name + "Grid"));
            return odometer;
        }

        static void Facebook(Component parent, string name, PopupsManager.FacebookPopups.ConfirmationPopup popup)
        {
            // Every Facebook popup gets the same close button and a "<name>Prize" label.
            popup.popup = Animated<AnimatedPopup>(parent, name, "Close");
            GameObject view = View(popup.popup);
            popup.prizeLabel = Label(view, name + "Prize");
            // A base ConfirmationPopup, such as connectConfirmationPopup, matches none of these
            // cases and keeps only the prize label.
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
            // The rate question and the what-to-change page both sit inside the rate popup's view.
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
            // The input label shows localized hint text through the "WhatChangeHint" key.
            input.label.gameObject.AddComponent<UILocalizeLabel>().key = "WhatChangeHint";
            Set(popup, "input", input);
            Set(popup, "whatChange", whatChange);
            Set(popup, "whatChangeNoButton", TextButton(whatChange, "WhatChangeNo", "No"));
            Set(popup, "whatChangeSubmitButton", TextButton(whatChange, "WhatChangeSubmit", "Submit"));
            // The what-to-change page starts hidden, while the rate question stays visible.
            whatChange.SetActive(false);
            // The rate-us popup is a sibling of the rate popup under the same parent, not a child
            // of it.
            RateUsPopup rateUs = Animated<RateUsPopup>(parent, "RateUsPopup", "Close");
            Set(rateUs, "mainTextLabel", Label(View(rateUs), "RateUsText"));
            Set(rateUs, "buttonYes", Button(View(rateUs), "RateUsYes"));
            // The path depends on Animated naming the view "RateUsPopupView" and on Button naming
            // the button "RateUsYes".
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
            // Each of these arrays holds the lobby menu's control at index 0 and the game menu's
            // control at index 1.
            Set(menu, "aboutButton", new[] { TextButton(lobbyMenu, "LobbyMenuSupport", "Support"), TextButton(gameMenu, "GameMenuSupport", "Support") });
            Set(menu, "exitButton", new[] { TextButton(lobbyMenu, "LobbyMenuExit", "Exit"), TextButton(gameMenu, "GameMenuExit", "Exit") });
            Set(menu, "musicToogle", new[] { Child<UIToggle>(lobbyMenu, "LobbyMenuMusic"), Child<UIToggle>(gameMenu, "GameMenuMusic") });
            Set(menu, "soundToogle", new[] { Child<UIToggle>(lobbyMenu, "LobbyMenuSound"), Child<UIToggle>(gameMenu, "GameMenuSound") });
            // The support, rules and paytable pages are siblings of the front page under
            // "MenuPages".
            SupportMenuController support = Child<SupportMenuController>(rotation, "Support");
            Set(support, "comments", Child<UIInput>(support, "SupportComments"));
            Set(support, "mail", Child<UIInput>(support, "SupportMail"));
            // Submit calls the support controller's SubmitButtonClick by name.
            TextButton(support, "SupportSubmit", "Submit").onClick.Add(new EventDelegate(support, "SubmitButtonClick"));
            Set(menu, "support", support);
            // The support page starts hidden.
            support.gameObject.SetActive(false);
            GameObject rules = Child(rotation, "GameRules");
            Set(menu, "gameRules", rules);
            Set(menu, "gameRulesScrollBar", Child<UIScrollBar>(rules, "GameRulesScrollBar"));
            rules.SetActive(false);
            GameObject paytable = Child(rotation, "Paytable");
            Set(menu, "paytable", paytable);
            Set(menu, "paytableScrollBar", Child<UIScrollBar>(paytable, "PaytableScrollBar"));
            paytable.SetActive(false);
            // Only the front page is left active among the pages, and the whole menu view starts
            // hidden.
            view.SetActive(false);
            return menu;
        }
    }
}
