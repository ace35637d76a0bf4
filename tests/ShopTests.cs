// Shop jobs: the shop dialog opened from its places, its panels, purchases that the billing stand-in refuses (a paid
// purchase only when the test itself calls the listener's ProcessPurchase), remove ads, coins or gems for a video,
// and the DES-kept diamond wallet.
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// These tests drive the shop through the harness by clicking object paths and reading the text
    /// dump that Show returns.
    /// </summary>
    public class ShopTests
    {
        const string Menu = "Canvas/UI(Clone)/LevelSelectPanel/";
        /// <summary>
        /// The shop is a clone at the canvas root, so every shop path below starts from this
        /// constant.
        /// </summary>
        const string Shop = "Canvas/Shop(Clone)";

        /// <summary>A game at the level-select menu (splash tapped, story seen).</summary>
        internal static Harness AtMenu(params (string, object)[] seed)
        {
            // Seed puts isFirstPlay first and the caller's pairs after it.
            var h = new Harness(Seed(seed, ("isFirstPlay", 1)));
            // The harness waits 3 s, taps, and waits 1 s more before returning at the menu.
            h.Do("wait 3", "tap", "wait 1");
            return h;
        }

        /// <summary>
        /// This joins two arrays, with more first and seed after it. For example, a seed of two
        /// pairs plus one extra pair gives three entries, with the extra pair at index 0. An empty
        /// seed gives just the extra pairs.
        /// </summary>
        internal static (string, object)[] Seed((string, object)[] seed, params (string, object)[] more)
        {
            var all = new (string, object)[seed.Length + more.Length];
            more.CopyTo(all, 0);
            seed.CopyTo(all, more.Length);
            return all;
        }

        static Harness ShopOpen(params (string, object)[] seed)
        {
            var h = AtMenu(seed);
            // The 0.2 s wait is longer than the one frame the store takes to answer, so tests
            // start with prices loaded.
            h.Do("click " + Menu + "btn_shop", "wait 0.2");
            return h;
        }

        /// <summary>
        /// This skips the billing flow: it hands the product found by its id straight to the shop's
        /// ProcessPurchase, then steps one frame so the granted reward is drawn.
        /// </summary>
        static void Pay(string productId)
        {
            // GameObject.Find returns only active objects, so Pay needs the shop dialog to be
            // open.
            var iap = GameObject.Find(Shop).GetComponent<IapManagers>();
            iap.ProcessPurchase(new PurchaseEventArgs(iap.GetProductByID(productId)));
            EngineHost.Step();
        }

        [Fact]
        public void ShopOpensFromMenuSkillsLevelReadyAndBuyLives()
        {
            using var h = AtMenu(("1,1hasbofanged", 1));
            h.Do("click " + Menu + "btn_shop");
            // On a fresh save the shop's diamond counter reads 0.
            Assert.Equal("0", Harness.Text(h.Show(), Shop + "/Img_diamond/Text_num"));
            // This opens the shop a second time, now from the Shop button on the skills panel.
            h.Do("click " + Shop + "/Close", "click " + Menu + "btn_skill", "click Canvas/UI(Clone)/Panel_skill/Shop");
            Assert.True(Harness.Shown(h.Show(), Shop));
            h.Do("click " + Shop + "/Close", "click Canvas/UI(Clone)/Panel_skill/Back");
            Assert.False(Harness.Shown(h.Show(), Shop));

            // The level-ready panel opens its own copy over the menu and goes away.
            h.Do("click " + Menu + "ScBacGround/Scroll View/Viewport/Content/LevelItem1/Levels/1/1,1",
                "click Canvas/UI(Clone)/LvevlOptionBac(Clone)/LevelOptions/Shop", "wait 0.1");
            // Opening the shop from the level-ready panel closes that panel, as the next assertion
            // checks.
            Assert.True(Harness.Shown(h.Show(), Shop));
            Assert.False(Harness.Shown(h.Show(), "Canvas/UI(Clone)/LvevlOptionBac(Clone)"));
            h.Do("click " + Shop + "/Close", "wait 0.1");

            // Buy lives with diamonds but too few: the shop instead.
            h.Do("click Canvas/LifePanel/AddButton", "click Canvas/buylife(Clone)/bg/BlueButton", "wait 0.1");
            string show = h.Show();
            Assert.True(Harness.Shown(show, Shop));
            Assert.False(Harness.Shown(show, "Canvas/buylife(Clone)"));
        }

        [Fact]
        public void ShopOpensFromTheFailPanel_WhenDiamondsAreShort()
        {
            // Records for levels 1,1 and 1,2 are seeded in their stored string form, so that level
            // 1,2 can be started.
            using var h = AtMenu(("1,2", "True,0,0,1"), ("1,1", "True,0,0,1"));
            UiManager._instance.PlayLevels("1,2", false);   // as the level-ready panel starts it
            // Scene 1 is loaded by hand, after PlayLevels has set up the level.
            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
            h.Do("wait 1.5");
            // Setting a save point before the death makes the fail panel show its HaveSaved group,
            // whose CostDiamonds button is pressed here with no diamonds.
            GameObject.Find("Player").GetComponent<PlayerController>().SetSavePoint(new Vector3(10, 0.65f, 0));
            BaseFramework.EventManager.TriggerEvent("PlayerDie", new BaseFramework.EventInfo());
            // The 3.5 s wait lets the fail panel appear after PlayerDie.
            h.Do("wait 3.5", "click Canvas/UI/PlayingPanel (1)/Failed(Clone)/HaveSaved/CostDiamonds", "wait 0.1");
            string show = h.Show();
            // Running short of diamonds opens the shop with the coin packs shown and sends the
            // nomoney report.
            Assert.True(Harness.Shown(show, Shop + "/Coins/Coins_2000"));
            Assert.Contains("Log: UnityForAndroid.CustonFullary: info_pupup_nomoney_blueMoney", h.Log);
        }

        [Fact]
        public void ShopDialogPanels_LoadingRewardAndOffline()
        {
            using var h = AtMenu();
            h.Do("click " + Menu + "btn_shop");
            // The store answers on the next frame: prices set, the "loaded" mark shown, no loading icon.
            Assert.False(Harness.Shown(h.Show(), Shop + "/LoadSuccess"));
            h.Do("wait 0.1");
            string show = h.Show();
            Assert.True(Harness.Shown(show, Shop + "/LoadSuccess"));
            Assert.False(Harness.Shown(show, Shop + "/Loading"));
            Assert.False(Harness.Shown(show, Shop + "/Reward"));
            Assert.False(Harness.Shown(show, Shop + "/GiftMoneyGet"));

            var info = new BaseFramework.EventInfo();
            info.eventFloat.Add("coincount", 11000);
            // A ShowGiftCoin event carries the coin count in eventFloat. Here 11000 fills the coin
            // text, and the gem text stays hidden.
            BaseFramework.EventManager.TriggerEvent("ShowGiftCoin", info);
            show = h.Show();
            Assert.Equal("11000", Harness.Text(show, Shop + "/Reward/reward/Text_coin"));
            Assert.False(Harness.Shown(show, Shop + "/Reward/reward/Text_blue"));
            h.Do("click " + Shop + "/Reward/Button");
            Assert.False(Harness.Shown(h.Show(), Shop + "/Reward"));
            h.Do("click " + Shop + "/Close", "wait 0.1");
            Assert.False(Harness.Shown(h.Show(), Shop));

            // Off line: the offline panel at once, closed by its button.
            Application.SetInternetReachability(NetworkReachability.NotReachable);
            h.Do("click " + Menu + "btn_shop");
            Assert.True(Harness.Shown(h.Show(), Shop + "/GiftMoneyGet"));
            h.Do("click " + Shop + "/GiftMoneyGet/Button");
            Assert.False(Harness.Shown(h.Show(), Shop + "/GiftMoneyGet"));
        }

        [Fact]
        public void EveryPurchaseFailsUnpaid_PlayerToldNothingGranted()
        {
            using var h = ShopOpen();
            string[] buttons = { "Coins/Coins_2000", "Coins/Coins_11000", "Coins/Coins_24000", "Coins/Coins_52000",
                "Gems/Gems_10", "Gems/Gems_55", "Gems/Gems_120", "Gems/Gems_260" };
            // Each of the eight coin and gem packs fails the same way. Coins stay at the starting
            // 2000 and diamonds at 0 after every failed attempt.
            foreach (string b in buttons)
            {
                h.Do("click " + Shop + "/" + b, "wait 0.05");
                string show = h.Show();
                Assert.Equal("PurchaseFailed. PurchaseFailureReason: PurchasingUnavailable", Harness.Text(show, "Canvas/Toast"));
                Assert.False(Harness.Shown(show, Shop + "/Loading"));
                Assert.False(Harness.Shown(show, Shop + "/Reward"));
                Assert.Equal("2000", Harness.Value(show, "coins"));
                Assert.Equal("0", Harness.Value(show, "diamonds"));
            }
            // Clicking the packs also sends the shop_click reports; this checks the one for the
            // 19.99 gem pack.
            Assert.Contains("{\"eventName\":\"shop_click_gem19.99\"}", h.Log);
        }

        [Fact]
        public void PaidPurchase_GrantsAndShowsTheReward()
        {
            using var h = ShopOpen();
            // The 2000-coin pack takes coins from 2000 to 4000 and shows 2000 as the reward.
            Pay(IapManagers.PRODUCT_2000_COINS);
            string show = h.Show();
            Assert.Equal("4000", Harness.Value(show, "coins"));
            Assert.Equal("2000", Harness.Text(show, Shop + "/Reward/reward/Text_coin"));
            // The 120-gem pack takes diamonds from 0 to 120, and the shop's own counter updates
            // too.
            Pay(IapManagers.PRODUCT_120_GEMS);
            show = h.Show();
            Assert.Equal("120", Harness.Value(show, "diamonds"));
            Assert.Equal("120", Harness.Text(show, Shop + "/Img_diamond/Text_num"));
            Assert.Equal("120", Harness.Text(show, Shop + "/Reward/reward/Text_blue"));
        }

        [Fact]
        public void RemoveAds_FailsUnpaid_PaidHidesTheOfferForGood()
        {
            using var h = ShopOpen();
            h.Do("click " + Shop + "/RemoveAds/Button", "wait 0.05");
            string show = h.Show();
            Assert.True(Harness.Shown(show, "Canvas/Toast"));
            Assert.True(Harness.Shown(show, Shop + "/RemoveAds"));
            // An unpaid attempt leaves RemoveAds_key empty, and the offer stays shown.
            Assert.Equal("", PlayerPrefs.GetString("RemoveAds_key"));

            // A paid remove-ads purchase also grants 12000 coins (2000 + 12000 = 14000) and 60
            // diamonds. The 0.3 s wait lets the reward appear.
            Pay(IapManagers.PRODUCT_NOADS);
            h.Do("wait 0.3");
            show = h.Show();
            Assert.Equal("14000", Harness.Value(show, "coins"));
            Assert.Equal("60", Harness.Value(show, "diamonds"));
            Assert.Equal("12000", Harness.Text(show, Shop + "/Reward/reward/Text_coin"));
            Assert.Equal("60", Harness.Text(show, Shop + "/Reward/reward/Text_blue"));
            Assert.False(Harness.Shown(show, Shop + "/RemoveAds"));
            Assert.Equal("RemoveAds_value", PlayerPrefs.GetString("RemoveAds_key"));
            // The dialog is reopened to show that hiding the offer outlasts the dialog, because it
            // rests on the saved key.
            h.Do("click " + Shop + "/Close", "wait 0.1", "click " + Menu + "btn_shop");
            show = h.Show();
            Assert.True(Harness.Shown(show, Shop + "/Coins"));
            Assert.False(Harness.Shown(show, Shop + "/RemoveAds"));
        }

        [Fact]
        public void VideoPaysCoinsOrGems_NoVideoNoButton()
        {
            using var h = ShopOpen();
            // A coin video adds 200 coins, taking 2000 to 2200.
            h.Do("click " + Shop + "/Ads/AdsCoins", "wait 0.1");
            string show = h.Show();
            Assert.Equal("2200", Harness.Value(show, "coins"));
            Assert.Equal("200", Harness.Text(show, Shop + "/Reward/reward/Text_coin"));
            // The reward panel is closed first. A gem video then adds 2 diamonds.
            h.Do("click " + Shop + "/Reward/Button", "click " + Shop + "/Ads/AdsGems", "wait 0.1");
            show = h.Show();
            Assert.Equal("2", Harness.Value(show, "diamonds"));
            Assert.Equal("2", Harness.Text(show, Shop + "/Reward/reward/Text_blue"));
            Assert.Contains("{\"eventName\":\"shop_gemad_played\"}", h.Log);

            // No video to show: the buttons are off behind their masks.
            h.Do("ads off", "click " + Shop + "/Close", "wait 0.1", "click " + Menu + "btn_shop");
            show = h.Show();
            Assert.Contains("ui " + Shop + "/Ads/AdsCoins [button off]", show);
            Assert.True(Harness.Shown(show, Shop + "/Ads/AdsGems/Mask"));
        }

        [Fact]
        public void DiamondWallet_KeptDesEncrypted()
        {
            using var h = AtMenu();
            PlayerData.AddBlueMoneyNum(55);
            // Adding 55 and then -5 gives 50. The saved string must not hold "50" in plain text,
            // while the HUD and the menu both show 50.
            PlayerData.AddBlueMoneyNum(-5);
            string saved = PlayerPrefs.GetString("PLAYERHASDIAMOND");
            Assert.DoesNotContain("50", saved);
            Assert.Equal("50", Harness.Value(h.Show(), "diamonds"));
            Assert.Equal("50", Harness.Text(h.Show(), Menu + "Diamond/Text"));
        }

        [Fact]
        public void StoreThatNeverAnswers_TimesOutToTheOfflinePanel_AndBuyingThenShowsIt()
        {
            using var h = AtMenu();
            h.Do("click " + Menu + "btn_shop");
            // The store never answers (its hidden helper object stops before the next frame).
            GameObject.Find("UnityPurchasing").SetActive(false);
            // The timeout lands between 39 s and 41 s after the shop opens, which the two waits
            // bracket.
            h.Do("wait 39");
            Assert.False(Harness.Shown(h.Show(), Shop + "/GiftMoneyGet"));
            h.Do("wait 2");
            Assert.True(Harness.Shown(h.Show(), Shop + "/GiftMoneyGet"));
            // Buying before the store is ready logs "Not initialized" and brings the offline panel
            // back.
            h.Do("click " + Shop + "/GiftMoneyGet/Button", "click " + Shop + "/Coins/Coins_2000");
            Assert.True(Harness.Shown(h.Show(), Shop + "/GiftMoneyGet"));
            Assert.Contains("BuyProductID FAIL. Not initialized.", h.Log);
        }
    }
}
