using System;
using System.Globalization;
using System.Linq;
using BaseFramework;
using GameFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;
using static Game.Tests.Harness;

namespace Game.Tests
{
    public class PlatformTests
    {
        readonly ITestOutputHelper o;
        public PlatformTests(ITestOutputHelper o) { this.o = o; }

        static Harness Play(string level)
        {
            var game = new Harness(("isFirstPlay", (object)1));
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

        void Trace(Harness game, int n, Func<string> extra = null, float dt = 0.1f)
        {
            for (int i = 0; i < n; i++)
            {
                game.Do("wait " + dt.ToString(CultureInfo.InvariantCulture));
                o.WriteLine($"t{i} {Pos} {Pc.state} parent {Pc.transform.parent?.name} v {Pc.GetComponent<Rigidbody2D>().velocity} {extra?.Invoke()}");
            }
        }
        void Dump(string name)
        {
            var g = GameObject.Find(name);
            o.WriteLine($"{name}: {g?.transform.position} active {g?.activeInHierarchy}");
            if (g != null) foreach (var c in g.GetComponents<Collider2D>()) o.WriteLine($"  col {c.bounds.min} {c.bounds.max} en {c.enabled} trig {c.isTrigger}");
        }

        [Fact]
        public void Explore()
        {
            using var game = Play("1,3");
            string what = Environment.GetEnvironmentVariable("EXPLORE") ?? "";
            switch (what)
            {
                case "path":
                    Dump("PathPlatform");
                    Put(22, 3);
                    Trace(game, 30, () => GameObject.Find("PathPlatform").transform.position.ToString());
                    break;
                case "drop":
                    Put(30, 4);
                    Trace(game, 30, () => GameObject.Find("DropDownPlatform").transform.position.ToString());
                    game.Do("press right 0.5");
                    Trace(game, 10, () => GameObject.Find("DropDownPlatform").transform.position.ToString());
                    break;
                case "rotten":
                    Put(38, 3);
                    var r = GameObject.Find("RottenPlatform");
                    Trace(game, 60, () => r.GetComponent<Spine.Unity.SkeletonAnimation>().CurrentAnimation(0) + " box " + r.GetComponent<BoxCollider2D>().enabled + " eff " + r.transform.Find("item_603_par").gameObject.activeSelf);
                    break;
                case "falling":
                    Put(46, 3);
                    var f = GameObject.Find("FallingPlatform");
                    Trace(game, 60, () => f.transform.position + " L" + f.layer + " sr " + f.GetComponent<SpriteRenderer>().enabled);
                    break;
                case "wood":
                    Put(54, 3);
                    var w = GameObject.Find("WoodPlatform");
                    Trace(game, 15, () => w.transform.position + " s" + w.transform.localScale + " kids " + w.transform.childCount);
                    game.Do("press jump 0.1");
                    Trace(game, 40, () => w.transform.position + " s" + w.transform.localScale + " kids " + w.transform.childCount + " cols " + string.Join(",", w.GetComponents<BoxCollider2D>().Select(c => c.enabled)));
                    break;
                case "appear":
                    Put(62, 0.65f);
                    var a = GameObject.Find("AppearPlatform");
                    Trace(game, 3, () => a.GetComponent<BoxCollider2D>().enabled + " spine " + a.transform.Find("spine").gameObject.activeSelf);
                    game.Do("press right 0.3");
                    Trace(game, 5, () => a.GetComponent<BoxCollider2D>().enabled + " spine " + a.transform.Find("spine").gameObject.activeSelf);
                    break;
                case "stand":
                    Put(74, 0.65f);
                    game.Do("press right 0.5");
                    Trace(game, 10);
                    game.Do("press jump 0.1");
                    Trace(game, 10);
                    game.Do("press right 1");
                    Trace(game, 10);
                    game.Do("press jump 0.1");
                    Trace(game, 10);
                    break;
                case "save":
                    Dump("SavePoint(Clone)");
                    Put(88, 0.65f);
                    game.Do("press right 0.5");
                    Trace(game, 5, () => Pc.saveVe3 + " " + game.Show().Split('\n').FirstOrDefault(l => l.Contains("saved")));
                    Trace(game, 5, () => Pc.saveVe3 + " " + game.Show().Split('\n').FirstOrDefault(l => l.Contains("saved")), 0.5f);
                    break;
                case "fwd":
                    Put(304, 0.65f);
                    game.Do("press right 0.2");
                    Trace(game, 20, null, 0.05f);
                    break;
                case "up":
                    Put(311, 0.65f);
                    game.Do("press right 0.4", "press jump 0.1");
                    Trace(game, 30, null, 0.05f);
                    break;
                case "conv":
                    Put(320, 0.65f);
                    game.Do("press right 0.2");
                    Trace(game, 10, () => "conv " + Pc.onConveyor + " anim " + GameObject.Find("Conveyor").GetComponent<Animator>().GetBool("right"), 0.05f);
                    break;
                case "wall":
                    Put(330, 0.65f);
                    game.Do("press right 0.4");
                    Trace(game, 5, () => "anim " + GameObject.Find("SpecialWall").GetComponent<Animator>().GetBool("Collide"), 0.05f);
                    break;
                case "dici":
                    Dump("dici");
                    Put(338, 0.65f);
                    game.Do("press right 0.4");
                    Trace(game, 10, () => "hp " + Pc.ChangeHP + " alive " + Pc.alive, 0.1f);
                    break;
                case "fire":
                    Put(346, 0.65f);
                    Trace(game, 20, () => "hp " + Pc.ChangeHP + " alive " + Pc.alive + " fs " + string.Join(",", GameObject.Find("FireScale").GetComponentsInChildren<Collider2D>().Select(c => c.bounds.max.y.ToString("0.0"))), 0.2f);
                    game.Do("press right 0.3");
                    Trace(game, 10, () => "hp " + Pc.ChangeHP + " alive " + Pc.alive, 0.1f);
                    break;
                case "flame":
                    Put(355, 0.65f);
                    game.Do("press right 0.2");
                    Trace(game, 20, () => "hp " + Pc.ChangeHP + " alive " + Pc.alive + " flame " + GameObject.Find("FlameTile").transform.Find("Flame").gameObject.activeSelf + " on " + GameObject.Find("FlameTile").GetComponent<Animator>().GetBool("TurnOn"), 0.1f);
                    break;
                case "spring":
                    Dump("MechanicalSpring(Clone)");
                    Put(363, 0.65f);
                    game.Do("press right 0.4");
                    Trace(game, 30, null, 0.05f);
                    break;
                case "pipe":
                    Put(373, 0.65f);
                    game.Do("press right 0.4");
                    Trace(game, 40, null, 0.1f);
                    break;
                case "portal":
                    Put(385, 0.65f);
                    game.Do("press right 0.5");
                    Trace(game, 10, null, 0.05f);
                    break;
            }
            o.WriteLine(string.Join("\n", EngineHost.Log.Where(l => !l.Contains("报错了")).Skip(10)));
        }
    }
}
