// The host's part: stands where Unity and the player's finger would. It builds each scene's root objects when the
// scene loads (in place of the scene files), sets the project's layer collision matrix, forwards the player's
// input and prints what the screen would show. It decides nothing about the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public class Host
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Starts the game as the engine would: scene builders subscribed, project settings applied, scene 0 loaded.</summary>
        public void Start()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
            SetLayerCollisions();
            SceneManager.LoadScene(0);
            EngineHost.Step();   // the first frame: the scene's scripts start
        }

        static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.buildIndex == 0)
                Scene0.Build();
            else if (scene.buildIndex == 1)
                Scene1.Build();
        }

        // Project settings, Physics 2D: the layer "Dead" (killed monsters falling off the screen) collides with nothing.
        static void SetLayerCollisions()
        {
            int dead = LayerMask.NameToLayer("Dead");
            for (int layer = 0; layer < 32; layer++)
                Physics2D.IgnoreLayerCollision(dead, layer, true);
            // Rays that start inside a collider don't hit it (the ground and side rays start beside the body).
            Physics2D.queriesStartInColliders = false;
        }

        /// <summary>Runs one command line and returns what it prints ("" for none).</summary>
        public string Execute(string command)
        {
            string[] w = (command ?? "").Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                return "";
            string arg = w.Length > 1 ? w[1].Trim() : "";
            switch (w[0])
            {
                case "wait":
                    return Seconds(arg, s => EngineHost.Run(s));
                case "tap":
                    Pointer(true);
                    EngineHost.Step();
                    Release();
                    return "";
                case "hold":
                    return Seconds(arg, s =>
                    {
                        Pointer(true);
                        EngineHost.Step();
                        EngineHost.SetTouches(new Touch { phase = TouchPhase.Stationary, position = new Vector2(640, 360) });
                        EngineHost.Run(s - EngineHost.FrameTime);
                        Release();
                    });
                case "press":
                    return Press(arg);
                case "key":
                    return Key(arg);
                case "click":
                    return Click(arg);
                case "show":
                    return Show();
                case "ads":
                    if (arg != "on" && arg != "off")
                        return "error: usage: ads on|off";
                    IronSource.Agent.SetAdsAvailable(arg == "on");
                    return "";
                default:
                    return "error: unknown command '" + w[0] + "'";
            }
        }

        static string Seconds(string arg, Action<float> run)
        {
            if (!float.TryParse(arg, NumberStyles.Float, Inv, out float s) || s < 0)
                return "error: expected seconds, got '" + arg + "'";
            run(s);
            return "";
        }

        // Mouse button 0 and one touch, down or up.
        static void Pointer(bool down)
        {
            EngineHost.SetMouseButton(0, down);
            var touch = new Touch { phase = down ? TouchPhase.Began : TouchPhase.Ended, position = new Vector2(640, 360) };
            EngineHost.SetTouches(touch);
        }

        // Up for one frame (the touch ends), then no touch.
        static void Release()
        {
            Pointer(false);
            EngineHost.Step();
            EngineHost.SetTouches();
        }

        static string Press(string arg)
        {
            string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length != 2 || (a[0] != "left" && a[0] != "right" && a[0] != "jump"))
                return "error: usage: press left|right|jump S";
            // A finger can only press the buttons that are on screen: they live on the touch-controls canvas.
            if (GameObject.Find("EasyTouchControlsCanvas") == null)
                return "error: the touch controls are not on screen";
            return Seconds(a[1], s =>
            {
                ETCInput.SetButton(a[0], true);
                EngineHost.Run(s);
                ETCInput.SetButton(a[0], false);
                EngineHost.Step();
            });
        }

        static string Key(string arg)
        {
            if (!Enum.TryParse(arg, true, out KeyCode key))
                return "error: unknown key '" + arg + "'";
            EngineHost.SetKey(key, true);
            EngineHost.Step();
            EngineHost.SetKey(key, false);
            EngineHost.Step();
            return "";
        }

        // A UI click on the active object at path: its Button, Toggle and EventTrigger get it, as a pointer click would.
        static string Click(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null || !go.activeInHierarchy)
                return "error: no active object at '" + path + "'";
            bool clickable = false;
            Button button = go.GetComponent<Button>();
            if (button != null && button.enabled)
            {
                clickable = true;
                if (button.interactable)
                    Safely(() => button.onClick.Invoke());
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled)
            {
                clickable = true;
                if (toggle.interactable)
                    Safely(() => toggle.isOn = !toggle.isOn);
            }
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            if (trigger != null && trigger.enabled && trigger.triggers.Any(e => e.eventID == EventTriggerType.PointerClick))
            {
                clickable = true;
                Safely(() => trigger.OnPointerClick(new PointerEventData(EventSystem.current) { selectedObject = go }));
            }
            if (!clickable)
                return "error: nothing to click at '" + path + "'";
            EngineHost.Step();
            return "";
        }

        // As in Unity, an exception in a UI event handler is logged and the game goes on.
        static void Safely(Action handler)
        {
            try { handler(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>What the screen shows: scene, active UI objects (under each canvas root), player, wallet and lives, sounds playing.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.Append("scene ").Append(SceneManager.GetActiveScene().name).Append('\n');
            foreach (GameObject root in EngineHost.Roots().ToList())
                if (root.transform is RectTransform && root.name.Contains("Canvas") && root.activeInHierarchy)
                    ShowUi(root.transform, root.name, sb);
            GameObject player = GameObject.Find("Player");
            PlayerController pc = player != null ? player.GetComponent<PlayerController>() : null;
            if (pc != null)
            {
                Vector3 p = player.transform.position;
                sb.Append(string.Format(Inv, "player x={0:0.00} y={1:0.00} state={2} hp={3}\n", p.x, p.y, pc.state, pc.ChangeHP));
            }
            sb.Append("coins ").Append(PlayerData.GetHaveCons()).Append('\n');
            sb.Append("diamonds ").Append(PlayerData.GetBlueMoneyNum()).Append('\n');
            string lives = UnityEngine.Object.FindObjectOfType<LifePanelScript>() != null
                ? LifePanelScript.lifenum.ToString()
                : PlayerPrefs.GetString("Current_Life", "-");
            sb.Append("lives ").Append(lives).Append('\n');
            foreach (GameObject root in EngineHost.Roots().ToList())
                foreach (AudioSource a in root.GetComponentsInChildren<AudioSource>())
                    if (a.clip != null && a.isPlaying)
                        sb.Append("sound ").Append(a.clip.name).Append(a.loop ? " loop" : "").Append(a.mute ? " muted" : "").Append('\n');
            GameObject uiCamera = GameObject.Find("UICamera");
            var vignette = uiCamera != null ? uiCamera.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>() : null;
            if (vignette != null && vignette.enabled)
                sb.Append(string.Format(Inv, "vignette {0:0.00}\n", vignette.intensity));
            return sb.ToString().TrimEnd('\n');
        }

        static void ShowUi(Transform t, string path, StringBuilder sb)
        {
            sb.Append("ui ").Append(path);
            Text text = t.GetComponent<Text>();
            if (text != null)
                sb.Append(text.enabled ? " \"" + text.text.Replace("\n", "\\n") + "\"" : " [text off]");
            Image image = t.GetComponent<Image>();
            if (image != null && !image.enabled)
                sb.Append(" [image off]");
            else if (image != null)
            {
                if (image.sprite != null)
                    sb.Append(" sprite=").Append(image.sprite.name);
                if (image.fillAmount < 1f)
                    sb.Append(string.Format(Inv, " fill={0:0.00}", image.fillAmount));
            }
            SkeletonAnimation spine = t.GetComponent<SkeletonAnimation>();
            if (spine != null && !string.IsNullOrEmpty(spine.CurrentAnimation(0)))
                sb.Append(" spine=").Append(spine.CurrentAnimation(0));
            Button button = t.GetComponent<Button>();
            if (button != null && button.enabled)
                sb.Append(button.interactable ? " [button]" : " [button off]");
            Toggle toggle = t.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled)
                sb.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
            EventTrigger trigger = t.GetComponent<EventTrigger>();
            if (button == null && trigger != null && trigger.enabled && trigger.triggers.Any(e => e.eventID == EventTriggerType.PointerClick))
                sb.Append(" [click]");
            sb.Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.gameObject.activeSelf)
                    ShowUi(c, path + "/" + c.name, sb);
            }
        }
    }
}
