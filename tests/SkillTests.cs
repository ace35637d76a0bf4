// Skill jobs: the skills panel from the menu, its carousel, an upgrade paid in coins once enough big coins
// are collected, and the upgraded values in a level; then the rules of skill levels, costs and unlocks.
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// These tests drive the skills panel through the harness and check saved skill levels in
    /// PlayerPrefs, plus their effects in a level.
    /// </summary>
    public class SkillTests
    {
        const string Panel = "Canvas/UI(Clone)/Panel_skill";
        const string Level = Panel + "/level";

        /// <summary>
        /// The 0.1 s wait lets the panel fill in its first cell and counters.
        /// </summary>
        static Harness SkillsOpen(params (string, object)[] seed)
        {
            var h = ShopTests.AtMenu(seed);
            h.Do("click Canvas/UI(Clone)/LevelSelectPanel/btn_skill", "wait 0.1");
            return h;
        }

        [Fact]
        public void SkillsPanelOpensFromTheMenuAndCloses()
        {
            using var h = SkillsOpen();
            string show = h.Show();
            Assert.Equal("Hearts", Harness.Text(show, Level + "/Text_name"));
            // ConBac shows the player's coins, 2000 on a fresh save. The diamond counter starts at
            // 0/120.
            Assert.Equal("2000", Harness.Text(show, Panel + "/ConBac/Text"));
            Assert.Equal("0/120", Harness.Text(show, Panel + "/img_diamond/Text_num"));
            Assert.Contains("{\"eventName\":\"skill_btn\"}", h.Log);
            h.Do("click " + Panel + "/Back");
            Assert.False(Harness.Shown(h.Show(), Panel));
        }

        [Fact]
        public void CarouselBrowsesByDragButtonsAndCells()
        {
            using var h = SkillsOpen();
            // A drag of about one cell to the left and its release: the carousel snaps to the next cell and shows it.
            string content = Panel + "/Scroll View/Viewport/Content/";
            var drag = GameObject.Find(content + "skill_1").GetComponent<UDragEnhanceView>();
            var view = Object.FindObjectOfType<EnhanceScrollView>();
            float before = view.curHorizontalValue;
            // A drag of -150 pixels moves curHorizontalValue by -0.15, which is 0.001 per pixel,
            // checked to 3 decimals.
            drag.OnDrag(new PointerEventData(EventSystem.current) { delta = new Vector2(-150, 0) });
            Assert.Equal(before - 0.15f, view.curHorizontalValue, 3);
            drag.OnEndDrag(new PointerEventData(EventSystem.current));
            h.Do("wait 0.3");
            Assert.Equal("Run hearts", Harness.Text(h.Show(), Level + "/Text_name"));
            // After the snap, the chosen cell sits at local x 0, checked to 2 decimals.
            Assert.Equal(0f, GameObject.Find(content + "skill_2").transform.localPosition.x, 2);

            h.Do("click " + Panel + "/Right", "wait 0.3");
            Assert.Equal("Level time", Harness.Text(h.Show(), Level + "/Text_name"));
            Assert.Equal(0f, GameObject.Find(content + "skill_3").transform.localPosition.x, 2);
            // Three Left presses from the third cell go to the second, then the first, then wrap
            // to the last.
            h.Do("click " + Panel + "/Left", "wait 0.3", "click " + Panel + "/Left", "wait 0.3", "click " + Panel + "/Left", "wait 0.3");
            Assert.Equal("Quiver", Harness.Text(h.Show(), Level + "/Text_name"));   // wraps round to the last cell
            // Clicking a cell selects it directly, with no dragging.
            h.Do("click " + content + "skill_5", "wait 0.1");
            Assert.Equal("Shield", Harness.Text(h.Show(), Level + "/Text_name"));
        }

        [Fact]
        public void UpgradeWithCoinsOnceEnoughBigCoins()
        {
            // One big coin is seeded on level 1,1. The first Hearts level costs 1500 coins, so
            // 2000 becomes 500.
            using var h = SkillsOpen(("1,1Diamonds", 1));
            Assert.Equal("1500", Harness.Text(h.Show(), Level + "/Button/Text"));
            h.Do("click " + Level + "/Button/btn_upgrade");
            string show = h.Show();
            Assert.Equal("500", Harness.Value(show, "coins"));
            Assert.Equal("500", Harness.Text(show, Panel + "/ConBac/Text"));
            Assert.Equal(1, PlayerPrefs.GetInt("SKILLHEAD_NormalHP"));
            Assert.True(Harness.Shown(show, Level + "/skill_bar/img_1/Img_unlock"));
            Assert.True(Harness.Shown(show, Level + "/skill_bar/img_1/ui402_par_upgrade(Clone)"));
            Assert.True(Harness.Shown(show, Level + "/Button/btn_unlock_gray"));   // level 2 needs 12 big coins
            Assert.Equal("1/12", Harness.Text(show, Level + "/Button/Text"));
            Assert.Contains("{\"eventName\":\"skill_upgrade\",\"info\":{\"witchskill\":\"NormalHP\",\"level\":\"1\"}}", h.Log);
            // The upgrade effect clone is gone 2 s after the upgrade.
            h.Do("wait 2");
            Assert.False(Harness.Shown(h.Show(), Level + "/skill_bar/img_1/ui402_par_upgrade(Clone)"));
        }

        [Fact]
        public void UpgradedSkillsWorkInALevel()
        {
            // Every skill is seeded at level 1, except the quiver, which is at 2.
            using var h = ShopTests.AtMenu(("1,1hasbofanged", 1), ("SKILLHEAD_NormalHP", 1), ("SKILLHEAD_NormalTime", 1), ("SKILLHEAD_ArrowNums", 2),
                ("SKILLHEAD_RunModelHP", 1), ("SKILLHEAD_RunModelTime", 1), ("SKILLHEAD_MagnetTime", 1), ("SKILLHEAD_ShieldTime", 1));
            h.Do("click Canvas/UI(Clone)/LevelSelectPanel/ScBacGround/Scroll View/Viewport/Content/LevelItem1/Levels/1/1,1",
                "click Canvas/UI(Clone)/LvevlOptionBac(Clone)/LevelOptions/Play", "wait 4");
            string show = h.Show();
            Assert.Contains(" hp=2", Harness.Lines(show, "player ")[0]);                                   // hearts 1 -> 2
            Assert.Equal("0/7", Harness.Text(show, "Canvas/UI/PlayingPanel (1)/Arrow/ArrowNum"));          // quiver 5 -> 7
            Assert.InRange(int.Parse(Harness.Text(show, "Canvas/UI/PlayingPanel (1)/Time/Text")), 201, 210); // 200 s + 10 s
            var player = GameObject.Find("Player").GetComponent<PlayerController>();
            var timer = Object.FindObjectOfType<UICountDown>();
            // runModelHP and bonusTime are read through Field because they are not reached through
            // a public member here.
            Assert.Equal(2, Field<int>(player, "runModelHP"));
            Assert.Equal(25f, Field<float>(timer, "bonusTime"));
            // Player_Wudi gives 6 s with the shield at level 1.
            player.Player_Wudi();
            Assert.Equal(6f, player.wudiTimes);
            player.SuckCoins();
            // The magnet is still on at 11.5 s and off by 12.5 s.
            h.Do("wait 11.5");
            Assert.True(player.playerInSuckCoinsState);   // magnet 10 s -> 12 s
            h.Do("wait 1");
            Assert.False(player.playerInSuckCoinsState);
        }

        /// <summary>
        /// This reads an instance field by name, public or not. If no field has that name, GetField
        /// returns null and GetValue throws.
        /// </summary>
        static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(o);

        [Fact]
        public void UpgradeRefused_WithoutBigCoinsOrCoins_OffersNoUpgrade()
        {
            using var h = SkillsOpen();
            string show = h.Show();
            Assert.True(Harness.Shown(show, Level + "/Button/btn_unlock_gray"));
            Assert.False(Harness.Shown(show, Level + "/Button/btn_upgrade"));

            // Coins drop from 2000 to 1000, which is below the 1500 cost. DiamondGet is then set
            // to 1 directly.
            PlayerData.AddCoins(-1000);   // the big coin is there now, the coins are not
            SkillModule.Instance().DiamondGet = 1;
            // Selecting the cell again refreshes the button, which now shows the grey upgrade.
            h.Do("click " + Panel + "/Scroll View/Viewport/Content/skill_1", "wait 0.3");
            show = h.Show();
            Assert.True(Harness.Shown(show, Level + "/Button/btn_upgrade_gray"));
            Assert.False(Harness.Shown(show, Level + "/Button/btn_upgrade"));
        }

        [Fact]
        public void TopLevel_ShowsMaxAndOffersNoUpgrade()
        {
            // Four levels seed 7 big coins each, 28 in all. Hearts starts at level 1.
            using var h = SkillsOpen(("1,1Diamonds", 7), ("1,2Diamonds", 7), ("1,3Diamonds", 7), ("1,4Diamonds", 7), ("SKILLHEAD_NormalHP", 1));
            // This takes coins to 15000. The next upgrade costs 6000, leaving 9000, and reaches
            // level 2, where the button shows max with empty text.
            PlayerData.AddCoins(13000);
            h.Do("click " + Panel + "/Scroll View/Viewport/Content/skill_1", "wait 0.3", "click " + Level + "/Button/btn_upgrade");
            string show = h.Show();
            Assert.Equal("9000", Harness.Value(show, "coins"));
            Assert.True(Harness.Shown(show, Level + "/Button/btn_unlock_max"));
            Assert.Equal("", Harness.Text(show, Level + "/Button/Text"));
            Assert.False(Harness.Shown(show, Level + "/Button/btn_upgrade"));
            Assert.Equal(2, PlayerPrefs.GetInt("SKILLHEAD_NormalHP"));
        }
    }
}
