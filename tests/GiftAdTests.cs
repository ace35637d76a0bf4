// Gift and ad jobs: the timed gift box, daily video coins, interstitials / native ads / banners where the
// game shows them, the ad SDK's events and the ad counters; then the rules of the gift box's clock.
using System;
using BaseFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GiftAdTests
    {
        /// <summary>
        /// Path prefix of the menu UI, ending in a slash so each object path is appended straight
        /// after it.
        /// </summary>
        const string Ui = "Canvas/UI(Clone)/";
        /// <summary>
        /// The key for today's gift count: the prefix plus today's date in the current culture's
        /// default format. Tests use it to seed and read the number of boxes taken today.
        /// </summary>
        static string TodayKey => "GIFTGETTODAY" + DateTime.Today.ToString();
        /// <summary>
        /// A wall-clock timestamp m minutes in the past, in TimeUtils' integer form. For example,
        /// MinutesAgo(11) puts the last gift eleven minutes back, which is past a ten-minute wait.
        /// </summary>
        static int MinutesAgo(int m) => TimeUtils.ConvertDateTimeInt(DateTime.Now.AddMinutes(-m));

        [Fact]
        public void GiftBox_FirstOfTheDayGivesDiamonds_VideoDoublesThem_ThenTenMinutesWait()
        {
            // With the last gift eleven minutes ago, the box is ready, and its timer text is
            // empty.
            using var h = ShopTests.AtMenu(("LASTTIMEGETGIFT", MinutesAgo(11)));
            Assert.Equal("", Harness.Text(h.Show(), Ui + "Gift/Time"));
            h.Do("click " + Ui + "Gift", "click " + Ui + "GiftPanel/Button", "wait 2");
            string show = h.Show();
            // The wallet starts with no diamonds, so after the claim the wallet value is the
            // reward itself.
            int got = int.Parse(Harness.Value(show, "diamonds"));
            Assert.InRange(got, 1, 2);
            Assert.Equal(got.ToString(), Harness.Text(show, Ui + "GiftPanel/Reward/Icon/Text"));
            Assert.True(Harness.Shown(show, Ui + "GiftPanel/Reward/Icon/Image_blue"));
            Assert.Equal("+ " + got, Harness.Text(show, Ui + "GiftPanel/Reward/gift_1/Button/Text_addCoin"));
            Assert.Contains("{\"eventName\":\"gift_1\"}", h.Log);

            // The gift_1 button doubles the reward: a reward of 2 leaves the wallet at 4.
            h.Do("click " + Ui + "GiftPanel/Reward/gift_1/Button", "wait 0.1");
            show = h.Show();
            Assert.Equal((2 * got).ToString(), Harness.Value(show, "diamonds"));
            Assert.True(Harness.Shown(show, Ui + "GiftPanel/Reward/gift_2"));
            h.Do("click " + Ui + "GiftPanel/Close", "wait 1");
            show = h.Show();
            Assert.False(Harness.Shown(show, Ui + "GiftPanel"));
            // Right after closing, the ten-minute countdown shows 10:00, or 09:5x if a second has
            // already passed.
            Assert.Matches("^(10:00|09:5[0-9])$", Harness.Text(show, Ui + "Gift/Time"));
            // While the countdown runs, a click on the box opens nothing, and today's count stays
            // at one.
            h.Do("click " + Ui + "Gift");
            Assert.False(Harness.Shown(h.Show(), Ui + "GiftPanel"));
            Assert.Equal(1, PlayerPrefs.GetInt(TodayKey));
        }

        [Fact]
        public void GiftBox_LaterGiftsGiveCoins_FiveADay()
        {
            // Seeding today's count at 1 makes this a later gift of the day, which pays coins
            // instead of diamonds.
            using var h = ShopTests.AtMenu(("LASTTIMEGETGIFT", MinutesAgo(11)), (TodayKey, 1));
            h.Do("click " + Ui + "Gift", "click " + Ui + "GiftPanel/Button", "wait 2");
            string show = h.Show();
            // The first-login gift leaves 2000 coins, so a range of 2100 to 2199 means the coin
            // reward was 100 to 199.
            Assert.InRange(int.Parse(Harness.Value(show, "coins")), 2100, 2199);
            Assert.True(Harness.Shown(show, Ui + "GiftPanel/Reward/Icon/Image_coin"));
            Assert.Equal("0", Harness.Value(show, "diamonds"));

            // The count is raised to five and the last gift is moved an hour back while the panel
            // is open. The clock is then shown, but the box stays shut because the daily cap holds
            // even after the wait is over.
            PlayerPrefs.SetInt(TodayKey, 5);
            PlayerPrefs.SetInt("LASTTIMEGETGIFT", MinutesAgo(60));
            h.Do("click " + Ui + "GiftPanel/Close", "wait 0.6");
            Assert.Matches("^([0-9]+h [0-9]+m|[0-9]{2}:[0-9]{2})$", Harness.Text(h.Show(), Ui + "Gift/Time"));
            // Do returns the output of its last command, "show", which must not list the gift
            // panel.
            Assert.DoesNotContain("ui " + Ui + "GiftPanel", h.Do("click " + Ui + "Gift", "show"));
        }

        [Fact]
        public void DailyVideoCoins_ThenTwentyMinutesWait()
        {
            using var h = ShopTests.AtMenu();
            // "0:00" marks the daily video as ready.
            Assert.Equal("0:00", Harness.Text(h.Show(), Ui + "DailyCoin/Text"));
            h.Do("click " + Ui + "DailyCoin", "wait 0.6");
            string show = h.Show();
            // Takes away the 2000 first-login coins to leave the reward alone.
            int got = int.Parse(Harness.Value(show, "coins")) - 2000;
            Assert.InRange(got, 100, 250);
            Assert.Equal("Congratulations! You get " + got + " coins.", Harness.Text(show, Ui + "NotNetWork(Clone)/Image/Text"));
            Assert.Equal("0:20", Harness.Text(show, Ui + "DailyCoin/Text"));
            Assert.Contains("Log: UnityForAndroid.WInMovie", h.Log);
            Assert.Contains("Log: UnityForAndroid.CallToGetCoin: 20", h.Log);
            // The daily claim counter is stored under today's date in yyyyMMdd form plus "Times".
            Assert.Equal(1, PlayerPrefs.GetInt(DateTime.Today.ToString("yyyyMMdd") + "Times"));
            // Host.Execute is called directly because Do would fail the test on the "error:" reply
            // this step expects.
            Assert.StartsWith("error: nothing to click", h.Host.Execute("click " + Ui + "DailyCoin"));
        }

        [Fact]
        public void AfterFiveClaimsTheClockCountsToMidnightFromNow()
        {
            string today = DateTime.Today.ToString("yyyyMMdd");
            // Five claims are seeded for today, along with today's key holding today's date plus
            // "0001".
            using var h = ShopTests.AtMenu((today, today + "0001"), (today + "Times", 5));
            string before = Clock(DateTime.Now), shown = Harness.Text(h.Do("wait 0.6", "show"), Ui + "DailyCoin/Text");
            // The minute can change during the wait, so the shown value may match the clock read
            // either before or after it.
            Assert.Contains(shown, new[] { before, Clock(DateTime.Now) });
        }

        /// <summary>
        /// The clock as hours and padded minutes left until midnight. At 14:25 it gives (23-14)=9
        /// and 60-25=35, so "9:35".
        /// </summary>
        static string Clock(DateTime t) => (23 - t.Hour) + ":" + (60 - t.Minute).ToString("00");

        [Fact]
        public void AdsPlayedOnAnEarlierDayDoNotCountToday()
        {
            // Seven plays are seeded under a stored date that is not today. Counting one more play
            // resets the count and then adds this play, which gives 1.
            using var h = new Harness(("AdsPlayTimes", 7), ("DateTime", "2001101"));
            PlayerData.SetAdsPlayTimes();
            Assert.Equal(1, PlayerData.GetAdsPlayTimes());
        }

        [Fact]
        public void InterstitialAtTheSplash_NativeAdWhileALevelLoads()
        {
            using var h = ShopTests.AtMenu(("1,1hasbofanged", 1));
            // The interstitial shown during start-up is logged by the Android bridge.
            Assert.Contains("Log: UnityForAndroid.ShowAD_chaping: DefaultInterstitial", h.Log);
            h.Do("click " + Ui + "LevelSelectPanel/ScBacGround/Scroll View/Viewport/Content/LevelItem1/Levels/1/1,1",
                "click " + Ui + "LvevlOptionBac(Clone)/LevelOptions/Play", "wait 4");
            Assert.Contains("Log: UnityForAndroid.ShowNativeAd: Loading", h.Log);
            Assert.Equal("game", Harness.Value(h.Show(), "scene"));
            Assert.DoesNotContain("ShowFBBanner", h.Log);   // level 1-1 has no chest and no banner
        }

        [Fact]
        public void LevelChest_InterstitialThenTheBanner()
        {
            using var h = ShopTests.AtMenu();
            h.Do("click " + Ui + "LevelSelectPanel/btn_help", "wait 4");   // the tutorial level offers the chest
            Assert.Contains("Log: UnityForAndroid.CustonFullary: levelready_boxPopup", h.Log);
            // The chest button starts an interstitial tagged StartReward.
            h.Do("click Canvas/RewardAds/Daoju2/Button", "wait 0.1");
            Assert.Contains("Log: UnityForAndroid.ShowAD_chaping: StartReward", h.Log);
            // Only the log after "StartReward" is searched, so the closed event must belong to
            // this interstitial and not to an earlier one.
            Assert.Contains("Log: I got InterstitialAdClosedEvent", h.Log.Substring(h.Log.IndexOf("StartReward")));
            h.Do("wait 0.6", "click Canvas/RewardAds/Daoju2/continue");
            Assert.Contains("Log: UnityForAndroid.ShowFBBanner", h.Log);
            // The ad agent's own flag confirms that the banner is up.
            Assert.True(IronSource.Agent.BannerDisplayed);
        }

        [Fact]
        public void AdSdkEventsAreHeard()
        {
            using var h = ShopTests.AtMenu();
            h.Do("click " + Ui + "LevelSelectPanel/btn_shop", "click Canvas/Shop(Clone)/Ads/AdsCoins", "wait 0.1");
            string log = h.Log;
            foreach (string e in new[] { "RewardedVideoAdOpenedEvent", "RewardedVideoAdStartedEvent", "RewardedVideoAdEndedEvent",
                "RewardedVideoAdRewardedEvent, amount = 1 name = Virtual Item", "RewardedVideoAdClosedEvent" })
                Assert.Contains("Log: I got " + e, log);
        }

        [Fact]
        public void VideoOffersAreCounted()
        {
            using var h = ShopTests.AtMenu(("1,1hasbofanged", 1));
            const string level = Ui + "LevelSelectPanel/ScBacGround/Scroll View/Viewport/Content/LevelItem1/Levels/1/1,1";
            h.Do("click " + level, "wait 0.1", "click " + Ui + "LvevlOptionBac(Clone)/LevelOptions/Back", "wait 0.1");
            // Opening the level panel offers a video, which counts once. Opening buy-life offers
            // another, which makes two.
            Assert.Equal(1, PlayerPrefs.GetInt("VIDEOOUTTIMES"));
            h.Do("click Canvas/LifePanel/AddButton", "wait 0.1", "click Canvas/buylife(Clone)/bg/Back", "wait 0.1");
            Assert.Equal(2, PlayerPrefs.GetInt("VIDEOOUTTIMES"));
            // No video to offer: not counted, the bridge is told.
            h.Do("ads off", "click " + level, "wait 0.1");
            Assert.Equal(2, PlayerPrefs.GetInt("VIDEOOUTTIMES"));
            Assert.Contains("Log: UnityForAndroid.RunMovieNotReady", h.Log);
        }
    }
}
