// A fresh game per test, started the way the example starts it: the engine reset, a temp PlayerPrefs file (optionally
// seeded), a temp log file, the stand-ins' host controls at their defaults, the game's own static fields back at their
// initial values, then new Host().Start(). Helpers drive it with the example's commands and read objects and prefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public sealed class Harness : IDisposable
    {
        readonly string dir;
        public Host Host { get; }

        /// <summary>Starts a new game. seed: PlayerPrefs keys written before the game starts (int or string values).</summary>
        public Harness(params (string key, object value)[] seed)
        {
            Statics.Restore();
            EngineHost.Reset();
            dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            EngineHost.PlayerPrefsPath = Path.Combine(dir, "playerprefs.json");
            EngineHost.LogPath = Path.Combine(dir, "Player.log");
            StubDefaults();
            foreach (var (key, value) in seed)
            {
                if (value is int i) PlayerPrefs.SetInt(key, i);
                else PlayerPrefs.SetString(key, value.ToString());
            }
            Host = new Host();
            Host.Start();
        }

        /// <summary>Runs the commands in turn; returns the output of the last one.</summary>
        public string Do(params string[] commands)
        {
            string output = "";
            foreach (string c in commands)
            {
                output = Host.Execute(c);
                Assert.False(output.StartsWith("error:"), c + ": " + output);
            }
            return output;
        }

        public string Show() => Host.Execute("show");

        /// <summary>A returning player opens a level as the menu does (UiManager.PlayLevels, then scene 1) and the run
        /// starts. ads: whether videos and interstitials are ready (without them no pre-level chest opens).</summary>
        public static Harness Level(string level, bool ads, params (string key, object value)[] seed)
        {
            var game = new Harness(seed.Append(("isFirstPlay", (object)1)).ToArray());
            game.Do(ads ? "ads on" : "ads off", "wait 0.5");
            UiManager._instance.PlayLevels(level, false);
            SceneManager.LoadScene(1);
            game.Do("wait 2");
            return game;
        }

        /// <summary>A returning player opens a level as the menu does and the run starts, with a video ready.</summary>
        public static Harness Play(string level = "1,1", params (string key, object value)[] seed) => Level(level, true, seed);

        /// <summary>The level part of that name under "Maps".</summary>
        public static Transform Part(string name) => GameObject.Find("Maps").transform.Cast<Transform>().First(t => t.name == name + "(Clone)");

        /// <summary>The in-level HUD.</summary>
        public const string Hud = "Canvas/UI/PlayingPanel (1)";

        public static PlayerController Pc => GameObject.Find("Player").GetComponent<PlayerController>();
        public static Vector3 Pos => Pc.transform.position;

        /// <summary>Puts the player (at rest) at x, y: the tests stand the player next to the object under test.</summary>
        public static void Put(float x, float y)
        {
            Pc.transform.position = new Vector3(x, y, 0);
            Pc.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

        /// <summary>Runs the command, then frames for the given seconds; the highest y the player reached.</summary>
        public static float Peak(Harness game, string command, float seconds)
        {
            float top = Pos.y;
            game.Do(command);
            for (float t = 0; t < seconds; t += 0.05f)
            {
                top = Math.Max(top, Pos.y);
                game.Do("wait 0.05");
            }
            return Math.Max(top, Pos.y);
        }

        /// <summary>The show lines starting with prefix (e.g. "ui Canvas/LifePanel/Text").</summary>
        public static List<string> Lines(string show, string prefix) =>
            show.Split('\n').Where(l => l.StartsWith(prefix, StringComparison.Ordinal)).ToList();

        /// <summary>The value after "name " on its show line (coins, diamonds, lives, scene).</summary>
        public static string Value(string show, string name) =>
            Lines(show, name + " ").Select(l => l.Substring(name.Length + 1)).FirstOrDefault();

        /// <summary>The text of the UI object at path, from show ("" when it has none, null when not shown).</summary>
        public static string Text(string show, string path)
        {
            string line = show.Split('\n').FirstOrDefault(l => l == "ui " + path || l.StartsWith("ui " + path + " ", StringComparison.Ordinal));
            if (line == null) return null;
            int q = line.IndexOf('"', path.Length + 3);
            return q < 0 ? "" : line.Substring(q + 1, line.LastIndexOf('"') - q - 1);
        }

        public static bool Shown(string show, string path) => Text(show, path) != null;

        public string Log => string.Join("\n", EngineHost.Log);

        public void Dispose()
        {
            EngineHost.Reset();
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        // The stand-ins' host controls back to their defaults.
        static void StubDefaults()
        {
            var buttons = typeof(ETCInput).GetField("s_Buttons", BindingFlags.Static | BindingFlags.NonPublic)?.GetValue(null) as IDictionary;
            if (buttons != null) buttons.Clear();
            else foreach (string b in new[] { "left", "right", "jump" }) ETCInput.SetButton(b, false);
            IronSource.Agent.SetAdsAvailable(true);
            Application.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
            // Handlers of earlier games' objects must not hear this game's ads.
            foreach (var f in typeof(IronSourceEvents).GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                    f.SetValue(null, null);
        }
    }

    /// <summary>The game's own static fields: snapshot once, before any test runs anything; restored before each test.</summary>
    static class Statics
    {
        static readonly List<(FieldInfo field, object value)> initial = Snapshot();

        static List<(FieldInfo, object)> Snapshot()
        {
            var list = new List<(FieldInfo, object)>();
            var seen = new HashSet<FieldInfo>();
            foreach (Type type in Types(typeof(UiManager).Assembly))
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && seen.Add(f))
                        list.Add((f, Copy(f.GetValue(null))));
            return list;
        }

        // Every type of the assembly, and the closed generic bases its types derive from (e.g. Singleton<SoundManager>).
        static IEnumerable<Type> Types(Assembly asm)
        {
            var all = new HashSet<Type>();
            foreach (Type t in asm.GetTypes())
            {
                if (t.ContainsGenericParameters || t.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                for (Type b = t; b != null && b.Assembly == asm; b = b.BaseType)
                    if (!b.ContainsGenericParameters) all.Add(b);
            }
            return all;
        }

        public static void Restore()
        {
            foreach (var (f, value) in initial)
            {
                if (!f.IsInitOnly)
                    f.SetValue(null, Copy(value));
                else if (f.GetValue(null) is IDictionary d && value is IDictionary d0)
                {
                    d.Clear();
                    foreach (DictionaryEntry e in d0) d.Add(e.Key, e.Value);
                }
                else if (f.GetValue(null) is IList l && !l.IsFixedSize && value is IList l0)
                {
                    l.Clear();
                    foreach (object x in l0) l.Add(x);
                }
            }
        }

        // A copy of a collection (so no game mutates the snapshot); other values as they are.
        static object Copy(object v)
        {
            switch (v)
            {
                case null: return null;
                case Array a: return a.Clone();
                case IDictionary d when v.GetType().GetConstructor(Type.EmptyTypes) != null:
                    var nd = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in d) nd.Add(e.Key, e.Value);
                    return nd;
                case IList l when v.GetType().GetConstructor(Type.EmptyTypes) != null:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) nl.Add(x);
                    return nl;
                case IEnumerable e when v.GetType().IsGenericType && !(v is string):
                    Type et = v.GetType().GetGenericArguments()[0];
                    var ctor = v.GetType().GetConstructor(new[] { typeof(IEnumerable<>).MakeGenericType(et) });
                    return ctor != null ? ctor.Invoke(new object[] { v }) : v;
                default: return v;
            }
        }
    }
}
