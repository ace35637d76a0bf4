// The menu's jobs, one short test each, started and driven the way the
// example is: the example's commands, the example's show output. Then the rules those jobs rest on.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using BaseFramework;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts a fresh game through Harness, most of them through Menu, and checks the
    /// show output with the Harness helpers imported statically.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// Unlike the gift tests' prefix, this one has no trailing slash, so paths here are joined
        /// with "/".
        /// </summary>
        const string Ui = "Canvas/UI(Clone)";
        const string Panel = Ui + "/LevelSelectPanel";
        const string Options = Ui + "/LvevlOptionBac(Clone)";
        const string BuyLife = "Canvas/buylife(Clone)";

        /// <summary>
        /// Path of a level's button on the world map. For example, Level(1,2) ends in
        /// "LevelItem1/Levels/2/1,2", and that last part is the same "w,l" name used as the level's
        /// PlayerPrefs key.
        /// </summary>
        static string Level(int w, int l) => $"{Panel}/ScBacGround/Scroll View/Viewport/Content/LevelItem{w}/Levels/{l}/{w},{l}";

        /// <summary>
        /// The current wall-clock time in TimeUtils' integer seconds, used to seed timers such as
        /// BeginRecover.
        /// </summary>
        static int Now => TimeUtils.ConvertDateTimeInt(DateTime.Now);

        /// <summary>A returning player (story seen): splash, tap, level select.</summary>
        static Harness Menu(params (string, object)[] seed)
        {
            // Adding isFirstPlay=1 skips the story, so a tap leads straight to level select.
            var game = new Harness(seed.Append(("isFirstPlay", (object)1)).ToArray());
            // 2.5 s lets the splash finish loading; the last 2 s let the menu come up.
            game.Do("wait 2.5", "tap", "wait 2");
            return game;
        }

        /// <summary>From the menu into level 1-1: choose it, Play, wait for the level.</summary>
        static string PlayLevel11(Harness game) =>
            game.Do("click " + Level(1, 1), "click " + Options + "/LevelOptions/Play", "wait 4", "show");

        [Fact]
        public void SplashFillsTheBarThenTapOpensTheMenu()
        {
            using var game = new Harness(("isFirstPlay", 1));
            string s = game.Do("wait 1", "show");
            // The number after "fill=" on the loading line is parsed with the invariant culture,
            // so a decimal point reads the same under any machine locale.
            float fill = float.Parse(s.Split('\n').First(l => l.StartsWith("ui Canvas/FirstUi/loading/Text")).Split("fill=")[1], CultureInfo.InvariantCulture);
            Assert.InRange(fill, 0.2f, 0.8f);
            Assert.False(Shown(s, "Canvas/FirstUi/Touchme"));

            // By 2.5 s the bar has gone and the touch prompt is shown.
            s = game.Do("wait 1.5", "show");
            Assert.True(Shown(s, "Canvas/FirstUi/Touchme/Text"));
            Assert.False(Shown(s, "Canvas/FirstUi/loading"));

            s = game.Do("tap", "wait 1", "show");
            Assert.False(Shown(s, "Canvas/FirstUi"));
            Assert.True(Shown(s, Panel));
            Assert.Contains("sound menu loop", s);
        }

        [Fact]
        public void FirstTapShowsTheStoryAndItLeadsIntoLevel11()
        {
            using var game = new Harness();
            // With no isFirstPlay seed, the first tap opens the story instead of the menu.
            string s = game.Do("wait 2.5", "tap", "show");
            Assert.True(Shown(s, "Canvas/Story(Clone)/Storyboard"));
            Assert.False(Shown(s, Panel));

            // One press, held over several frames, only moves the story on; a later press loads the level.
            s = game.Do("wait 0.5", "hold 0.15", "wait 3", "show");
            // The held press only moves the story on, so the scene is still "main" three seconds
            // later.
            Assert.Equal("main", Value(s, "scene"));
            Assert.True(Shown(s, "Canvas/Story(Clone)/Storyboard"));
            s = game.Do("tap", "wait 3", "show");
            Assert.Equal("game", Value(s, "scene"));
            // Entering the level from the story records 1,1 as the current level and sets
            // isFirstPlay.
            Assert.Equal("1,1", PlayerPrefs.GetString("currentlevel"));
            Assert.Equal(1, PlayerPrefs.GetInt("isFirstPlay"));
        }

        [Fact]
        public void QuittingALevelBringsBackTheMenuMusic()
        {
            using var game = Menu();
            string s = PlayLevel11(game);
            Assert.Contains("sound gamebgm01 loop", s);

            // Pause and then Quit return to the main scene, where the menu loop plays again.
            s = game.Do("click " + Hud + "/Pause", "click " + Hud + "/PausePanel(Clone)/Image/bac/Quit", "wait 2", "show");
            Assert.Equal("main", Value(s, "scene"));
            Assert.True(Shown(s, Panel));
            Assert.Contains("sound menu loop", s);
        }

        [Fact]
        public void VignetteClosesOnPlayAndOpensInTheLevel()
        {
            using var game = Menu();
            string s = game.Do("click " + Level(1, 1), "show");
            // Choosing a level shows no vignette. It reads 1.00 half a second after Play, and is
            // gone once the level is running.
            Assert.Null(Value(s, "vignette"));

            s = game.Do("click " + Options + "/LevelOptions/Play", "wait 0.5", "show");
            Assert.Equal("1.00", Value(s, "vignette"));

            s = game.Do("wait 4", "show");
            Assert.Equal("game", Value(s, "scene"));
            Assert.Null(Value(s, "vignette"));
        }

        [Fact]
        public void FirstLoginGives2000Coins()
        {
            using var game = Menu();
            string s = game.Show();
            Assert.Equal("2000", Value(s, "coins"));
            Assert.Equal("2000", Text(s, Panel + "/Coin/Text"));
            Assert.Equal(1, PlayerPrefs.GetInt("FIRSTLOGIN"));
        }

        [Fact]
        public void WalletCountersShowAndFollowTheWallet()
        {
            // Diamonds are stored as a DESEncrypt string. FIRSTLOGIN=1 stops the 2000-coin gift
            // from overwriting the seeded 1234.
            using var game = Menu(("FIRSTLOGIN", 1), ("PLAYER_CONS", 1234), ("PLAYERHASDIAMOND", DESEncrypt.DesEncrypt("12")));
            string s = game.Show();
            Assert.Equal("1234", Text(s, Panel + "/Coin/Text"));
            Assert.Equal("12", Text(s, Panel + "/Diamond/Text"));

            // Buying a life with the blue button spends diamonds, here 12 down to 3. The counters
            // follow the wallet, and coins stay at 1234.
            s = game.Do("click Canvas/LifePanel/AddButton", "click " + BuyLife + "/bg/BlueButton", "show");
            Assert.Equal("3", Text(s, Panel + "/Diamond/Text"));
            Assert.Equal("3", Value(s, "diamonds"));
            Assert.Equal("1234", Text(s, Panel + "/Coin/Text"));
        }

        [Fact]
        public void RatePromptAfterThreeWinsAndCancelAsksAgainLater()
        {
            // Three wins bring up the rating prompt as soon as the menu opens.
            using var game = Menu(("WINANDPINGFEN", 3));
            string s = game.Show();
            Assert.True(Shown(s, "Canvas/Pingjia(Clone)/OK"));

            s = game.Do("click Canvas/Pingjia(Clone)/Cancel", "show");
            Assert.False(Shown(s, "Canvas/Pingjia(Clone)"));
            // Cancel resets the win count to zero, so the prompt comes back after more wins.
            Assert.Equal(0, PlayerPrefs.GetInt("WINANDPINGFEN"));
        }

        [Fact]
        public void WorldMapShowsPassedOpenAndLockedLevels()
        {
            // Level 1,1 is seeded as passed, with a diamond record of 5.
            using var game = Menu(("1,1", "True,10,0,0"), ("1,1Diamonds", 5));
            string s = game.Do("wait 1.5", "show");
            Assert.Contains("sprite=1,1", Line(s, Level(1, 1)));
            string slots = Level(1, 1) + "/Diamonds/";
            // With a record of 5, the first and third diamond slots are shown and the second is
            // off.
            Assert.DoesNotContain("[image off]", Line(s, slots + "Diamond/Image_1"));
            Assert.Contains("[image off]", Line(s, slots + "Diamond/Image_2"));
            Assert.DoesNotContain("[image off]", Line(s, slots + "Diamond/Image_3"));
            Assert.Contains("[image off]", Line(s, slots + "Diamond_bac/Image_1"));
            // Passing 1,1 opens 1,2 and sets its hasbofanged key. Later levels and world 2 stay
            // locked.
            Assert.Contains("sprite=1,2", Line(s, Level(1, 2)));
            Assert.Equal(1, PlayerPrefs.GetInt("1,2hasbofanged"));
            Assert.Contains("sprite=LevelOff", Line(s, Level(1, 3)));
            Assert.Contains("sprite=LevelOff", Line(s, Level(2, 1)));
        }

        [Fact]
        public void ChoosingAnOpenLevelShowsItsPanelALockedOneNothing()
        {
            using var game = Menu();
            // On a fresh save 1,2 is locked, so clicking it opens no panel.
            string s = game.Do("click " + Level(1, 2), "show");
            Assert.False(Shown(s, Options));

            s = game.Do("click " + Level(1, 1), "show");
            Assert.Equal("World 1-1", Text(s, Options + "/LevelOptions/Text"));
            Assert.Equal("x 5", Text(s, Options + "/LevelOptions/Daoju/Button/Text"));
            // Choosing an open level records it as current.
            Assert.Equal("1,1", PlayerPrefs.GetString("currentlevel"));
        }

        [Fact]
        public void PlayLoadsTheLevelAndTheRunStarts()
        {
            using var game = Menu();
            string s = game.Do("click " + Level(1, 1), "click " + Options + "/LevelOptions/Play", "wait 1.6", "show");
            // 1.6 s after Play the loading image is up and the level select has been hidden.
            Assert.True(Shown(s, Options + "/Loading/Image/Image"));
            Assert.False(Shown(s, Panel));

            s = game.Do("wait 3", "show");
            Assert.Equal("game", Value(s, "scene"));
            Assert.NotNull(GameObject.Find("Maps/Startarea_forest(Clone)"));
            string player = Value(s, "player");
            // The player starts at x -2 and y 0.6x, standing or running, with one hit point.
            Assert.Matches(@"^x=-2\.00 y=0\.6\d state=(Stand|Run) hp=1$", player);
            Assert.Equal("5", Value(s, "lives"));
        }

        [Fact]
        public void BackClosesTheLevelPanelShopOpensTheShop()
        {
            using var game = Menu();
            string s = game.Do("click " + Level(1, 1), "click " + Options + "/LevelOptions/Back", "show");
            Assert.False(Shown(s, Options));
            Assert.True(Shown(s, Panel));

            s = game.Do("click " + Level(1, 1), "click " + Options + "/LevelOptions/Shop", "show");
            Assert.False(Shown(s, Options));
            Assert.True(Shown(s, "Canvas/Shop(Clone)"));
        }

        [Fact]
        public void NewBigCoinsFlyToSkillsAndTheSkillHintOpensSkills()
        {
            // With a passed level and DiamondInit at 1, the menu flies the new big coins to the
            // skills button, shows the skill hint and moves DiamondInit on to 2.
            using var game = Menu(("1,1", "True,10,0,0"), ("1,1Diamonds", 5), ("DiamondInit", 1));
            string s = game.Do("wait 3", "show");
            Assert.True(Shown(s, Panel + "/btn_skill/Image"));
            Assert.True(Shown(s, Panel + "/skillTipsPanel(Clone)/Button"));
            Assert.Equal(2, PlayerPrefs.GetInt("DiamondInit"));

            s = game.Do("click " + Panel + "/skillTipsPanel(Clone)/Button", "show");
            Assert.False(Shown(s, Panel + "/skillTipsPanel(Clone)"));
            Assert.True(Shown(s, Ui + "/Panel_skill"));
        }

        [Fact]
        public void WorldLabelsAndTheMapScrolledToTheCurrentWorld()
        {
            using var game = Menu(("currentlevel", "4,2"));
            string s = game.Show();
            for (int w = 1; w <= 5; w++)
                Assert.Equal("WORLD " + w, Text(s, $"{Panel}/ScBacGround/Scroll View/Viewport/Content/LevelItem{w}/Text"));
            // With 4,2 as the current level, the map content is scrolled to y 250.
            Assert.Equal(250f, GameObject.Find(Panel + "/ScBacGround/Scroll View/Viewport/Content").transform.localPosition.y);
        }

        [Fact]
        public void LivesRegenerateOneEveryFifteenMinutes()
        {
            // The lives panel counts on the wall clock: the period is seeded to end 3 s from now.
            using var game = new Harness(("Current_Life", "3"), ("BeginRecover", Now - 897));
            // The current 900-second period was seeded to end 3 s after start, so the timer shows
            // 00:00 to 00:03.
            string s = game.Do("wait 0.3", "show");
            Assert.Equal("3", Value(s, "lives"));
            Assert.Equal("x 3", Text(s, "Canvas/LifePanel/Text"));
            Assert.Matches(@"^00:0[0-3]$", Text(s, "Canvas/LifePanel/Time"));

            // A real sleep is needed because the panel reads the wall clock, not the harness's
            // frame time.
            Thread.Sleep(3200);
            s = game.Do("wait 0.5", "show");
            Assert.Equal("4", Value(s, "lives"));
            Assert.Equal("x 4", Text(s, "Canvas/LifePanel/Text"));
            // Once the period ends a life is added, and the next period starts at about fifteen
            // minutes.
            Assert.Matches(@"^1[45]:\d\d$", Text(s, "Canvas/LifePanel/Time"));
        }

        [Fact]
        public void NoLivesOpensBuyLivesWhereCoinsOrAVideoBuyThem()
        {
            // No lives and 3500 coins. FIRSTLOGIN=1 keeps the seeded coin total.
            using var game = Menu(("FIRSTLOGIN", 1), ("PLAYER_CONS", 3500), ("Current_Life", "0"), ("BeginRecover", Now));
            // With no lives, choosing a level opens buy-lives instead of the level panel.
            string s = game.Do("click " + Level(1, 1), "show");
            Assert.False(Shown(s, Options));
            Assert.Equal("x 0", Text(s, BuyLife + "/bg/Life/Text"));

            // The coin button costs 3000 here (3500 to 500) and fills lives to 5.
            s = game.Do("click " + BuyLife + "/bg/CoinButton", "show");
            Assert.Equal("5", Value(s, "lives"));
            Assert.Equal("500", Value(s, "coins"));
            Assert.Equal("5", Text(s, BuyLife + "/Reward/Icon/Text"));

            // A video life after that brings lives to 6, past the cap, and the reward shows 1.
            s = game.Do("click " + BuyLife + "/Reward/Button", "click Canvas/LifePanel/AddButton",
                "click " + BuyLife + "/bg/VideoButton", "click Canvas/TipsPanel(Clone)/Button", "wait 0.1", "show");
            Assert.Equal("6", Value(s, "lives"));
            Assert.Equal("x 6", Text(s, "Canvas/LifePanel/Text"));
            Assert.Equal("1", Text(s, BuyLife + "/Reward/Icon/Text"));
        }

        [Fact]
        public void MusicAndEffectsSwitches()
        {
            using var game = Menu();
            string s = game.Do("click " + Panel + "/Sound/Toggle", "show");
            Assert.Contains("[toggle off]", Line(s, Panel + "/Sound/Toggle"));
            Assert.DoesNotContain("sound menu", s);
            // Switching music off stores SoundOn=0 and stops the menu loop. Switching it back on
            // restarts the loop.
            Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));

            s = game.Do("click " + Panel + "/Sound/Toggle", "click " + Panel + "/sfxSound/Toggle", "show");
            Assert.Contains("sound menu loop", s);
            Assert.Equal(0, PlayerPrefs.GetInt("sfxSoundOn"));
            // With effects off, PlayClipAtPoint returns null for a button sound.
            Assert.Null(SoundManager.GetInstance().PlayClipAtPoint(GameFramework.SoundGame.GetInstance().sfx_buttonnormal, Vector3.zero));
        }

        [Fact]
        public void MusicFollowsTheScreens()
        {
            using var game = new Harness(("isFirstPlay", 1));
            string s = game.Do("wait 2.5", "show");
            // The splash plays no sound. The menu loop starts only after the tap.
            Assert.DoesNotContain("sound ", s);
            Assert.Contains("sound menu loop", game.Do("tap", "wait 2", "show"));
            Assert.NotNull(SoundManager.GetInstance().PlayClipAtPoint(GameFramework.SoundGame.GetInstance().sfx_buttonnormal, Vector3.zero));
            s = PlayLevel11(game);
            Assert.Contains("sound gamebgm01 loop", s);
            // In the level, the level music replaces the menu loop.
            Assert.DoesNotContain("sound menu", s);
        }

        /// <summary>
        /// The whole show line for an object at path, matched the same way Harness.Text matches.
        /// First throws when the object is absent, so a missing object fails the test.
        /// </summary>
        static string Line(string show, string path) =>
            show.Split('\n').First(l => l == "ui " + path || l.StartsWith("ui " + path + " ", StringComparison.Ordinal));
    }

    /// <summary>The rules the menu's jobs rest on, one test a rule with its branches.</summary>
    public class MenuRuleTests
    {
        [Fact]
        public void LevelRecordsParseAndUnlockTheNextLevel()
        {
            // An empty record counts as not passed, and a negative coin field reads as 0.
            Assert.False("".ToLevelConfig().isThrough);
            Assert.False("False,5,0,0".ToLevelConfig().isThrough);
            Assert.Equal(0, "True,-1,0,0".ToLevelConfig().getcons);
            var rec = "True,12,0,0".ToLevelConfig();
            Assert.True(rec.isThrough);
            Assert.Equal("True,12,0,0", rec.ToStringWithCon());
            Assert.Equal("True,12,3,4", "True,12,3,4".ToLevelConfig().ToStringWithCon());   // stars and plays kept

            using var game = new Harness(("isFirstPlay", 1));
            game.Do("wait 2.5", "tap", "wait 2");
            // Finishing a level stores its record. A second finish with 15 replaces the earlier
            // 10.
            PlayerData.PlayAndFinishLevel("1,2", "True,10,0,0");
            Assert.Equal("True,10,0,0", PlayerPrefs.GetString("1,2"));
            PlayerData.PlayAndFinishLevel("1,2", "True,15,0,0");
            Assert.Equal("True,15,0,0", PlayerPrefs.GetString("1,2"));
            // Once 1,2 is passed, 1,3 can be unlocked but 1,4 cannot.
            Assert.True(LvevlSelectScript._Instance.CanUnLookUI("1,3"));
            Assert.False(LvevlSelectScript._Instance.CanUnLookUI("1,4"));
        }

        [Fact]
        public void PreviousLevelOfALevel()
        {
            // The first level is its own previous level. The count also crosses worlds: 2,1
            // follows 1,4.
            Assert.Equal("1,1", PlayerData.GetPerLevelName("1,1"));
            Assert.Equal("1,2", PlayerData.GetPerLevelName("1,3"));
            Assert.Equal("1,4", PlayerData.GetPerLevelName("2,1"));
        }

        [Fact]
        public void LivesCountPeriodsWhileAwayAndCapAtFiveUnlessBought()
        {
            int now = TimeUtils.ConvertDateTimeInt(DateTime.Now);
            // Last recovery 2000 s ago with 900-second periods gives 2 whole periods, so lives go
            // from 1 to 3. That leaves 200 s into the third period, so 700 s (11:40) remain.
            using var game = new Harness(("isFirstPlay", 1), ("Current_Life", "1"), ("BeginRecover", now - 2000));
            string s = game.Do("wait 0.5", "show");
            Assert.Equal("3", Value(s, "lives"));              // 2000 s away = two whole periods
            Assert.Matches(@"^11:[34]\d$", Text(s, "Canvas/LifePanel/Time"));   // 200 s into the third
            var lives = LifePanelScript._Instance;
            lives.AddLife(5, false);
            Assert.Equal(5, LifePanelScript.lifenum);          // capped
            lives.AddLife(5, true);
            Assert.Equal(10, LifePanelScript.lifenum);         // bought: no cap
            lives.AddLife(1, false);
            Assert.Equal(10, LifePanelScript.lifenum);         // above the cap nothing regenerates
            lives.AddLife(-20, true);
            Assert.Equal(0, LifePanelScript.lifenum);          // never below zero
            Assert.Equal("0", PlayerPrefs.GetString("Current_Life"));
        }

        [Fact]
        public void CoinsNeverGoBelowZero()
        {
            using var game = new Harness();
            // Spending more than the wallet holds stops at zero: 100 - 300 gives 0.
            PlayerData.AddCoins(100);
            PlayerData.AddCoins(-300);
            Assert.Equal(0, PlayerData.GetHaveCons());
        }

        [Fact]
        public void FirstLoginGiftIsGivenOnce()
        {
            using var game = new Harness();
            // A second call gives nothing, so the total stays 2000.
            PlayerData.isFirstLogin();
            PlayerData.isFirstLogin();
            Assert.Equal(2000, PlayerData.GetHaveCons());
        }

        [Fact]
        public void RateUsOkNeverAsksAgain()
        {
            using var game = new Harness(("isFirstPlay", 1), ("WINANDPINGFEN", 3));
            // OK moves the count to 4, past 3, so a later win does not bring it back to 3 and the
            // prompt does not return.
            game.Do("wait 2.5", "tap", "wait 2", "click Canvas/Pingjia(Clone)/OK");
            Assert.Equal(4, PlayerPrefs.GetInt("WINANDPINGFEN"));
            PlayerData.Pingfen_Win();
            Assert.NotEqual(3, PlayerData.GetPingfen_WInTimes());
        }
    }
}
