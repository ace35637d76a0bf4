using System;
using System.Globalization;
using System.Linq;
using BaseFramework;
using GameFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class PickupTests
    {
        readonly ITestOutputHelper output;
        public PickupTests(ITestOutputHelper o) { output = o; }

        static Harness Play(string level = "1,1", params (string, object)[] seed)
        {
            var game = new Harness(seed.Append(("isFirstPlay", (object)1)).ToArray());
            game.Do("wait 0.5");
            UiManager._instance.PlayLevels(level, false);
            SceneManager.LoadScene(1);
            game.Do("wait 2");
            return game;
        }
        static PlayerController Pc => GameObject.Find("Player").GetComponent<PlayerController>();
        static Vector3 Pos => Pc.transform.position;
        static void Put(float x, float y)
        {
            Pc.transform.position = new Vector3(x, y, 0);
            Pc.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

        [Fact]
        public void Explore()
        {
            using var game = Play("1,2");
            game.Do("wait 2");
            PlayingPanenScript._instance.AddArrowCounts(3);
            Put(60, 0.65f);
            game.Do("wait 0.5");
            output.WriteLine(game.Show());
            output.WriteLine(game.Do("click EasyTouchControlsCanvas/AttackButton"));
            var btn = GameObject.Find("EasyTouchControlsCanvas/AttackButton").GetComponent<Button>();

            output.WriteLine($"bp={BulletPool._instance} arrows={PlayingPanenScript._instance.GetArrowCounts()} fsm={Pc.fsm?.CurrentState}");
            output.WriteLine("hasBullet=" + typeof(BulletPool).GetField("hasBullet", System.Reflection.BindingFlags.Static|System.Reflection.BindingFlags.NonPublic).GetValue(null));
            var g = BulletPool._instance.GetBullet();
            output.WriteLine("bullet=" + g + " " + (g == null ? "" : g.transform.position.ToString()));
            output.WriteLine($"bp={BulletPool._instance} arrows={PlayingPanenScript._instance.GetArrowCounts()}");
            output.WriteLine(game.Log);
        }
    }
}
