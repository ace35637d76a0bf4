// The enemies: one short test each, started the way the example starts a level and driven
// with the example's commands (the player is put next to the enemy under test); then the rules those jobs rest on.
// Level 1-4 is Startarea_forest, Forest_4 at 0 (snail 12, chick 20, hedgehog pen 26-34, hornet path 38-44 at y 2.4,
// frogs 50/74, cactus pipe 57, bat 66, hornet 82, killer 92, fire chain 100, snail 106, crusher 114), Forest_5, Forest_6
// (shield 6, hedgehog pen 9-17, pipes 22/29/36, framework monsters 42-115 and 131, chick 121, bat 124, fire bar 127),
// Forest_2. Level 3-1 (world 3: dead enemies come back) is Forest_6 then Forest_4.
using System;
using System.Linq;
using GameFramework;
using UnityEngine;
using Xunit;
using static Game.Tests.Harness;

namespace Game.Tests
{
    /// <summary>
    /// The tests share no fields: each one builds its own harness through Play, disposes it at its
    /// end through using, and passes it to the helpers below, which hold no state of their own.
    /// </summary>
    public class EnemyTests
    {
        /// <summary>A returning player with three hearts opens a level as the menu does; no ad ready, so no chest.</summary>
        static Harness Play(string level = "1,4") => Level(level, false, ("SKILLHEAD_NormalHP", 2));

        /// <summary>The live object of that name in the part (markers have become enemies by now).</summary>
        static Transform In(string part, string name) =>
            Part(part).GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == name);

        /// <summary>Jumps at the start of the level and, past the top, is put above the enemy to come down on it
        /// (lead: how far the enemy moves meanwhile; by default from its body's speed).</summary>
        static void DropOn(Harness game, Transform enemy, float height = 1.25f, float? lead = null)
        {
            // The jump always starts from x -1 at height 0.65, the same standing height the tests
            // use wherever they put the player on the ground.
            Put(-1, 0.65f);
            game.Do("wait 0.1", "press jump 0.1");
            // The player is moved only once the state is Fall, which is the "past the top" of the
            // summary. If Fall never comes within 2 s, the put still happens.
            Until(game, () => Pc.state == StateID.Fall, 2);
            Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
            // By default the lead is the body's x velocity times 0.1. A chick walking at -2 units
            // a second gets the player put 0.2 left of it. An enemy without a Rigidbody2D gets no
            // lead. The killer tests pass -0.6, which is its 6 units a second times the same 0.1.
            Put(enemy.position.x + (lead ?? (body != null ? body.velocity.x * 0.1f : 0)), enemy.position.y + height);
            // The wait stops at the first of three outcomes: a bounce (PopByMonster), the enemy
            // destroyed (a destroyed Unity object compares false), or the enemy on layer 12.
            // Callers assert which one happened, so a miss fails an assert instead of hanging.
            Until(game, () => Pc.state == StateID.PopByMonster || !enemy || enemy.gameObject.layer == 12, 2);
        }

        /// <summary>Runs frames until the condition holds (or the time is up).</summary>
        static void Until(Harness game, Func<bool> done, float seconds)
        {
            // Each pass counts a sixtieth of a second, while the harness is asked to wait 0.01. So
            // the seconds limit caps the number of passes (2 s gives at most 120) rather than the
            // simulated time. The condition is checked before each step, so if it already holds,
            // no frame runs.
            for (float t = 0; t < seconds && !done(); t += 1 / 60f)
                game.Do("wait 0.01");
        }

        /// <summary>
        /// Takes the last space-separated word of the player's line in the show output and drops
        /// its first three characters. The rest must be a bare number, or int.Parse throws and the
        /// test fails.
        /// </summary>
        static int Hp(string show) => int.Parse(Value(show, "player").Split(' ').Last().Substring(3));
        /// <summary>
        /// Reads the HUD coin counter. Text that is not a number throws, which fails the test.
        /// </summary>
        static int Coins(string show) => int.Parse(Text(show, Hud + "/ConsGet/Text"));

        [Fact]
        public void AStompKillsTheEnemyPaysOneToThreeCoinsAndBouncesThePlayer()
        {
            using var game = Play();
            Transform chick = In("Forest_4", "Enemy_Kuribo");
            // With the default lead taken from the chick's walking speed, the player comes down
            // where the chick will be, not where it was.
            DropOn(game, chick);
            string s = game.Do("show");
            Assert.Equal(StateID.PopByMonster, Pc.state);
            Assert.Equal(LayerMask.NameToLayer("Dead"), chick.gameObject.layer);
            Assert.Equal(State.Die, chick.GetComponent<StateController>().state);
            // The pay is a range, so only 1 to 3 can be asserted. The counter starts at 0 in a
            // fresh level, as the heart test shows, so this is the pay for this one kill.
            Assert.InRange(Coins(s), 1, 3);
            // The pop-up must show the same amount as the HUD, prefixed with x: a counter of 2
            // must read "x2".
            Assert.Equal("x" + Coins(s), Text(s, "Canvas/coinGet(Clone)/consNum"));
            // Three hearts, as Play gives, so the stomp cost nothing.
            Assert.Equal(3, Hp(s));
            game.Do("wait 1.1");
            Assert.False(chick.gameObject.activeSelf);                 // needRespawn: put away, not destroyed
        }

        [Fact]
        public void RunningIntoAnEnemyCostsAHeartAndThePlayerBlinksThroughIt()
        {
            using var game = Play();
            Transform chick = In("Forest_4", "Enemy_Kuribo");
            // Starting three units left and holding right for a second carries the player through
            // the chick's position.
            Put(chick.position.x - 3, 0.65f);
            string s = game.Do("press right 1", "show");
            Assert.Equal(2, Hp(s));
            Assert.True(Pc.isInWuDi);
            Assert.True(Pc.transform.position.x > chick.position.x);   // monsters are ignored while blinking
            // The chick stays on the Monster layer and the counter stays 0, so a side hit hurts
            // only the player.
            Assert.Equal(LayerMask.NameToLayer("Monster"), chick.gameObject.layer);
            Assert.Equal(0, Coins(s));
        }

        [Fact]
        public void AStompedSnailLeavesAShellThatPaysWhenTheBouncingPlayerLandsOnIt()
        {
            using var game = Play();
            Transform snail = In("Forest_4", "Enemy_Nokonokoa(Clone)");
            DropOn(game, snail);
            // A tenth of a second lets the shell appear before it is looked up.
            game.Do("wait 0.1");
            Transform shell = In("Forest_4", "Nokonokoa_shell(Clone)");
            Assert.NotNull(shell);
            // Assert.False on a Transform uses Unity's bool conversion, which is false once the
            // object is destroyed. The same check is used for every "gone" assert below.
            Assert.False(snail);                                        // the snail became the shell, for no coins
            Assert.Equal(0, Coins(game.Do("show")));
            // The player is still bouncing from the stomp. The test gives it up to 2 s to land on
            // the shell, which turns the shell Dead and pays.
            Until(game, () => shell.gameObject.layer == LayerMask.NameToLayer("Dead"), 2);
            string s = game.Do("show");
            Assert.InRange(Coins(s), 1, 3);
            Assert.Equal(StateID.PopByMonster, Pc.state);
            // Unlike the chick, which is only made inactive, the shell is destroyed within 2.1 s.
            game.Do("wait 2.1");
            Assert.False(shell);
        }

        [Fact]
        public void TheHedgehogHurtsEvenFromAboveAndDiesToAnArrow()
        {
            using var game = Play();
            Transform hedgehog = In("Forest_4", "Enemy_Togezo(Clone)");
            // Here the helper ends without a bounce. Two hearts and the Monster layer show that
            // the player was hurt and the hedgehog was not.
            DropOn(game, hedgehog);
            string s = game.Do("show");
            Assert.Equal(2, Hp(s));
            Assert.Equal(LayerMask.NameToLayer("Monster"), hedgehog.gameObject.layer);

            // The bullet is put right on the hedgehog, so no aim or travel is needed. If the
            // resource is not a GameObject, the as-cast yields null and the next line throws.
            var arrow = UnityEngine.Object.Instantiate(Resources.Load("FinishedObjects/Bullet")) as GameObject;
            arrow.transform.position = hedgehog.position;
            s = game.Do("wait 0.1", "show");
            Assert.Equal(LayerMask.NameToLayer("Dead"), hedgehog.gameObject.layer);
            Assert.InRange(Coins(s), 1, 3);
        }

        [Fact]
        public void TheChickWalksAtThePlayerAndDiesWithItsDieAnimation()
        {
            using var game = Play();
            Transform chick = In("Forest_6", "Enemy_Kuribo(Clone)");
            // Exactly zero: the chick stands still until woken.
            Assert.Equal(0f, chick.GetComponent<Rigidbody2D>().velocity.x);
            // Seven units left, then 0.3 s of running right, brings the player within the 6 units
            // of the chick's trigger.
            Put(chick.position.x - 7, 0.65f);
            game.Do("press right 0.3", "wait 0.2");
            Assert.True(chick.GetComponent<Rigidbody2D>().velocity.x < 0);   // its trigger 6 units ahead woke it
            DropOn(game, chick);
            // CurrentAnimation(0) reads track 0 of the chick's Spine skeleton, checked right after
            // the drop.
            Assert.Equal("die", chick.Find("spine").GetComponent<Spine.Unity.SkeletonAnimation>().CurrentAnimation(0));
            Assert.InRange(Coins(game.Do("show")), 1, 3);
        }

        [Fact]
        public void TheHornetWaitsUntilThePlayerComesThenFliesItsPathToAndFro()
        {
            using var game = Play();
            // Forest_4 has more than one Enemy_huangfeng. Filtering on MovingAlongPath picks the
            // one flying the 38-44 path, while a rule test below picks the one with
            // AutoMoveDirection.
            Transform hornet = Part("Forest_4").GetComponentsInChildren<MovingAlongPath>().First(a => a.name == "Enemy_huangfeng").transform;
            game.Do("wait 1");
            // With the player away it rests at the 44 end. The 2 is the number of decimals
            // compared.
            Assert.Equal(44f, hornet.position.x, 2);
            Put(35, 0.65f);
            game.Do("press right 0.4");
            // min starts at the path's 44 and max at 0, so the first sample replaces max. Sixty
            // samples 0.1 s apart cover six seconds.
            float min = 44, max = 0;
            for (int i = 0; i < 60; i++)
            {
                game.Do("wait 0.1");
                min = Math.Min(min, hornet.position.x);
                max = Math.Max(max, hornet.position.x);
            }
            Assert.InRange(min, 38f, 38.3f);                            // the marker's path, there and back
            // Ending more than half a unit past its lowest x rules out a hornet that reached 38
            // and stopped there.
            Assert.True(hornet.position.x > min + 0.5f);
            Assert.Equal(2.4f, hornet.position.y, 2);
        }

        [Fact]
        public void TheFrogLeapsEveryFewSecondsAndDiesToAStomp()
        {
            using var game = Play();
            Transform frog = In("Forest_4", "Enemy_Frog");
            var spine = frog.Find("spine").GetComponent<Spine.Unity.SkeletonAnimation>();
            var seen = new System.Collections.Generic.List<string>();
            float top = 0;
            Until(game, () =>
            {
                string a = spine.CurrentAnimation(0);
                // Only changes of animation are recorded, so a jump held over many frames is added
                // once. Nulls are skipped.
                if (a != null && (seen.Count == 0 || seen.Last() != a)) seen.Add(a);
                top = Math.Max(top, frog.position.y);
                // Stops at the first standby, with 9 s allowed, so the first leap must start and
                // end within that time.
                return seen.Contains("standby");
            }, 9);
            // The first two changes must be jump, then standby.
            Assert.Equal(new[] { "jump", "standby" }, seen.Where(a => a != null).Take(2));
            // A peak of 1.5 to 3 against a resting height near 0.4 (one decimal compared) shows a
            // real leap off the ground.
            Assert.InRange(top, 1.5f, 3f);
            Assert.Equal(0.4f, frog.position.y, 1);

            DropOn(game, frog);
            Assert.InRange(Coins(game.Do("show")), 1, 3);
            Assert.False(frog.GetComponent<AutoMoveUpToDown>().canAddForce);
        }

        [Fact]
        public void TheCactusRisesFromItsPipeAndHurtsWhoStandsOnIt()
        {
            using var game = Play();
            Transform pipe = In("Forest_4", "Enemy_Pipe1");
            // The cactus is found as a child of its pipe, not with In.
            Transform cactus = pipe.Find("Enemy_BlackPakkun");
            // low starts at 9 and high at -9, so the first sample replaces both. Seventy samples
            // span seven seconds, long enough to see it both hidden and out.
            float low = 9, high = -9;
            for (int i = 0; i < 70; i++)
            {
                game.Do("wait 0.1");
                low = Math.Min(low, cactus.position.y);
                high = Math.Max(high, cactus.position.y);
            }
            Assert.True(low < 0.5f && high > 2f, $"{low}..{high}");   // hidden in the pipe (top 2), then out
            // The player stands on the pipe's top, 2 plus the usual 0.65, and waits up to 7 s for
            // the rising cactus to hurt it.
            Put(pipe.position.x, 2.65f);
            Until(game, () => Pc.isInWuDi, 7);
            Assert.Equal(2, Hp(game.Do("show")));
            Assert.True(cactus.gameObject.activeSelf);                  // a stomp can't kill it
        }

        [Fact]
        public void TheBatSwoopsAtANearPlayerAndDiesOnContactPayingCoins()
        {
            using var game = Play();
            Transform bat = In("Forest_4", "Bianfu(Clone)");
            var spine = bat.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
            // At 7.5 units away the player is outside the radius of 7; later it is put 6 units
            // away, inside it.
            Put(bat.position.x - 7.5f, 0.65f);
            game.Do("wait 0.5");
            // Exact equality: in half a second out of range the bat has not moved at all.
            Assert.Equal(4f, bat.position.y);                          // outside its radius of 7
            Put(bat.position.x - 6, 0.65f);
            game.Do("wait 0.3");
            // Once the player is in range, "down" plays within 0.3 s, the bat is low by 0.8 s, and
            // "fly" plays again by 1.3 s.
            Assert.Equal("down", spine.CurrentAnimation(0));
            game.Do("wait 0.5");
            Assert.True(bat.position.y < 1.5f);                         // down to the player's height
            game.Do("wait 0.5");
            Assert.Equal("fly", spine.CurrentAnimation(0));
            DropOn(game, bat);
            string s = game.Do("show");
            Assert.Equal(StateID.PopByMonster, Pc.state);
            Assert.InRange(Coins(s), 1, 3);
            Assert.Equal(3, Hp(s));
            game.Do("wait 0.6");
            Assert.False(bat);
        }

        [Fact]
        public void TheKillerFliesAtThePlayerOnceTriggeredAndStopsDeadWhenStomped()
        {
            using var game = Play();
            Transform killer = In("Forest_4", "Enemy_KillerBlack");
            float x0 = killer.position.x;
            game.Do("wait 1");
            // Exact equality: a second without the player in range leaves it exactly where it was
            // placed.
            Assert.Equal(x0, killer.position.x);
            Put(x0 - 12, 0.65f);                                        // into its trigger 12 units ahead
            game.Do("wait 0.3");
            // 0.3 s at 6 units a second is 1.8 units, so its x must lie 1.5 to 2.5 left of x0.
            Assert.InRange(killer.position.x, x0 - 2.5f, x0 - 1.5f);    // 6 units a second, to the left
            DropOn(game, killer, 1.25f, -0.6f);
            string s = game.Do("show");
            Assert.Equal(StateID.PopByMonster, Pc.state);
            Assert.InRange(Coins(s), 1, 3);
            // Both the hidden sprite and the zero Speed of its AutoMoveDirection are checked; the
            // object is gone 1.1 s later.
            Assert.False(killer.GetComponent<SpriteRenderer>().enabled);
            Assert.Equal(0f, killer.GetComponent<AutoMoveDirection>().Speed);
            game.Do("wait 1.1");
            Assert.False(killer);
        }

        [Fact]
        public void LandingOnAFlyingEnemysTopBouncesThePlayerAndKillsIt()
        {
            using var game = Play();
            // In takes the first Transform of this name in Forest_4's hierarchy, whichever hornet
            // that is.
            Transform hornet = In("Forest_4", "Enemy_huangfeng");
            DropOn(game, hornet);
            string s = game.Do("show");
            Assert.Equal(StateID.PopByMonster, Pc.state);
            Assert.Equal(3, Hp(s));
            Assert.InRange(Coins(s), 1, 3);
            Assert.Equal(LayerMask.NameToLayer("Dead"), hornet.gameObject.layer);
            game.Do("wait 0.6");
            Assert.False(hornet);
        }

        [Fact]
        public void FireChainsAndFireBarsCostAHeartAndTheCrusherKills()
        {
            using var game = Play();
            Transform chain = In("Forest_4", "Fire_Move_5(Clone)");
            Put(chain.position.x - 2, 0.65f);
            // Two units left of the chain and half a second of running right reach it: three
            // hearts become two.
            Assert.Equal(2, Hp(game.Do("press right 0.5", "show")));
            // Put 3 units past the chain so it cannot hit again while the blinking runs out.
            Put(chain.position.x + 3, 0.65f);
            game.Do("wait 2.1");                                        // blinking is over
            Transform bar = In("Forest_6", "Fire_Rotation_5(Clone)");
            // The player waits 1.5 units right of the fire bar's position for up to 4 s, until the
            // bar hits.
            Put(bar.position.x + 1.5f, 0.65f);
            Until(game, () => Pc.isInWuDi, 4);
            Assert.Equal(1, Hp(game.Do("show")));

            game.Do("wait 2.1");
            Transform box = In("Forest_4", "MonsterBox");
            Put(box.position.x, 0.65f);
            // With one heart left, the test waits up to 5 s for the player to die and then expects
            // 0 hearts.
            Until(game, () => !Pc.alive, 5);
            Assert.Equal(0, Hp(game.Do("show")));
            Assert.True(box.position.y < 2f);                           // it came down on the player
        }

        [Fact]
        public void WithTheShieldTheHedgehogAndTheCactusDieOnContact()
        {
            using var game = Play();
            Transform shield = In("Forest_6", "FullPowerProp");
            Put(shield.position.x, 0.65f);
            game.Do("wait 0.2");
            // playerwudi, not the isInWuDi flag the other tests use, is the flag checked after
            // taking the shield.
            Assert.True(Pc.playerwudi);

            Transform hedgehog = In("Forest_6", "Enemy_Togezo");
            // If the hedgehog is more than 2.5 units from PenLeft, the player starts 1.5 to its
            // left and runs right; otherwise it starts 1.5 to its right and runs left. Example: 3
            // units from PenLeft is more than 2.5, so start at -1.5 and press right.
            bool room = hedgehog.position.x - In("Forest_6", "PenLeft").position.x > 2.5f;   // run at it inside its pen
            Put(hedgehog.position.x + (room ? -1.5f : 1.5f), 0.65f);
            string s = game.Do(room ? "press right 0.5" : "press left 0.5", "show");
            Assert.Equal(LayerMask.NameToLayer("Dead"), hedgehog.gameObject.layer);
            // The count is kept so the cactus kill can be checked as a rise of 1 to 3 on top of
            // it.
            int coins = Coins(s);
            Assert.InRange(coins, 1, 3);

            Transform pipe = In("Forest_6", "Enemy_Pipe2"), cactus = pipe.Find("Enemy_BlackPakkun");
            Put(pipe.position.x - 3.8f, 0.65f);                         // at the pipe's mouth
            // Gives up to 3 s for the cactus to be made inactive by the shielded contact.
            Until(game, () => !cactus.gameObject.activeSelf, 3);
            s = game.Do("show");
            Assert.InRange(Coins(s), coins + 1, coins + 3);
            // Still three hearts: neither shielded contact cost one.
            Assert.Equal(3, Hp(s));
        }
    
        [Fact]
        public void AStompedMonster1LeavesAWalkingHeadThatDiesToTheNextStomp()
        {
            using var game = Play();
            Transform body = In("Forest_6", "Monster1");
            DropOn(game, body);
            game.Do("wait 0.1");
            // The body is made inactive, not destroyed, and the head clone is put under the same
            // parent.
            Assert.False(body.gameObject.activeSelf);
            Transform head = In("Forest_6", "Monster1_Head(Clone)");
            Assert.Equal(body.parent, head.parent);
            // The expected x speed is the body's direction, cast to int, times 3. A direction
            // whose int value is -1 expects -3, compared to one decimal.
            Assert.Equal((int)body.GetComponent<StateController>().direction * 3f, head.GetComponent<Rigidbody2D>().velocity.x, 1);   // off it walks, the body's way

            game.Do("wait 1");
            // The head is dropped on a second later, starting from a new jump by the helper.
            DropOn(game, head);
            Assert.False(head.GetComponent<MonsterHealth>().alive);
            game.Do("wait 1.1");
            Assert.False(head);
            Assert.Equal(0, Coins(game.Do("show")));                    // the framework's monsters pay nothing
        }

        // The rules of the pipeline

        [Fact]
        public void Rules_FromWorldThreeOnADeadEnemyComesBackAfterTenSeconds()
        {
            using var game = Play("3,1");
            Transform hedgehog = In("Forest_6", "Enemy_Togezo");
            // The same bullet as in the hedgehog test kills it without a stomp.
            var arrow = UnityEngine.Object.Instantiate(Resources.Load("FinishedObjects/Bullet")) as GameObject;
            arrow.transform.position = hedgehog.position;
            game.Do("wait 9");
            Assert.Equal(LayerMask.NameToLayer("Dead"), hedgehog.gameObject.layer);
            // Cast<Transform>() lists only the direct children of Forest_6, so no other active
            // Togezo may be there yet, nine seconds in.
            Assert.Null(Part("Forest_6").Cast<Transform>().FirstOrDefault(t => t.name.StartsWith("Enemy_Togezo") && t.gameObject.activeSelf && t != hedgehog));
            // 1.6 s more makes 10.6 s in all, past the ten seconds. By then the old hedgehog is
            // destroyed, and Single fails unless exactly one active Togezo is found.
            game.Do("wait 1.6");
            Assert.False(hedgehog);
            Transform back = Part("Forest_6").Cast<Transform>().Single(t => t.name.StartsWith("Enemy_Togezo") && t.gameObject.activeSelf);
            // A local x of 9.5 to 16.5 keeps half a unit inside the pen's 9 to 17.
            Assert.InRange(back.localPosition.x, 9.5f, 16.5f);          // in its pen again, walking
            Assert.True(back.GetComponent<AutoMoveMonster>().enabled);
            Assert.Equal(LayerMask.NameToLayer("Monster"), back.gameObject.layer);
        }

        [Fact]
        public void Rules_AShellLeftAloneWalksOffAsASnailAfterSixSeconds()
        {
            using var game = Play();
            DropOn(game, In("Forest_4", "Enemy_Nokonokoa(Clone)"));
            // The player is sent to x 5, well away, so the shell is left alone rather than landed
            // on.
            Put(5, 0.65f);
            game.Do("wait 0.1");
            Transform shell = In("Forest_4", "Nokonokoa_shell(Clone)");
            var spine = shell.GetComponent<Spine.Unity.SkeletonAnimation>();
            // The shell plays strike2 before it turns back. The snail is checked 2.1 s after that.
            Until(game, () => spine.CurrentAnimation(0) == "strike2", 5);
            Assert.Equal("strike2", spine.CurrentAnimation(0));
            game.Do("wait 2.1");
            Assert.False(shell);
            Transform snail = In("Forest_4", "Enemy_Nokonokoa(Clone)");
            // The snail made from the shell has no TriggerSnall child, yet its walker is on and
            // avoids holes, and after half a second it is moving.
            Assert.Null(snail.Find("TriggerSnall"));
            Assert.True(snail.GetComponent<AutoMoveMonster>().enabled);
            Assert.True(snail.GetComponent<AutoMoveMonster>().avoidHoles);
            game.Do("wait 0.5");
            Assert.NotEqual(0f, snail.GetComponent<Rigidbody2D>().velocity.x);
        }

        [Fact]
        public void Rules_TheMarkersHornetFliesStraightAtThePlayerOnceItComes()
        {
            using var game = Play();
            Transform hornet = Part("Forest_4").GetComponentsInChildren<AutoMoveDirection>().First(a => a.name == "Enemy_huangfeng").transform;
            float x0 = hornet.position.x;
            // Its mover is off until the player enters the trigger.
            Assert.False(hornet.GetComponent<AutoMoveDirection>().enabled);
            Put(x0 - 12, 0.65f);                                        // into its trigger 12 units ahead
            game.Do("wait 1");
            Assert.True(hornet.GetComponent<AutoMoveDirection>().enabled);
            // After a second it is 2.5 to 4.5 units left of where it started, moving toward the
            // player, at height 1.
            Assert.InRange(hornet.position.x, x0 - 4.5f, x0 - 2.5f);
            Assert.Equal(1f, hornet.position.y, 2);
        }

        // The framework monsters' rules

        [Fact]
        public void Rules_TheShooterFiresAtAPlayerInSightAndItsBulletCostsAHeart()
        {
            using var game = Play();
            Transform shooter = In("Forest_6", "AutoShootMonster");
            // Six units to the left of the shooter, on the ground.
            Put(shooter.position.x - 6, 0.65f);
            game.Do("wait 1.1");
            Assert.Equal(State.Shoot, shooter.GetComponent<StateController>().state);
            Assert.NotNull(GameObject.Find("MonsterBullet(Clone)"));
            Until(game, () => Pc.isInWuDi, 2);
            Assert.Equal(2, Hp(game.Do("show")));
            // After the hit the bullet object is gone and an explosion object exists, so the
            // bullet ended on contact.
            Assert.Null(GameObject.Find("MonsterBullet(Clone)"));
            Assert.NotNull(GameObject.Find("BulletExplosion(Clone)"));
        }

        [Fact]
        public void Rules_TwoHeartMonstersLookHurtAfterOneStompHealInThreeSecondsOrDieToASecond()
        {
            using var game = Play();
            Transform snall = In("Forest_6", "EnemySnall");
            DropOn(game, snall);
            // The player is moved 5 units away at once, so the bounce cannot land a second stomp
            // during the checks.
            Put(snall.position.x - 5, 0.65f);
            game.Do("wait 0.1");
            Assert.Equal(1, snall.GetComponent<MonsterHealth>().currentHp);
            // The failure message lists the first child's name and the activeSelf of both
            // children.
            Assert.False(snall.Find("Normal").gameObject.activeSelf, snall.GetChild(0).name + snall.GetChild(0).gameObject.activeSelf + snall.GetChild(1).gameObject.activeSelf);
            Assert.True(snall.Find("Injured").gameObject.activeSelf);
            // 3.1 s after the stomp it is back to 2 hearts and the Normal look.
            game.Do("wait 3.1");
            Assert.Equal(2, snall.GetComponent<MonsterHealth>().currentHp);
            Assert.True(snall.Find("Normal").gameObject.activeSelf);

            Transform tortoise = In("Forest_6", "EnemyTwoTortoise");
            DropOn(game, tortoise);
            game.Do("wait 0.05");
            // Exact equality: one stomp drops the tortoise's speedX to 0.01. The next test finds
            // it back at 1 after healing.
            Assert.Equal(0.01f, tortoise.GetComponent<AutoMoveMonster>().speedX);
            game.Do("wait 1");
            // The second stomp comes about a second later, well before the three-second heal, so
            // it kills.
            DropOn(game, tortoise);
            Assert.False(tortoise.GetComponent<MonsterHealth>().alive);
        }

        [Fact]
        public void Rules_TwoHeartMonstersStompedAgainAfterHealingStayHurtForTheFullThreeSeconds()
        {
            using var game = Play();
            // The same sequence runs on both two-heart monsters, one after the other.
            foreach (string name in new[] { "EnemySnall", "EnemyTwoTortoise" })
            {
                Transform monster = In("Forest_6", name);
                DropOn(game, monster);
                Put(monster.position.x - 5, 0.65f);
                game.Do("wait 3.1");
                Assert.Equal(2, monster.GetComponent<MonsterHealth>().currentHp);
                DropOn(game, monster);
                Put(monster.position.x - 5, 0.65f);
                // Half a second after being stomped again it has 1 heart and shows Injured.
                game.Do("wait 0.5");
                Assert.Equal(1, monster.GetComponent<MonsterHealth>().currentHp);
                Assert.True(monster.Find("Injured").gameObject.activeSelf);
                // 0.5 plus 2.7 is 3.2 s after the second stomp, just past three seconds, by which
                // time it has healed to 2.
                game.Do("wait 2.7");
                Assert.Equal(2, monster.GetComponent<MonsterHealth>().currentHp);
            }
            // The tortoise, having healed, walks at speedX 1 again, against the 0.01 it had while
            // hurt.
            Assert.Equal(1f, In("Forest_6", "EnemyTwoTortoise").GetComponent<AutoMoveMonster>().speedX);
        }

        [Fact]
        public void Rules_AStompedKillerLeavesOneDeathEffectAndARoundBodiedWalkerTurnsAtAnEdge()
        {
            using var game = Play();
            Transform killer = In("Forest_4", "Enemy_KillerBlack");
            // The effect prefab is replaced with an empty GameObject named Boom, so its clones can
            // be counted by name among the scene's root objects.
            killer.GetComponent<KillerDieEffect>().effectPrefab = new GameObject("Boom");
            Put(killer.position.x - 12, 0.65f);
            game.Do("wait 0.3");
            DropOn(game, killer, 1.25f, -0.6f);
            game.Do("wait 0.5");
            // Assert.Single fails on zero or on two: one death effect, no more.
            Assert.Single(EngineHost.Roots(), g => g.name == "Boom(Clone)");

            Transform ledge = In("Forest_6", "Ceiling");                // 4 wide, its top at 7
            var walker = new GameObject("Roller") { layer = LayerMask.NameToLayer("Monster") };
            // The walker starts 1 unit right of and 1 unit above the ledge's position.
            walker.transform.position = ledge.position + new Vector3(1, 1, 0);
            // Rotation is frozen so the round body slides along instead of spinning.
            walker.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            walker.AddComponent<CircleCollider2D>().radius = 0.4f;
            var sc = walker.AddComponent<StateController>();
            sc.myWallLayerMask = LayerMask.GetMask("GroundAndWall");
            // Walls are only GroundAndWall, while ground also counts Platform.
            sc.myGroundLayerMask = LayerMask.GetMask("GroundAndWall", "Platform");
            var move = walker.AddComponent<AutoMoveMonster>();
            move.speedX = 2;
            move.avoidHoles = true;
            // Four seconds at speed 2 is 8 units, twice the 4-wide ledge. Still being above 7
            // shows that avoidHoles turned it at the edges instead of letting it fall.
            game.Do("wait 4");
            Assert.True(walker.transform.position.y > 7, walker.transform.position.ToString());
        }

        [Fact]
        public void Rules_TemplateAndSpawnPointWakeTheirMonstersWhenThePlayerComes()
        {
            using var game = Play();
            Transform template = In("Forest_6", "TemplateActive");
            Transform bouncer = template.Find("Monster6");
            // The monster under the template stays inactive until the player comes.
            Assert.False(bouncer.gameObject.activeSelf);
            Put(template.position.x - 8, 0.65f);
            // Eight units left, then 0.3 s of running right, is enough to wake it.
            game.Do("press right 0.3");
            Assert.True(bouncer.gameObject.activeSelf);
            // The wide starting values make sure the first sample replaces all three.
            float left = 1e9f, right = -1e9f, top = -1e9f;
            for (int i = 0; i < 60; i++)
            {
                game.Do("wait 0.1");
                left = Math.Min(left, bouncer.position.x);
                right = Math.Max(right, bouncer.position.x);
                top = Math.Max(top, bouncer.position.y);
            }
            float wall = In("Forest_6", "ArenaLeft").position.x;
            // Its lowest x must lie within 2 of the left wall, its span must exceed 4, and its
            // peak must pass 2.
            Assert.True(left < wall + 2 && right > left + 4 && top > 2, $"{wall} {left}..{right} top {top}");   // off the wall, up and down
            Assert.True(left > wall && right < In("Forest_6", "ArenaRight").position.x, $"{wall} {left}..{right}");

            Transform spawn = In("Forest_6", "SpawnPoint");
            // No head exists before the player reaches the spawn point.
            Assert.Null(In("Forest_6", "Monster1_Head(Clone)"));
            Put(spawn.position.x - 1, 0.65f);                           // in its trigger, past the arena
            game.Do("wait 0.1");
            Transform head = In("Forest_6", "Monster1_Head(Clone)");
            // A tenth of a second after the player arrives, the head is within 1.5 units of the
            // spawn point.
            Assert.InRange(head.position.x, spawn.position.x - 1.5f, spawn.position.x + 1.5f);   // made there, walking since
        }

        [Fact]
        public void Rules_AJumpRightAfterALandingIsNotTurnedBackIntoARun()
        {
            using var game = Play();
            Transform hopper = In("Forest_6", "AutoSensePlayerJumpMonster");
            StateController sc = hopper.GetComponent<StateController>();
            // Jump is called directly, so no player jump is needed.
            hopper.GetComponent<AutoJumpMonster>().Jump();                // as its sensor does when the player jumps
            Until(game, () => sc.state == State.Run, 5);                   // it lands
            // Asserted again because Until returns quietly on timeout.
            Assert.Equal(State.Run, sc.state);
            hopper.GetComponent<AutoJumpMonster>().Jump();                // and hops again at once
            game.Do("wait 0.05");
            // 0.05 s after the second call it is still in Jump: handling of the earlier landing
            // has not set it back to Run.
            Assert.Equal(State.Jump, sc.state);
        }

        [Fact]
        public void Rules_SensorsStartTheRollerTheJumperAndTheFlipperAndTheTipperTumbles()
        {
            using var game = Play();
            Transform roller = In("Forest_6", "Monster11");
            // Six units left of the roller and 0.4 s are enough for its sensor to start it.
            Put(roller.position.x - 6, 0.65f);
            game.Do("wait 0.4");
            Assert.True(roller.GetComponent<AutoMoveMonster>().enabled && roller.GetComponent<Rotate>().enabled);
            // Moving left at 5 units a second, compared to one decimal, while its Rotate is on.
            Assert.Equal(-5f, roller.GetComponent<Rigidbody2D>().velocity.x, 1);

            game.Do("wait 2.1");
            Transform jumper = In("Forest_6", "AutoJumpMonster");
            // The player is put at the jumper's x, 4 units up.
            Put(jumper.position.x, 4);
            game.Do("wait 0.1");
            Assert.Equal(State.Jump, jumper.GetComponent<StateController>().state);

            Transform flipper = In("Forest_6", "AutoReverseGravityMonster");
            Put(flipper.position.x, 7.7f);                              // on the ceiling above it
            game.Do("wait 2");
            Assert.Equal(Gravity.UP, flipper.GetComponent<StateController>().currentGravity);
            Assert.True(flipper.GetComponent<Rigidbody2D>().gravityScale < 0);
            // Under reversed gravity it rises to between 5 and 6.
            Assert.InRange(flipper.position.y, 5f, 6f);

            Transform tipper = In("Forest_6", "Monster8");
            float x0 = tipper.position.x;
            game.Do("wait 1.6");
            // Measured from x0, taken 2 s after the flipper was triggered: 1.6 s later it has
            // shifted about one unit either way (one decimal).
            Assert.Equal(1f, Math.Abs(tipper.position.x - x0), 1);      // one quarter turn over its leading corner
        }
    }
}
