using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GameLogic;
using Slots.GameFlow;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>The slot's jobs, driven through the player's commands in a game scene.</summary>
    public class SlotTests : IDisposable
    {
        static readonly string RollerWin = Path.Combine(AppContext.BaseDirectory, "Resources", "config", "roller_win.txt");

        /// <summary>The player's input: commands, with the test's own steps run between them.</summary>
        internal class Script : TextReader
        {
            readonly Queue<object> steps;

            public Script(IEnumerable<object> steps)
            {
                this.steps = new Queue<object>(steps);
            }

            public override string ReadLine()
            {
                while (steps.Count > 0)
                {
                    object step = steps.Dequeue();
                    if (step is Action action)
                        action();
                    else if (step is Func<string> command)
                    {
                        string line = command();
                        if (line != null)
                            return line;
                    }
                    else
                        return (string)step;
                }
                return null;
            }
        }

        readonly StringWriter screen = new StringWriter();

        /// <summary>Whether the promoted game's pictures are there, which makes the ads ready.</summary>
        static bool adReady;

        public void Dispose()
        {
            File.Delete(RollerWin);
            adReady = false;
            Environment.SetEnvironmentVariable("PROGRAM_SLIB", null);
        }

        /// <summary>Forces the game's next spins, one grid each (rows top first); later spins are random.</summary>
        internal static void ForceSpins(params string[][] grids)
        {
            var lines = grids.Select(rows => "0,0,0,0,0|" + string.Join(",", rows.SelectMany((r, row) => Util.a_intval3(r).Select((sym, col) => col + "," + row + "," + sym))));
            File.WriteAllText(RollerWin, string.Concat(lines.Concat(Enumerable.Repeat("", 50)).Select(l => l + "\r\n")));
        }

        /// <summary>Runs the player from a fresh profile through these steps: command strings and actions between them.</summary>
        void Play(params object[] steps)
        {
            Environment.SetEnvironmentVariable("PROGRAM_PREFS", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
            PlayerPrefs.Reload();
            GameContext.GameLogic = null;
            global::Player.Player.Run(new Script(steps), screen);
        }

        /// <summary>Until the Start scene has them: the singletons the game scene uses, then the game's scene.</summary>
        static Action OpenGame(string scene)
        {
            return () =>
            {
                Engine.RegisterScene("SlotTestStart", TestSingletons);
                Engine.RegisterScene("SlotTestWait", () => { });
                Engine.Start("SlotTestStart");
                Application.LoadLevel(scene);
                Engine.Frame();
            };
        }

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

        static AnimatedWinPopup Splash(GameObject parent, string name)
        {
            AnimatedWinPopup splash = Child(parent, name).AddComponent<AnimatedWinPopup>();
            GameObject view = Child(splash.gameObject, name + "View");
            Animation animation = view.AddComponent<Animation>();
            animation.AddClip(new AnimationClip { name = name, length = 2 }, name);
            Set(splash, "animator", animation);
            Set(splash, "view", view);
            view.SetActive(false);
            return splash;
        }

        static Animation ClipView(GameObject parent, string name)
        {
            GameObject view = Child(parent, name);
            Animation animation = view.AddComponent<Animation>();
            animation.AddClip(new AnimationClip { name = name, length = 1.5f }, name);
            view.SetActive(false);
            return animation;
        }

        static Animation Page(GameObject parent, string name)
        {
            GameObject page = Child(parent, name);
            Animation animation = page.AddComponent<Animation>();
            animation.AddClip(new AnimationClip { name = "Open", length = 0.5f }, "Open");
            animation.AddClip(new AnimationClip { name = "Close", length = 0.5f }, "Close");
            page.SetActive(false);
            return animation;
        }

        static LevelPopup LevelPopup(GameObject root)
        {
            GameObject go = Child(root, "LevelPopup");
            LevelPopup popup = go.AddComponent<LevelPopup>();
            Animation main = go.AddComponent<Animation>();
            main.AddClip(new AnimationClip { name = "Show", length = 0.5f }, "Show");
            main.AddClip(new AnimationClip { name = "Hide", length = 0.5f }, "Hide");
            Set(popup, "mainAnimation", main);
            Animation page = Page(go, "LevelUnlocked");
            Set(popup, "levelUnlocked", new LevelPopup.LevelUnlocked { animation = page, levelLabel = Child(page.gameObject, "NewLevel").AddComponent<UILabel>() });
            page = Page(go, "CoinsReward");
            Set(popup, "coinsReward", new LevelPopup.CoinsReward { animation = page, coinsLabel = Child(page.gameObject, "LevelCoins").AddComponent<UILabel>() });
            page = Page(go, "MaxBetIncreased");
            Set(popup, "maxBetIncreased", new LevelPopup.MaxBetIncreased { animation = page, maxBetLabel = Child(page.gameObject, "MaxBet").AddComponent<UILabel>() });
            page = Page(go, "SameBetMoreDiamonds");
            Set(popup, "sameBetMoreDiamonds", new LevelPopup.SameBetMoreDiamonds { animation = page, currentDiamondsLabel = Child(page.gameObject, "CrystalPriceNow").AddComponent<UILabel>(), lastDiamondsLabel = Child(page.gameObject, "CrystalPriceBefore").AddComponent<UILabel>() });
            page = Page(go, "NewGameUnlocked");
            Set(popup, "newGameUnlocked", new LevelPopup.NewGameUnlocked
            {
                animation = page,
                newGameLabel = Child(page.gameObject, "NewGameName").AddComponent<UILabel>(),
                playNowButton = Child(page.gameObject, "PlayNow").AddComponent<UIButton>(),
                laterButton = Child(page.gameObject, "Later").AddComponent<UIButton>(),
                splashParent = Child(page.gameObject, "NewGameSplash")
            });
            page = Page(go, "NewGameUnlockedHybrid");
            Set(popup, "newGameUnlockedHybrid", new LevelPopup.NewGameUnlockedHybrid
            {
                animation = page,
                newGameLabel = Child(page.gameObject, "HybridGameName").AddComponent<UILabel>(),
                rewardText = Child(page.gameObject, "HybridReward").AddComponent<UILabel>(),
                getButton = Child(page.gameObject, "HybridGet").AddComponent<UIButton>(),
                splashParent = Child(page.gameObject, "HybridSplash")
            });
            page = Page(go, "SecretLevel");
            Set(popup, "secretLevel", new LevelPopup.SecretLevel { animation = page, getButton = Child(page.gameObject, "SecretGet").AddComponent<UIButton>() });
            UIButton next = Child(go, "LevelNext").AddComponent<UIButton>();
            EventDelegate.Set(next.onClick, popup.ButtonOnClick);
            go.SetActive(false);
            return popup;
        }

        static T Animated<T>(GameObject parent, string name) where T : AnimatedPopup
        {
            T popup = Child(parent, name).AddComponent<T>();
            GameObject view = Child(popup.gameObject, name + "View");
            Set(popup, "animatedComponent", view.AddComponent<Animation>());
            Set(popup, "closeButton", Child(view, name + "Close").AddComponent<UIButton>());
            view.SetActive(false);
            return popup;
        }

        static void RatePopups(PopupsManager popups)
        {
            GameObject root = popups.gameObject;
            RatePopup rate = Animated<RatePopup>(root, "Rate");
            GameObject view = rate.transform.GetChild(0).gameObject;
            GameObject question = Child(view, "RateQuestion");
            Set(rate, "rate", question);
            Set(rate, "buttonExcellent", Child(question, "Excellent").AddComponent<UIButton>());
            Set(rate, "buttonTerrible", Child(question, "Terrible").AddComponent<UIButton>());
            GameObject whatChange = Child(view, "WhatChange");
            Set(rate, "whatChange", whatChange);
            Set(rate, "input", Child(whatChange, "WhatChangeText").AddComponent<UIInput>());
            Set(rate, "whatChangeSubmitButton", Child(whatChange, "WhatChangeSubmit").AddComponent<UIButton>());
            Set(rate, "whatChangeNoButton", Child(whatChange, "WhatChangeNo").AddComponent<UIButton>());
            RateUsPopup rateUs = Animated<RateUsPopup>(root, "RateUs");
            GameObject rateUsView = rateUs.transform.GetChild(0).gameObject;
            Set(rateUs, "buttonYes", Child(rateUsView, "RateUsYes").AddComponent<UIButton>());
            Set(rateUs, "buttonNo", Child(rateUsView, "RateUsNo").AddComponent<UIButton>());
            Set(rateUs, "mainTextLabel", Child(rateUsView, "RateUsText").AddComponent<UILabel>());
            Set(rateUs, "buttonTextLabel", Child(rateUs.transform.Find("RateUsView/RateUsYes").gameObject, "RateUsYesText").AddComponent<UILabel>());
            Set(rate, "rateUsPopup", rateUs);
            popups.ratePopup = rate;

            GooglePlusPopup googlePlus = Child(root, "GooglePlus").AddComponent<GooglePlusPopup>();
            AnimatedPopup step1 = Animated<AnimatedPopup>(googlePlus.gameObject, "GooglePlusStep1");
            GooglePlusButtonPopup step2 = Animated<GooglePlusButtonPopup>(googlePlus.gameObject, "GooglePlusStep2");
            AnimatedPopup step3 = Animated<AnimatedPopup>(googlePlus.gameObject, "GooglePlusStep3");
            Set(step2, "buttonPosition", Child(step2.transform.GetChild(0).gameObject, "PlusOnePlace").transform);
            Set(step2, "step3Popup", step3);
            Set(googlePlus, "step1", step1);
            Set(googlePlus, "step2", step2);
            Set(googlePlus, "step3", step3);
            popups.googlePlusPopup = googlePlus;
        }

        static MenuPopup MenuPopup(GameObject root)
        {
            MenuPopup menu = Child(root, "MenuPopup").AddComponent<MenuPopup>();
            GameObject view = Child(menu.gameObject, "MenuView");
            GameObject rotation = Child(view, "MenuPages");
            GameObject front = Child(rotation, "MenuFront");
            GameObject gameMenu = Child(front, "GameMenu");
            GameObject lobbyMenu = Child(front, "LobbyMenu");
            Set(menu, "view", view);
            Set(menu, "rotationObject", rotation);
            Set(menu, "front", front);
            Set(menu, "gameMenu", gameMenu);
            Set(menu, "lobbyMenu", lobbyMenu);
            Set(menu, "lobbyButton", Child(gameMenu, "Lobby").AddComponent<UIButton>());
            Set(menu, "gameRulesButton", Child(gameMenu, "Rules").AddComponent<UIButton>());
            Set(menu, "payTableButton", Child(gameMenu, "Paytable").AddComponent<UIButton>());
            Set(menu, "aboutButton", new[] { Child(gameMenu, "Support").AddComponent<UIButton>() });
            Set(menu, "exitButton", new[] { Child(lobbyMenu, "Exit").AddComponent<UIButton>() });
            Set(menu, "musicToogle", new[] { Child(front, "Music").AddComponent<UIToggle>() });
            Set(menu, "soundToogle", new[] { Child(front, "Sound").AddComponent<UIToggle>() });
            UIButton resume = Child(front, "Resume").AddComponent<UIButton>();
            EventDelegate.Set(resume.onClick, menu.ResumeButtonClick);
            GameObject rules = Child(rotation, "GameRulesPage");
            GameObject paytable = Child(rotation, "PaytablePage");
            Set(menu, "gameRules", rules);
            Set(menu, "paytable", paytable);
            Set(menu, "gameRulesScrollBar", rules.AddComponent<UIScrollBar>());
            Set(menu, "paytableScrollBar", paytable.AddComponent<UIScrollBar>());
            rules.SetActive(false);
            paytable.SetActive(false);
            SupportMenuController support = Child(rotation, "SupportPage").AddComponent<SupportMenuController>();
            Set(support, "comments", Child(support.gameObject, "SupportComment").AddComponent<UIInput>());
            Set(support, "mail", Child(support.gameObject, "SupportMail").AddComponent<UIInput>());
            UIButton submit = Child(support.gameObject, "SupportSend").AddComponent<UIButton>();
            EventDelegate.Set(submit.onClick, support.SubmitButtonClick);
            support.gameObject.SetActive(false);
            Set(menu, "support", support);
            view.SetActive(false);
            return menu;
        }

        static void TestSingletons()
        {
            GameContext.GameFlow = ((GameFlowData)new XmlSerializer(typeof(GameFlowData)).Deserialize(new StringReader(Configuration.Instance.gameFlow.text))).ToGlobalGameFlow();
            GameContext.GameFlow.UpdateMultiSlotGames();
            PopupsManager popups = PopupsTests.BuildPopups();
            GameObject root = popups.gameObject;
            var inGame = new PopupsManager.InGame();
            inGame.betPopup = Child(root, "BetPopup").AddComponent<BetPopup>();
            Set(inGame.betPopup, "animationComponent", ClipView(inGame.betPopup.gameObject, "BetPopupView"));
            Set(inGame.betPopup, "betLabel", Child(inGame.betPopup.transform.GetChild(0).gameObject, "PopupBet").AddComponent<UILabel>());
            Set(inGame.betPopup, "crystalsLabel", Child(inGame.betPopup.transform.GetChild(0).gameObject, "PopupCrystals").AddComponent<UILabel>());
            inGame.spinLeftPopup = Child(root, "SpinLeftPopup").AddComponent<SpinLeftPopup>();
            Set(inGame.spinLeftPopup, "animationComponent", ClipView(inGame.spinLeftPopup.gameObject, "SpinLeftView"));
            Set(inGame.spinLeftPopup, "spinsLabel", Child(inGame.spinLeftPopup.transform.GetChild(0).gameObject, "SpinsLeft").AddComponent<UILabel>());
            inGame.winPopup = Child(root, "WinPopup").AddComponent<WinPopup>();
            foreach (string splash in new[] { "bigWinSplash", "fiveOfAKindSplash", "freeSpinsIntroSplash", "freeSpinsOutroSplash", "megaWinSplash", "ultraWinSplash" })
                Set(inGame.winPopup, splash, Splash(inGame.winPopup.gameObject, splash));
            inGame.levelPopup = LevelPopup(root);
            RatePopups(popups);
            popups.menuPopup = MenuPopup(root);
            AdPopup betAd = UnityEngine.Object.Instantiate(popups.adPopups.adPopupFullScreen.gameObject).GetComponent<AdPopup>();
            betAd.name = "AdPopupBetSection";
            betAd.transform.parent = root.transform;
            betAd.transform.Find("AdView").name = "BetAdView";
            popups.adPopups.adPopupBetSection = betAd;
            new GameObject("AudioManager").AddComponent<AudioManager>();
            Child(root, "Camera").AddComponent<Camera>();
            popups.inGamePopups = inGame;
            GameObject resources = new GameObject("ResourcesManager");
            resources.AddComponent<ResourcesManager>().assetsBundlesManager = resources.AddComponent<AssetsBundlesManager>();
            new GameObject("PaymentManager").AddComponent<PaymentManager>();
            new GameObject("ApplicationManager").AddComponent<ApplicationManager>();
            new GameObject("ScenesManager").AddComponent<ScenesManager>();
            SlibBridge bridge = new GameObject("SlibBridge").AddComponent<SlibBridge>();
            bridge.defaultGameName = "Promoted Slots";
            if (adReady)
            {
                bridge.defaultTexture = new Texture2D(1, 1);
                bridge.defaultSplash = new Texture2D(1, 1);
            }
        }

        static UIBridge Game
        {
            get { return UIBridge.Instance; }
        }

        static GameLogicWrapper Logic
        {
            get { return GameContext.GameLogic; }
        }

        static long Balance
        {
            get { return Game.coinsController.GetComponentInChildren<Odometer>().TargetValue; }
        }

        static readonly string[] Blank = { "3,4,5,6,7", "3,4,5,6,7", "3,4,5,6,7" };
        static readonly string[] NinesWin = { "4,5,6,7,8", "9,9,9,1,3", "5,6,7,8,4" };
        static readonly string[] ManyLines = { "3,3,3,4,5", "3,3,3,6,7", "4,5,6,7,8" };

        /// <summary>The reels show the spin's result: the card of each symbol on its cell.</summary>
        static void AssertReelsShow(SpinResult result)
        {
            SlotsController slots = UnityEngine.Object.FindObjectOfType<SlotsController>();
            for (int col = 0; col < 5; col++)
                for (int row = 0; row < 3; row++)
                    Assert.Equal("Card" + result.Columns[col].Rows[row], slots.columns[col].GetVisibleCardByIndex(row).Prefab.name);
        }

        [Theory]
        [InlineData("MythicMaiden", GameLogicList.glMythicMaiden)]
        [InlineData("Angler", GameLogicList.glAngler)]
        [InlineData("Starburst", GameLogicList.glStarburst)]
        [InlineData("JackHammer", GameLogicList.glJackHammer)]
        public void J4_SpinChargesTheBetShowsTheResultAndPaysIt(string scene, GameLogicList mechanic)
        {
            ForceSpins(NinesWin);
            long before = 0, bet = 0;
            Play(OpenGame(scene), "wait 1",
                () =>
                {
                    Assert.Equal(mechanic, Logic.CurrentGameLogic);
                    before = Logic.Coins.Value;
                    bet = Logic.Bet.Value;
                    Assert.Equal(before, Balance);
                    Assert.Equal(bet.ToString(), Game.betController.transform.Find("BetValue").GetComponent<UILabel>().text);
                },
                "tap Spin", "wait 0.5",
                () => Assert.Equal(before - bet, Logic.Coins.Value),
                "wait 10",
                () =>
                {
                    SpinResult result = Logic.SpinResult;
                    long win = result.TotalWin.Where(w => w.type == GameTypeWin.wtBetline).Sum(w => w.value);
                    Assert.True(win > 0);
                    AssertReelsShow(result);
                    Assert.Equal(before - bet + win, Balance);
                    Assert.Equal(win.ToString(), Game.coinsController.transform.Find("Win").GetComponent<UILabel>().text);
                    Assert.True(Game.spinButtonController.IsButtonEnable);
                },
                "quit");
            Assert.Contains("== " + scene, screen.ToString());
        }

        [Fact]
        public void J4_SpinPressDuringThePresentationSkipsIt()
        {
            ForceSpins(ManyLines, Blank);
            int turn = 0;
            Play(OpenGame("MythicMaiden"), "wait 1", "tap Spin", "wait 3",
                () =>
                {
                    turn = Logic.Turn;
                    Assert.True(Logic.SpinResult.AllSimpleLines.Count > 1);
                    Assert.Contains(UnityEngine.Object.FindObjectsOfType<Line>(), line => !line.FreeToUse);
                },
                "tap Spin", "wait 1",
                () =>
                {
                    Assert.Equal(turn + 1, Logic.Turn);
                    Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Line>(), line => !line.FreeToUse);
                },
                "quit");
        }

        [Fact]
        public void J4_TooFewCoinsOpensTheOutOfCoinsOffer()
        {
            Play(OpenGame("MythicMaiden"), "wait 1",
                () => Logic.Coins.Add(-Logic.Coins.Value),
                "tap Spin", "wait 1",
                () =>
                {
                    Assert.Equal(0, Logic.Turn);
                    Assert.True(PopupsManager.Instance.outOfCoinsPopupFirstTime.IsShowing);
                    Assert.True(Game.spinButtonController.IsButtonEnable);
                },
                "quit");
        }

        static T Find<T>(string path) where T : Component
        {
            foreach (GameObject root in Engine.Roots())
            {
                Transform found = root.name == path.Split('/')[0] ? (path.Contains('/') ? root.transform.Find(path.Substring(path.IndexOf('/') + 1)) : root.transform) : null;
                if (found != null)
                    return found.GetComponent<T>();
            }
            return null;
        }

        static string Text(string objectName)
        {
            return Engine.Roots().SelectMany(root => root.GetComponentsInChildren<UILabel>(true)).First(label => label.name == objectName).text;
        }

        static Effect[] ShownEffects<T>() where T : Effect
        {
            return UnityEngine.Object.FindObjectsOfType<T>().Where(effect => !effect.FreeToUse && effect.gameObject.activeInHierarchy).ToArray<Effect>();
        }

        [Fact]
        public void J6_NextAndPreviousBetWithinTheLevelShowTheBetPopup()
        {
            GameObject betPopupView = null;
            Play(OpenGame("MythicMaiden"), "wait 1",
                () =>
                {
                    Assert.Equal("10", Text("BetValue"));
                    betPopupView = PopupsManager.Instance.inGamePopups.betPopup.transform.GetChild(0).gameObject;
                    Assert.False(betPopupView.activeSelf);
                },
                "tap NextBet",
                () =>
                {
                    Assert.Equal(20, Logic.Bet.Value);
                    Assert.Equal("20", Text("BetValue"));
                    Assert.True(betPopupView.activeSelf);
                    Assert.Equal("20", Text("PopupBet"));
                    Assert.Equal(StringUtility.FormatWithMetricPrefix(Logic.Bet.CrystalPrice), Text("PopupCrystals"));
                    Assert.False(Logic.Bet.IsAllowNextBetLevel);
                },
                "tap NextBet",
                () => Assert.Equal("20", Text("BetValue")),
                "wait 2",
                () => Assert.False(betPopupView.activeSelf),
                "tap PrevBet",
                () =>
                {
                    Assert.Equal(10, Logic.Bet.Value);
                    Assert.Equal("10", Text("BetValue"));
                    Assert.Equal("10", Text("PopupBet"));
                },
                "tap PrevBet",
                () => Assert.Equal(10, Logic.Bet.Value),
                "tap Spin", "wait 1",
                () => Assert.Equal(2000 - 10, Logic.Coins.Value),
                "quit");
        }

        [Fact]
        public void J5_AnglerWildsStayFrozenOnTheirCell()
        {
            ForceSpins(new[] { "4,5,6,7,8", "3,4,1,6,7", "5,6,7,8,4" }, Blank, Blank, Blank);
            Play(OpenGame("Angler"), "wait 1", "tap Spin", "wait 6",
                () =>
                {
                    Assert.Contains(Logic.SpinResult.FreezeLine.cells, cell => cell.col == 2 && cell.row == 1);
                    Assert.Single(ShownEffects<AnimationAnglerEffect>());
                },
                "tap Spin", "wait 6",
                () =>
                {
                    Assert.Equal(1, Logic.SpinResult.Columns[2].Rows[1]);
                    AssertReelsShow(Logic.SpinResult);
                    Assert.Single(ShownEffects<AnimationAnglerEffect>());
                },
                "tap Spin", "wait 6", "tap Spin", "wait 6",
                () =>
                {
                    Assert.Null(Logic.SpinResult.FreezeLine);
                    Assert.Empty(ShownEffects<AnimationAnglerEffect>());
                },
                "quit");
        }

        [Fact]
        public void J5_StarburstWildExpandsAndRespins()
        {
            ForceSpins(new[] { "4,5,6,7,8", "3,4,1,6,7", "5,6,7,8,4" }, Blank, Blank);
            long coins = 0;
            Play(OpenGame("Starburst"), "wait 1", "tap Spin", "wait 6",
                () =>
                {
                    Assert.Equal(3, Logic.SpinResult.FreezeLine.cells.Count(cell => cell.col == 2));
                    Assert.Single(ShownEffects<AnimationEffect>());
                    Assert.False(UnityEngine.Object.FindObjectOfType<SlotsController>().columns[2].IsEnabled);
                    Assert.Equal(GameState.gsFreespin, Logic.NextGameMode);
                    coins = Logic.Coins.Value;
                },
                "tap Spin", "wait 6",
                () =>
                {
                    Assert.Equal(GameState.gsFreespin, Logic.GameMode);
                    Assert.Equal(new[] { 1, 1, 1 }, Logic.SpinResult.Columns[2].Rows);
                    Assert.Equal(coins + Logic.SpinResult.TotalWin.Where(w => w.type == GameTypeWin.wtBetline).Sum(w => w.value), Logic.Coins.Value);
                },
                "tap Spin", "wait 6",
                () =>
                {
                    Assert.Empty(ShownEffects<AnimationEffect>());
                    Assert.True(UnityEngine.Object.FindObjectOfType<SlotsController>().columns[2].IsEnabled);
                },
                "quit");
        }

        static AnimatedWinPopup Splash(string name)
        {
            return PopupsManager.Instance.inGamePopups.winPopup.transform.Find(name).GetComponent<AnimatedWinPopup>();
        }

        [Fact]
        public void J7_FreeSpinsInSpinsLeftAndOutWithTheirTotal()
        {
            string[] scatters = { "0,4,5,6,7", "3,0,5,6,7", "3,4,0,6,7" };
            var grids = new List<string[]> { scatters, ManyLines };
            grids.AddRange(Enumerable.Repeat(Blank, 7));
            grids.Add(Blank);
            ForceSpins(grids.ToArray());
            var shown = new List<string>();
            long coins = 0, total = 0;
            var steps = new List<object>
            {
                OpenGame("MythicMaiden"), "wait 1",
                (Action)(() =>
                {
                    Splash("freeSpinsIntroSplash").Hided += () => shown.Add("intro");
                    Splash("freeSpinsOutroSplash").Hided += () => shown.Add("outro " + Logic.SubTotalWin);
                }),
                "tap Spin", "wait 8",
                (Action)(() =>
                {
                    Assert.Equal(new[] { "intro" }, shown);
                    Assert.Equal(8, Logic.FreeSpinsCount);
                    Assert.Equal("8", Text("SpinsLeft"));
                    coins = Logic.Coins.Value;
                })
            };
            for (int spin = 1; spin <= 8; spin++)
            {
                int left = 8 - spin;
                steps.Add("tap Spin");
                steps.Add("wait 8");
                steps.Add((Action)(() =>
                {
                    total += Logic.SpinResult.TotalWin.Where(w => w.type == GameTypeWin.wtBetline).Sum(w => w.value);
                    Assert.Equal(left, Logic.FreeSpinsCount);
                    Assert.Equal(coins + total, Logic.Coins.Value);
                    if (left > 0)
                        Assert.Equal(left.ToString(), Text("SpinsLeft"));
                }));
            }
            steps.Add((Action)(() =>
            {
                Assert.True(total > 0);
                Assert.Equal(new[] { "intro", "outro " + total }, shown);
                Assert.Equal(GameState.gsBasic, Logic.NextGameMode);
            }));
            steps.Add("tap Spin");
            steps.Add("wait 1");
            steps.Add((Action)(() => Assert.Equal(coins + total - 10, Logic.Coins.Value)));
            steps.Add("quit");
            Play(steps.ToArray());
        }

        [Fact]
        public void J9_BigWinAndFiveOfAKindSplashes()
        {
            ForceSpins(new[] { "4,5,6,7,8", "10,10,10,10,3", "5,6,7,8,4" }, new[] { "4,5,6,7,8", "3,3,3,3,3", "5,6,7,8,4" });
            var shown = new List<string>();
            Play(OpenGame("MythicMaiden"), "wait 1",
                () =>
                {
                    foreach (string splash in new[] { "bigWinSplash", "fiveOfAKindSplash", "megaWinSplash", "ultraWinSplash" })
                        Splash(splash).Hided += () => shown.Add(splash);
                },
                "tap Spin", "wait 8",
                () =>
                {
                    Assert.True(Splash("bigWinSplash").IsShown);
                    Assert.False(Game.spinButtonController.IsButtonEnable);
                },
                "wait 6",
                () =>
                {
                    Assert.Equal(new[] { "bigWinSplash" }, shown);
                    Assert.True(Game.spinButtonController.IsButtonEnable);
                },
                "tap Spin", "wait 12",
                () => Assert.Equal(new[] { "bigWinSplash", "fiveOfAKindSplash" }, shown),
                "quit");
        }

        /// <summary>The saved profile with that value set; the game logic reads it again as the scene opens anew.</summary>
        static Action SavedProfile(string scene, string key, long value)
        {
            return () =>
            {
                var stream = new MemoryStream(Convert.FromBase64String(PersistenceManager.GetString("profile", null)));
                LocalCrypt.decrypt(stream);
                string[] lines = new StreamReader(stream).ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                string text = string.Concat(lines.Select(line => (line.StartsWith(key + "=") ? key + "=" + value : line) + "\r\n"));
                var saved = new MemoryStream();
                saved.Write(System.Text.Encoding.UTF8.GetBytes(text));
                LocalCrypt.crypt(saved);
                PersistenceManager.SetString("profile", Convert.ToBase64String(saved.ToArray()));
                PersistenceManager.Save();
                GameContext.GameLogic = null;
                Application.LoadLevel(scene);
                Engine.Frame();
            };
        }

        /// <summary>The saved profile as if the gift's half hour had passed.</summary>
        static Action GiftTimePassed(string scene)
        {
            return () => SavedProfile(scene, "gift.time", (long)Util.ToUnixTimeStamp(DateTime.Now) - 1)();
        }

        [Fact]
        public void J15_GiftTimerCountsDownThenCollectingAddsTheGift()
        {
            long coins = 0;
            string time = null;
            Play(OpenGame("MythicMaiden"), "wait 1",
                () =>
                {
                    time = Text("GiftTime");
                    Assert.Contains(time, new[] { "30:00", "29:59" });
                    Assert.False(Logic.Coins.IsGiftCoins);
                    System.Threading.Thread.Sleep(1100);
                },
                "wait 0.1",
                () => Assert.Matches("^29:5[89]$", Text("GiftTime")),
                "tap Gift",
                () => Assert.Equal(2000, Logic.Coins.Value),
                GiftTimePassed("MythicMaiden"), "wait 1",
                () =>
                {
                    Assert.True(Logic.Coins.IsGiftCoins);
                    coins = Logic.Coins.Value;
                },
                "tap Gift", "wait 1",
                () =>
                {
                    Assert.Equal(coins + 1000, Logic.Coins.Value);
                    Assert.Equal(coins + 1000, Balance);
                    Assert.Equal("1000", Text("GiftCoinsValue"));
                    Assert.False(Logic.Coins.IsGiftCoins);
                    Assert.Matches("^(30:00|29:59)$", Text("GiftTime"));
                },
                "quit");
        }

        class Reached : HutongGames.PlayMaker.FsmStateAction
        {
            public bool Entered { get; private set; }

            public override void OnEnter()
            {
                Entered = true;
            }
        }

        [Fact]
        public void J23_TheGiftTutorialStepOnceCompletedReadsBackAsCompleted()
        {
            Reached completed = new Reached(), notCompleted = new Reached();
            Play(OpenGame("MythicMaiden"), "wait 1",
                () => Assert.Equal(0, PersistenceManager.GetInt("Tutorial Step Gift", 0)),
                GiftTimePassed("MythicMaiden"), "wait 1",
                () =>
                {
                    Assert.Equal(1, PersistenceManager.GetInt("Tutorial Step Gift", 0));
                    var check = new IfTutorialStepCompleted { step = new HutongGames.PlayMaker.FsmString { Value = "Gift" } };
                    check.yesEvent = new HutongGames.PlayMaker.FsmEvent("YES");
                    check.noEvent = new HutongGames.PlayMaker.FsmEvent("NO");
                    HutongGames.PlayMaker.Fsm fsm = new GameObject("TutorialCheck").AddComponent<PlayMakerFSM>().Fsm;
                    fsm.AddState("Check", check).AddTransition("YES", "Completed").AddTransition("NO", "NotCompleted");
                    fsm.AddState("Completed", completed);
                    fsm.AddState("NotCompleted", notCompleted);
                },
                "wait 0.1",
                () => Assert.Equal((true, false), (completed.Entered, notCompleted.Entered)),
                "quit");
        }

        [Fact]
        public void J16_TheShopFromTheBuyButtonAndFromOutOfCoinsFirstTimeFreeCoinsUnpaidAddsNothing()
        {
            PopupsManager popups = null;
            long coins = 0;
            Play(OpenGame("MythicMaiden"), "wait 1",
                () => { popups = PopupsManager.Instance; },
                "tap Buy", "wait 1",
                () =>
                {
                    Assert.True(popups.buyCoinsPopup.IsShowing);
                    coins = Logic.Coins.Value;
                },
                "tap Buy1", "wait 2",
                () =>
                {
                    Assert.Equal(PurchaseSource.SlotPurchase, PaymentManager.Instance.LastPurchaseSource);
                    Assert.False(popups.buyCoinsPopup.IsShowing);
                    Assert.Equal(coins, Logic.Coins.Value);
                    Logic.Coins.Add(-Logic.Coins.Value);
                },
                "tap Spin", "wait 1",
                () => Assert.True(popups.outOfCoinsPopupFirstTime.IsShowing),
                "tap OutOfCoinsFirstTimeBuy", "wait 2",
                () => Assert.True(popups.buyCoinsPopupFirstTime.IsShowing),
                "tap FreeCoins", "wait 2",
                () =>
                {
                    Assert.Equal(500, Logic.Coins.Value);
                    Assert.Equal(500, Balance);
                    Assert.True(popups.purchaseConfirmationPopup.IsShowing);
                    Assert.Equal("500", Text("PurchasedCoins"));
                },
                "tap PurchaseConfirmationClose", "wait 2",
                () => Logic.Coins.Add(-Logic.Coins.Value),
                "tap Spin", "wait 1",
                () =>
                {
                    Assert.False(popups.outOfCoinsPopupFirstTime.IsShowing);
                    Assert.True(popups.outOfCoinsPopup.IsShowing);
                },
                "tap OutOfCoinsBuy", "wait 1",
                () => Assert.True(popups.buyCoinsPopup.IsShowing),
                "tap Buy2", "wait 2",
                () =>
                {
                    Assert.Equal(PurchaseSource.NoCoinsSplash, PaymentManager.Instance.LastPurchaseSource);
                    Assert.Equal(0, Logic.Coins.Value);
                },
                "quit");
        }

        [Fact]
        public void J8_CrystalsAndSpinsFillTheBarAndALevelUpShowsItsPopupWithItsBonus()
        {
            string[] crystals = { "2,2,2,2,2", "2,2,2,2,2", "2,2,2,2,2" };
            ForceSpins(crystals, crystals, crystals, Blank);
            LevelPopup popup = null;
            long coins = 0;
            Play(OpenGame("MythicMaiden"), "wait 1",
                () =>
                {
                    popup = PopupsManager.Instance.inGamePopups.levelPopup;
                    Assert.Equal("0 [ffd000]/ 100[-]", Text("Progress"));
                },
                "tap Spin", "wait 8",
                () =>
                {
                    Diamonds diamonds = Logic.Diamonds;
                    Assert.True(diamonds.Value > 15);
                    Assert.Equal(diamonds.Value + " [ffd000]/ 100[-]", Text("Progress"));
                    Assert.Equal((float)diamonds.LevelProgress, Find<UISlider>("UI Root/Game/Diamonds/ProgressBar").value, 3);
                    Assert.Equal("1", Text("Level"));
                    Assert.False(popup.gameObject.activeSelf);
                },
                "tap Spin", "wait 8",
                () =>
                {
                    Assert.Equal(1, Logic.Diamonds.CurrentLevel);
                    coins = Logic.Coins.Value - Logic.Bet.Value;
                },
                "tap Spin", "wait 8",
                () =>
                {
                    Assert.Equal(2, Logic.Diamonds.CurrentLevel);
                    Assert.True(popup.gameObject.activeSelf);
                    Assert.Equal("2", Text("NewLevel"));
                    Assert.Equal("2", Text("Level"));
                    Assert.Equal(coins + 10 * Logic.Bet.MaxBet + Logic.SpinResult.TotalWin.Where(w => w.type == GameTypeWin.wtBetline).Sum(w => w.value), Logic.Coins.Value);
                    Assert.False(Game.spinButtonController.IsButtonEnable);
                },
                "tap LevelNext", "wait 1",
                () => Assert.Equal((10 * Logic.Bet.MaxBet).ToString(), Text("LevelCoins")),
                (Func<string>)(() => popup.transform.Find("NewGameUnlocked").gameObject.activeSelf ? null : "tap LevelNext"), "wait 1",
                (Func<string>)(() => popup.transform.Find("NewGameUnlocked").gameObject.activeSelf ? null : "tap LevelNext"), "wait 1",
                (Func<string>)(() => popup.transform.Find("NewGameUnlocked").gameObject.activeSelf ? null : "tap LevelNext"), "wait 1",
                () => Assert.Equal("Angler", Text("NewGameName")),
                "tap Later", "wait 2",
                () =>
                {
                    Assert.False(popup.gameObject.activeSelf);
                    Assert.True(Game.spinButtonController.IsButtonEnable);
                },
                "quit");
        }

        static readonly string[] Crystals = { "2,2,2,2,2", "2,2,2,2,2", "2,2,2,2,2" };

        /// <summary>Taps the level popup's next button until it has closed (at most a few times).</summary>
        static object[] ThroughLevelPopup()
        {
            var steps = new List<object>();
            for (int i = 0; i < 5; i++)
            {
                steps.Add((Func<string>)(() => PopupsManager.Instance.inGamePopups.levelPopup.gameObject.activeSelf ? "tap LevelNext" : null));
                steps.Add("wait 1.5");
            }
            return steps.ToArray();
        }

        string Log(Action run)
        {
            TextWriter error = Console.Error;
            var log = new StringWriter();
            Console.SetError(log);
            try
            {
                run();
            }
            finally
            {
                Console.SetError(error);
            }
            return log.ToString();
        }

        [Fact]
        public void J19_RatePopupAfterLevelFiveExcellentLeadsToRateUsThenGooglePlusAfterSeven()
        {
            ForceSpins(Crystals, Crystals, Blank);
            RatePopup rate = null;
            var steps = new List<object>
            {
                OpenGame("MythicMaiden"), "wait 1", SavedProfile("MythicMaiden", "exp", 1199), "wait 1",
                (Action)(() =>
                {
                    rate = PopupsManager.Instance.ratePopup;
                    Assert.Equal(4, Logic.Diamonds.CurrentLevel);
                }),
                "tap Spin", "wait 8",
                (Action)(() => Assert.Equal(5, Logic.Diamonds.CurrentLevel))
            };
            steps.AddRange(ThroughLevelPopup());
            steps.AddRange(new object[]
            {
                (Action)(() =>
                {
                    Assert.True(rate.IsShowing);
                    Assert.False(Game.spinButtonController.IsButtonEnable);
                }),
                "tap Excellent", "wait 2",
                (Action)(() => Assert.Equal("RATE ON GOOGLE", Text("RateUsYesText"))),
                "tap RateUsYes", "wait 2",
                (Action)(() =>
                {
                    Assert.False(rate.IsShowing);
                    Assert.True(Game.spinButtonController.IsButtonEnable);
                }),
                SavedProfile("MythicMaiden", "exp", 3099), "wait 1",
                (Action)(() => Assert.Equal(6, Logic.Diamonds.CurrentLevel)),
                "tap Spin", "wait 8"
            });
            steps.AddRange(ThroughLevelPopup());
            steps.AddRange(new object[]
            {
                (Action)(() =>
                {
                    Assert.Equal(7, Logic.Diamonds.CurrentLevel);
                    Assert.False(rate.IsShowing);
                    Assert.True(PopupsManager.Instance.googlePlusPopup.IsShowing);
                }),
                "tap GooglePlusStep1Close", "wait 2", "tap PlusOne", "wait 2",
                (Action)(() => Assert.True(PopupsManager.Instance.googlePlusPopup.transform.Find("GooglePlusStep3/GooglePlusStep3View").gameObject.activeSelf)),
                "tap GooglePlusStep3Close", "wait 2",
                (Action)(() =>
                {
                    Assert.False(PopupsManager.Instance.googlePlusPopup.IsShowing);
                    Assert.True(Game.spinButtonController.IsButtonEnable);
                }),
                "quit"
            });
            string log = Log(() => Play(steps.ToArray()));
            Assert.Contains("Slib: LaunchRater", log);
        }

        [Fact]
        public void J19_TerribleLeadsToTheFeedbackForm()
        {
            ForceSpins(Crystals, Blank);
            var steps = new List<object> { OpenGame("MythicMaiden"), "wait 1", SavedProfile("MythicMaiden", "exp", 1199), "wait 1", "tap Spin", "wait 8" };
            steps.AddRange(ThroughLevelPopup());
            steps.AddRange(new object[]
            {
                (Action)(() => Assert.True(PopupsManager.Instance.ratePopup.IsShowing)),
                "tap Terrible", "wait 2",
                (Action)(() =>
                {
                    Assert.True(Find<Transform>("PopupsManager/Rate/RateView/WhatChange").gameObject.activeSelf);
                    Assert.False(Find<Transform>("PopupsManager/Rate/RateView/RateQuestion").gameObject.activeSelf);
                    Find<UIInput>("PopupsManager/Rate/RateView/WhatChange/WhatChangeText").value = "More games";
                }),
                "tap WhatChangeSubmit", "wait 2",
                (Action)(() => Assert.False(PopupsManager.Instance.ratePopup.IsShowing)),
                "quit"
            });
            string log = Log(() => Play(steps.ToArray()));
            Assert.Contains("Slib: SendEvent(More games, " + (long)SlibActions.SEND_EMAIL + ")", log);
        }

        [Fact]
        public void J18_MenuFromTheGameSwitchesKeptRulesPaytableAndSupport()
        {
            string log = Log(() => Play(OpenGame("Angler"), "wait 1", "tap Menu",
                () =>
                {
                    Assert.Equal(0f, Time.timeScale);
                    Assert.True(Find<Transform>("PopupsManager/MenuPopup/MenuView/MenuPages/MenuFront/GameMenu").gameObject.activeInHierarchy);
                    Assert.False(Find<Transform>("PopupsManager/MenuPopup/MenuView/MenuPages/MenuFront/LobbyMenu").gameObject.activeSelf);
                    Assert.True(Find<UIToggle>("PopupsManager/MenuPopup/MenuView/MenuPages/MenuFront/Music").value);
                },
                "tap Music", "tap Sound",
                () => Assert.Equal((false, false), (AudioManager.Instance.Music, AudioManager.Instance.Sound)),
                "tap Rules", "wait 1.5",
                () =>
                {
                    Assert.False(Find<Transform>("PopupsManager/MenuPopup/MenuView/MenuPages/MenuFront").gameObject.activeSelf);
                    Assert.True(Find<Transform>("PopupsManager/MenuPopup/MenuView/MenuPages/GameRulesPage").gameObject.activeSelf);
                    Assert.Equal("Angler rules", Text("GameRulesTitle"));
                },
                "tap Resume",
                () => Assert.Equal(0f, Time.timeScale),
                "tap MenuPopup",
                () => Assert.Equal(1f, Time.timeScale),
                "tap Menu",
                () =>
                {
                    Assert.False(Find<UIToggle>("PopupsManager/MenuPopup/MenuView/MenuPages/MenuFront/Music").value);
                    Assert.False(Find<UIToggle>("PopupsManager/MenuPopup/MenuView/MenuPages/MenuFront/Sound").value);
                    Assert.True(Find<Transform>("PopupsManager/MenuPopup/MenuView/MenuPages/MenuFront").gameObject.activeSelf);
                },
                "tap Paytable", "wait 1.5",
                () => Assert.Equal("Angler paytable", Text("PaytableTitle")),
                "tap MenuPopup", "tap Menu", "tap Support", "wait 1.5",
                () =>
                {
                    Find<UIInput>("PopupsManager/MenuPopup/MenuView/MenuPages/SupportPage/SupportComment").value = "Reels stuck";
                    Find<UIInput>("PopupsManager/MenuPopup/MenuView/MenuPages/SupportPage/SupportMail").value = "me@example.com";
                },
                "tap SupportSend",
                () =>
                {
                    Assert.False(Find<Transform>("PopupsManager/MenuPopup/MenuView").gameObject.activeSelf);
                    Assert.Equal(1f, Time.timeScale);
                    Assert.Equal(0, PersistenceManager.GetInt("Music", 1));
                },
                "quit"));
            Assert.Contains("Slib: SendEvent(me@example.com\nReels stuck, " + (long)SlibActions.SEND_PROBLEM + ")", log);
        }

        [Fact]
        public void J20_BetSectionAdDuringASpinWhenDue()
        {
            adReady = true;
            ForceSpins(Blank, Blank);
            AdPopup betAd = null;
            Play(OpenGame("MythicMaiden"), "wait 1", SavedProfile("MythicMaiden", "exp", 300), "wait 1",
                () =>
                {
                    betAd = PopupsManager.Instance.adPopups.adPopupBetSection;
                    Assert.Equal(3, Logic.Diamonds.CurrentLevel);
                    Assert.True(SlibBridge.Instance.IsNeedToShowBetAd());
                    Assert.False(betAd.IsShowing);
                },
                "tap Spin", "wait 0.5",
                () =>
                {
                    Assert.True(betAd.IsShowing);
                    Assert.Equal("Promoted Slots", Find<UILabel>("PopupsManager/AdPopupBetSection/BetAdView/AdGameName").text);
                    Assert.False(SlibBridge.Instance.IsNeedToShowBetAd());
                },
                "wait 6", "tap AdClose", "wait 2",
                () => Assert.False(betAd.IsShowing),
                "tap Spin", "wait 6",
                () =>
                {
                    Assert.Equal(2, Logic.Turn);
                    Assert.False(betAd.IsShowing);
                },
                "quit");
        }

        [Fact]
        public void J20_InAdsModeOutOfCoinsAndTheBuyButtonShowTheAdWithItsCoins()
        {
            adReady = true;
            string slib = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(slib, "{ \"GetAdditionalConfig\": { \"mode\": \"ads\" } }");
            Environment.SetEnvironmentVariable("PROGRAM_SLIB", slib);
            AdPopup ad = null;
            Play(OpenGame("MythicMaiden"), "wait 1",
                () =>
                {
                    Assert.Equal(ApplicationManager.Mode.ads, ApplicationManager.Instance.CurrentMode);
                    ad = PopupsManager.Instance.adPopups.adPopupFullScreen;
                    Logic.Coins.Add(-Logic.Coins.Value);
                },
                "tap Spin", "wait 1", "tap OutOfCoinsFirstTimeBuy", "wait 2", "tap FreeCoins", "wait 2", "tap PurchaseConfirmationClose", "wait 2",
                () =>
                {
                    Assert.Equal(500, Logic.Coins.Value);
                    Logic.Coins.Add(-Logic.Coins.Value);
                },
                "tap Spin", "wait 1",
                () => Assert.True(PopupsManager.Instance.outOfCoinsPopup.IsShowing),
                "tap OutOfCoinsBuy", "wait 1",
                () =>
                {
                    Assert.False(PopupsManager.Instance.buyCoinsPopup.IsShowing);
                    Assert.True(ad.IsShowing);
                    Assert.Equal(3450, Logic.Coins.Value);
                },
                "tap AdClose", "wait 2",
                () => Assert.False(ad.IsShowing),
                "tap Buy", "wait 1",
                () =>
                {
                    Assert.True(ad.IsShowing);
                    Assert.Equal(2 * 3450, Logic.Coins.Value);
                },
                "quit");
        }

        [Fact]
        public void J20_AdModePopupOkSetsTheAdModeAndAddsItsCoins()
        {
            long coins = 0;
            Play(OpenGame("MythicMaiden"), "wait 1",
                () =>
                {
                    Assert.Equal(MinigamesMode.Coins, Logic.MinigamesMode);
                    coins = Logic.Coins.Value;
                },
                "tap AdModeButton", "wait 1",
                () => Assert.True(Find<Transform>("UI Root/AdMode/AdModeView").gameObject.activeSelf),
                "tap AdModeOk", "wait 2",
                () =>
                {
                    Assert.False(Find<Transform>("UI Root/AdMode/AdModeView").gameObject.activeSelf);
                    Assert.Equal(MinigamesMode.Ad, Logic.MinigamesMode);
                    Assert.Equal(coins + 10000, Logic.Coins.Value);
                    Assert.Equal(coins + 10000, Balance);
                },
                "quit");
        }
    }
}
