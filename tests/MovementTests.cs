// The movement jobs: one short test each, started the way
// the example starts a level and driven with the example's commands; then the rules those jobs rest on.
// Level 1-1 is Startarea_forest at x -6, Forest_1 at 0 (one-way platform x 6.5-9.5, ceiling x 12-15, slope and step
// x 18-26, ledge x 30-40 top 3, hanging wall x 42-43 from y 1.8, block row x 47-50, shoes at 56), Forest_2 at 65,
// Endarea_forest after it, and the bonus strip (Run_1..Run_3, twice, in random order) from x 500.
using System;
using System.Globalization;
using System.Linq;
using BaseFramework;
using GameFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class MovementTests
    {
        /// <summary>
        /// Scene path of the reward chest panel; the chest tests build their button, skip, continue
        /// and icon paths by appending to it.
        /// </summary>
        const string Chest = "Canvas/RewardAds/Daoju2";

        /// <summary>
        /// Found again on every access rather than cached, so it always reads the camera of
        /// whichever scene the current test loaded.
        /// </summary>
        static Transform Cam => GameObject.Find("Main Camera").transform;

        /// <summary>The player as show prints it: x, y, state.</summary>
        static (float x, float y, string state) P(string show)
        {
            // Value gives the player entry of show, such as "x=-2.00 y=0.65 state=Stand hp=1";
            // split on spaces its fields come in the order x, y, state, hp.
            string[] w = Value(show, "player").Split(' ');
            // Substring(2) drops the "x=" or "y=" prefix, so "x=-2.00" parses to -2;
            // InvariantCulture keeps the decimal point meaning the same under any machine locale.
            float F(string s) => float.Parse(s.Substring(2), CultureInfo.InvariantCulture);
            // Substring(6) drops "state=", so "state=Stand" yields "Stand"; the hp field is not
            // read.
            return (F(w[0]), F(w[1]), w[2].Substring(6));
        }

        /// <summary>Walks into the shoes of Forest_1 and waits out the interlude and 3-2-1-go: the bonus run has begun.</summary>
        static void EnterBonus(Harness game)
        {
            // Two units short of the shoes at x 56, at 0.65, the standing height on ground level
            // used throughout these tests.
            Put(54, 0.65f);
            // Half a second at 6 units a second covers about 3 units, enough to reach x 56; every
            // caller acts straight after this, so a shorter wait would leave them inside the
            // countdown.
            game.Do("press right 0.5", "wait 2.5");
        }

        [Fact]
        public void TheLevelIsBuiltFromItsPartsEndToEnd()
        {
            using var game = Play();
            // Parent of the placed level parts; the bonus strip is counted among its direct
            // children below.
            Transform maps = GameObject.Find("Maps").transform;
            Assert.Equal(-6f, Part("Startarea_forest").position.x);
            Assert.Equal(0f, Part("Forest_1").position.x);
            Assert.Equal(65f, Part("Forest_2").position.x);          // 68 wide, 3 units overlap
            Transform end = Part("Endarea_forest");
            float width2 = Part("Forest_2").Find("GroundAndWall").GetComponent<CreativeSpore.SuperTilemapEditor.Tilemap>().MapBounds.size.x;
            // With Forest_2 68 wide this expects 65 + 68 - 3 + 3 = 133 for the end area.
            Assert.Equal(65f + width2 - 3 + 3, end.position.x);       // each part 3 units into the one before
            // Run_1 to Run_3 placed twice gives six; the x >= 500 filter counts only copies on the
            // bonus strip.
            Assert.Equal(6, maps.Cast<Transform>().Count(t => t.name.StartsWith("Run_") && t.position.x >= 500));
            Assert.NotNull(Cam.Find("Bac1"));
            Assert.NotNull(Cam.Find("Fore1(Clone)"));
            Assert.NotNull(GameObject.Find("BlockStand3 1"));         // Spawnbigjump's block row

            string s = game.Do("show");
            // The pattern pins the start at x -2, y between 0.60 and 0.69 and one heart, accepting
            // either Stand or Run.
            Assert.Matches(@"^x=-2\.00 y=0\.6\d state=(Stand|Run) hp=1$", Value(s, "player"));

            // The end area holds the finish: walking into it wins the level.
            Transform finish = end.GetComponentInChildren<GameOver>().transform;
            // 1.5 units short of the finish at ground height; a half-second press covers about 3
            // units, enough to walk into it.
            Put(finish.position.x - 1.5f, 0.65f);
            game.Do("press right 0.5");
            Assert.True(Pc.isGameWin);
        }

        [Fact]
        public void TheRunStartsASecondAfterTheLevelAndAfter321GoInRunMode()
        {
            // Built directly rather than through Play, so the level choice and scene load below
            // happen one step at a time under the test's control.
            using var game = new Harness(("isFirstPlay", 1));
            game.Do("wait 0.5");
            UiManager._instance.PlayLevels("1,1", false);
            SceneManager.LoadScene(1);
            string s = game.Do("wait 0.5", "show");
            // Exact comparison: any change to the spawn point, the hold height or the held state
            // fails here.
            Assert.Equal("x=-2.00 y=3.00 state=Fall hp=1", Value(s, "player"));   // held at the start until the run starts
            // This brings the total to 2 s after the load, past the one-second start the test
            // names.
            s = game.Do("wait 1.5", "show");
            Assert.Matches("Run|Stand", P(s).state);
            Assert.Contains("sound gamebgm01 loop", s);
            s = game.Do("press right 0.5", "show");
            // From x -2, half a second at 6 units a second reaches about 1, so anything past 0.5
            // shows the controls respond.
            Assert.True(P(s).x > 0.5f);
        }

        [Fact]
        public void ALevelOpenedInRunModeCountsDown321GoThenAutoRuns()
        {
            using var game = new Harness(("isFirstPlay", 1));
            game.Do("wait 0.5");
            UiManager._instance.PlayLevels("1,1", false);
            // Set before the load so the level opens in run mode; later tests read the same value
            // as 1 on the bonus run and 2 back in the level.
            UiManager.model = 1;
            SceneManager.LoadScene(1);
            Image anim = GameObject.Find(Hud + "/StartAnim").GetComponent<Image>();
            string seen = "";
            // Polls in 0.05 s steps for at most 5 s, stopping once Run begins; the
            // null-conditionals cover frames before the state machine exists.
            for (int i = 0; i < 100 && Pc.fsm?.CurrentState?.ID != StateID.Run; i++)
            {
                game.Do("wait 0.05");
                // A name is appended only when it differs from the last one added, so a digit held
                // over many frames counts once and "3", "2", "1", "Go" build "321Go".
                if (anim.sprite != null && !seen.EndsWith(anim.sprite.name))
                    seen += anim.sprite.name;
            }
            Assert.Equal("321Go", seen);
            float x = Pos.x;
            game.Do("wait 0.5");
            // At 8 units a second half a second is 4 units; the 3.5 to 6.5 range allows for frame
            // timing.
            Assert.InRange(Pos.x - x, 3.5f, 6.5f);                    // 8 units a second, no button pressed
        }

        [Fact]
        public void TheChestPausesTheStartAndAnAdGivesAStartingBonus()
        {
            // Level 1-3 with stored records for 1-1 and 1-2; the last rule test opens the same
            // setup through Level with false and sees no chest.
            using var game = Play("1,3", ("1,1", "True,10,0,0"), ("1,2", "True,10,0,0"));
            string s = game.Do("show");
            Assert.True(Shown(s, Chest + "/Button/treasurechests"));
            Assert.False(Shown(s, "EasyTouchControlsCanvas"));
            Assert.True(UICountDown._Instance.GetPause());

            // The 0.6 s wait after the click lets the reward be granted before the panel is read.
            s = game.Do("click " + Chest + "/Button", "wait 0.6", "show");
            Assert.True(Reward.hasStartReward);
            Assert.False(Shown(s, Chest + "/Skip"));
            Assert.True(Shown(s, Chest + "/continue"));
            // The icon text and reward type are kept now, before continue closes the panel, so the
            // HUD can be checked against them afterwards.
            string reward = Text(s, Chest + "/Icon/Text");
            Reward.RewardType type = Reward.startRewardType;

            s = game.Do("click " + Chest + "/continue", "show");
            Assert.False(Shown(s, Chest));
            Assert.True(Shown(s, "EasyTouchControlsCanvas"));
            Assert.False(UICountDown._Instance.GetPause());
            // Each reward type lands in its own HUD spot: coins in the coin counter, arrows as the
            // left side of the "n/m" arrow count, otherwise extra seconds on the timer, so a
            // reward of 10 expects 220 + 10 = 230.
            if (type == Reward.RewardType.coin) Assert.Equal(reward, Text(s, Hud + "/ConsGet/Text"));
            else if (type == Reward.RewardType.arrow) Assert.StartsWith(reward + "/", Text(s, Hud + "/Arrow/ArrowNum"));
            else Assert.Equal(220 + int.Parse(reward), (int)UICountDown._Instance.GetNestTime());
        }

        [Fact]
        public void RightRunsAtSixUnitsASecondAndLettingGoStands()
        {
            using var game = Play();
            var start = P(game.Do("show"));
            // One second at 6 units a second is about 6; 5.5 to 6.2 leaves room for the run
            // getting under way and frame steps.
            var run = P(game.Do("press right 1", "show"));
            Assert.InRange(run.x - start.x, 5.5f, 6.2f);
            var stand = P(game.Do("wait 0.3", "show"));
            Assert.Equal("Stand", stand.state);
            // At most 0.2 units of drift in the 0.3 s after release, so letting go stops the
            // player almost at once.
            Assert.InRange(stand.x - run.x, 0f, 0.2f);
            var left = P(game.Do("press left 0.5", "show"));
            // Half a second left at 6 units a second is about 3 units, hence the 2.5 bound.
            Assert.True(left.x < stand.x - 2.5f);
            Assert.True(Pc.transform.localScale.x < 0);              // turned to face left
        }

        [Fact]
        public void ATapJumpsAboutTwoUnitsAndHoldingJumpsHigher()
        {
            using var game = Play();
            // Ground height is read once before either jump; both peaks are measured from it.
            float ground = Pos.y;
            float tap = Peak(game, "press jump 0.05", 1.2f) - ground;
            Assert.InRange(tap, 1.7f, 2.6f);
            // The 0.7 s hold must reach 5 to 5.7, more than twice the tap's 1.7 to 2.6.
            float held = Peak(game, "press jump 0.7", 1f) - ground;
            Assert.InRange(held, 5f, 5.7f);
            // A further second must see the player back on the ground.
            Assert.Contains("state=Stand", game.Do("wait 1", "show"));
        }

        [Fact]
        public void JumpingFromTheBlockRowIsABigJumpTenUnitsAhead()
        {
            using var game = Play();
            Put(48.5f, 0.65f);                                        // on the row of BackOrForward blocks
            game.Do("wait 0.3");
            // After 0.3 s on the row the special-block flag is set; the big jump uses it up, as
            // the check after landing shows.
            Assert.True(Pc.hasUseSpecialBlock);
            // Jumping while the flag is set gives BigJump instead of an ordinary Jump.
            string s = game.Do("press jump 0.05", "show");
            Assert.Equal("BigJump", P(s).state);
            s = game.Do("wait 1.5", "show");
            // From x 48.5 this is 9 to 11.5 units ahead.
            Assert.InRange(P(s).x, 57.5f, 60f);
            Assert.False(Pc.hasUseSpecialBlock);
        }

        [Fact]
        public void FallingBesideAWallSlidesDownItSlowly()
        {
            using var game = Play();
            Put(38, 3.65f);                                           // on the ledge; the hanging wall is 4 units right
            // 0.7 s at 6 units a second covers about 4.2 units, carrying the player off the ledge
            // end at 40 and against the wall at 42.
            game.Do("press right 0.7");
            string s = game.Do("wait 0.3", "show");
            Assert.Equal("Slider", P(s).state);
            float y = P(s).y;
            s = game.Do("wait 0.2", "show");
            // At 3 units a second, 0.2 s of sliding is 0.6 units; the range allows 0.45 to 0.75.
            Assert.InRange(y - P(s).y, 0.45f, 0.75f);                // slide_speed 3
            s = game.Do("wait 1", "show");
            Assert.Matches("Stand|Run", P(s).state);
            // Precision 1 compares to one decimal place, so the player must be back at ground
            // standing height.
            Assert.Equal(0.65f, P(s).y, 1);
        }

        [Fact]
        public void JumpWhileSlidingKicksOffTheWall()
        {
            using var game = Play();
            Put(38, 3.65f);
            // The same approach as the slide test, ending against the hanging wall.
            game.Do("press right 0.7", "wait 0.3");
            Assert.Equal(StateID.Slider, Pc.state);
            var wall = P(game.Do("show"));
            string s = game.Do("press jump 0.05", "show");
            Assert.Equal("LeftJump", P(s).state);
            s = game.Do("wait 0.15", "show");
            // 0.15 s after the kick the player must be over half a unit away from the wall and
            // half a unit higher.
            Assert.True(P(s).x < wall.x - 0.5f);
            Assert.True(P(s).y > wall.y + 0.5f);
            Assert.True(Pc.transform.localScale.x < 0);
        }

        [Fact]
        public void JumpingAtALedgePullsThePlayerUpOntoIt()
        {
            using var game = Play();
            // Half a unit before the ledge face at x 30.
            Put(29.5f, 0.65f);
            game.Do("press right 0.2");                               // against the ledge, facing right
            bool climbed = false;
            game.Do("press jump 0.15");
            // Climb may last only a few frames, so it is sampled every 0.05 s for 2 s and
            // remembered once seen.
            for (int i = 0; i < 40; i++)
            {
                game.Do("wait 0.05");
                climbed |= Pc.state == StateID.Climb;
            }
            Assert.True(climbed);
            var p = P(game.Do("wait 1", "show"));
            // Ledge top 3 plus the 0.65 standing height gives 3.65.
            Assert.Equal(3.65f, p.y, 1);                              // standing on the ledge top (3)
            // Just inside the ledge's left edge at 30.
            Assert.InRange(p.x, 30f, 30.5f);
        }

        [Fact]
        public void BeingPoppedByAMonsterBouncesThePlayerUp()
        {
            using var game = Play();
            // The tap then 0.75 s passes the top of the jump, leaving the player in Fall, one of
            // the states a pop acts on.
            game.Do("press jump 0.05", "wait 0.75");                  // past the top of a jump: falling
            Assert.Equal(StateID.Fall, Pc.state);
            float y = Pos.y;
            // Called directly; the state is checked straight after, with no frame passing.
            Pc.PopByMonster();
            Assert.Equal(StateID.PopByMonster, Pc.fsm.CurrentState.ID);
            // The bounce must lift the player more than 1.2 units above the height at the pop
            // within 0.6 s.
            Assert.True(Peak(game, "wait 0.02", 0.6f) > y + 1.2f);
            Assert.Contains("state=Stand", game.Do("wait 1.5", "show"));
        }

        [Fact]
        public void AHeadBumpUnderTheCeilingEndsTheJump()
        {
            using var game = Play();
            // Under the ceiling that spans x 12 to 15.
            Put(13.5f, 0.65f);
            game.Do("wait 0.2");
            // The same half-second jump peaks below 1.5 here but must pass 4.5 in the open at x 3.
            float bumped = Peak(game, "press jump 0.5", 0.8f);
            Assert.True(bumped < 1.5f);                               // the ceiling's underside is at 2
            // x 3 lies before the one-way platform at 6.5, with nothing overhead.
            Put(3, 0.65f);
            game.Do("wait 0.2");
            Assert.True(Peak(game, "press jump 0.5", 0.8f) > 4.5f);  // the same jump in the open
        }

        [Fact]
        public void OnABonusRunTheSlopeCarriesTheRunnerUpTheHill()
        {
            using var game = Play();
            // Run_1 lies on the bonus strip; the player is put there directly without going
            // through the shoes.
            Transform slope = Part("Run_1").Find("SlopeUp");
            Put(slope.position.x - 4, 0.65f);
            UiManager.model = 1;
            // Run mode and the Run state are set by hand, so no countdown is waited for.
            Pc.fsm.Start(StateID.Run);
            game.Do("wait 1.2");
            // From 4 units before the slope, 1.2 s at 8 units a second is about 9.6 units, enough
            // to pass slope x + 4.
            Assert.True(Pos.x > slope.position.x + 4);               // past the hill's face (x +2.25) and on top
            Assert.True(Pos.y > 1.5f);
        }

        [Fact]
        public void JumpingUpThroughTheOneWayPlatformLandsOnIt()
        {
            using var game = Play();
            // Under the one-way platform spanning x 6.5 to 9.5.
            Put(8, 0.65f);
            string s = game.Do("press jump 0.2", "wait 1.5", "show");
            // Platform top 2.2 plus the 0.65 standing height gives 2.85.
            Assert.Equal(2.85f, P(s).y, 1);                           // on the platform top (2.2)
            Assert.Equal("Stand", P(s).state);
            // From x 8 half a second right is about 3 units, past the platform end at 9.5.
            s = game.Do("press right 0.5", "wait 1", "show");        // walks off its end
            Assert.Equal(0.65f, P(s).y, 1);
        }

        [Fact]
        public void TheShoesTakeThePlayerToTheBonusRunAfter321Go()
        {
            using var game = Play();
            Put(54, 0.65f);
            string s = game.Do("press right 0.5", "show");
            // The move happens within the same half-second press: the player is already at the
            // strip's start.
            Assert.InRange(P(s).x, 500f, 504f);
            Assert.True(Shown(s, "EasyTouchControlsCanvas_forJump"));
            Assert.False(Shown(s, "EasyTouchControlsCanvas"));
            Assert.False(Shown(s, Hud + "/Pause"));
            Assert.NotNull(Cam.Find("Bac_run"));
            Assert.Null(Cam.Find("Bac1"));
            // The used shoes are gone from Forest_1; the re-entry test below must create a new
            // pair from Resources.
            Assert.Null(GameObject.Find("Maps/Forest_1(Clone)/Props_Run"));

            string seen = "";
            // Polls up to 3 s until run mode switches on; the countdown object may be absent on
            // some frames, hence the null checks.
            for (int i = 0; i < 60 && UiManager.model != 1; i++)
            {
                Image go = GameObject.Find("Canvas/321go(Clone)")?.GetComponent<Image>();
                if (go != null && go.sprite != null && !seen.EndsWith(go.sprite.name)) seen += go.sprite.name;
                game.Do("wait 0.05");
            }
            Assert.Equal("321", seen);                                // then "go" and the run, in the same frame
            s = game.Do("wait 0.1", "show");
            Assert.Equal("Run", P(s).state);
            Assert.Contains("sound boundxbgm loop", s);
        }

        [Fact]
        public void TheBonusRunnerRunsByItselfAndATapJumps()
        {
            using var game = Play();
            EnterBonus(game);
            Put(Part("Run_1").position.x + 1, 0.65f);                 // on flat ground, 11 units before a pit
            Pc.fsm.Start(StateID.Run);
            // Speed is measured from 0.2 s to 0.7 s; half a second at 8 to 10 units a second is 4
            // to 5, widened to 3.8 to 6.
            var a = P(game.Do("wait 0.2", "show"));
            var b = P(game.Do("wait 0.5", "show"));
            Assert.InRange(b.x - a.x, 3.8f, 6f);                     // 8 to 10 units a second
            // In the bonus run a tap alone jumps; no jump button is pressed.
            string s = game.Do("tap", "show");
            Assert.Equal("Jump", P(s).state);
            // The peak is compared with b, the height just before the tap.
            Assert.True(Peak(game, "wait 0.02", 0.5f) > b.y + 1.5f);
        }

        [Fact]
        public void TheBonusTimerRunsOutAndEndsTheRun()
        {
            using var game = Play();
            EnterBonus(game);
            Transform wall = Part("Run_2").Find("GroundAndWall/LowWall");
            Put(wall.position.x - 1.5f, 0.65f);                       // held up by the low wall: safe until the time is up
            string s = game.Do("wait 1", "show");
            // Contains matches the text as written, so a fill printed as 0.95 also passes.
            Assert.Contains(Hud + "/Time/Bonus/Image fill=0.9", s);
            Assert.False(Shown(s, Hud + "/Time/Text"));
            s = game.Do("wait 24", "show");                         // 20 s, then the fall-out animation
            Assert.Equal(2, UiManager.model);
            Assert.InRange(P(s).x, 54f, 57f);                         // back where the shoes were
            Assert.True(Shown(s, Hud + "/Time/Text"));
            Assert.Equal("5", Value(s, "lives"));                     // a bonus run costs no life
        }

        [Fact]
        public void AHitOnTheBonusRunCostsItsOnlyHeartAndEndsIt()
        {
            using var game = Play();
            EnterBonus(game);
            string s = game.Do("key T", "show");                      // the debug hit: OnPlayerDie(null)
            // The bonus run shows a single heart, and the hit takes it away.
            Assert.False(Shown(s, Hud + "/HP/HP_1"));
            // Four seconds cover the end of the run and the move back; model 2 marks the normal
            // level again.
            s = game.Do("wait 4", "show");
            Assert.Equal(2, UiManager.model);
            Assert.True(Shown(s, Hud + "/HP/HP_1"));                  // the level's hearts again
            Assert.InRange(P(s).x, 54f, 57f);
        }

        [Fact]
        public void TheEndGateReturnsThePlayerToTheLevel()
        {
            using var game = Play();
            EnterBonus(game);
            // The gate is found as a component inside Run_3, so its x comes from the scene, not a
            // fixed number.
            Transform gate = Part("Run_3").GetComponentInChildren<RunModel_EndScript>().transform;
            Put(gate.position.x - 3, 0.65f);
            // Model switches to 2 within this half-second, but the move back to the shoes takes
            // another 0.5 s, checked next.
            string s = game.Do("tap", "wait 0.5", "show");
            Assert.Equal(2, UiManager.model);
            s = game.Do("wait 0.5", "show");
            Assert.InRange(P(s).x, 54f, 57f);
            Assert.True(Shown(s, "EasyTouchControlsCanvas"));
            Assert.False(Shown(s, "EasyTouchControlsCanvas_forJump"));
            Assert.True(Shown(s, Hud + "/Pause"));
            Assert.NotNull(Cam.Find("Bac1"));
            Assert.Null(Cam.Find("Bac_run"));
            s = game.Do("press right 0.5", "show");
            // The normal controls respond again: a press carries the player past x 57, beyond
            // where the shoes stood.
            Assert.True(P(s).x > 57);
        }

        [Fact]
        public void TheBonusRunCanBeEnteredAgainWithFullTimeAndHearts()
        {
            using var game = Play();
            EnterBonus(game);
            // The first run is ended by a hit, and the 4 s wait covers the move back, as in the
            // heart test.
            game.Do("key T", "wait 4");                               // first run over
            Assert.Equal(2, UiManager.model);
            // A fresh shoes prefab is placed 2 units ahead and 0.35 above the player, since the
            // level's own pair was used up.
            var shoes = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("FinishedObjects/Props_Run"));
            shoes.transform.position = Pos + new Vector3(2, 0.35f, 0);
            string s = game.Do("press right 0.5", "wait 2.5", "show");
            Assert.Equal(1, UiManager.model);
            Assert.NotNull(Cam.Find("Bac_run"));
            Assert.True(Shown(s, Hud + "/HP/HP_1"));
            // The second entry must leave no log line naming CameraController.
            Assert.DoesNotContain(EngineHost.Log, l => l.Contains("CameraController"));
            s = game.Do("wait 1", "show");
            Assert.Contains(Hud + "/Time/Bonus/Image fill=0.9", s);  // 19 of 20 s left, not timed out
        }

        [Fact]
        public void BackgroundsScrollWithThePlayer()
        {
            using var game = Play();
            Transform hills = Cam.Find("Bac1/Hills");
            // Both scrollers are read through their renderer's texture offset, the far hills and
            // the foreground clone.
            Scroll_Mapping far = hills.GetComponent<Scroll_Mapping>();
            Scroll_Mapping fore = Cam.Find("Fore1(Clone)").GetComponent<Scroll_Mapping>();
            Transform cloud = hills.Find("Cloud");
            float Off(Scroll_Mapping m) => m.GetComponent<Renderer>().material.mainTextureOffset.x;
            float hills0 = Off(far), fore0 = Off(fore), x = Pos.x;
            game.Do("press right 0.5");
            float moved = Pos.x - x;
            // Worked: moving 3 units gives 3 x 0.15 x 0.3 = 0.135 of offset for the hills and 3 x
            // 0.15 = 0.45 for the foreground.
            Assert.Equal(moved * 0.15f * 0.3f, Off(far) - hills0, 3);            // ScrollSpeed 0.3
            Assert.Equal(moved * 0.15f, Off(fore) - fore0, 3);                    // ScrollSpeed 1
            // With a hills offset of 0.135 the cloud sits at 2 + 1.35 = 3.35; a value past 5 wraps
            // by 10, so 5.5 becomes -4.5.
            float cloudX = 2 + Off(far) * 10;                                     // ScrollFire: start x + offset x 10, wrapped at 5
            Assert.Equal(cloudX > 5 ? cloudX - 10 : cloudX, cloud.localPosition.x, 2);
        }

        [Fact]
        public void TheLevelTimerCountsDownShowsTheLastSecondsAndKillsAtZero()
        {
            using var game = Play();
            string s = game.Do("show");
            // The HUD time text is a whole number of seconds.
            int t0 = int.Parse(Text(s, Hud + "/Time/Text"));
            Assert.InRange(t0, 196, 200);                              // LimitedTime 200 + NormalTime 0
            s = game.Do("wait 2", "show");
            // Two seconds later it must have dropped by 1 to 3.
            Assert.InRange(int.Parse(Text(s, Hud + "/Time/Text")), t0 - 3, t0 - 1);

            // Passes the difference between 10 and the time left, e.g. -187.4 when 197.4 remain,
            // leaving 10 s, so 1.05 s later 8 or 9 is expected.
            UICountDown._Instance.AddTime(10 - UICountDown._Instance.GetNestTime());
            s = game.Do("wait 1.05", "show");
            string left = Text(s, Hud + "/Time/Text");
            Assert.InRange(int.Parse(left), 8, 9);
            Assert.Contains(Hud + "/Time/Count sprite=" + left, s);             // the big last-seconds digit
            // Ten more seconds take the clock past zero.
            s = game.Do("wait 10", "show");
            Assert.True(UICountDown._Instance.die4CountTime);
            Assert.False(Pc.alive);
            // Lives drop from 5 to 4, stored as a string in PlayerPrefs.
            Assert.Equal("4", PlayerPrefs.GetString("Current_Life"));
        }

        // Rules the jobs rest on.
        [Fact]
        public void Rules_FallsAreCappedAtTenUnitsASecond()
        {
            using var game = Play();
            // From y 30, falling no faster than about 10 units a second for 2 s keeps the player
            // above 8.
            Put(-2, 30);
            game.Do("wait 2");                                        // 19.6 units a second without the cap
            Assert.True(Pc.GetComponent<Rigidbody2D>().velocity.y >= -10.5f);
            Assert.True(Pos.y > 8);
        }

        [Fact]
        public void Rules_ALedgeIsClimbedOnlyFacingIt_AndAMonsterPopsOnlyAFallingSlidingOrRunningPlayer()
        {
            using var game = Play();
            // Right by the ledge face at x 30.
            Put(29.675f, 0.65f);
            // A 0.05 s press only turns the player, leaving the ledge behind.
            game.Do("press left 0.05");                               // faces left
            Put(29.675f, 4.5f);                                       // drops past the climb point, back to the ledge
            // Checked every 0.05 s for 1 s, so even a one-frame climb fails the test.
            for (int i = 0; i < 20; i++)
            {
                game.Do("wait 0.05");
                Assert.NotEqual(StateID.Climb, Pc.state);
            }
            // The player ends on the ground at 0.65, not on the ledge top at 3.65.
            Assert.Equal(0.65f, Pos.y, 1);

            Put(3, 0.65f);
            // 0.3 s into a held jump the player is still rising in Jump, a state the pop leaves
            // unchanged.
            game.Do("press jump 0.3");
            Assert.Equal(StateID.Jump, Pc.state);
            Pc.PopByMonster();
            Assert.Equal(StateID.Jump, Pc.state);
        }

        [Fact]
        public void Rules_AWallJumpOutOfAMonsterPopWhileRunningTakesBackTheForceItAdded()
        {
            using var game = Play();
            Put(28.5f, 0.65f);
            // Held through the wait and released only after the pop, so the pop lands while
            // running.
            ETCInput.SetButton("right", true);                        // running at the ledge: gravity scale 2
            game.Do("wait 0.4");
            Pc.PopByMonster();
            ETCInput.SetButton("right", false);
            game.Do("wait 0.1", "press jump 0.05");
            bool jumped = false;
            // Samples every 0.02 s for up to 0.6 s, stopping once the wall jump has been seen and
            // the player is falling again.
            for (int i = 0; i < 30 && !(jumped && Pc.state == StateID.Fall); i++)
            {
                jumped |= Pc.state == StateID.LeftJump;
                game.Do("wait 0.02");
            }
            Assert.True(jumped);
            // The ConstantForce2D must be back at zero; a force left behind by the pop would keep
            // pushing the player after the wall jump.
            Assert.Equal(Vector2.zero, Pc.GetComponent<ConstantForce2D>().force);
        }

        [Fact]
        public void Rules_TheBlockJumpStateRunsOnlyOnceLandedAndATapAtAWallJumpsOffIt()
        {
            using var game = Play();
            // Run twice, so the second pass shows the block jump also works when repeated.
            for (int jump = 0; jump < 2; jump++)
            {
                Put(48.5f, 0.65f);                                    // on the block row: thrown up by its force
                game.Do("wait 0.3");
                // Forced to NoneState while the row throws the player up; the state must not move
                // on until landing.
                Pc.fsm.PerformTransition(Transition.StandToNoneState);
                game.Do("wait 0.4");
                Assert.Equal(StateID.NoneState, Pc.state);            // still in the air
                Assert.True(Pos.y > 2);
                // 2.5 s lets the player come down and pass through to Stand.
                game.Do("wait 2.5");
                Assert.Equal(StateID.Stand, Pc.state);                // landed: on to the run, then standing
            }

            Put(29.5f, 0.65f);
            game.Do("press right 0.2", "wait 0.2");                  // against the ledge, facing right
            // Forced into NoneState against the ledge face, a tap must still kick off it as
            // LeftJump.
            Pc.fsm.PerformTransition(Transition.StandToNoneState);
            game.Do("wait 0.1", "press jump 0.05");
            Assert.Equal(StateID.LeftJump, Pc.state);
        }

        [Fact]
        public void Rules_NoChestOnLevel11OrWithoutAReadyAd()
        {
            // Level 1-1 never shows the chest.
            using (var game = Play())
                Assert.False(Shown(game.Do("show"), Chest));
            // Same records as the chest test but opened through Level with false: no chest, and
            // the touch controls stay shown.
            using (var game = Level("1,3", false, ("1,1", "True,10,0,0"), ("1,2", "True,10,0,0")))
            {
                string s = game.Do("show");
                Assert.False(Shown(s, Chest));
                Assert.True(Shown(s, "EasyTouchControlsCanvas"));
            }
        }
    }
}
