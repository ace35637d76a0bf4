// The platforms: one short test each, started the way the
// example opens a level and driven with the example's commands; then the rules those jobs rest on.
// Level 1-3 is Startarea_forest at x -6, Forest_3 at 0, Forest_5, Forest_4. Positions are part-local:
// Forest_3: path platform 10 (rides to 16 and back), lift 26, drop-down 34, rotten 42, falling 50, vanishing 58,
// appearing 74 (its sensor at 70), stop block 80, run block 86, checkpoint 94 (platforms' tops at y 2).
// Forest_5: forward pad 8, up pad 18, conveyor 26-32, special wall 38, spikes 46, rising spikes 54, flame tile 62,
// spring 72, pipe 82, portal 94 (exit at 102, past the wall at 98).
using System;
using System.Linq;
using BaseFramework;
using GameFramework;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    /// <summary>
    /// Runs level 1-3 in the game and checks how its platforms, pads and traps behave. Most tests
    /// open the level through Play, place the player with Put at a part-local spot that X3 or X5
    /// turns into a world x, drive time and input with Do, then assert on transforms, colliders,
    /// animator flags and the player line that Show prints. Every test holds its Harness in a using
    /// declaration, so each run is disposed when the test ends. T looks objects up by name in the
    /// running scene. The tests after the Rules marker cover revival, restart and edge cases of the
    /// same objects.
    /// </summary>
    public class PlatformTests
    {
        /// <summary>
        /// Path of the cloned failure panel; the revival test appends HaveSaved/CostCoins to it to
        /// check for and then click the paid revival button.
        /// </summary>
        const string Failed = "Canvas/UI/PlayingPanel (1)/Failed(Clone)";

        /// <summary>A returning player opens level 1-3 as the menu does, skips the chest, and the run has started.</summary>
        static Harness Play(params (string, object)[] seed)
        {
            var game = Level("1,3", true, seed);
            // The half-second wait comes after the skip click, so every timing in the tests that
            // use Play counts from a level that is already running.
            game.Do("click Canvas/RewardAds/Daoju2/Skip", "wait 0.5");
            return game;
        }

        /// <summary>
        /// Converts a Forest_3-local x to world x by adding the part's current world x; with the
        /// part at 0, X3(10) is 10.
        /// </summary>
        static float X3(float x) => Part("Forest_3").position.x + x;
        static float X5(float x) => Part("Forest_5").position.x + x;
        /// <summary>
        /// GameObject.Find only returns active objects, so T throws NullReferenceException for a
        /// name that is missing or inactive at the moment of the call.
        /// </summary>
        static Transform T(string name) => GameObject.Find(name).transform;
        /// <summary>
        /// Takes the last space-separated token of the player line and drops its first three
        /// characters; for "x=80.00 y=0.65 state=NotControl hp=1" the token is "hp=1" and the
        /// result is 1.
        /// </summary>
        static int Hp(string show) => int.Parse(Value(show, "player").Split(' ').Last().Substring(3));


        [Fact]
        public void PathPlatformsStartWhenStoodOnAndCarryThePlayer()
        {
            using var game = Play();
            Transform ride = T("CommonPlatform"), lift = T("PathPlatform");
            Put(X3(10), 3);
            game.Do("wait 1");
            // Checks parenting rather than position alone, because being carried is expressed by
            // the player becoming a child of the platform.
            Assert.Same(ride, Pc.transform.parent);
            Assert.InRange(ride.position.x, X3(11), X3(12));
            // The precision argument rounds both values to one decimal, so the player only has to
            // stay within about 0.05 of the platform's x.
            Assert.Equal(ride.position.x, Pos.x, 1);
            game.Do("wait 2");
            Assert.InRange(ride.position.x, X3(15), X3(16));            // to the end of the route, then back
            Assert.Equal(ride.position.x, Pos.x, 1);

            // Moves the player down onto the ground away from the first platform so it is
            // unparented before the lift is tried.
            Put(X3(20), 0.65f);
            game.Do("wait 0.3");
            Assert.Null(Pc.transform.parent);
            Put(X3(26), 3);
            game.Do("wait 1.6");
            Assert.Same(lift, Pc.transform.parent);
            Assert.InRange(lift.position.y, 4, 4.3);                    // lifted toward y 4.3 ...
            // A standing player sits 0.85 above the platform's origin; at rest the lift is at 1.8,
            // giving 2.65, the same height the rotten platform test reads.
            Assert.Equal(lift.position.y + 0.85f, Pos.y, 1);
            game.Do("wait 2");
            Assert.Equal(1.8f, lift.position.y, 2);                     // ... and back down once
        }

        [Fact]
        public void AOnePointPathThatLoopsStaysWhereItIs()
        {
            using var game = Play();
            foreach (Type type in new[] { typeof(MovingAlongPath), typeof(MonsterBox) })
            {
                var go = new GameObject(type.Name);
                go.AddComponent<BoxCollider2D>();
                // The cast requires MonsterBox to be a MovingAlongPath; each object starts at the
                // origin and gets a single point at (3, 9, 0).
                var path = (MovingAlongPath)go.AddComponent(type);
                path.points.Add(new Vector3(3, 9, 0));
                path.closure = false;                                    // loop stays on
                game.Do("wait 0.2");
                // After 0.2 s the object must not have moved toward its only point, so a one-point
                // looping path leaves it at its spawn position.
                Assert.Equal(Vector3.zero, go.transform.position);
            }
            var still = new GameObject("Still").AddComponent<CommonPlatform>();
            still.points.Add(new Vector3(3, 9, 0));
            still.closure = false;
            game.Do("wait 0.2");
            Assert.Equal(Vector3.zero, still.transform.position);
        }

        [Fact]
        public void Rule_ASpinnerTurnsAtItsSpeed()
        {
            using var game = new Harness();
            var spin = new GameObject("Spinner").AddComponent<AutoRotating>();
            spin.Speed = 90;
            game.Do("wait 0.5");
            // 90 degrees per second for 0.5 s gives 45 degrees about y; the one-degree margin on
            // each side absorbs frame timing.
            Assert.InRange(spin.transform.eulerAngles.y, 44f, 46f);
        }

        [Fact]
        public void Rule_AnEndlessMapOfThreePartsReusesTheFirstOnceItIsPassed()
        {
            using var game = Play();
            var map = new GameObject("Endless");
            for (int i = 0; i < 3; i++)                                  // three parts 20 wide
            {
                var part = new GameObject("Part" + i);
                part.transform.SetParent(map.transform);
                // Writes the non-public mapBounds field by reflection, giving each part bounds 20
                // wide and 5 high centred on zero; if the field were renamed, GetField would
                // return null and SetValue would throw.
                typeof(CreativeSpore.SuperTilemapEditor.Tilemap).GetField("mapBounds", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .SetValue(part.AddComponent<CreativeSpore.SuperTilemapEditor.Tilemap>(), new Bounds(Vector3.zero, new Vector3(20, 5, 0)));
            }
            map.AddComponent<EndlessMapSwitcher>();
            game.Do("wait 0.1");
            Put(25, 0.65f);                                              // past the first part, the other two in use
            game.Do("wait 0.1");
            // 60 is three part widths of 20, the slot after the last of the three parts, where the
            // first part is expected to be moved once the player is past it.
            Assert.Equal(60f, map.transform.GetChild(0).position.x);
            Assert.True(map.transform.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void TheDropDownPlatformSinksWhileStoodOn()
        {
            using var game = Play();
            Transform drop = T("DropDownPlatform");
            Put(X3(34), 3.5f);
            game.Do("wait 1");
            Assert.InRange(drop.position.y, 1.4f, 2.4f);
            game.Do("wait 2");
            // The platform comes to rest at 0.9 while stood on, and the player stands 0.85 higher
            // at 1.75.
            Assert.Equal(0.9f, drop.position.y, 2);
            Assert.Equal(1.75f, Pos.y, 1);
            game.Do("press right 0.5", "wait 1");
            Assert.Null(Pc.transform.parent);
            // Pressing right for 0.5 s walks the player off; 0.65 is the height the player reads
            // when standing on the ground.
            Assert.Equal(0.65f, Pos.y, 1);
        }

        [Fact]
        public void TheRottenPlatformBreaksUnderThePlayerInFourSeconds()
        {
            using var game = Play();
            Transform rotten = T("RottenPlatform");
            Put(X3(42), 3);
            game.Do("wait 3");
            // After three seconds the platform still holds the player at 2.65; only between 3 and
            // 4.5 s does its collider turn off.
            Assert.True(rotten.GetComponent<BoxCollider2D>().enabled);
            Assert.Equal(2.65f, Pos.y, 1);
            game.Do("wait 1.5");
            Assert.False(rotten.GetComponent<BoxCollider2D>().enabled);
            game.Do("wait 1");
            Assert.Equal(0.65f, Pos.y, 1);
        }

        [Fact]
        public void TheFallingPlatformDropsAfterALandingAndComesBack()
        {
            using var game = Play();
            Transform falling = T("FallingPlatform");
            Put(X3(50), 3);
            game.Do("wait 1.5");
            // The platform falls after the landing; during the fall its layer becomes Dead.
            Assert.True(falling.position.y < 1);
            Assert.Equal(LayerMask.NameToLayer("Dead"), falling.gameObject.layer);
            game.Do("wait 1.5");
            Assert.False(falling.GetComponent<SpriteRenderer>().enabled);  // out of sight
            Assert.Equal(0.65f, Pos.y, 1);
            game.Do("wait 3");
            // Vector3 equality in Assert.Equal is exact, so the platform must return precisely to
            // its starting spot at platform height 1.8.
            Assert.Equal(new Vector3(X3(50), 1.8f, 0), falling.position);
            Assert.Equal(LayerMask.NameToLayer("Platform"), falling.gameObject.layer);
            Assert.True(falling.GetComponent<SpriteRenderer>().enabled);
            game.Do("wait 1");
            Assert.Equal(1.8f, falling.position.y, 3);                   // it stays where it came back
        }

        [Fact]
        public void JumpingOffTheWoodenPlatformMakesItVanishThenReappear()
        {
            using var game = Play();
            Transform wood = T("WoodPlatform");
            // Index 1 relies on component order: the second BoxCollider2D on the wood platform is
            // the one expected to turn off and back on.
            BoxCollider2D solid = wood.GetComponents<BoxCollider2D>()[1];
            Put(X3(58), 3);
            game.Do("wait 1");
            Assert.Same(wood, Pc.transform.parent);
            // The wood platform has already started moving right under the player within a second.
            Assert.True(wood.position.x > X3(58.3f));
            game.Do("press jump 0.1");
            // The third token of the player line is "state=Jump"; Substring(6) strips "state=" and
            // leaves "Jump".
            Assert.Equal("Jump", Value(game.Show(), "player").Split(' ')[2].Substring(6));
            Assert.Null(Pc.transform.parent);
            Assert.Equal(0.01f, wood.localScale.x, 3);
            Assert.False(solid.enabled);
            game.Do("wait 4");
            Assert.Equal(Vector3.one, wood.localScale);
            Assert.Equal(new Vector3(X3(58), 1.8f, 0), wood.position);
            Assert.True(solid.enabled);
        }

        [Fact]
        public void ThePlatformAppearsWhenThePlayerComesNear()
        {
            using var game = Play();
            Transform appear = T("AppearPlatform");
            // Starts two units short of the sensor at 70, so the first checks show the platform
            // still hidden and without a collider.
            Put(X3(68), 0.65f);
            game.Do("wait 0.3");
            Assert.False(appear.GetComponent<BoxCollider2D>().enabled);
            Assert.False(appear.Find("spine").gameObject.activeSelf);
            game.Do("press right 0.4", "wait 0.3");
            Assert.True(appear.GetComponent<BoxCollider2D>().enabled);
            Assert.True(appear.Find("spine").gameObject.activeSelf);
            // After the platform appears, a jump plus a step right must land the player on it
            // rather than pass through.
            game.Do("press jump 0.3", "press right 0.4", "wait 1");
            Assert.Equal(2.65f, Pos.y, 1);                              // standing on it
        }

        [Fact]
        public void TheStopBlockHoldsThePlayerUntilAJump()
        {
            using var game = Play();
            Put(X3(78), 0.65f);
            string s = game.Do("press right 0.5", "show");
            // FormattableString.Invariant keeps the decimal point a dot whatever the machine
            // culture, so the expected line matches the two-decimal x formatted from X3(80).
            Assert.Equal(FormattableString.Invariant($"x={X3(80):0.00} y=0.65 state=NotControl hp=1"), Value(s, "player"));
            game.Do("press right 0.5");
            // A further half-second of pressing right must not move the player off the block's x.
            Assert.Equal(X3(80), Pos.x, 3);
            s = game.Do("press jump 0.1", "show");
            Assert.Contains("state=Jump", s);
        }

        [Fact]
        public void JumpPadsLaunchThePlayer()
        {
            using var game = Play();
            Put(X5(8), 2);                                              // dropping onto the pad
            Assert.True(Peak(game, "wait 0.05", 1.5f) > 4.5f);          // a held jump tops out at 5.15; this is no jump
            Put(X5(16.5f), 0.65f);
            Assert.True(Peak(game, "press right 0.3", 1.2f) > 4.5f);
            // The second launch comes from walking onto the up pad from 1.5 units away, and also
            // centres the player on the pad.
            Assert.Equal(X5(18), Pos.x, 1);                              // pulled onto the pad's middle
        }

        [Fact]
        public void TheConveyorRunsRightAndFlagsThePlayerOnIt()
        {
            using var game = Play();
            Assert.True(T("Conveyor").GetComponent<Animator>().GetBool("right"));
            Put(X5(29), 0.65f);
            game.Do("press right 0.1", "wait 0.2");
            // The flag is set while the player is on the belt and cleared once the player has
            // walked off its right end.
            Assert.True(Pc.onConveyor);
            game.Do("press right 0.5", "wait 0.2");
            Assert.False(Pc.onConveyor);
        }

        [Fact]
        public void RunningIntoTheSpecialWallSetsItOff()
        {
            using var game = Play();
            Animator wall = T("SpecialWall").GetComponent<Animator>();
            Put(X5(35), 0.65f);
            game.Do("wait 0.3");
            // The wall's Collide flag must stay false until the player actually runs into it, not
            // merely by being near.
            Assert.False(wall.GetBool("Collide"));
            game.Do("press right 0.6");
            Assert.True(wall.GetBool("Collide"));
            Assert.True(Pos.x < X5(37.5f));                              // it stops the player
        }

        [Fact]
        public void TheCheckpointSavesWhereThePlayerComesBack()
        {
            using var game = Play();
            Transform point = T("SavePoint(Clone)");
            // The checkpoint is spawned as a clone and parented to the Forest_3 part.
            Assert.Same(Part("Forest_3"), point.parent);
            Put(X3(92), 0.65f);
            string s = game.Do("press right 0.5", "show");
            Assert.Equal("Saved", Text(s, "Canvas/UI/saved"));
            // The saved point is the checkpoint's x at platform-top height 2, not the player's own
            // position.
            Assert.Equal(new Vector3(X3(94), 2, 0), Pc.saveVe3);
            Assert.NotNull(point.Find("save point2(Clone)"));
            s = game.Do("wait 2", "show");
            // The saved text has been switched off again two seconds after saving.
            Assert.Contains("ui Canvas/UI/saved [text off]", s);
        }

        [Fact]
        public void SpikesRisingSpikesAndTheFlameTileHurt()
        {
            using var game = Play(("SKILLHEAD_NormalHP", 2));
            game.Do("wait 1");
            // The spawner object is gone a second into the run, and the spikes it leaves are not
            // parented to anything.
            Assert.Null(GameObject.Find("SpawnDIci"));
            Assert.Null(T("dici").parent);                               // left at the scene root
            Put(X5(44), 0.65f);
            // After the seed, walking into the plain spikes must leave the hp reading at 2.
            Assert.Equal(2, Hp(game.Do("press right 0.4", "show")));

            Transform column = T("FireScale");
            // Top takes the highest collider edge among the column's children; comparing it before
            // and after 1.2 s shows the spikes moved.
            float Top() => column.GetComponentsInChildren<Collider2D>().Max(c => c.bounds.max.y);
            float low = Top();
            game.Do("wait 1.2");
            Assert.NotEqual(low, Top(), 1);                              // the spikes rise and sink
            game.Do("wait 1");                                           // past the 2 s of blinking after a hit
            Put(X5(52.5f), 0.65f);
            Assert.Equal(1, Hp(game.Do("press right 0.4", "show")));

            game.Do("wait 2");
            GameObject flame = T("FlameTile").Find("Flame").gameObject;
            Put(X5(62), 0.65f);
            game.Do("wait 0.3");
            // The flame shows after a delay: 0.3 s after stepping on, the tile's TurnOn flag is
            // set but the flame object is still inactive.
            Assert.False(flame.activeSelf);
            Assert.True(T("FlameTile").GetComponent<Animator>().GetBool("TurnOn"));
            string s = game.Do("wait 0.4", "show");
            Assert.True(flame.activeSelf);
            Assert.Equal(0, Hp(s));
            // Reaching 0 hp must also write the level-failed message to the game log.
            Assert.Contains("Log: UnityForAndroid.LevelFailed", game.Log);
        }

        [Fact]
        public void TheSpringPopsThePlayerUp()
        {
            using var game = Play();
            Assert.Null(GameObject.Find("SpwanSpring"));
            Transform spring = T("MechanicalSpring(Clone)");
            // The spawner object is gone and the spring it placed stands at x 72 of Forest_5 at y
            // 0.
            Assert.Equal(new Vector3(X5(72), 0, 0), spring.position);
            Put(X5(66), 0.65f);
            Assert.InRange(Peak(game, "press right 1", 1.5f), 3.6f, 5);   // run over it; a tapped jump tops out at 3.15
        }

        [Fact]
        public void ThePipeCarriesThePlayerSixUnits()
        {
            using var game = Play();
            Put(X5(80), 0.65f);
            game.Do("press right 0.3", "wait 0.1");
            // Entering the pipe takes control from the player until the ride ends.
            Assert.Equal(StateID.NotControl, Pc.state);
            game.Do("wait 3.5");
            Assert.InRange(Pos.x, X5(87), X5(88));                      // 6 units on from where it went in
            Assert.NotEqual(StateID.NotControl, Pc.state);
        }

        [Fact]
        public void ThePortalSendsThePlayerPastTheWall()
        {
            using var game = Play();
            Put(X5(92), 0.65f);
            game.Do("press right 0.4", "wait 0.3");
            Assert.InRange(Pos.x, X5(103), X5(105));                    // exit 102, offset 1, pushed on
            Assert.Equal(0.65f, Pos.y, 1);
        }

        // Rules

        [Fact]
        public void ARevivalAtTheCheckpointPutsThePlatformsBack()
        {
            using var game = Play(("PLAYER_CONS", 2000));
            Put(X3(34), 3.5f);
            game.Do("wait 3");
            // The drop-down platform is first sunk to 0.9 so the revival has something to put
            // back.
            Assert.Equal(0.9f, T("DropDownPlatform").position.y, 2);
            Put(X3(92), 0.65f);
            // Walking over the checkpoint at 94 saves it before the player is sent to the spikes
            // and hurt there.
            game.Do("press right 0.5");
            Put(X5(44), 0.65f);
            string s = game.Do("press right 0.4", "wait 3", "show");
            Assert.True(Shown(s, Failed + "/HaveSaved/CostCoins"));
            s = game.Do("click " + Failed + "/HaveSaved/CostCoins", "wait 1", "show");
            // Revival puts the player at the checkpoint's x but on the ground at 0.65, not at the
            // saved y of 2.
            Assert.StartsWith(FormattableString.Invariant($"x={X3(94):0.00} y=0.65 "), Value(s, "player"));
            // 2.6 is the drop-down platform's unsunk height, so revival restores it.
            Assert.Equal(2.6f, T("DropDownPlatform").position.y, 2);
        }

        [Fact]
        public void ARestartHoldsThePathPlatformAtItsStartUntilTheNextLanding()
        {
            using var game = Play();
            Transform ride = T("CommonPlatform");
            Put(X3(10), 3);
            game.Do("wait 1");
            Put(X3(20), 0.65f);
            // The restart event is raised directly through EventManager with no argument, after
            // the player has left the moving platform.
            EventManager.TriggerEvent("mubanRestart", null);
            game.Do("wait 0.5");
            Assert.Equal(X3(10), ride.position.x, 2);
            Put(X3(10), 3);
            game.Do("wait 1");
            // The platform only starts along its route again once the player lands on it anew.
            Assert.InRange(ride.position.x, X3(11), X3(12));
        }

        [Fact]
        public void WalkingOffTheWoodenPlatformAlsoMakesItVanish()
        {
            using var game = Play();
            Transform wood = T("WoodPlatform");
            Put(X3(58), 3);
            // The player stands for half a second, then walks off instead of jumping; the platform
            // must still shrink.
            game.Do("wait 0.5", "press right 1", "wait 0.3");
            Assert.Null(Pc.transform.parent);
            Assert.Equal(0.01f, wood.localScale.x, 3);
        }

        [Fact]
        public void TheRunBlockLetsTheRunGoOnInsteadOfJumping()
        {
            using var game = Play();
            Put(X3(84.5f), 0.65f);
            game.Do("press right 0.5");
            Assert.Equal(StateID.NotControl, Pc.state);
            Assert.True(Pc.isRunBlock);
            game.Do("press jump 0.1");
            // On the run block a jump press must not start a jump, and the player stays on the
            // ground at 0.65.
            Assert.NotEqual(StateID.Jump, Pc.state);
            Assert.Equal(0.65f, Pos.y, 1);
        }

        [Fact]
        public void APadIgnoresTheOtherSensorsOfTheLevel()
        {
            using var game = Play();
            Put(X5(60.5f), 0.65f);                                       // onto the flame tile's sensor
            // A peak below 1 means the flame tile's sensor did not launch the player like a pad,
            // while the tile itself still reacts.
            Assert.True(Peak(game, "press right 0.2", 0.6f) < 1);
            Assert.True(T("FlameTile").GetComponent<Animator>().GetBool("TurnOn"));
        }

        [Fact]
        public void AClickOnTheForwardPadsEdgeGivesOneImpulseInAnyFrame()
        {
            using var game = Play();
            for (int i = 0; i < 6; i++)                                  // 11 frames a try: the tap meets each phase of the steps
            {
                // At 8.9 the player stands on the pad but outside its sensor, so only the tap can
                // fire it.
                Put(X5(8.9f), 0.65f);                                    // on the pad, off its sensor
                game.Do("wait 0.1", "tap", "wait 0.06");
                Assert.InRange(Pc.GetComponent<Rigidbody2D>().velocity.y, 450f, 550f);   // force.y 500, once
            }
        }

        [Fact]
        public void AnUnarmedForwardPadIgnoresTheOtherSensorsToo()
        {
            using var game = Play();
            // With the pad unarmed its sensor logic still must not answer other objects' sensors.
            T("BlockJumpForward").GetComponent<BlockJumpForward>().activated = false;   // the field's default
            Put(X5(60.5f), 0.65f);                                       // onto the flame tile's sensor
            Assert.True(Peak(game, "press right 0.2", 0.6f) < 1);
        }

        [Fact]
        public void ASecondTouchWithinTheCooldownIsTheHighSpringPop()
        {
            using var game = Play();
            Put(X5(70), 0.65f);
            game.Do("press right 0.3", "wait 0.15");
            Put(X5(72), 1.6f);                                           // dropping back onto it within 0.8 s
            game.Do("wait 0.25");
            // The second touch within the cooldown switches the player into the spring state.
            Assert.Equal(StateID.springState, Pc.state);
            Assert.True(Peak(game, "wait 0.05", 1) > 7);                 // the first pop tops out near 4
        }
    }
}
