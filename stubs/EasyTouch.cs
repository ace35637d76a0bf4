// Stand-in for EasyTouch Controls' ETCInput (global namespace): the on-screen buttons "left", "right" and "jump",
// read by name. There is no touch screen here: the host presses and releases them with the stub-only
// ETCInput.SetButton(name, pressed). GetButtonValue is 1 while pressed, else 0. GetButtonDown / GetButtonUp are true
// during the one frame after the press / release was set (Time.frameCount), like Input's key edges; a press and a
// release set between the same two frames cancel out. After EngineHost.Reset (seen as the frame count going back)
// every button is released.
using System.Collections.Generic;
using UnityEngine;

public static class ETCInput
{
    class ButtonState
    {
        public bool pressed;
        public int edgeFrame = -1;   // the frame in which the last change is seen
        public int prevEdgeFrame = -1;
    }

    static readonly Dictionary<string, ButtonState> s_Buttons = new Dictionary<string, ButtonState>();
    static int s_LastFrame;

    // EngineHost.Reset restarts the frame count: a count lower than the last one seen means the engine was reset,
    // and with it the input, so every button is released.
    static Dictionary<string, ButtonState> Buttons()
    {
        int now = Time.frameCount;
        if (now < s_LastFrame)
            s_Buttons.Clear();
        s_LastFrame = now;
        return s_Buttons;
    }

    /// <summary>Stub-only (host control): presses or releases the named button.</summary>
    public static void SetButton(string name, bool pressed)
    {
        ButtonState s;
        if (!Buttons().TryGetValue(name, out s))
        {
            s = new ButtonState();
            s_Buttons[name] = s;
        }
        if (s.pressed == pressed)
            return;
        s.pressed = pressed;
        if (s.edgeFrame > Time.frameCount)
        {
            // Undone before any frame saw the change: no edge, as with a key pressed and released between frames.
            s.edgeFrame = s.prevEdgeFrame;
            return;
        }
        s.prevEdgeFrame = s.edgeFrame;
        s.edgeFrame = Time.frameCount + 1;
    }

    public static bool GetButtonDown(string buttonName)
    {
        ButtonState s;
        return Buttons().TryGetValue(buttonName, out s) && s.pressed && s.edgeFrame == Time.frameCount;
    }

    public static bool GetButtonUp(string buttonName)
    {
        ButtonState s;
        return Buttons().TryGetValue(buttonName, out s) && !s.pressed && s.edgeFrame == Time.frameCount;
    }

    public static float GetButtonValue(string buttonName)
    {
        ButtonState s;
        return Buttons().TryGetValue(buttonName, out s) && s.pressed ? 1f : 0f;
    }
}
