// The panels a level opens. One short test a job, started the way
// the example starts (the harness, then the level opened as the menu opens it) and driven with the example's
// commands; then the rules those jobs rest on. Hits and deaths are reported the way the hazards report them
// (the PlayerDie event), and the player is put at the finish or at a checkpoint where a test needs one.
using System;
using System.Linq;
using BaseFramework;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Drives a level's pause, fail, revive, give-up and win panels through the harness's text
    /// commands, then checks the snapshot strings that show returns, PlayerPrefs, Time.timeScale
    /// and static game state such as PlayingPanenScript._instance, UICountDown._Instance and
    /// Reward. Die, Finish and LevelCoins set up a death, a finish or a level coin count before a
    /// test clicks through a panel. The path constants name panel clones by their place in the
    /// hierarchy, so renaming or re-parenting a prefab breaks every lookup under it. Each test
    /// opens its own harness with a using declaration. The tests seed PlayerPrefs values as name
    /// and value tuples, and the expected wallet and life totals are traced from those seeds.
    /// </summary>
    public class PanelTests
    {
        /// <summary>
        /// The paths end in (Clone) because Unity names instantiated copies that way. Shown, Text
        /// and Value match these full hierarchy paths against the snapshot.
        /// </summary>
        const string Pause = Hud + "/PausePanel(Clone)";
        const string Failed = Hud + "/Failed(Clone)";
        /// <summary>
        /// The buy-life panel opens inside the fail panel, so its path extends Failed. Win sits
        /// under Canvas/UI rather than the HUD.
        /// </summary>
        const string BuyLife = Failed + "/buylife(Clone)";
        const string Win = "Canvas/UI/Win(Clone)";

        /// <summary>
        /// The current time as the int that TimeUtils makes of it. Tests either seed BeginRecover
        /// with it or check that a stored stamp falls within the 30 s before it.
        /// </summary>
        static int Now => TimeUtils.ConvertDateTimeInt(DateTime.Now);

        static PlayerController Player => Pc;

        /// <summary>A deadly fall or time-out: PlayerDie with a payload kills at once; the fail panel opens after the fall.</summary>
        static string Die(Harness game)
        {
            // A hit that should only cost a heart is sent with a null payload instead, as the
            // heart tests below do.
            EventManager.TriggerEvent("PlayerDie", new EventInfo());
            // The tests rely on 3.5 s passing before the fail panel's buttons appear. Callers read
            // the returned snapshot with Shown, Value and Text.
            return game.Do("wait 3.5", "show");
        }

        /// <summary>The player walks into the finish of the level.</summary>
        static string Finish(Harness game)
        {
            // Only the first GameOver under Maps is used. With a finish at, say, (200, 2), the
            // player is placed at (198.5, 0.65), and the one-second right press walks it in.
            Transform finish = GameObject.Find("Maps").GetComponentsInChildren<GameOver>()[0].transform;
            Player.transform.position = finish.position + new Vector3(-1.5f, -1.35f, 0);
            return game.Do("press right 1", "wait 0.5", "show");
        }

        /// <summary>
        /// Calls EatOneCons with first argument 1, where the big-coin tests pass 3.
        /// GiveUpTakesTheLevelCoinsHome shows these coins reaching the wallet: 100 + 40 = 140.
        /// </summary>
        static void LevelCoins(int n) => PlayingPanenScript._instance.EatOneCons(1, n);

        [Fact]
        public void PauseStopsTheGameContinueResumesItQuitSpendsALife()
        {
            using var game = Play("1,1");
            // Clicking Pause alone opens the panel. The half second lets it appear before the
            // snapshot is taken.
            string s = game.Do("click " + Hud + "/Pause", "wait 0.5", "show");
            Assert.True(Shown(s, Pause + "/Image/bac/Continue"));
            Assert.Contains(Pause + "/Image/bac/Sound/Toggle [toggle on]", s);
            Assert.DoesNotContain("pause_btn_sound", game.Log);          // opening changes no switch
            // The touch controls hide while the game is paused and return on Continue, as
            // timeScale goes from 0 to 1.
            Assert.False(Shown(s, "EasyTouchControlsCanvas"));
            Assert.Equal(0f, Time.timeScale);

            s = game.Do("click " + Pause + "/Image/bac/Continue", "wait 0.5", "show");
            Assert.False(Shown(s, Pause));
            Assert.True(Shown(s, "EasyTouchControlsCanvas"));
            Assert.Equal(1f, Time.timeScale);
            // Movement proves that control is back: one second of pressing right must carry the
            // player more than one unit.
            float x = Player.transform.position.x;
            game.Do("press right 1");
            Assert.True(Player.transform.position.x > x + 1);

            // Quitting straight from the pause panel spends a life just as a death does, taking
            // lives from 5 to 4. It also stamps BeginRecover with the current time.
            s = game.Do("click " + Hud + "/Pause", "click " + Pause + "/Image/bac/Quit", "wait 2", "show");
            Assert.Equal("main", Value(s, "scene"));
            Assert.Equal("4", Value(s, "lives"));
            Assert.InRange(PlayerPrefs.GetInt("BeginRecover"), Now - 30, Now);
            Assert.Equal(1f, Time.timeScale);                            // the menu is not left frozen
        }

        [Fact]
        public void PauseSoundTogglesAreSaved()
        {
            // SoundOn is seeded at 0, so the music toggle opens off. After one click each, music
            // reads 1 and sfx reads 0, which shows the two switches are stored under separate
            // keys.
            using var game = Play("1,1", ("SoundOn", 0));
            string s = game.Do("click " + Hud + "/Pause", "show");
            Assert.Contains(Pause + "/Image/bac/Sound/Toggle [toggle off]", s);
            game.Do("click " + Pause + "/Image/bac/Sound/Toggle", "click " + Pause + "/Image/bac/sfxSound/Toggle");
            Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
            Assert.Equal(0, PlayerPrefs.GetInt("sfxSoundOn"));
        }

        [Fact]
        public void ArrowsAddedBeforeTheDisplayStartsThrowNothing()
        {
            // The harness is built directly rather than through Play. That way the level scene can
            // be loaded by build index and the arrows added in the same frame, ahead of the
            // panel's own Start.
            using var game = new Harness(("isFirstPlay", 1));
            game.Do("wait 0.5");
            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
            PlayingPanenScript._instance.AddArrowCounts(3);              // before its Start
            // Adding three arrows early must not throw. EndsWith checks only the quiver size part
            // of the counter once the 2 s wait has passed.
            Assert.EndsWith("/5", Text(game.Do("wait 2", "show"), Hud + "/Arrow/ArrowNum"));   // and Start runs after
        }

        [Fact]
        public void AHitShrinksTheBigPlayerThenCostsAHeartAndBlinks()
        {
            // SKILLHEAD_NormalHP is seeded at 1. The mushroom is placed right on the player, so it
            // is eaten within the one-second wait and scale y reaches 0.9.
            using var game = Play("1,1", ("SKILLHEAD_NormalHP", 1));
            PlayerController player = Player;
            var mushroom = (GameObject)Object.Instantiate(Resources.Load("FinishedObjects/Mushroom"));
            mushroom.transform.position = player.transform.position;
            game.Do("wait 1");
            Assert.Equal(0.9f, player.transform.localScale.y, 2);

            // A null payload counts as a hit, not a kill. The big player first shrinks to 0.65 and
            // hp reads 2.
            EventManager.TriggerEvent("PlayerDie", null);
            string s = game.Do("show");
            Assert.Equal(0.65f, player.transform.localScale.y, 2);
            Assert.Matches("hp=2$", Value(s, "player"));

            // The 2.5 s wait matches the span after which isInWuDi is later seen cleared. Without
            // it the second hit would land while the player is still blinking.
            game.Do("wait 2.5");
            EventManager.TriggerEvent("PlayerDie", null);
            s = game.Do("wait 0.1", "show");
            Assert.Matches("hp=1$", Value(s, "player"));
            // After the second heart is lost, HP_1 shows and HP_2 hides. The player stays alive,
            // with isInWuDi set and the mesh alpha below 1 while it blinks.
            Assert.True(Shown(s, Hud + "/HP/HP_1"));
            Assert.False(Shown(s, Hud + "/HP/HP_2"));
            Assert.True(player.isInWuDi);
            Assert.True(player.alive);
            Assert.NotEqual(1f, player.GetComponentInChildren<MeshRenderer>().material.color.a);
            s = game.Do("wait 2.5", "show");
            Assert.False(player.isInWuDi);
            // Hearts are counted apart from lives: once the blink ends, the life count still reads
            // 5.
            Assert.Equal("5", Value(s, "lives"));
        }

        [Fact]
        public void TheLastHeartLostSpendsALifeAndOpensTheFailPanel()
        {
            using var game = Play("1,1");
            // A single null-payload hit on the starting one-heart player is already a death. A
            // life is spent at once (4), but the panel waits while the touch controls stay hidden.
            EventManager.TriggerEvent("PlayerDie", null);
            string s = game.Do("show");
            Assert.Equal("4", Value(s, "lives"));
            Assert.False(Shown(s, Failed));
            Assert.False(Shown(s, "EasyTouchControlsCanvas"));

            s = game.Do("wait 3.5", "show");
            // With no checkpoint, the fail panel offers pannel_1's video and money continues plus
            // Quit, and pannel_2 stays hidden.
            Assert.True(Shown(s, Failed + "/bac/pannel_1/Continue"));
            Assert.True(Shown(s, Failed + "/bac/pannel_1/ContinueBymoney"));
            Assert.True(Shown(s, Failed + "/bac/Quit"));
            Assert.False(Shown(s, Failed + "/bac/pannel_2"));
            Assert.False(Player.alive);
            // The level key with the die suffix records this death as 1.
            Assert.Equal(1, PlayerPrefs.GetInt("1,1die"));
        }

        [Fact]
        public void AVideoRevivesAtTheStartWithTheFailReward()
        {
            using var game = Play("1,1");
            string s = Die(game);
            Assert.Equal("4", Value(s, "lives"));
            // pannel_1's Continue opens the reward panel first. Exactly one icon image line shows,
            // whatever kind the reward is.
            s = game.Do("click " + Failed + "/bac/pannel_1/Continue", "wait 0.1", "show");
            Assert.True(Shown(s, Failed + "/Reward/Button"));
            string amount = Text(s, Failed + "/Reward/Icon/Text");
            Assert.Single(Lines(s, "ui " + Failed + "/Reward/Icon/Image_"));

            // The reward button revives the player at the level start (x=0.00) and brings the
            // spent life back, so lives return to 5. It also shows ADAfterWaring and clears
            // hasFailReward, and the amount read before it must be positive.
            s = game.Do("click " + Failed + "/Reward/Button", "wait 1", "show");
            Assert.False(Shown(s, Failed));
            Assert.True(Player.alive);
            Assert.Equal("5", Value(s, "lives"));
            Assert.Matches(@"^x=0\.00 .* hp=\d$", Value(s, "player"));
            Assert.True(Shown(s, "Canvas/ADAfterWaring(Clone)"));
            Assert.False(Reward.hasFailReward);
            Assert.True(int.Parse(amount) > 0);
        }

        [Fact]
        public void FromACheckpoint_DiamondsCoinsAndTheFreeRestartRevive()
        {
            // 2500 coins cover the 2000-coin revive with 500 left over.
            using var game = Play("1,2", ("PLAYER_CONS", 2500), ("FIRSTLOGIN", 1));
            // Setting a save point at x 10 switches the fail panel to pannel_2 and HaveSaved.
            Player.SetSavePoint(new Vector3(10, 0.65f, 0));
            string s = Die(game);
            Assert.True(Shown(s, Failed + "/bac/pannel_2/Continue"));
            Assert.True(Shown(s, Failed + "/HaveSaved/FreeADRestart"));
            Assert.Equal("0", Text(s, Failed + "/HaveSaved/Diamond/Text"));

            // Two diamonds are missing: a message, no revive.
            s = game.Do("click " + Failed + "/bac/pannel_2/ContinueBymoney", "show");
            Assert.Equal("Sorry, you don’t have enough coins", Text(s, Failed + "/GiftMoneyGet/Image/Text"));
            Assert.False(Player.alive);

            // 2000 coins: back at the checkpoint with the hearts and a life back, 60 s more.
            float time = UICountDown._Instance.GetNestTime();
            // GiftMoneyGet/Button closes the message before the coin revive. 2500 - 2000 = 500,
            // and the life spent on the death comes back, taking lives from 4 to 5.
            s = game.Do("click " + Failed + "/GiftMoneyGet/Button", "click " + Failed + "/HaveSaved/CostCoins", "wait 0.5", "show");
            Assert.False(Shown(s, Failed));
            Assert.Equal("500", Value(s, "coins"));
            Assert.Equal("5", Value(s, "lives"));
            Assert.Matches(@"^x=10\.00 ", Value(s, "player"));
            // The countdown gains about 60 s. The 55 to 61 window allows for seconds that tick
            // during the waits.
            Assert.InRange(UICountDown._Instance.GetNestTime(), time + 55, time + 61);

            // Free: the revive owes an ad, shown before the next fail panel.
            s = Die(game);
            s = game.Do("click " + Failed + "/HaveSaved/FreeADRestart", "wait 0.5", "show");
            Assert.True(Player.alive);
            Assert.True(Shown(s, "Canvas/ADAfterWaring(Clone)"));
            // Ad lines in the log are counted before the next death, so the check below isolates
            // exactly one more ShowAds, the one shown with that fail panel.
            int ads = game.Log.Split('\n').Count(l => l.Contains("UnityForAndroid.ShowAds"));
            s = Die(game);
            Assert.Equal(ads + 1, game.Log.Split('\n').Count(l => l.Contains("UnityForAndroid.ShowAds")));
            Assert.True(Shown(s, Failed + "/HaveSaved"));

            // Five diamonds.
            PlayerData.AddBlueMoneyNum(5);
            // Five diamonds are added and then spent on CostDiamonds, leaving 0.
            s = game.Do("click " + Failed + "/HaveSaved/CostDiamonds", "wait 0.5", "show");
            Assert.True(Player.alive);
            Assert.Equal("0", Value(s, "diamonds"));
        }

        [Fact]
        public void FromACheckpoint_TwoDiamondsOrAVideoRevive()
        {
            using var game = Play("1,2", ("PLAYER_CONS", 0), ("FIRSTLOGIN", 1));
            // With 3 diamonds, the pannel_2 money continue spends 2 and leaves 1. Zero coins rule
            // out CostCoins later.
            PlayerData.AddBlueMoneyNum(3);
            Player.SetSavePoint(new Vector3(10, 0.65f, 0));
            Die(game);
            string s = game.Do("click " + Failed + "/bac/pannel_2/ContinueBymoney", "wait 0.5", "show");
            Assert.True(Player.alive);
            Assert.Equal("1", Value(s, "diamonds"));
            Assert.Equal("5", Value(s, "lives"));

            // Not enough coins for the coin revive; the video one.
            Die(game);
            s = game.Do("click " + Failed + "/HaveSaved/CostCoins", "show");
            Assert.True(Shown(s, Failed + "/GiftMoneyGet/Image/Text"));
            // With the coins message still open, pannel_2's Continue still runs the video revive
            // back to the checkpoint at x 10.
            s = game.Do("click " + Failed + "/bac/pannel_2/Continue", "wait 0.5", "show");
            Assert.False(Shown(s, Failed));
            Assert.Matches(@"^x=10\.00 ", Value(s, "player"));
            Assert.Equal("5", Value(s, "lives"));
        }

        [Fact]
        public void WithoutAVideo_TheRestartPanelsOpenAndTheStartRewardIsGiven()
        {
            // Passing false to Level makes the fail panel show ClosenoHasSaved's Continue in place
            // of pannel_1's video Continue.
            using var game = Level("1,1", false);
            string s = Die(game);
            Assert.True(Shown(s, Failed + "/ClosenoHasSaved/Continue"));
            Assert.False(Shown(s, Failed + "/bac/pannel_1/Continue"));

            s = game.Do("click " + Failed + "/ClosenoHasSaved/Continue", "show");
            Assert.True(Shown(s, Failed + "/ReStartnoHasSaved/OK"));
            // The restart panel shows one reward icon and sets hasStartReward. Arrows, level coins
            // and time are read before OK so the test can see which one grew.
            Assert.Single(Lines(s, "ui " + Failed + "/ReStartnoHasSaved/Icon/Image_"));
            Assert.True(Reward.hasStartReward);
            int arrows = PlayingPanenScript._instance.GetArrowCounts(), coins = PlayingPanenScript._instance.GetConsEatNum()[0];
            float time = UICountDown._Instance.GetNestTime();

            s = game.Do("click " + Failed + "/ReStartnoHasSaved/OK", "wait 0.5", "show");
            Assert.True(Player.alive);
            Assert.False(Reward.hasStartReward);
            // The reward can be any of three kinds, so the test passes if arrows grew, level coins
            // grew or more than 61 s were added. Lives stay at 4 because this restart gives no
            // life back.
            Assert.True(PlayingPanenScript._instance.GetArrowCounts() > arrows || PlayingPanenScript._instance.GetConsEatNum()[0] > coins
                || UICountDown._Instance.GetNestTime() > time + 61);
            Assert.Equal("4", Value(s, "lives"));

            // The restart on the close panel spends no more lives than the death did.
            Die(game);
            // The second death takes lives from 4 to 3, and Restart on the close panel leaves them
            // at 3.
            s = game.Do("click " + Failed + "/ClosenoHasSaved/Restart", "wait 0.5", "show");
            Assert.True(Player.alive);
            Assert.Equal("3", Value(s, "lives"));
        }

        [Fact]
        public void GiveUpTakesTheLevelCoinsHome()
        {
            using var game = Play("1,1", ("PLAYER_CONS", 100), ("FIRSTLOGIN", 1));
            // On Quit, 40 level coins join the seeded 100 in the wallet, making 140.
            LevelCoins(40);
            Die(game);
            string s = game.Do("click " + Failed + "/bac/Quit", "wait 1", "show");
            Assert.Equal("main", Value(s, "scene"));
            Assert.Equal("140", Value(s, "coins"));
            Assert.Contains("UnityForAndroid.ShowChapingByAndroid: GiveUp", game.Log);
        }

        [Fact]
        public void GoingHomeWithAHundredCoinsOffersThemDoubledForAVideo()
        {
            using var game = Play("1,1", ("PLAYER_CONS", 100), ("FIRSTLOGIN", 1));
            // With 120 level coins, Home keeps the game scene and opens GiveupGiveCoin, which
            // offers the 120 again.
            LevelCoins(120);
            Die(game);
            string s = game.Do("wait 3", "click " + Failed + "/bac/CloseButton", "click " + Failed + "/ClosenoHasSaved/Home", "show");
            Assert.Equal("game", Value(s, "scene"));
            Assert.Equal("120", Text(s, Failed + "/GiveupGiveCoin/Icon/Text"));
            Assert.Equal("+ 120", Text(s, Failed + "/GiveupGiveCoin/Button/Text_addCoin"));

            s = game.Do("click " + Failed + "/GiveupGiveCoin/Button", "wait 0.5", "show");
            // The video doubles the coins: 100 + 120 + 120 = 340. backButton then goes home
            // without paying a second time.
            Assert.Equal("340", Value(s, "coins"));
            Assert.Equal("This gift is for you", Text(s, Failed + "/GiveupGiveCoin/Text"));
            s = game.Do("click " + Failed + "/GiveupGiveCoin/backButton", "wait 0.5", "show");
            Assert.Equal("main", Value(s, "scene"));
            Assert.Equal("340", Value(s, "coins"));
        }

        [Fact]
        public void GoingHomeWithFewerCoinsGoesStraightHome()
        {
            using var game = Play("1,1", ("PLAYER_CONS", 100), ("FIRSTLOGIN", 1));
            // With 99 coins there is no offer: Home goes straight to the menu and the wallet reads
            // 100 + 99 = 199.
            LevelCoins(99);
            Die(game);
            string s = game.Do("wait 3", "click " + Failed + "/bac/CloseButton", "click " + Failed + "/ClosenoHasSaved/Home", "wait 0.5", "show");
            Assert.Equal("main", Value(s, "scene"));
            Assert.Equal("199", Value(s, "coins"));
        }

        [Fact]
        public void TheFinishOpensTheWinPanelAndSavesTheRecord()
        {
            using var game = Play("1,2");
            // The 7 level coins end up in the record's second field, and the record's first field
            // reads True after a finish.
            LevelCoins(7);
            string s = Finish(game);
            Assert.True(Shown(s, Win + "/Win/button"));
            Assert.Equal("True,7,0,0", PlayerPrefs.GetString("1,2"));
            Assert.False(Shown(s, "EasyTouchControlsCanvas"));

            // The finish goes on after the record (its report is sent) and the win panel makes its own.
            Assert.Equal(2, game.Log.Split('\n').Count(l => l.Contains("win_coins")));
        }

        [Fact]
        public void ARecordKeepsTheHighestCoinCount()
        {
            // The seeded record holds 50 coins. Finishing with 20 leaves it unchanged.
            using var game = Play("1,2", ("1,2", "True,50,0,0"));
            LevelCoins(20);
            Finish(game);
            Assert.Equal("True,50,0,0", PlayerPrefs.GetString("1,2"));
        }

        [Fact]
        public void WithoutAVideoTheCoinsAreCountedIntoTheWalletWithBigCoinsAndStars()
        {
            using var game = Level("1,3", false, ("PLAYER_CONS", 1000), ("FIRSTLOGIN", 1));
            // 30 small coins plus two big coins at 10 each, in slots 1 and 3, make the 50 that is
            // counted in on top of 1000.
            LevelCoins(30);
            PlayingPanenScript._instance.EatOneCons(3, 1);
            PlayingPanenScript._instance.EatOneCons(3, 3);
            string s = Finish(game);
            // Just after the finish the wallet text still reads 1000 and no video button shows.
            // The 5 s wait lets the count reach 1050, and numbers/8 shows the 50 as three digits.
            Assert.Equal("1000", Text(s, Win + "/Win/ConBac/Text"));
            Assert.False(Shown(s, Win + "/Win/videoButton"));
            Assert.Equal(5, PlayerPrefs.GetInt("1,3Diamonds"));

            s = game.Do("wait 5", "show");
            Assert.Equal("050", Text(s, Win + "/Win/numbers/8"));
            Assert.Equal("1050", Value(s, "coins"));
            Assert.Equal("1050", Text(s, Win + "/Win/ConBac/Text"));
            // Only the eaten slots, 1 and 3, light up, and every star animator under xingxing
            // runs.
            Assert.True(Shown(s, Win + "/Diamond/Image_1"));
            Assert.False(Shown(s, Win + "/Diamond/Image_2"));
            Assert.True(Shown(s, Win + "/Diamond/Image_3"));
            Assert.All(GameObject.Find(Win + "/Win/xingxing").GetComponentsInChildren<Animator>(), a => Assert.True(a.enabled));
            Assert.Equal(1, PlayerPrefs.GetInt("1,3died"));
        }

        [Fact]
        public void ATapCountsTheCoinsAtOnceAndFewerBigCoinsKeepTheOldRecord()
        {
            // The level's Diamonds key is seeded at 3. One big coin, in slot 2, leaves that value
            // unchanged.
            using var game = Level("1,3", false, ("PLAYER_CONS", 1000), ("FIRSTLOGIN", 1), ("1,3Diamonds", 3));
            LevelCoins(30);
            PlayingPanenScript._instance.EatOneCons(3, 2);
            Finish(game);
            // A tap ends the count-in at once: 1000 + 30 + 10 = 1040. The later 5 s wait adds
            // nothing more.
            string s = game.Do("tap", "show");
            Assert.Equal("1040", Value(s, "coins"));
            Assert.Equal("040", Text(s, Win + "/Win/numbers/8"));
            Assert.Equal(3, PlayerPrefs.GetInt("1,3Diamonds"));
            s = game.Do("wait 5", "show");
            Assert.Equal("1040", Value(s, "coins"));
        }

        [Fact]
        public void NextLevelWithCoinsDoubledByAVideo()
        {
            using var game = Play("1,2", ("PLAYER_CONS", 1000), ("FIRSTLOGIN", 1));
            LevelCoins(25);
            Finish(game);
            // Win/button pays the 25 at once, making 1025, and hides Win behind gift2, which
            // offers the same 25 again.
            string s = game.Do("click " + Win + "/Win/button", "wait 2", "show");
            Assert.Equal("+ 25", Text(s, Win + "/gift2/Button/Text_addCoin"));
            Assert.Equal("1025", Value(s, "coins"));
            Assert.False(Shown(s, Win + "/Win"));

            // The gift2 video adds the second 25 for 1050, shown on gift1. gift1's button then
            // goes home, with the 1-2 record saved and the 1-1 key left empty.
            s = game.Do("click " + Win + "/gift2/Button", "wait 2", "show");
            Assert.Equal("1050", Value(s, "coins"));
            Assert.Equal("1050", Text(s, Win + "/gift1/ConBac/Text"));

            s = game.Do("click " + Win + "/gift1/Button", "wait 1", "show");
            Assert.Equal("main", Value(s, "scene"));
            Assert.Equal("1050", Value(s, "coins"));
            Assert.Equal("True,25,0,0", PlayerPrefs.GetString("1,2"));
            Assert.Equal("", PlayerPrefs.GetString("1,1"));
        }

        [Fact]
        public void TheVideoButtonOpensTheRewardPanelWithTwoWavesOfCoins()
        {
            using var game = Play("1,2", ("PLAYER_CONS", 1000), ("FIRSTLOGIN", 1));
            LevelCoins(20);
            Finish(game);
            // The video button opens rewardPanel showing the 20 coins and the 1000 wallet. After 4
            // s, two waves of 20 have arrived: 1000 + 20 + 20 = 1040.
            string s = game.Do("click " + Win + "/Win/videoButton", "wait 0.1", "show");
            Assert.Equal("20", Text(s, Win + "/rewardPanel/Reward_1/Text"));
            Assert.Equal("1000", Text(s, Win + "/rewardPanel/ConBac/Text"));
            s = game.Do("wait 4", "show");
            Assert.Equal("1040", Value(s, "coins"));

            s = game.Do("click " + Win + "/rewardPanel/Button", "wait 1", "show");
            Assert.Equal("main", Value(s, "scene"));
            Assert.Equal("True,20,0,0", PlayerPrefs.GetString("1,2"));
            Assert.Equal("", PlayerPrefs.GetString("1,1"));
        }

        [Fact]
        public void ClosingTheGiftPanelGoesHome()
        {
            using var game = Play("1,2", ("PLAYER_CONS", 1000), ("FIRSTLOGIN", 1));
            LevelCoins(10);
            Finish(game);
            // Closing gift2 instead of watching the video keeps the single payment: 1000 + 10.
            string s = game.Do("click " + Win + "/Win/button", "wait 2", "click " + Win + "/gift2/closebutton", "wait 1", "show");
            Assert.Equal("main", Value(s, "scene"));
            Assert.Equal("1010", Value(s, "coins"));
        }

        [Fact]
        public void WithoutAVideoNextSavesThePlayedLevelAndGoesHome()
        {
            using var game = Level("1,3", false, ("PLAYER_CONS", 1000), ("FIRSTLOGIN", 1));
            LevelCoins(15);
            Finish(game);
            // Without a video, the count-in gets 5 s, then Win/button goes home with 1000 + 15 and
            // the 1-3 record saved.
            string s = game.Do("wait 5", "click " + Win + "/Win/button", "wait 1", "show");
            Assert.Equal("main", Value(s, "scene"));
            Assert.Equal("1015", Value(s, "coins"));
            Assert.Equal("True,15,0,0", PlayerPrefs.GetString("1,3"));
            Assert.Equal("", PlayerPrefs.GetString("1,1"));
        }

        [Fact]
        public void WithoutLivesTheRestartOffersLivesForCoins()
        {
            // Current_Life is 1 and BeginRecover is stamped now, so no life returns during the
            // test and the death leaves 0.
            using var game = Play("1,1", ("PLAYER_CONS", 4000), ("FIRSTLOGIN", 1), ("Current_Life", "1"), ("BeginRecover", Now));
            string s = Die(game);
            Assert.Equal("0", Value(s, "lives"));
            // With no lives, ContinueBymoney opens the buy-life panel instead of reviving the
            // player.
            s = game.Do("click " + Failed + "/bac/pannel_1/ContinueBymoney", "show");
            Assert.Equal("x 0", Text(s, BuyLife + "/bg/Life/Text"));
            Assert.False(Player.alive);

            // Five lives cost 3000 coins: 4000 - 3000 = 1000. The panel shows them as 5 and x 5.
            s = game.Do("click " + BuyLife + "/bg/CoinButton", "show");
            Assert.Equal("5", Text(s, BuyLife + "/Reward/Icon/Text"));
            Assert.Equal("x 5", Text(s, BuyLife + "/bg/Life/Text"));
            Assert.Equal("5", Value(s, "lives"));
            Assert.Equal("1000", Value(s, "coins"));

            // The reward button closes the buy-life panel. The same ContinueBymoney then revives
            // the player, and lives stay at 5.
            s = game.Do("click " + BuyLife + "/Reward/Button", "click " + Failed + "/bac/pannel_1/ContinueBymoney", "wait 0.5", "show");
            Assert.False(Shown(s, Failed));
            Assert.True(Player.alive);
            Assert.Equal("5", Value(s, "lives"));
        }

        [Fact]
        public void ALifeForAVideoAndNoneWithoutTheCoinsOrDiamonds()
        {
            using var game = Play("1,1", ("PLAYER_CONS", 100), ("FIRSTLOGIN", 1), ("Current_Life", "1"), ("BeginRecover", Now));
            Die(game);
            game.Do("click " + Failed + "/bac/pannel_1/ContinueBymoney");
            // 100 coins can't pay for lives, so the message shows and lives stay at 0.
            string s = game.Do("click " + BuyLife + "/bg/CoinButton", "show");
            Assert.Equal("Sorry, you don’t have enough coins", Text(s, BuyLife + "/GiftMoneyGet/Image/Text"));
            Assert.Equal("0", Value(s, "lives"));

            // The video path goes through TipsPanel, whose button grants a single life.
            s = game.Do("click " + BuyLife + "/GiftMoneyGet/Button", "click " + BuyLife + "/bg/VideoButton", "show");
            Assert.True(Shown(s, Failed + "/TipsPanel(Clone)/Button"));
            s = game.Do("click " + Failed + "/TipsPanel(Clone)/Button", "wait 0.1", "show");
            Assert.Equal("1", Value(s, "lives"));
            Assert.Equal("1", Text(s, BuyLife + "/Reward/Icon/Text"));

            s = game.Do("click " + BuyLife + "/Reward/Button", "click " + Failed + "/bac/pannel_1/ContinueBymoney", "wait 0.5", "show");
            Assert.True(Player.alive);
        }
    }
}
