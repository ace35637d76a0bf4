// Tutorial jobs: the tutorial level from the menu's help button, and its steps (tap to jump, hold to jump
// higher, kick: climb the ledges) ending back in the menu.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        const string Guide = "Canvas/UI/PlayingPanel (1)/GuidePanel(Clone)";
        const string Hand = "Canvas/UI/PlayingPanel (1)/GreatHandLogo(Clone)";

        static Harness InTutorial()
        {
            var h = ShopTests.AtMenu();
            // The pre-level chest opens (and hides the touch controls) in the tutorial too: skip it.
            h.Do("click Canvas/UI(Clone)/LevelSelectPanel/btn_help", "wait 4", "click Canvas/RewardAds/Daoju2/Skip", "wait 0.5");
            return h;
        }

        static int Count(Harness h, string eventName) => EngineHost.Log.Count(l => l.StartsWith("Log: UnityForAndroid.CustonFullary: " + eventName));

        [Fact]
        public void HelpButtonOpensTheTutorialLevel()
        {
            using var h = InTutorial();
            string show = h.Show();
            Assert.Equal("game", Harness.Value(show, "scene"));
            Assert.Equal("0,0", PlayerPrefs.GetString("currentlevel"));
            Assert.Equal("Tap to jump", Harness.Text(show, Guide + "/GuideText"));
            Assert.Contains("ui " + Guide + "/GuideClick\n", show);                 // the tap picture
            Assert.Contains("ui " + Hand + "/Text [text off]", show);
            Assert.Contains("Log: UnityForAndroid.CustonFullary: world_btn_help", h.Log);
            Assert.NotNull(GameObject.Find("Maps/Tutorial_0(Clone)"));
        }

        [Fact]
        public void StepsJumpHighJumpKick_ThenBackToTheMenu()
        {
            using var h = InTutorial();
            h.Do("press jump 0.05", "wait 1.5", "press jump 0.05", "wait 1.5", "press jump 0.05", "wait 1.5");
            Assert.Equal(3, Count(h, "tutorial_jump"));
            Assert.Equal("Press and hold to jump higher", Harness.Text(h.Show(), Guide + "/GuideText"));
            h.Do("press right 5");   // past the first part's end: the next part is laid
            Assert.NotNull(GameObject.Find("Maps/Tutorial_1(Clone)"));
            h.Do("press jump 0.6", "wait 2", "press jump 0.6", "wait 2", "press jump 0.6", "wait 2");
            Assert.Equal(3, Count(h, "tutorial_highJump"));
            Assert.Equal("Tap to kick", Harness.Text(h.Show(), Guide + "/GuideText"));
            h.Do("press right 6", "press jump 0.6", "wait 3", "press right 3", "press jump 0.6", "wait 3", "press right 3", "press jump 0.6", "wait 3");
            Assert.Equal(3, Count(h, "tutorial_kick"));
            Assert.Equal("Great! You have finished the tutorial", Harness.Text(h.Show(), Hand + "/Text"));
            Assert.NotNull(GameObject.Find("Maps/Endarea_forest(Clone)"));
            h.Do("press right 6", "wait 1");
            Assert.Equal("main", Harness.Value(h.Show(), "scene"));
        }

        [Fact]
        public void AStepIsCountedOnlyInItsOwnPart_AndAPartRepeatsUntilItsStepIsDone()
        {
            using var h = InTutorial();
            h.Do("press jump 0.6", "wait 2");          // a high jump while the guide asks for taps
            Assert.Equal(0, Count(h, "tutorial_highJump"));
            Assert.Equal(0, Count(h, "tutorial_jump"));
            h.Do("press jump 0.05", "wait 1.5", "press right 5");   // one tap only, then past the end of the part
            Assert.Equal(1, Count(h, "tutorial_jump"));
            Assert.Equal(2, GameObject.Find("Maps").GetComponentsInChildren<Transform>().Count(t => t.name == "Tutorial_0(Clone)"));
            Assert.Null(GameObject.Find("Maps/Tutorial_1(Clone)"));
            Assert.Equal("Tap to jump", Harness.Text(h.Show(), Guide + "/GuideText"));
        }
    }
}
