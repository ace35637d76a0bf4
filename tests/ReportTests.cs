// Report jobs: JSON events, string events, the lifecycle calls and the error forwarding, each written to the
// log through UnityForAndroid.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test reads the harness log, where calls to the bridge show up as lines that start with
    /// "Log: UnityForAndroid." and then the bridge method name.
    /// </summary>
    public class ReportTests
    {
        const string Ui = "Canvas/UI(Clone)/";
        /// <summary>
        /// This is the button for level 1,1 inside the level-select scroll content. Both the
        /// level-ready panel and its Back button are reached through it.
        /// </summary>
        const string Level11 = Ui + "LevelSelectPanel/ScBacGround/Scroll View/Viewport/Content/LevelItem1/Levels/1/1,1";

        [Fact]
        public void EventsAndLifecycleCallsReachTheBridge()
        {
            using var h = ShopTests.AtMenu(("1,1hasbofanged", 1));
            // Opening and leaving the skills panel, opening level 1,1's ready panel and pressing
            // its Back button each send one of the reports asserted below. The short wait gives
            // the ready panel a frame to appear.
            h.Do("click " + Ui + "LevelSelectPanel/btn_skill", "click " + Ui + "Panel_skill/Back",
                "click " + Level11, "wait 0.1", "click " + Ui + "LvevlOptionBac(Clone)/LevelOptions/Back");
            string log = h.Log;
            Assert.Contains("Log: UnityForAndroid.UnityReportDictionary: {\"eventName\":\"skill_btn\"}", log);
            Assert.Contains("Log: UnityForAndroid.TouchGuanQia: 1,1", log);
            Assert.Contains("Log: UnityForAndroid.CustonFullary: levelready_btn_back", log);
            // WinCoins is called directly. The expected JSON shows "2,3" split into world 2 and
            // level 3, with abslevel 7.
            UnityReportData.WinCoins("2,3", "40");
            // This reads h.Log again rather than the earlier snapshot in log, because WinCoins
            // writes after that snapshot was taken.
            Assert.Contains("{\"eventName\":\"win_coins\",\"info\":{\"world\":\"2\",\"level\":\"3\",\"abslevel\":\"7\",\"coins\":\"40\"}}", h.Log);
        }

        [Fact]
        public void ExceptionsAreForwarded_OtherMessagesNot()
        {
            using var h = ShopTests.AtMenu();
            Debug.LogException(new Exception("boom"));
            // Of the two LogError messages, only the one starting with "UnityException:" is
            // expected among the forwarded ones.
            Debug.LogError("UnityException: Input Axis Vertical is not setup");
            Debug.LogError("NullReferenceException: not forwarded");
            // The prefix is 31 characters long, which is why the assertion below strips it with
            // Substring(31).
            var forwarded = EngineHost.Log.Where(l => l.StartsWith("Log: UnityForAndroid.ErrorMes: ")).ToList();
            // Both log events are heard, so each message is forwarded twice.
            Assert.Equal(new[] { "Exception: boom", "Exception: boom", "UnityException: Input Axis Vertical is not setup",
                "UnityException: Input Axis Vertical is not setup" }, forwarded.Select(l => l.Substring(31)));
        }
    }
}
