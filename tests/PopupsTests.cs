using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Slots.GameFlow;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>The flows that open the popups, on objects built the way a scene would build them.</summary>
    public class PopupsTests
    {
        /// <summary>Sets a field the scene would set, declared on the object's class or a base class.</summary>
        static void Set(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException(field);
        }

        static GameObject Child(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }

        static UIButton Button(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UIButton>();
        }

        static UILabel Label(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UILabel>();
        }

        /// <summary>A popup whose view (the child its Animation sits on) is hidden until shown, with a close button.</summary>
        static T Animated<T>(GameObject parent, string name) where T : AnimatedPopup
        {
            GameObject root = Child(parent, name);
            T popup = root.AddComponent<T>();
            GameObject view = Child(root, name + "View");
            Set(popup, "animatedComponent", view.AddComponent<Animation>());
            Set(popup, "closeButton", Button(view, name + "Close"));
            view.SetActive(false);
            return popup;
        }

        static GameObject View(AnimatedPopup popup)
        {
            return popup.transform.GetChild(0).gameObject;
        }

        static void Tap(Component button)
        {
            button.gameObject.SendMessage("OnClick");
        }

        static void Wait(float seconds)
        {
            for (float time = 0; time < seconds; time += Engine.FrameTime)
            {
                Engine.Frame();
            }
        }

        static GameFlow LoadGameFlow()
        {
            var data = (GameFlowData)new XmlSerializer(typeof(GameFlowData)).Deserialize(new StringReader(Configuration.Instance.gameFlow.text));
            GameFlow gameFlow = data.ToGlobalGameFlow();
            gameFlow.UpdateMultiSlotGames();
            return gameFlow;
        }

        /// <summary>The popups manager as the scene holds it, with the popups these flows open.</summary>
        static PopupsManager BuildPopups()
        {
            var root = new GameObject("PopupsManager");
            PopupsManager manager = root.AddComponent<PopupsManager>();

            AdPopup ad = Child(root, "AdPopupFullScreen").AddComponent<AdPopup>();
            GameObject adView = Child(ad.gameObject, "AdView");
            Set(ad, "animationComponent", adView.AddComponent<Animation>());
            Set(ad, "closeButton", Button(adView, "AdClose"));
            Set(ad, "installButton", Button(adView, "AdInstall"));
            Set(ad, "gameName", Label(adView, "AdGameName"));
            Set(ad, "gameTexture", Child(adView, "AdSplash").AddComponent<UITexture>());
            Set(ad, "withSplash", true);
            adView.SetActive(false);
            manager.adPopups = new PopupsManager.AdPopups { adPopupFullScreen = ad };

            manager.exitConfirmationPopup = Animated<ExitConfirmationPopup>(root, "ExitConfirmation");
            Set(manager.exitConfirmationPopup, "yesButton", Button(View(manager.exitConfirmationPopup), "ExitYes"));

            manager.outOfCoinsPopupFirstTime = Animated<OutOfCoinsPopup>(root, "OutOfCoinsFirstTime");
            Set(manager.outOfCoinsPopupFirstTime, "buyCoinsButton", Button(View(manager.outOfCoinsPopupFirstTime), "OutOfCoinsFirstTimeBuy"));
            manager.outOfCoinsPopup = Animated<OutOfCoinsPopup>(root, "OutOfCoins");
            Set(manager.outOfCoinsPopup, "buyCoinsButton", Button(View(manager.outOfCoinsPopup), "OutOfCoinsBuy"));
            manager.buyCoinsPopupFirstTime = Animated<BuyCoinsPopupFirstTime>(root, "BuyCoinsFirstTime");
            Set(manager.buyCoinsPopupFirstTime, "buyCoinsButton", Button(View(manager.buyCoinsPopupFirstTime), "FreeCoins"));
            manager.purchaseConfirmationPopup = Animated<PurchaseConfirmationPopup>(root, "PurchaseConfirmation");
            Set(manager.purchaseConfirmationPopup, "coinsLabel", Label(View(manager.purchaseConfirmationPopup), "PurchasedCoins"));
            Set(manager.purchaseConfirmationPopup, "textLabel", Label(View(manager.purchaseConfirmationPopup), "PurchaseText"));

            manager.buyCoinsPopup = Animated<BuyCoinsPopup>(root, "BuyCoins");
            var buttons = new UIButton[6];
            var prices = new UILabel[6];
            for (int i = 0; i < 6; i++)
            {
                buttons[i] = Button(View(manager.buyCoinsPopup), "Buy" + (i + 1));
                prices[i] = Label(buttons[i].gameObject, "Price" + (i + 1));
            }
            Set(manager.buyCoinsPopup, "buyButtons", buttons);
            Set(manager.buyCoinsPopup, "priceLabels", prices);
            Set(manager.buyCoinsPopup, "inviteButton", Button(View(manager.buyCoinsPopup), "BuyCoinsInvite"));

            manager.facebookPopups = new PopupsManager.FacebookPopups
            {
                connectPopup = new PopupsManager.FacebookPopups.ConnectPopup(),
                connectConfirmationPopup = new PopupsManager.FacebookPopups.ConfirmationPopup(),
                invitesOfferPopup = new PopupsManager.FacebookPopups.OfferPopup(),
                invitesOfferPopupDozer = new PopupsManager.FacebookPopups.OfferPopup(),
                invitesConfirmationPopup = new PopupsManager.FacebookPopups.PurchaseConfirmationPopup()
            };
            Facebook(root, "Connect", manager.facebookPopups.connectPopup);
            Facebook(root, "Connected", manager.facebookPopups.connectConfirmationPopup);
            Facebook(root, "InviteOffer", manager.facebookPopups.invitesOfferPopup);
            Facebook(root, "InviteOfferDozer", manager.facebookPopups.invitesOfferPopupDozer);
            Facebook(root, "Invited", manager.facebookPopups.invitesConfirmationPopup);
            return manager;
        }

        static void Facebook(GameObject root, string name, PopupsManager.FacebookPopups.ConfirmationPopup popup)
        {
            popup.popup = Animated<AnimatedPopup>(root, name);
            GameObject view = View(popup.popup);
            popup.prizeLabel = Label(view, name + "Prize");
            var connect = popup as PopupsManager.FacebookPopups.ConnectPopup;
            if (connect != null)
            {
                connect.acceptButton = Button(view, name + "Accept");
            }
            var offer = popup as PopupsManager.FacebookPopups.OfferPopup;
            if (offer != null)
            {
                offer.prizeTextLabel = Label(view, name + "PrizeText");
            }
            var confirmation = popup as PopupsManager.FacebookPopups.PurchaseConfirmationPopup;
            if (confirmation != null)
            {
                confirmation.textLabel = Label(view, name + "Text");
            }
        }

        [Fact]
        public void OutOfCoinsOpensTheFirstTimePopupOnceThenTheOffer()
        {
            PopupsManager popups = null;
            StartScene("Lobby1", () =>
            {
                popups = BuildPopups();
                new GameObject("PaymentManager").AddComponent<PaymentManager>();
                new GameObject("ApplicationManager").AddComponent<ApplicationManager>();
                var buyCoins = new GameObject("BuyCoinsController");
                BuyCoinsController controller = buyCoins.AddComponent<BuyCoinsController>();
                Set(controller, "buyCoinsButton", Button(buyCoins, "BuyCoins"));
            });
            Wait(1);

            BuyCoinsController.Instance.ShowOutOfCoinsPopup();
            Assert.True(popups.outOfCoinsPopupFirstTime.IsShowing);
            Assert.False(popups.outOfCoinsPopup.IsShowing);

            Tap(popups.outOfCoinsPopupFirstTime.transform.Find("OutOfCoinsFirstTimeView/OutOfCoinsFirstTimeBuy"));
            Assert.True(popups.buyCoinsPopupFirstTime.IsShowing);
            Wait(2);
            Assert.False(View(popups.outOfCoinsPopupFirstTime).activeSelf);
            Assert.Equal(1, PersistenceManager.GetInt("BuyCoinsPopupWasShown", 0));

            Tap(popups.buyCoinsPopupFirstTime.transform.Find("BuyCoinsFirstTimeView/BuyCoinsFirstTimeClose"));
            Wait(2);
            Assert.False(popups.buyCoinsPopupFirstTime.IsShowing);

            BuyCoinsController.Instance.ShowOutOfCoinsPopup();
            Assert.False(popups.outOfCoinsPopupFirstTime.IsShowing);
            Assert.True(popups.outOfCoinsPopup.IsShowing);

            Tap(popups.outOfCoinsPopup.transform.Find("OutOfCoinsView/OutOfCoinsBuy"));
            Assert.False(popups.buyCoinsPopupFirstTime.IsShowing);
            Assert.True(popups.buyCoinsPopup.IsShowing);
            PaymentManager payments = PaymentManager.Instance;
            Assert.Equal(payments.GetProductPriceById(payments.Coins_1), View(popups.buyCoinsPopup).transform.Find("Buy1/Price1").GetComponent<UILabel>().text);

            Tap(View(popups.buyCoinsPopup).transform.Find("Buy1"));
            Wait(2);
            Assert.Equal(PurchaseSource.NoCoinsSplash, payments.LastPurchaseSource);
            Assert.False(popups.buyCoinsPopup.IsShowing);
        }

        /// <summary>A lobby with the services the back key reaches; the promoted game's pictures make the ad ready.</summary>
        static PopupsManager StartLobby(bool adReady)
        {
            PopupsManager popups = null;
            StartScene("Lobby1", () =>
            {
                popups = BuildPopups();
                new GameObject("ScenesManager").AddComponent<ScenesManager>();
                SlibBridge bridge = new GameObject("SlibBridge").AddComponent<SlibBridge>();
                bridge.defaultGameName = "Promoted Slots";
                if (adReady)
                {
                    bridge.defaultTexture = new Texture2D(1, 1);
                    bridge.defaultSplash = new Texture2D(1, 1);
                }
            });
            Wait(3);
            return popups;
        }

        [Fact]
        public void BackKeyInTheLobbyAsksToQuit()
        {
            PopupsManager popups = StartLobby(false);
            Assert.False(popups.exitConfirmationPopup.IsShowing);

            Input.PressKey(KeyCode.Escape);
            Engine.Frame();

            Assert.False(popups.adPopups.adPopupFullScreen.IsShowing);
            Assert.True(popups.exitConfirmationPopup.IsShowing);
            Assert.True(View(popups.exitConfirmationPopup).activeInHierarchy);

            Tap(View(popups.exitConfirmationPopup).transform.Find("ExitYes"));
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void BackKeyShowsTheAdThenClosingItAsksToQuit()
        {
            PopupsManager popups = StartLobby(true);
            AdPopup ad = popups.adPopups.adPopupFullScreen;
            Assert.True(ad.IsSyncDataReady());

            Input.PressKey(KeyCode.Escape);
            Engine.Frame();

            Assert.True(ad.IsShowing);
            Assert.Equal("Promoted Slots", ad.transform.Find("AdView/AdGameName").GetComponent<UILabel>().text);
            Assert.False(popups.exitConfirmationPopup.IsShowing);

            Tap(ad.transform.Find("AdView/AdClose"));
            Wait(2);

            Assert.False(ad.IsShowing);
            Assert.False(ad.transform.Find("AdView").gameObject.activeSelf);
            Assert.True(popups.exitConfirmationPopup.IsShowing);
        }

        [Fact]
        public void FacebookConnectOfferAcceptedAndConfirmedPaysThePrize()
        {
            PopupsManager popups = null;
            StartScene("Lobby1", () =>
            {
                popups = BuildPopups();
                new GameObject("ApplicationManager").AddComponent<ApplicationManager>();
                new GameObject("FacebookManager").AddComponent<FacebookManager>();
            });
            Wait(1);
            FacebookManager facebook = FacebookManager.Instance;
            Assert.True(facebook.supportFacebook);
            long paid = -1;
            facebook.RequestFinished += prize => paid = prize;
            long offered = 20 * GameContext.GameLogic.Bet.MaxBet;

            facebook.Connect(Location.start);

            AnimatedPopup connect = popups.facebookPopups.connectPopup.popup;
            Assert.True(connect.IsShowing);
            Assert.Equal(offered.ToString(), View(connect).transform.Find("ConnectPrize").GetComponent<UILabel>().text);

            Tap(View(connect).transform.Find("ConnectAccept"));
            Wait(2);

            Assert.False(connect.IsShowing);
            AnimatedPopup confirmation = popups.facebookPopups.connectConfirmationPopup.popup;
            Assert.True(confirmation.IsShowing);
            Assert.Equal(offered.ToString(), View(confirmation).transform.Find("ConnectedPrize").GetComponent<UILabel>().text);
            Assert.Equal(-1, paid);

            Tap(View(confirmation).transform.Find("ConnectedClose"));
            Wait(2);

            Assert.False(confirmation.IsShowing);
            Assert.Equal(offered, paid);
        }

        /// <summary>Starts a scene of that name built by the builder, with fresh saved progress.</summary>
        static void StartScene(string name, Action build)
        {
            Environment.SetEnvironmentVariable("PROGRAM_PREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
            PlayerPrefs.Reload();
            GameContext.GameLogic = null;
            GameContext.GameFlow = LoadGameFlow();
            Engine.RegisterScene(name, build);
            Engine.Start(name);
        }
    }
}
