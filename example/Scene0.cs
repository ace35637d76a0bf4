// Scene 0 ("main", the menu), built in place of its scene file: the root objects with the project's components
// and the inspector values the scripts read. Splash, story and level-select views are prefabs that the scripts
// load from Resources/UI_Items themselves.
using BaseFramework;
using GameFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static class Scene0
    {
        public static void Build()
        {
            // Services first: the views look them up when they wake.
            Services.Build();

            // Cameras. UICamera gets the vignette effect at run time (UiManager).
            Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            Obj("UICamera", null, typeof(Camera));

            // The persisted UI manager (kept by its own DontDestroyOnLoad on the first visit) and the per-scene helper.
            Obj("UiManager", null, typeof(UiManager));
            Obj("DontUnLoadScript", null, typeof(DontUnLoadScript));
            Obj("EventSystem", null, typeof(EventSystem));

            // Canvas: the splash script puts FirstUi / Story / UI under it; the lives panel is part of the scene.
            GameObject canvas = Obj("Canvas", null, typeof(RectTransform), typeof(FirstUiShowScript));
            canvas.layer = LayerMask.NameToLayer("UI");
            LifePanelScript lives = Add<LifePanelScript>("LifePanel", canvas.transform);
            Button("AddButton", lives.transform, lives.AddOneLife);
            Label("Time", lives.transform);
            Label("Text", lives.transform);
        }
    }

    /// <summary>The service objects both scenes hold: skills, dialogs, sounds, the native bridge, logger, ads.</summary>
    static class Services
    {
        public static void Build()
        {
            Obj("SkillManager", null, typeof(SkillManager));
            DialogManager dialogs = Add<DialogManager>("DialogManager", null);
            dialogs.m_ShopDialog = Resources.Load("UI_Items/Shop") as GameObject;   // the shop view (another view's file)
            Obj("UnityForAndroid", null, typeof(UnityForAndroid));
            Obj("Udebug", null, typeof(Udebug));
            Obj("ADScript", null, typeof(ADScript));

            GameObject sound = Obj("SoundManager", null, typeof(SoundManager), typeof(SoundGame));
            SoundGame clips = sound.GetComponent<SoundGame>();
            // No audio files here: every clip is a blank placeholder named after its field.
            foreach (var f in typeof(SoundGame).GetFields())
                if (f.FieldType == typeof(AudioClip))
                    f.SetValue(clips, Resources.Load("Sounds/" + f.Name, typeof(AudioClip)));
            clips.music_menuName = "menu";
            clips.music_boundxbgmName = "boundxbgm";
            clips.music_gamebgm01Name = "gamebgm01";
            clips.music_gamebgm02Name = "gamebgm02";
            clips.music_gamebgm03Name = "gamebgm03";
        }
    }
}
