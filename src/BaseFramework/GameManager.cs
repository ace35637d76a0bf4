/*
 * Holds the game-wide settings of the level framework in gameInformation: the campaign played,
 * the magnet range, the default level time, how long the star, grow, flower and magnet bonuses
 * last, and the death counter with its interstitial interval. GameController needs a live
 * GameManager before it builds a level.
 */
using System;

namespace BaseFramework
{
    [Serializable]
    public class GameInformation
    {
        // 1-based; callers index per-campaign arrays with currentCampaign - 1.
        public int currentCampaign = 1;
        // World units within which a bonus is pulled to the player (coins use 6 too).
        public float MagnetRange = 6f;
        // Seconds a level lasts by default, as UICountDown's own default.
        public float TimeDefault = 240f;
        // Seconds each bonus adds to its timer on the player.
        public float TimeStar = 10f;
        public float TimeGrown = 10f;
        public float TimeFlower = 10f;
        public float TimeMagnet = 10f;
        public int numberDead = 0;
        // Must not be 0: GameController takes numberDead modulo this value.
        public int numberDeadPerInterstitial = 3;
    }

    public class GameManager : Singleton<GameManager>
    {
        public GameInformation gameInformation = new GameInformation();
    }
}
