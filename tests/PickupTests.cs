// The pickups: one short test each, started the way the example
// starts a level and driven with the example's commands; then the rules those jobs rest on.
// Level 1-1 is Forest_1 from x 0 and Forest_2 from x 65 (local x below): coins 5-7, middle coin 9, big coins 11, 74,
// 110; world tip 13; question-block row 17-24 (coin, gem, magnet, bow, HP, fullpower, addTime, mushroom) and the shoes
// block 29, all at y 2.5; random-bonus block 33; wooden box 36, bone block 39, stone block 42, breaking tile 45; pausing
// tip 48; magnet 51 with coins at y 5 (53-55); shield 57; arrows 1 at 60, 5 at 62; box at 66 (y 1); 3 arrows 69;
// ad hint 73-79 and TV 78 (y 2.7); framework bonuses 83-91; fruit 94; treasure room 97-103 (treasure 100, y 2.5);
// bounce bubble 106 (y 2.6).
using System;
using System.Globalization;
using System.Linq;
using BaseFramework;
using GameFramework;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    /// <summary>
    /// Exercises each pickup and breakable in level 1-1's second map part. Put moves the player to
    /// a local x, HitFromBelow hits blocks, and the tests then read HUD text, player flags and
    /// counters from the show snapshot, parsing hearts with Hp and state bars with Fill. X turns a
    /// Forest_2 local x into a world x by adding 65. Part and In look objects up by path under
    /// Forest_2(Clone), so renaming a child turns its lookup into a null. Timed effects are checked
    /// by waiting past their span, and private BlockBonus members are reached by reflection to
    /// steer a roll. Time.timeScale, GameController.Instance.fruit and UiManager.engles are static
    /// values the tests read directly.
    /// </summary>
    public class PickupTests
    {
        /// <summary>
        /// While the quiver is empty, this button's ui line carries [image off].
        /// </summary>
        const string Bow = "EasyTouchControlsCanvas/AttackButton";

        static PlayingPanenScript Panel => PlayingPanenScript._instance;

        /// <summary>World x of a Forest_2 local x in level 1-1.</summary>
        static float X(float local) => 65 + local;
        /// <summary>
        /// GameObject.Find returns null when the part isn't loaded, so any use of Part then throws.
        /// </summary>
        static Transform Part => GameObject.Find("Maps/Forest_2(Clone)").transform;
        /// <summary>
        /// Returns null when the path isn't found. The tests for removed or absent objects assert
        /// that null directly.
        /// </summary>
        static GameObject In(string path) => Part.Find(path)?.gameObject;

        /// <summary>Puts the player (at rest) at Forest_2's local x, y and lets the camera follow.</summary>
        static void Put(Harness game, float local, float y = 0.65f)
        {
            Pc.transform.position = new Vector3(X(local), y, 0);
            // Velocity is zeroed so a fall or run carried over doesn't move the player off the
            // mark during the 0.3 s wait.
            Pc.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            game.Do("wait 0.3");
        }

        /// <summary>Stands under the block at local x and hits it with a short jump.</summary>
        static void HitFromBelow(Harness game, float local)
        {
            Put(game, local);
            // The 0.1 s press gives a short jump, and the 0.6 s wait lets the hit play out before
            // the caller looks.
            game.Do("press jump 0.1", "wait 0.6");
        }

        /// <summary>
        /// For example, a player value ending in hp=2 gives 2. The invariant culture makes parsing
        /// behave the same under any locale.
        /// </summary>
        static int Hp(string show) => int.Parse(Value(show, "player").Split("hp=")[1], CultureInfo.InvariantCulture);

        /// <summary>
        /// Single requires exactly one Image line for the bar, so the bar must be on screen. For
        /// example, a line ending in fill=0.75 gives 0.75.
        /// </summary>
        static float Fill(string show, string bar) =>
            float.Parse(Lines(show, "ui " + Hud + "/" + bar + "(Clone)/Image").Single().Split("fill=")[1], CultureInfo.InvariantCulture);

        [Fact]
        public void CoinsCountOneThreeAndTenAndTheBigCoinLightsItsSlot()
        {
            using var game = Play();
            // From local 3, 1.5 s of running covers everything up to local 12, which is why the
            // test checks that no Coin remains below X(12).
            Put(game, 3);
            string s = game.Do("press right 1.5", "show");
            Assert.Equal("16", Text(s, Hud + "/ConsGet/Text"));                 // 3 small + 1 middle (3) + BigCoin1 (10)
            // Small coins raise no popup, so only the middle coin and the big coin show x3 and
            // x10.
            Assert.Equal(new[] { "x3", "x10" }, Lines(s, "ui Canvas/coinGet(Clone)/consNum").Select(l => l.Split('"')[1]));
            Assert.Equal(new[] { true, false, false }, Panel.GetMiddleCoinEatNum());
            Assert.Equal(new[] { 16, 1, 1 }, Panel.GetConsEatNum());
            Assert.Equal(18, GameController.Instance.fruit);                     // each coin also feeds the fruit count by its value
            // The lit slot's image is scaled to 1.3, while unlit slots stay at 0.
            Assert.Equal(1.3f, GameObject.Find(Hud + "/Diamond/Image_1").transform.localScale.x, 2);
            Assert.Equal(0f, GameObject.Find(Hud + "/Diamond/Image_2").transform.localScale.x, 2);
            Assert.DoesNotContain(Part.GetComponentsInChildren<Coin>(), c => c.transform.position.x < X(12));
            Assert.Equal("0", Value(s, "coins"));                                  // the wallet is paid on win or give-up
        }

        [Fact]
        public void EachBigCoinLightsTheSlotNamedByItsDigit()
        {
            using var game = Play();
            // The big coins at 74 and 110 light slots 2 and 3, worth 10 each and 20 in all, and
            // leave slot 1 dark.
            Put(game, 72);
            game.Do("press right 0.5");
            Put(game, 108);
            string s = game.Do("press right 0.5", "show");
            Assert.Equal("20", Text(s, Hud + "/ConsGet/Text"));
            Assert.Equal(new[] { false, true, true }, Panel.GetMiddleCoinEatNum());
            Assert.Equal(0f, GameObject.Find(Hud + "/Diamond/Image_1").transform.localScale.x, 2);
            Assert.Equal(1.3f, GameObject.Find(Hud + "/Diamond/Image_3").transform.localScale.x, 2);
        }

        [Fact]
        public void EachQuestionBlockGivesItsPropOnceAndTheRowTopHandsThemOver()
        {
            using var game = Play();
            // props and spawns follow the row's order from 17, so index i pairs the block at 17 +
            // i with the clone it must leave as child 2.
            string[] props = { "coin", "gem", "magnet", "bow", "HP", "fullpower", "addTime", "mushroom" };
            string[] spawns = { "Coin", "middleCons", "Prop_Magnet", "ArrowItem", "HP", "FullPowerProp", "addTime", "Mushroom" };
            for (int i = 0; i < props.Length; i++)
                HitFromBelow(game, 17 + i);
            // The block at 29 is the shoes block, checked separately below as Prop_props_run.
            HitFromBelow(game, 29);
            HitFromBelow(game, 17);                                               // a second hit gives nothing more
            for (int i = 0; i < props.Length; i++)
            {
                Transform block = Part.Find("Prop_" + props[i]);
                // A used block moves to layer 8 and swaps its question sprite for the used sprite.
                Assert.Equal(8, block.gameObject.layer);
                Assert.Equal(spawns[i] + "(Clone)", block.GetChild(2).name);
                Assert.False(block.Find("BlockQuestion").GetComponent<SpriteRenderer>().enabled);
                Assert.True(block.Find("AfterUseBlock").GetComponent<SpriteRenderer>().enabled);
            }
            // Prop_coin keeps 3 children, so the repeat hit at 17 spawned no second coin.
            Assert.Equal(3, Part.Find("Prop_coin").childCount);
            Assert.Equal("Props_Run(Clone)", Part.Find("Prop_props_run").GetChild(2).name);

            int time = int.Parse(Text(game.Show(), Hud + "/Time/Text"));
            // Standing on the row top at (16.8, 3.7) and running right collects what the row
            // handed up. The coin and gem make 1 + 3 = 4 and the bow gives 3 arrows. The heart
            // adds a second hp, full power and magnet show their bars, and the clock adds 30 s
            // minus the seconds that tick meanwhile.
            Put(game, 16.8f, 3.7f);                                              // on top of the row
            string s = game.Do("press right 1", "show");
            Assert.Equal("4", Text(s, Hud + "/ConsGet/Text"));
            Assert.Equal("3/5", Text(s, Hud + "/Arrow/ArrowNum"));
            Assert.Equal(2, Hp(s));
            Assert.True(Shown(s, Hud + "/PropsState(Clone)/Image"));
            Assert.True(Shown(s, Hud + "/PropsState_suckCoin(Clone)/Image"));
            Assert.InRange(int.Parse(Text(s, Hud + "/Time/Text")), time + 27, time + 30);
        }

        [Fact]
        public void ABlockNamedFullpowerGivesTheFullPowerPropWhateverItsType()
        {
            using var game = Play();
            // A copy of the coin block, renamed with the fullpower prefix, is placed at local 26.
            // The clone it spawns follows the name rather than the copied block.
            Transform block = UnityEngine.Object.Instantiate(Part.Find("Prop_coin"), Part);
            block.name = "Prop_fullpower_2";
            block.localPosition = new Vector3(26, 2.5f, 0);
            HitFromBelow(game, 26);
            Assert.Equal("FullPowerProp(Clone)", block.GetChild(2).name);
        }

        [Fact]
        public void TheRandomBonusBlockPutsOneBonusOnTopOnItsFirstHit()
        {
            using var game = Play();
            HitFromBelow(game, 33);
            // The second hit adds nothing, so one child remains, sitting above the block at x 33
            // and y 3.5.
            HitFromBelow(game, 33);
            Transform block = Part.Find("BlockBonus");
            Assert.Equal(1, block.childCount);
            Assert.Contains(block.GetChild(0).name, new[] { "Coin(Clone)", "middleCons(Clone)", "bigCons(Clone)", "eagleBonus(Clone)", "HP(Clone)" });
            Assert.Equal(X(33), block.GetChild(0).position.x, 2);
            Assert.Equal(3.5f, block.GetChild(0).position.y, 2);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheEagleStopsTimeFliesUpAndGivesAnExtraLife()
        {
            using var game = Play();
            var bonus = Part.Find("BlockBonus").GetComponent<BlockBonus>();
            bonus.coinRate = bonus.midCoinRate = bonus.bigCoinRate = bonus.hpRate = 0;   // only the eagle left
            // sumRate is private, so reflection sets it to 1 alongside the zeroed public rates.
            typeof(BlockBonus).GetField("sumRate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(bonus, 1);
            HitFromBelow(game, 33);
            // Straight after the hit, time is frozen and the eagle is the block's child. 3 s later
            // time runs again, the eagle is gone and the extra life count reads 2.
            Assert.Equal(0f, Time.timeScale);
            Transform eagle = bonus.transform.GetChild(0);
            Assert.Equal("eagleBonus(Clone)", eagle.name);
            string s = game.Do("wait 3", "show");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(eagle == null);
            Assert.Equal("2", Text(s, Hud + "/Engles/Text"));
            Assert.Equal(2, UiManager.engles);
        }

        [Fact]
        public void TheLastBonusSlotCanBeRolledToo()
        {
            using var game = Play();
            var bonus = Part.Find("BlockBonus").GetComponent<BlockBonus>();
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            bonus.coinRate = bonus.midCoinRate = 1;                               // coin 1, middle coin 2: nothing after
            bonus.bigCoinRate = bonus.eagleRate = bonus.hpRate = 0;
            typeof(BlockBonus).GetField("sumRate", flags).SetValue(bonus, 2);
            for (int i = 0; i < 20; i++)                                           // twenty blocks' first hits
            {
                // isBoundBlock is reset before each call so every call acts as a first hit.
                // SpawnRandomBonus is private and is invoked by reflection.
                typeof(BlockBonus).GetField("isBoundBlock", flags).SetValue(bonus, false);
                typeof(BlockBonus).GetMethod("SpawnRandomBonus", flags).Invoke(bonus, null);
            }
            // Both kinds must appear among the 20 spawns, which shows the last slot of the roll
            // can be reached.
            Assert.Contains(bonus.transform.Cast<Transform>(), t => t.name == "middleCons(Clone)");
            Assert.Contains(bonus.transform.Cast<Transform>(), t => t.name == "Coin(Clone)");
        }

        [Fact]
        public void BreakablesBreakWhenHitFromBelow()
        {
            using var game = Play();
            HitFromBelow(game, 36);
            // The wooden box drops its collider at once and plays its animation. Half a second
            // later its sprite renderer is gone as well.
            Transform box = Part.Find("WoodenBox");
            Assert.Null(box.GetComponent<BoxCollider2D>());
            Assert.True(box.GetComponent<Animator>().enabled);
            game.Do("wait 0.5");
            Assert.Null(box.GetComponent<SpriteRenderer>());

            // The bone block swaps Bone for BoneBroken.
            HitFromBelow(game, 39);
            Assert.False(In("BlockBones/Bone").activeSelf);
            Assert.True(In("BlockBones/BoneBroken").activeSelf);

            HitFromBelow(game, 42);
            Assert.True(In("StoneBones").activeSelf);                             // stone only rings

            // The breaking tile hides itself and spawns TileCracks. The crack positions are
            // recorded now so they can be compared a second later.
            HitFromBelow(game, 45);
            Assert.False(In("BrokenTile").activeSelf);
            GameObject cracks = GameObject.Find("TileCracks(Clone)");
            Assert.NotNull(cracks);
            Vector3 a = cracks.transform.Find("Crack1").position, b = cracks.transform.Find("Crack2").position;
            game.Do("wait 1");
            Assert.True(cracks.transform.Find("Crack1").position.y < a.y - 1);   // the two halves fly apart and fall
            Assert.True(cracks.transform.Find("Crack1").position.x < a.x);
            Assert.True(cracks.transform.Find("Crack2").position.x > b.x);
        }

        [Fact]
        public void AMagnetPullsTheCoinsAroundForItsTime()
        {
            using var game = Play();
            // From local 49 the run reaches the magnet at 51. Its bar starts above 0.8 full, and
            // within a second the three coins at 53-55 are pulled in.
            Put(game, 49);
            string s = game.Do("press right 0.4", "show");
            Assert.True(Pc.playerInSuckCoinsState);
            Assert.True(Fill(s, "PropsState_suckCoin") > 0.8f);
            s = game.Do("wait 1", "show");
            Assert.Equal("3", Text(s, Hud + "/ConsGet/Text"));                    // the three coins at y 5 came down
            Assert.DoesNotContain(Part.GetComponentsInChildren<Coin>(), c => c.transform.position.y > 4);
            // About 10.5 s after the pickup, the magnet's span has run out, so both the state and
            // its bar have ended.
            s = game.Do("wait 9.5", "show");
            Assert.False(Pc.playerInSuckCoinsState);
            Assert.False(Shown(s, Hud + "/PropsState_suckCoin(Clone)"));
        }

        [Fact]
        public void AShieldGuardsThePlayerForItsTime()
        {
            using var game = Play();
            // From local 55.5, a 0.4 s run reaches the shield at 57. The player flag, the shield
            // collider, the effect child and the state image all switch on together.
            Put(game, 55.5f);
            string s = game.Do("press right 0.4", "show");
            Assert.True(Pc.playerwudi);
            Assert.True(Pc.transform.Find("PlayerWudi").GetComponent<BoxCollider2D>().enabled);
            Assert.NotNull(Pc.transform.Find("wudi_02(Clone)"));
            Assert.True(Shown(s, Hud + "/PropsState(Clone)/Image"));
            s = game.Do("wait 5.3", "show");                                     // ShieldTime at level 0: 5 s
            // All four switch back off in the same check.
            Assert.False(Pc.playerwudi);
            Assert.False(Pc.transform.Find("PlayerWudi").GetComponent<BoxCollider2D>().enabled);
            Assert.Null(Pc.transform.Find("wudi_02(Clone)"));
            Assert.False(Shown(s, Hud + "/PropsState(Clone)"));
        }

        [Fact]
        public void AMushroomWalksOffItsBlockAndGrowsThePlayer()
        {
            using var game = Play();
            // Block 24 holds the mushroom, which is found by type under Part.
            HitFromBelow(game, 24);
            Mushroom m = Part.GetComponentInChildren<Mushroom>();
            float x = m.transform.position.x;
            game.Do("wait 0.6");
            Assert.True(m.transform.position.x > x);                            // walks right along the row
            game.Do("wait 2");                                                    // off the row and away to the right
            // After 2.6 s the mushroom is past local 27 and grounded, off the row.
            Assert.True(m.transform.position.x > X(27) && m.grounded);
            Put(game, 40);                                                        // wait for it further on
            game.Do("wait 4");
            // When it meets the player it is destroyed and the player grows to an x scale of 0.9.
            // Math.Abs lets a negative x scale pass too, and time keeps running.
            Assert.True(m == null);
            Assert.True(Pc.isScaleChange);
            Assert.Equal(0.9f, Math.Abs(Pc.transform.localScale.x), 2);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void AHeartAddsOneHeartToTheHud()
        {
            using var game = Play();
            string s = game.Show();
            // The player starts with one heart: hp reads 1 and only HP_1 shows.
            Assert.Equal(1, Hp(s));
            Assert.True(Shown(s, Hud + "/HP/HP_1"));
            Assert.False(Shown(s, Hud + "/HP/HP_2"));
            // The heart block is at 21. Standing on the row at 20 and running right for 0.3 s
            // picks the heart up, and a chitaoxin clone appears.
            HitFromBelow(game, 21);
            Put(game, 20, 3.7f);
            s = game.Do("press right 0.3", "show");
            Assert.Equal(2, Hp(s));
            Assert.True(Shown(s, Hud + "/HP/HP_2"));
            Assert.False(Shown(s, Hud + "/HP/HP_3"));
            Assert.NotNull(GameObject.Find("chitaoxin(Clone)"));

            EventManager.TriggerEvent("PlayerDie", null);                        // a hit takes one heart away
            s = game.Show();
            Assert.Equal(1, Hp(s));
            Assert.False(Shown(s, Hud + "/HP/HP_2"));
        }

        [Fact]
        public void AClockAddsThirtySeconds()
        {
            using var game = Play();
            // The clock block is at 23. The time is read before the clock is taken, and the 29 to
            // 30 range allows for one second ticking by.
            HitFromBelow(game, 23);
            int before = int.Parse(Text(game.Show(), Hud + "/Time/Text"));
            Put(game, 21.9f, 3.7f);
            string s = game.Do("press right 0.2", "show");
            Assert.InRange(int.Parse(Text(s, Hud + "/Time/Text")), before + 29, before + 30);
            // Once picked up, the clock is no longer a child of its block.
            Assert.Null(Part.Find("Prop_addTime").Cast<Transform>().FirstOrDefault(t => t.name == "addTime(Clone)"));
        }

        [Fact]
        public void ArrowPickupsFillTheQuiverAndSwitchTheBowButton()
        {
            using var game = Play();
            string s = game.Show();
            Assert.Equal("0/5", Text(s, Hud + "/Arrow/ArrowNum"));
            Assert.Contains("ui " + Bow + " [image off] [button]", s);            // neither button before the first arrow
            Assert.Contains("ui EasyTouchControlsCanvas/AttackRedButton [image off]", s);

            Put(game, 59);
            // Moving from 59 to the single arrow at 60 gives 1/5, and the bow button drops [image
            // off].
            s = game.Do("press right 0.3", "show");
            Assert.Equal("1/5", Text(s, Hud + "/Arrow/ArrowNum"));
            Assert.Contains("ui " + Bow + " [button]", s);
            s = game.Do("press right 0.35", "show");
            Assert.Equal("5/5", Text(s, Hud + "/Arrow/ArrowNum"));              // 1 + 5, capped at the quiver's 5
            // ArrowItem_5 is gone because it was taken.
            Assert.Null(In("ArrowItem_5"));

            Put(game, 68);
            game.Do("press right 0.3");
            Assert.NotNull(In("ArrowItem"));                                     // a full quiver leaves the pickup where it is
            // The pickup still holds its 3 arrows.
            Assert.Equal(3, In("ArrowItem").GetComponent<ArrowItemScripts>().ArrowCounts);
        }

        [Fact]
        public void TheBowButtonShootsAnArrowThatBreaksABox()
        {
            using var game = Play();
            Put(game, 59);
            game.Do("press right 0.3", "wait 0.5");                               // 1 arrow
            // At 63.5 the player faces the ground box at 66, so the arrow has something to hit.
            Put(game, 63.5f);
            game.Do("wait 0.5");
            string s = game.Do("click " + Bow, "show");
            Assert.Equal("0/5", Text(s, Hud + "/Arrow/ArrowNum"));
            Assert.Contains("ui " + Bow + " [image off] [button]", s);
            // Once the quiver empties, the red button's line carries no flags, while the bow line
            // gains [image off].
            Assert.Equal("ui EasyTouchControlsCanvas/AttackRedButton", Lines(s, "ui EasyTouchControlsCanvas/AttackRedButton").Single());
            // The arrow is a pooled Bullet clone parented under Effects.
            GameObject arrow = GameObject.Find("Effects/Bullet(Clone)");
            Assert.True(arrow.activeSelf);
            Assert.Equal("Effects", arrow.transform.parent.name);
            game.Do("wait 0.4");
            Assert.Null(In("WoodenBox_ground").GetComponent<BoxCollider2D>());   // hit: the box breaks
            game.Do("wait 0.6");
            Assert.False(arrow.activeSelf);                                      // back in the pool

            s = game.Do("click " + Bow, "show");                                  // no arrows: nothing flies
            Assert.False(arrow.activeSelf);
            Assert.Equal("0/5", Text(s, Hud + "/Arrow/ArrowNum"));
        }

        [Fact]
        public void TheTvHitTwicePlaysAVideoAndGivesItsProp()
        {
            using var game = Play();
            GameObject tv = In("TV");
            Assert.Equal(X(78), tv.transform.position.x, 2);                     // at its marker, in the second part too
            Assert.Equal(2.7f, tv.transform.position.y, 2);
            HitFromBelow(game, 78);
            // One hit starts push1_idle. The second jump plays the video, which is logged as a
            // rewarded video event and a gameplay_ADwall line, destroys the TV and leaves a magnet
            // at its x.
            Assert.Equal("push1_idle", tv.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().CurrentAnimation(0));
            game.Do("press jump 0.1", "wait 1.5");
            Assert.True(tv == null);
            Assert.Contains(EngineHost.Log, l => l.Contains("I got RewardedVideoAdRewardedEvent"));
            Assert.Contains(EngineHost.Log, l => l.Contains("gameplay_ADwall"));
            Assert.Equal(1f, Time.timeScale);
            GameObject magnet = In("Prop_Magnet(Clone)");
            Assert.Equal(X(78), magnet.transform.position.x, 2);
            // A third jump takes the magnet and starts its state bar.
            string s = game.Do("press jump 0.1", "wait 0.6", "show");
            Assert.True(Pc.playerInSuckCoinsState);
            Assert.True(Shown(s, Hud + "/PropsState_suckCoin(Clone)"));
        }

        [Fact]
        public void WithoutAVideoReadyThereIsNoTv()
        {
            using var game = Level("1,1", false);
            // When Level is given false, neither the TV nor its spawner exists.
            Assert.Null(In("TV"));
            Assert.Null(In("SpawnTV"));
        }

        [Fact]
        public void TheAdHintShowsWhileThePlayerIsNear()
        {
            using var game = Play();
            GameObject hint = In("TriggerAdTips/AdHint");
            Assert.False(hint.activeSelf);
            // At 74, inside the trigger span 73-79, the hint shows. After the move to 82 it still
            // shows 2.3 s later and is off by 3.5 s.
            Put(game, 74);
            Assert.True(hint.activeSelf);
            Put(game, 82);
            game.Do("wait 2");
            Assert.True(hint.activeSelf);
            game.Do("wait 1.2");
            Assert.False(hint.activeSelf);
        }

        [Fact]
        public void FrameworkBonusesAddToThePlayersTimersAndLives()
        {
            using var game = Play();
            // From 82, 1.6 s of running passes the bonuses at 83-91. Each sets a player timer to
            // 10 s, and Live reads 4.
            Put(game, 82);
            game.Do("press right 1.6", "wait 0.3");
            Assert.Equal(4, Pc.Live);
            Assert.Equal(10f, Pc.TimeGrown);
            Assert.Equal(10f, Pc.TimeFlower);
            Assert.Equal(10f, Pc.TimeMagnet);
            Assert.InRange(Pc.TimeStar, 9f, 10f);                                 // star power runs down
            game.Do("wait 10");
            // After ten seconds the star timer reaches 0, and no Bonus behaviour remains in the
            // part.
            Assert.Equal(0f, Pc.TimeStar);
            Assert.DoesNotContain(Part.GetComponentsInChildren<MonoBehaviour>(), b => b.GetType().Name.StartsWith("Bonus"));
        }

        [Fact]
        public void FruitAndCoinsOpenTheTreasureAtTwenty()
        {
            using var game = Play();
            // The treasure sprite is checked by name: disable at first, close once fruit reaches
            // 20, and open after the hit.
            var treasure = In("CheckPoint/Treasures/Treasure").GetComponent<SpriteRenderer>();
            game.Do("wait 0.1");
            Assert.Equal("treasure_disable", treasure.sprite.name);
            Put(game, 3);
            game.Do("press right 1.5");                                           // coins: 18
            Put(game, 92.5f);
            game.Do("press right 0.4");                                           // fruit: 5
            // Coins and fruit give 18 + 5 = 23, enough for the 20 needed, so the treasure switches
            // from disabled to closed.
            Assert.Equal(23, GameController.Instance.fruit);
            Assert.Null(In("Fruit"));
            Assert.Equal("treasure_close", treasure.sprite.name);
            HitFromBelow(game, 100);
            Assert.Equal("treasure_open", treasure.sprite.name);
            // Opening the treasure spends 20 of the 23, leaving 3, and activates the room's
            // CheckPoint.
            Assert.Equal(3, GameController.Instance.fruit);
            Assert.True(In("CheckPoint").GetComponent<CheckPoint>().activated);
        }

        [Fact]
        public void TheBounceBubblePushesThePlayerHigherAndComesBack()
        {
            using var game = Play();
            Put(game, 104);
            // top is not reset between the two jumps. The first jump stays under 3.3, so a top
            // above 4.5 can only come from the bubble jump.
            float top = 0;
            game.Do("press jump 0.1");
            // Thirty samples, 0.05 s apart, follow 1.5 s of the jump.
            for (int i = 0; i < 30; i++, game.Do("wait 0.05"))
                top = Math.Max(top, Pos.y);
            Assert.InRange(top, 2f, 3.3f);                                       // a plain tap jump
            Put(game, 105.6f);
            game.Do("press jump 0.1");
            for (int i = 0; i < 30; i++, game.Do("wait 0.05"))
                top = Math.Max(top, Pos.y);
            Assert.True(top > 4.5f);
            // The bubble's sprite hides once it is used and shows again 2 s later.
            var bubble = In("Item1").GetComponent<SpriteRenderer>();
            Assert.False(bubble.enabled);
            game.Do("wait 2");
            Assert.True(bubble.enabled);                                         // back after respawnTime (3 s)
        }

        [Fact]
        public void PowerUpBarsEmptyOverTheirTime()
        {
            using var game = Play();
            Put(game, 49);
            string s = game.Do("press right 0.4", "show");
            // The magnet is taken at 49. After 3 s its fill must have dropped by at least 0.3 and
            // still be above 0.1.
            float full = Fill(s, "PropsState_suckCoin");
            s = game.Do("wait 3", "show");
            float later = Fill(s, "PropsState_suckCoin");
            Assert.InRange(later, 0.1f, full - 0.3f);                            // 10 s magnet
            Put(game, 55.5f);
            s = game.Do("press right 0.4", "wait 1", "show");
            // The shield bar starts while the magnet bar keeps falling.
            float shield = Fill(s, "PropsState");
            Assert.True(Fill(s, "PropsState_suckCoin") < later);
            s = game.Do("wait 3.5", "show");
            Assert.True(Fill(s, "PropsState") < shield);                         // 5 s shield
            // At most 11.6 s have now passed since the magnet and 7.9 s since the shield, past
            // both spans, so both bars are gone.
            s = game.Do("wait 3", "show");
            Assert.False(Shown(s, Hud + "/PropsState(Clone)"));
            Assert.False(Shown(s, Hud + "/PropsState_suckCoin(Clone)"));
        }

        [Fact]
        public void EffectsArePooledUnderEffectsAndReturnAfterUse()
        {
            using var game = Play();
            Transform effects = GameObject.Find("Effects").transform;
            int Count(string name) => effects.Cast<Transform>().Count(t => t.name == name + "(Clone)");
            // These are counts of prewarmed clones under Effects at level start: five each of
            // three kinds, two each of dingCoin and eatBigCoin, and at least ten across the
            // remaining five.
            Assert.Equal(5, Count("woodAppare"));
            Assert.Equal(5, Count("fakeCaoduo"));
            Assert.Equal(5, Count("TouchEnemy"));
            Assert.Equal(2, Count("dingCoin"));
            Assert.Equal(2, Count("eatBigCoin"));
            Assert.True(Count("coinGet") + Count("eatMidCoin") + Count("EatConEffects") + Count("RunEffect") + Count("luodiEffect") >= 3 + 3 + 2 + 1 + 1);

            Put(game, 39);
            // A jump under the bone block at 39 raises one dingCoin at the block's x and at y 3.5.
            // It goes inactive within half a second.
            game.Do("press jump 0.1", "wait 0.1");
            GameObject ding = effects.Cast<Transform>().Single(t => t.name == "dingCoin(Clone)" && t.gameObject.activeSelf).gameObject;
            Assert.Equal(new Vector3(X(39), 3.5f, 0), ding.transform.position);
            game.Do("wait 0.5");
            Assert.False(ding.activeSelf);                                       // returned to the pool

            Put(game, 7.5f);
            string s = game.Do("press right 0.5", "show");                        // the middle coin
            // A middle coin shows an x3 popup and activates an eatMidCoin clone. The popup is gone
            // 1.1 s later.
            Assert.Equal("x3", Text(s, "Canvas/coinGet(Clone)/consNum"));
            Assert.Contains(effects.Cast<Transform>(), t => t.name == "eatMidCoin(Clone)" && t.gameObject.activeSelf);
            Assert.False(Shown(game.Do("wait 1.1", "show"), "Canvas/coinGet(Clone)"));   // the popup goes once it has risen
        }

        [Fact]
        public void EachCoinEatenInARowHasItsOwnSparkle()
        {
            using var game = Play();
            Put(game, 3);
            game.Do("press right 1.2");
            Transform effects = GameObject.Find("Effects").transform;
            // The three coins at 5-7 each leave their own active EatConEffects clone at the same
            // moment, rather than sharing one sparkle.
            Assert.Equal(3, effects.Cast<Transform>().Count(t => t.name == "EatConEffects(Clone)" && t.gameObject.activeSelf));
        }

        [Fact]
        public void AWorldTipTypesItselfOutAndHidesAfterThePlayerLeaves()
        {
            using var game = Play();
            // The tip's panel and icon start hidden, with empty text.
            GameObject panel = In("GuideTips_blocks/TextPanel"), icon = In("GuideTips_blocks/Icon");
            TextMesh text = panel.GetComponentInChildren<TextMesh>(true);
            Assert.False(panel.activeSelf);
            Assert.Equal("", text.text);
            // At 12.5, near the tip at 13, the panel opens. 1.6 s later the whole line has been
            // typed out and the icon shows.
            Put(game, 12.5f);
            Assert.True(panel.activeSelf);
            game.Do("wait 1.6");
            Assert.Equal("Jump and hit the blocks from below", text.text);
            Assert.True(icon.activeSelf);
            // After the move to 16, the panel and icon hide within 3.5 s.
            Put(game, 16);
            game.Do("wait 3.2");
            Assert.False(panel.activeSelf);
            Assert.False(icon.activeSelf);
        }

        [Fact]
        public void APausingTipStopsTheGameUntilATap()
        {
            using var game = Play();
            // Running from 46 into the tip at 48 freezes time and control. The player's x is
            // unchanged after a second, and a tap restores both.
            Put(game, 46);
            string s = game.Do("press right 0.5", "show");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("Pick up arrows, then tap the bow button to shoot", Text(s, "Canvas/UI/GuideTips/Mask/Text"));
            Assert.Contains("ui Canvas/UI/GuideTips/Mask/Icon sprite=GuideTips_arrows", s);
            Assert.False(Pc.canControl);
            float x = Pos.x;
            s = game.Do("wait 1", "show");
            Assert.Equal(x, Pos.x);
            s = game.Do("tap", "show");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Pc.canControl);
            Assert.False(Shown(s, "Canvas/UI/GuideTips/Mask"));
            Assert.Contains(EngineHost.Log, l => l.Contains("CustonFullary: Icon"));   // level 1-1 reports the tip
        }

        // Rules
        [Fact]
        public void Rule_ABigCoinWithoutASlotDigitCountsNothing()
        {
            using var game = Play();
            var coin = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("FinishedObjects/bigCons"));   // as ObjectsMakerScripts names it
            // The coin is named without a slot digit. Eaten at local 30, it is destroyed, yet the
            // HUD count stays 0 while fruit reads 10.
            coin.name = "bigCons";
            coin.transform.position = new Vector3(X(30), 0.65f, 0);
            Put(game, 28);
            string s = game.Do("press right 0.5", "show");
            Assert.True(coin == null);
            Assert.Equal("0", Text(s, Hud + "/ConsGet/Text"));
            Assert.Equal(10, GameController.Instance.fruit);
        }

        [Fact]
        public void Rule_HeartsStopAtThreeAndAMushroomOnABigPlayerPaysFiveCoins()
        {
            using var game = Play();
            // Hearts are already at 3, so eating the heart from block 21 leaves 3.
            Pc.ChangeHP = 3;
            HitFromBelow(game, 21);
            Put(game, 20.5f, 3.7f);
            game.Do("press right 0.3");
            Assert.Equal(3, Pc.ChangeHP);

            // With the player marked as grown, a MushroomEvent pays 5 coins with an x5 popup and
            // no pause.
            Pc.isScaleChange = true;
            EventManager.TriggerEvent("MushroomEvent", null);
            string s = game.Show();
            Assert.Equal("5", Text(s, Hud + "/ConsGet/Text"));
            Assert.Equal("x5", Text(s, "Canvas/coinGet(Clone)/consNum"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void Rule_ASecondShieldRestartsTheTimer()
        {
            using var game = Play();
            Put(game, 55.5f);
            // The first shield is about 3 s old when Player_Wudi starts a second one.
            game.Do("press right 0.4", "wait 3");
            Pc.Player_Wudi();
            // At most 6.4 s after the first pickup, past its 5 s span, the shield still holds and
            // only one state bar exists. 2.2 s later, about 5.2 s after the second shield, it
            // ends.
            game.Do("wait 3");
            Assert.True(Pc.playerwudi);
            Assert.Single(GameObject.Find(Hud).transform.Cast<Transform>(), t => t.name == "PropsState(Clone)");
            game.Do("wait 2.2");
            Assert.False(Pc.playerwudi);
        }
    }
}
